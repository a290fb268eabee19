/* Stand-in for the vendor's PrescriptionImpl.dll (Windows-only), the renderer of the outpatient prescription (처방전) that 002
   DalviVia calls (Utils/PrescriptionImplMethods.cs; shared part: DocumentImpl.h).
   CreatePrescription / CreatePrescriptionForPharmacy(chartNo, wno, jsDate yyyy-MM-dd, doctorOfficeId, doctorId, output): from the
   visit (JSO<year>: CNO, WNO), the patient, the hospital and the doctor (USERINFO.UNAME of doctorId) it writes
   Prescription[ForPharmacy]_<chart>_<wno>_<date> .png, .pdf and .json (016 Prescription: issued on the date, valid 3 days, patient,
   hospital, doctor, the visit's PRESMEMO as note; no drugs and no disease code: the schema holds no orders), for the pharmacy
   also _QR.bmp, and answers {imagePaths:[{path}], dataPath, pdfPath, pageCount 1, expirationDate, diseaseCodeIncluded false,
   qrPath (pharmacy), message}; FALSE and {message} when there is no such visit. */
#include <time.h>
#include "DocumentImpl.h"

static const char *sql =
    "WITH a AS (SELECT $1::text cno, $2::int wno, $3::date d, $4::text doctor) "
    "SELECT json_build_object('schemaVersion', 1, 'issueDate', a.d, 'issueNumber', to_char(a.d, 'YYYYMMDD') || lpad(a.wno::text, 5, '0'), "
    "'expirationDate', a.d + 3, 'patient', json_build_object('name', p.PATIENT, 'phone', p.TEL), "
    "'hospital', (SELECT json_build_object('ynum', YOYANGNUM, 'name', HNAME, 'tel', TELNO, 'fax', FAXNO, 'address', ADDRESS) FROM HOSINFO LIMIT 1), "
    "'doctor', json_build_object('name', (SELECT UNAME FROM USERINFO WHERE USERID = a.doctor), 'licenseType', '의사'), "
    "'drugs', json_build_array(), 'prescriptionNote', j.PRESMEMO)::text "
    "FROM a JOIN JSO%d j ON j.CNO = a.cno AND j.WNO = a.wno JOIN PATIENT p ON p.CNO = a.cno";

static int create(const uint16_t *chartNo, const uint16_t *wno, const uint16_t *jsDate, const uint16_t *doctorId, uint16_t *output, int pharmacy)
{
    const char *params[] = { arg[0], arg[1], arg[2], arg[3] };
    char text[2048], expires[11] = "";
    struct tm tm = { 0 };
    utf8(chartNo, arg[0]); utf8(wno, arg[1]); utf8(jsDate, arg[2]); utf8(doctorId, arg[3]);
    snprintf(text, sizeof text, sql, atoi(arg[2]));
    if (!render(pharmacy ? "PrescriptionForPharmacy" : "Prescription", arg[0], arg[1], arg[2], pharmacy, text, 4, params))
        return answer(output, 0, "{\"message\":\"처방 내역이 없습니다.\"}");
    if (sscanf(arg[2], "%d-%d-%d", &tm.tm_year, &tm.tm_mon, &tm.tm_mday) == 3) {
        tm.tm_year -= 1900; tm.tm_mon -= 1; tm.tm_mday += 3; tm.tm_hour = 12;
        mktime(&tm);
        strftime(expires, sizeof expires, "%Y-%m-%d", &tm);
    }
    return answer(output, 1, "{\"imagePaths\":[{\"path\":\"%s\"}],\"dataPath\":\"%s\",\"pdfPath\":\"%s\",\"pageCount\":1,\"expirationDate\":\"%s\","
                  "\"diseaseCodeIncluded\":false,\"qrPath\":\"%s\",\"message\":\"\"}", image, dataPath, pdfPath, expires, pharmacy ? qrPath : "");
}

int CreatePrescription(const uint16_t *chartNo, const uint16_t *wno, const uint16_t *jsDate, const uint16_t *doctorOfficeId,
                       const uint16_t *doctorId, uint16_t *output)
{
    return create(chartNo, wno, jsDate, doctorId, output, 0);
}

int CreatePrescriptionForPharmacy(const uint16_t *chartNo, const uint16_t *wno, const uint16_t *jsDate, const uint16_t *doctorOfficeId,
                                  const uint16_t *doctorId, uint16_t *output)
{
    return create(chartNo, wno, jsDate, doctorId, output, 1);
}
