/* Stand-in for the vendor's DetailedMedicalExpenseImpl.dll (Windows-only), the renderer of the detailed statement of medical
   expenses (진료비 세부내역서) that 002 DalviVia calls (Utils/DetailedMedicalExpenseImplMethods.cs; shared part: DocumentImpl.h).
   CreateDetailedMedicalExpense(chartNo, admOpd, jsDate yyyy-MM-dd, wno, doctorId, applicantName, relationship, staffId, output):
   from the visit's bill (BILLO), the patient and the hospital it writes DetailedMedicalExpense_<chart>_<wno>_<date> .png, .pdf and
   .json (016 FeeDetail: patient, treatment (admOpd as inoutType), issue (the date, applicant and relationship), hospital, no items,
   summary total = the bill's total, patient and corporation parts) and answers {imagePaths:[{path}], dataPath, pdfPath, itemCount 1,
   message}; FALSE and {message} when the visit has no bill. */
#include "DocumentImpl.h"

static const char *sql =
    "WITH a AS (SELECT $1::text cno, $2::int io, $3::date d, $4::int wno, $5::text applicant, $6::text relationship) "
    "SELECT json_build_object('patient', json_build_object('chartNo', p.CNO, 'name', p.PATIENT), "
    "'treatment', json_build_object('beginDate', a.d, 'endDate', a.d, 'inoutType', a.io), "
    "'issue', json_build_object('date', a.d, 'applicantName', a.applicant, 'relationship', a.relationship), "
    "'hospital', (SELECT json_build_object('name', HNAME, 'representativeName', DPNAME) FROM HOSINFO LIMIT 1), 'items', json_build_array(), "
    "'summary', json_build_object('total', json_build_object('total', b.JINRYOBI + b.TAXJINRYOBI, 'patient', b.JINRYOBI + b.TAXJINRYOBI - b.CHUNGGUPRI, "
    "'corporation', b.CHUNGGUPRI)))::text "
    "FROM a JOIN BILLO b ON b.CNO = a.cno AND b.WNO = a.wno AND b.ATTACHEDYEAR = extract(year FROM a.d) AND b.ACTIVE = 1 JOIN PATIENT p ON p.CNO = a.cno";

int CreateDetailedMedicalExpense(const uint16_t *chartNo, const uint16_t *admOpd, const uint16_t *jsDate, const uint16_t *wno,
                                 const uint16_t *doctorId, const uint16_t *applicantName, const uint16_t *relationship,
                                 const uint16_t *staffId, uint16_t *output)
{
    const char *params[] = { arg[0], arg[1], arg[2], arg[3], arg[4], arg[5] };
    utf8(chartNo, arg[0]); utf8(admOpd, arg[1]); utf8(jsDate, arg[2]); utf8(wno, arg[3]); utf8(applicantName, arg[4]); utf8(relationship, arg[5]);
    if (!render("DetailedMedicalExpense", arg[0], arg[3], arg[2], 0, sql, 6, params))
        return answer(output, 0, "{\"message\":\"진료비 계산서가 없습니다.\"}");
    return answer(output, 1, "{\"imagePaths\":[{\"path\":\"%s\"}],\"dataPath\":\"%s\",\"pdfPath\":\"%s\",\"itemCount\":1,\"message\":\"\"}", image, dataPath, pdfPath);
}
