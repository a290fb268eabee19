/* Stand-in for the vendor's MedicalReceiptImpl.dll (Windows-only), the renderer of the outpatient medical receipt (진료비 영수증)
   that 002 DalviVia calls (Utils/MedicalReceiptImplMethods.cs; shared part: DocumentImpl.h).
   CreateMedicalReceipt(chartNo, wno, jsDate yyyy-MM-dd, doctorOfficeId, doctorId, output): from the visit's bill (BILLO: CNO, WNO,
   ATTACHEDYEAR of the date, ACTIVE 1), the patient (PATIENT) and the hospital (HOSINFO) it writes MedicalReceipt_<chart>_<wno>_<date>
   .png, .pdf and .json (016 FeeReceipt: patient, treatment, hospital, charge = the bill: total, corporation part, patient part,
   paid before, due = patient part - discounts - paid before, received, balance; taxable parts added in) and answers
   {imagePath, dataPath, pdfPath, pageCount 1, message}; FALSE and {message} when the visit has no bill. */
#include "DocumentImpl.h"

static const char *sql =
    "WITH a AS (SELECT $1::text cno, $2::int wno, $3::date d) "
    "SELECT json_build_object('schemaVersion', 1, 'inoutType', 1, 'isDischarge', false, 'issueNumber', to_char(a.d, 'YYYYMMDD') || '-' || a.wno, "
    "'issueDate', a.d, 'patient', json_build_object('chartNo', p.CNO, 'name', p.PATIENT), 'treatment', json_build_object('startDate', a.d, 'endDate', a.d), "
    "'hospital', (SELECT json_build_object('name', HNAME, 'tel', TELNO, 'zipCode', POSTNUM, 'address', ADDRESS, 'representativeName', DPNAME, "
    "'businessNumber', REGINUM, 'ynum', YOYANGNUM) FROM HOSINFO LIMIT 1), 'detail', json_build_object('taxable', b.TAXJINRYOBI), "
    "'charge', json_build_object('totalFee', b.JINRYOBI + b.TAXJINRYOBI, 'corporation', b.CHUNGGUPRI, 'patient', b.JINRYOBI + b.TAXJINRYOBI - b.CHUNGGUPRI, "
    "'alreadyPaid', b.PREPROCPRI + b.PREPROCTAXPRI, 'current', v.due, 'payment', json_build_object('card', v.paid, 'total', v.paid), 'balance', v.due - v.paid))::text "
    "FROM a JOIN BILLO b ON b.CNO = a.cno AND b.WNO = a.wno AND b.ATTACHEDYEAR = extract(year FROM a.d) AND b.ACTIVE = 1 JOIN PATIENT p ON p.CNO = a.cno, "
    "LATERAL (SELECT b.JINRYOBI + b.TAXJINRYOBI - b.CHUNGGUPRI - b.DCPRICE - b.TAXDCPRICE - b.PREPROCPRI - b.PREPROCTAXPRI AS due, "
    "b.RECVAMOUNT + b.RECVTAXAMOUNT AS paid) v";

int CreateMedicalReceipt(const uint16_t *chartNo, const uint16_t *wno, const uint16_t *jsDate, const uint16_t *doctorOfficeId,
                         const uint16_t *doctorId, uint16_t *output)
{
    const char *params[] = { arg[0], arg[1], arg[2] };
    utf8(chartNo, arg[0]); utf8(wno, arg[1]); utf8(jsDate, arg[2]);
    if (!render("MedicalReceipt", arg[0], arg[1], arg[2], 0, sql, 3, params))
        return answer(output, 0, "{\"message\":\"진료비 계산서가 없습니다.\"}");
    return answer(output, 1, "{\"imagePath\":\"%s\",\"dataPath\":\"%s\",\"pdfPath\":\"%s\",\"pageCount\":1,\"message\":\"\"}", image, dataPath, pdfPath);
}
