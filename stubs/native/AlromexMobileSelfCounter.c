/* Stand-in for the EMR vendor's AlromexMobileSelfCounter.dll (Windows-only): the registration and payment engine the
   kiosk's EMR link calls (014 Util/AlromexMobileSelfCounterMethods.cs). Like the real one it writes the EMR rows itself, in the EMR
   database PostgreSQL ysr2000: host and port from DBServer.ini of the install folder (D:\YSR2000, C:\YSR2000, E:, F:,
   the first that exists, as the C# code finds it), login from YSR_DB_USER / YSR_DB_PASSWORD; libpq loaded at run time.
   PREGI is written as UbEncrypt writes it (pgcrypto: AES-256-CBC, key SHA256, IV MD5, base64).
   Strings come in and go out as UTF-8; fields inside one string are split by \a (BEL). Outputs are JSON.
   - RegisterNewPatient(ssn\aname\aphone\a0\aaddress\azip, route, auth, pc, user) -> {Cno}: PATIENT (CNO = INTCNO =
     MAX(INTCNO)+1, birthday and sex from the resident number) and PATIENT1 (TEL2). Fails ({"Cno":""}) on a resident
     number that is not one (yymmdd-[1-8]nnnnnn with a real date).
   - RegisterOutPatientByZalraren / ...Rsv / ...Sched(cno, pc, user, symptom\aauth[\atime]) -> {Wno,WaitRank,FailReason,
     JsYear}, RegisterOutPatient(cno, pc, user) the same without symptom: a reception today, JSO{yyyy} and ROUTEO{yyyy}
     (WNO = MAX(WNO)+1, DESTID = the room, DESTSTAT 0 in line, PROGID 2; JSTIME = the reservation time when given),
     PATIENT.LASTVISIT. WaitRank = place in the room's line by JSTIME. FailReason: "1" no such chart, "3" no route to the PC (not a
     consulting room), "2" already waiting for treatment today (a route in line or in a room), "4" insurance
     qualification asked (auth 1) but the chart has no valid resident number, "9" the database can't be reached.
   - CheckHaveReception(cno, subject) -> TRUE when today's reception of that chart in that subject is still open
     (route in line, in the room or at payment); output {Wno}.
   - UpdatePatientInsuranceQualification(2)(cno, date, wno, pc, user[, ignorePolicy]) -> 1 when the chart's resident
     number is valid (the qualification can be asked), 0 when it isn't or there is no such chart.
   - CheckPatientQRCode(user, pc, qr) -> {name,preg,resultcode,resultmessage}: the QR's text is the NHIS token the
     real DLL resolves to the holder; here it reads as "<resident number>|<name>". resultcode C_OK, or E_QR when the
     token holds no valid resident number and name.
   Payment works on the visit's bill, BILLO (CNO, WNO, ATTACHEDYEAR of the date, ACTIVE 1): amount due = JINRYOBI - CHUNGGUPRI
   (corporation part) - DCPRICE (discount) - PREPROCPRI (paid before) - RECVAMOUNT (received), taxable part alike
   (TAXJINRYOBI - TAXDCPRICE - PREPROCTAXPRI - RECVTAXAMOUNT). The date comes as the caller's short date; its year is read.
   - GetPaymentInformation(cno, wno, date, pc, user, doctor) -> the ReceiveFee JSON of the bill (charges, paid, due Price /
     PriceTax, HasTaxableItem; ReceiveFeeCheck 11 billed and received, 15 nothing to pay, 9 corporation part and amount
     due, 8 amount due); FALSE when the visit has no bill yet (the room has not finished it).
   - SetPaymentResult(cno, wno, date, pc, user, doctor, totalcardauthNodatetimeallotamountuservannonTax
     tax...) -> receives the card payment: RECVAMOUNT/RECVTAXAMOUNT grow by the non-taxable/taxable amounts and an
     APPROVALLINK (PAYMETHOD 9) joins the bill to the CARDAPP rows of that approval number and date. FALSE with
     {ReceiveResult} when there is no bill, nothing is due, or the amounts are not the ones due.
   - CancelPayment / CancelLastPayment(cnownoauthNodate..., user) -> 0 after resetting the bill's received
     amounts and deactivating its APPROVALLINKs; 3 no such bill, 17 the day is closed (CLOSINGALLO.CLOSEDATE), 4 nothing
     received; the message in the output.
   - HasTaxableItem(hospital, cno, wno, date) -> 1 when the bill has a taxable part.
   - PrintPrescription(cno, wno, date, pc, doctor, printer...) prints when the visit exists (JSO), PrintReceiptPayment
     when its bill has been received; the output says where, or why not. */
#include <time.h>
#include "EmrDatabase.h"

#define KEY "digest('Alromex.UbCrypto.Key', 'sha256'), decode(md5('Alromex.UbCrypto.IV'), 'hex'), 'aes-cbc/pad:pkcs'"
#define ENC(x) "encode(encrypt_iv(convert_to(" x ", 'UTF8'), " KEY "), 'base64')"
#define DEC(x) "convert_from(decrypt_iv(decode(" x ", 'base64'), " KEY "), 'UTF8')"
#define OUT_SIZE 1024

static void *conn;
static char today[11], nowtime[9];
static int year;

/* opens the EMR database for one call; also sets today's date and time */
static int open_db(void)
{
    time_t t = time(NULL);
    struct tm *tm = localtime(&t);
    strftime(today, sizeof today, "%Y-%m-%d", tm);
    strftime(nowtime, sizeof nowtime, "%H:%M:%S", tm);
    year = tm->tm_year + 1900;
    conn = emr_connect();
    return conn != NULL;
}

static void close_db(void)
{
    if (conn) pq_finish(conn);
    conn = NULL;
}

/* runs sql (%d in it = this year) with text parameters; the first value of the first row goes to out.
   Returns the rows returned or changed, -1 on error. */
static int q(const char *sql, int n, const char **params, char *out, int size)
{
    char text[4096];
    void *r;
    int rows = -1, st;
    snprintf(text, sizeof text, sql, year, year, year);
    r = pq_execParams(conn, text, n, NULL, params, NULL, NULL, 0);
    st = pq_resultStatus(r);
    if (st == 1) rows = atoi(pq_cmdTuples(r));          /* PGRES_COMMAND_OK */
    if (st == 2) {                                     /* PGRES_TUPLES_OK */
        rows = pq_ntuples(r);
        if (out && rows > 0) snprintf(out, size, "%s", pq_getvalue(r, 0, 0));
    }
    if (out && rows <= 0) *out = 0;
    pq_clear(r);
    return rows;
}

/* splits s at \a into at most max fields (missing ones are "") */
static void split(char *s, const char **f, int max)
{
    int i;
    for (i = 0; i < max; i++) {
        f[i] = s ? s : "";
        if (s && (s = strchr(s, '\a'))) *s++ = 0;
    }
}

/* resident number yymmdd[-]snnnnnn -> 13 digits, birthday yyyy-mm-dd, sex M/F; 0 when it is not one */
static int parse_ssn(const char *s, char *digits, char *birthday, char *sex)
{
    int i, n = 0, mm, dd;
    for (i = 0; s[i] && n < 14; i++) {
        if (s[i] >= '0' && s[i] <= '9') digits[n++] = s[i];
        else if (!(s[i] == '-' && n == 6)) return 0;
    }
    digits[n] = 0;
    if (n != 13 || s[i] || digits[6] < '1' || digits[6] > '8') return 0;
    mm = (digits[2] - '0') * 10 + digits[3] - '0';
    dd = (digits[4] - '0') * 10 + digits[5] - '0';
    if (mm < 1 || mm > 12 || dd < 1 || dd > 31) return 0;
    sprintf(birthday, "%s%.2s-%.2s-%.2s", strchr("1256", digits[6]) ? "19" : "20", digits, digits + 2, digits + 4);
    *sex = (digits[6] - '0') % 2 ? 'M' : 'F';
    return 1;
}

/* the chart's resident number is valid */
static int chart_has_ssn(const char *cno)
{
    char ssn[64], digits[16], birthday[11], sex;
    const char *p[1] = { cno };
    return q("SELECT " DEC("PREGI") " FROM PATIENT WHERE CNO = $1 AND coalesce(PREGI, '') <> ''", 1, p, ssn, sizeof ssn) == 1
           && parse_ssn(ssn, digits, birthday, &sex);
}

int RegisterNewPatient(char *patientInfo, char *visitRoute, char *authCheck, char *pcId, char *userId, char *output)
{
    const char *f[6];
    char digits[16], dashed[16], birthday[11], sex[2] = "", cno[32] = "";
    const char *p[7];
    split(patientInfo, f, 6);
    if (parse_ssn(f[0], digits, birthday, sex) && open_db()) {
        snprintf(dashed, sizeof dashed, "%.6s-%s", digits, digits + 6);
        p[0] = dashed; p[1] = f[1]; p[2] = sex; p[3] = birthday; p[4] = f[4]; p[5] = f[5]; p[6] = f[2];
        q("WITH n AS (SELECT coalesce(max(INTCNO), 0) + 1 AS i FROM PATIENT),"
          " p AS (INSERT INTO PATIENT (CNO, PATIENT, GENDER, BIRTHDAY, PREGI, PREGI_SEARCH, ADDRESS, POSTNUM, INTCNO, LASTVISIT)"
          "   SELECT i::text, $2, $3, $4::date, " ENC("$1") ", left($1, 8), $5, $6, i, current_date FROM n RETURNING CNO),"
          " p1 AS (INSERT INTO PATIENT1 (CNO, TEL2, STARTDATE) SELECT CNO, $7, current_date FROM p)"
          " SELECT CNO FROM p", 7, p, cno, sizeof cno);
        close_db();
    }
    snprintf(output, OUT_SIZE, "{\"Cno\":\"%s\"}", cno);
    return *cno != 0;
}

/* a reception today in room pcId; jsInfo symptom\aauth[\areservation time] */
static int register_out_patient(const char *cno, const char *pcId, const char *userId, char *jsInfo, char *output)
{
    const char *f[3], *p[7] = { cno, pcId };
    char room[16] = "", s2[4], wno[16] = "", rank[16] = "", jsyear[8] = "", *fail = "";
    split(jsInfo, f, 3);
    if (!open_db()) {
        snprintf(output, OUT_SIZE, "{\"FailReason\":\"9\"}");
        return 0;
    }
    q("SELECT coalesce(JINRYO, 0) || ',' || coalesce(SUBJECT, '') FROM PCINFO WHERE upper(PCID) = upper($1)", 1, &pcId, room, sizeof room);
    snprintf(s2, sizeof s2, "%02d", *room ? atoi(strchr(room, ',') + 1) % 100 : 0);
    p[1] = today;
    if (q("SELECT 1 FROM PATIENT WHERE CNO = $1", 1, p, NULL, 0) != 1) fail = "1";
    else if (strncmp(room, "1,", 2) != 0) fail = "3";
    else if (q("SELECT 1 FROM ROUTEO%d WHERE CNO = $1 AND JSDATE = $2::date AND PROGID = 2 AND DESTSTAT IN (0, 1)", 2, p, NULL, 0) != 0) fail = "2";
    else if (strcmp(f[1], "1") == 0 && !chart_has_ssn(cno)) fail = "4";
    else {
        p[1] = pcId; p[2] = userId; p[3] = f[0]; p[4] = s2; p[5] = today; p[6] = f[2];
        q("WITH w AS (SELECT coalesce(max(WNO), 0) + 1 AS WNO,"
          "   CASE WHEN $7 ~ '^\\d{1,2}:\\d{2}(:\\d{2})?$' THEN $7::time ELSE localtime(0) END AS T FROM JSO%d),"
          " p AS (SELECT * FROM PATIENT WHERE CNO = $1),"
          " j AS (INSERT INTO JSO%d (WNO, CNO, JSDATE, JSTIME, JINRYOSIL, SUBJECT, JSUID, UDEPT, PHENOM, STATE, CERTTYPE)"
          "   SELECT w.WNO, p.CNO, $6::date, w.T, $2, $5, $3, p.UDEPT, $4, 0, 0 FROM w, p),"
          " r AS (INSERT INTO ROUTEO%d (WNO, SRLNO, DESTID, DESTSTAT, USERID, CNO, PATIENT, PREGI, PREGI_SEARCH, JSDATE, GENDER, UDEPT, PROGID, JSTIME)"
          "   SELECT w.WNO, 1, $2, 0, $3, p.CNO, p.PATIENT, p.PREGI, p.PREGI_SEARCH, $6::date, p.GENDER, p.UDEPT, 2, w.T FROM w, p)"
          " UPDATE PATIENT SET LASTVISIT = $6::date FROM w WHERE CNO = $1 RETURNING w.WNO", 7, p, wno, sizeof wno);
        p[0] = pcId; p[1] = today; p[2] = wno;
        q("SELECT count(*) FROM ROUTEO%d WHERE DESTID = $1 AND JSDATE = $2::date AND PROGID = 2 AND DESTSTAT = 0"
          " AND JSTIME <= (SELECT JSTIME FROM ROUTEO%d WHERE WNO = $3::int)", 3, p, rank, sizeof rank);
        if (*wno) sprintf(jsyear, "%d", year); else fail = "9";
    }
    close_db();
    snprintf(output, OUT_SIZE, "{\"Wno\":\"%s\",\"WaitRank\":\"%s\",\"FailReason\":\"%s\",\"JsYear\":\"%s\"}", wno, rank, fail, jsyear);
    return !*fail;
}

int RegisterOutPatientByZalraren(char *cno, char *pcId, char *userId, char *jsInfo, char *output)
{
    return register_out_patient(cno, pcId, userId, jsInfo, output);
}

int RegisterOutPatientByZalrarenRsv(char *cno, char *pcId, char *userId, char *jsInfo, char *output)
{
    return register_out_patient(cno, pcId, userId, jsInfo, output);
}

int RegisterOutPatientByZalrarenSched(char *cno, char *pcId, char *userId, char *jsInfo, char *output)
{
    return register_out_patient(cno, pcId, userId, jsInfo, output);
}

int RegisterOutPatient(char *cno, char *pcId, char *userId, char *output)
{
    char none[1] = "";
    return register_out_patient(cno, pcId, userId, none, output);
}

int CheckHaveReception(char *cno, char *subject, char *output)
{
    const char *p[3] = { cno, subject, today };
    char wno[16] = "";
    if (!open_db()) return 0;
    q("SELECT j.WNO FROM JSO%d j JOIN ROUTEO%d r ON r.WNO = j.WNO WHERE j.CNO = $1 AND j.SUBJECT = $2 AND j.JSDATE = $3::date"
      " AND r.PROGID = 2 AND r.DESTSTAT IN (0, 1, 2)", 3, p, wno, sizeof wno);
    close_db();
    snprintf(output, OUT_SIZE, "{\"Wno\":\"%s\"}", wno);
    return *wno != 0;
}

int UpdatePatientInsuranceQualification(char *cno, char *jsDate, char *wno, char *pcId, char *userId)
{
    int ok = open_db() && chart_has_ssn(cno);
    close_db();
    return ok;
}

int UpdatePatientInsuranceQualification2(char *cno, char *jsDate, char *wno, char *pcId, char *userId, int ignorePolicy)
{
    return UpdatePatientInsuranceQualification(cno, jsDate, wno, pcId, userId);
}

int CheckPatientQRCode(char *userId, char *pcId, char *qrcode, char *output)
{
    char digits[16], birthday[11], sex, *name = strchr(qrcode, '|');
    int ok = name && name[1] && (*name = 0, parse_ssn(qrcode, digits, birthday, &sex));
    if (ok)
        snprintf(output, OUT_SIZE, "{\"name\":\"%s\",\"preg\":\"%.6s-%s\",\"resultcode\":\"C_OK\",\"resultmessage\":\"정상\"}", name + 1, digits, digits + 6);
    else
        snprintf(output, OUT_SIZE, "{\"name\":\"\",\"preg\":\"\",\"resultcode\":\"E_QR\",\"resultmessage\":\"유효하지 않은 QR코드입니다.\"}");
    return ok;
}

#define BILL " FROM BILLO WHERE CNO = $1 AND WNO = nullif($2, '')::int AND ATTACHEDYEAR = $3::int AND ACTIVE = 1"
#define DUE "(JINRYOBI - CHUNGGUPRI - DCPRICE - PREPROCPRI - RECVAMOUNT)"
#define DUETAX "(TAXJINRYOBI - TAXDCPRICE - PREPROCTAXPRI - RECVTAXAMOUNT)"

/* opens the database with the year of date (the first four digits in a row) as this year, its text in y */
static int open_db_for(const char *date, char *y)
{
    int i, ok = open_db();
    for (i = 0; date[i]; i++)
        if (strspn(date + i, "0123456789") >= 4) { sprintf(y, "%.4s", date + i); year = atoi(y); break; }
    sprintf(y, "%d", year);
    return ok;
}

int GetPaymentInformation(char *cno, char *wno, char *jsDate, char *pcId, char *userId, char *doctorId, char *output)
{
    char y[8];
    const char *p[3] = { cno, wno, y };
    int found = open_db_for(jsDate, y) &&
        q("SELECT json_build_object('ReceiveFeeCheck', CASE WHEN d + t = 0 THEN CASE WHEN RECVAMOUNT + RECVTAXAMOUNT > 0 THEN 11 ELSE 15 END"
          "   WHEN CHUNGGUPRI > 0 THEN 9 ELSE 8 END, 'HasTaxableItem', TAXJINRYOBI > 0, 'IsTax', TAXJINRYOBI > 0,"
          " 'MedicalCharge', JINRYOBI, 'CorporationCharge', CHUNGGUPRI, 'PatientCharge', JINRYOBI - CHUNGGUPRI, 'Discount', DCPRICE,"
          " 'AlreadyPaid', PREPROCPRI + RECVAMOUNT, 'Price', d, 'UnPaid', d, 'MedicalChargeTax', TAXJINRYOBI, 'PatientChargeTax', TAXJINRYOBI,"
          " 'DiscountTax', TAXDCPRICE, 'AlreadyPaidTax', PREPROCTAXPRI + RECVTAXAMOUNT, 'PriceTax', t, 'UnPaidTax', t)"
          " FROM (SELECT *, " DUE " AS d, " DUETAX " AS t" BILL ") b", 3, p, output, OUT_SIZE) == 1;
    close_db();
    return found;
}

char SetPaymentResult(char *cno, char *wno, char *jsDate, char *pcId, char *userId, char *doctorId, char *paymentInfo, char *output)
{
    const char *f[16], *p[8];
    char y[8], due[32] = "";
    const char *msg = NULL;
    split(paymentInfo, f, 16);
    p[0] = cno; p[1] = wno; p[2] = y; p[3] = f[9]; p[4] = f[10]; p[5] = f[2]; p[6] = f[3]; p[7] = f[7];
    if (!open_db_for(jsDate, y)) msg = "EMR 데이터베이스에 연결할 수 없습니다.";
    else if (q("SELECT " DUE " || ',' || " DUETAX BILL, 3, p, due, sizeof due) != 1) msg = "수납할 진료비 내역이 없습니다.";
    else if (strcmp(due, "0,0") == 0) msg = "이미 수납되었습니다.";
    else if (atoi(due) != atoi(f[9]) || atoi(strchr(due, ',') + 1) != atoi(f[10])) msg = "결제 금액이 수납할 금액과 다릅니다.";
    else
        q("WITH b AS (UPDATE BILLO SET RECVAMOUNT = RECVAMOUNT + $4::int, RECVTAXAMOUNT = RECVTAXAMOUNT + $5::int"
          "   WHERE CNO = $1 AND WNO = $2::int AND ATTACHEDYEAR = $3::int AND ACTIVE = 1 RETURNING BNO, ATTACHEDYEAR)"
          " INSERT INTO APPROVALLINK (ADMOPD, BNO, PAYMETHOD, ATTACHEDYEAR, RNO, ISSUEUSERID, ISSUEDATE, ISSUETIME, ACTIVE)"
          " SELECT 1, b.BNO, 9, b.ATTACHEDYEAR, c.RNO, $8, current_date, localtime(0), 1 FROM b, CARDAPP%d c"
          " WHERE c.CNO = $1 AND c.APAUTHNUM = $6 AND c.APPDATE = $7::date AND c.ISAPPROVAL = 1", 8, p, NULL, 0);
    close_db();
    snprintf(output, OUT_SIZE, "{\"ReceiveResult\":\"%s\"}", msg ? msg : "수납 완료");
    return !msg;
}

int CancelPayment(char *paymentInfo, char *userId, char *output)
{
    const char *f[9], *p[3];
    char y[8], received[16] = "";
    const char *msg = "수납내역을 초기화했습니다.";
    int result = 0;
    split(paymentInfo, f, 9);
    p[0] = f[0]; p[1] = f[1]; p[2] = y;
    if (!open_db_for(f[3], y)) { result = 99; msg = "EMR 데이터베이스에 연결할 수 없습니다."; }
    else if (q("SELECT RECVAMOUNT + RECVTAXAMOUNT" BILL, 3, p, received, sizeof received) != 1) { result = 3; msg = "수납 내역을 찾을 수 없습니다."; }
    else if (q("SELECT 1 FROM CLOSINGALLO WHERE CLOSEDATE = $1::date", 1, &f[3], NULL, 0) != 0) { result = 17; msg = "마감한 날의 수납입니다."; }
    else if (atoi(received) == 0) { result = 4; msg = "수납완료 상태가 아닙니다."; }
    else
        q("WITH b AS (UPDATE BILLO SET RECVAMOUNT = 0, RECVTAXAMOUNT = 0 WHERE CNO = $1 AND WNO = $2::int AND ATTACHEDYEAR = $3::int AND ACTIVE = 1 RETURNING BNO)"
          " UPDATE APPROVALLINK SET ACTIVE = 0 FROM b WHERE APPROVALLINK.BNO = b.BNO", 3, p, NULL, 0);
    close_db();
    snprintf(output, OUT_SIZE, "%s", msg);
    return result;
}

int CancelLastPayment(char *paymentInfo, char *userId, char *output)
{
    return CancelPayment(paymentInfo, userId, output);
}

int HasTaxableItem(char *hospitalNo, char *cno, char *wno, char *jsDate)
{
    char y[8];
    const char *p[3] = { cno, wno, y };
    int taxable = open_db_for(jsDate, y) && q("SELECT 1" BILL " AND TAXJINRYOBI > 0", 3, p, NULL, 0) == 1;
    close_db();
    return taxable;
}

/* prints when the query finds the visit's row; printConfig begins with the printer's name */
static int print(const char *sql, int n, const char *what, char *cno, char *wno, char *jsDate, char *printConfig, char *output)
{
    char y[8];
    const char *p[3] = { cno, wno, y };
    int ok = open_db_for(jsDate, y) && q(sql, n, p, NULL, 0) == 1;
    close_db();
    printConfig[strcspn(printConfig, "\a")] = 0;
    if (ok) snprintf(output, OUT_SIZE, "%s을(를) %s 에 출력했습니다.", what, printConfig);
    else snprintf(output, OUT_SIZE, "출력할 %s이(가) 없습니다.", what);
    return ok;
}

int PrintPrescription(char *cno, char *wno, char *jsDate, char *pcId, char *doctorId, char *printConfig, char *output)
{
    return print("SELECT 1 FROM JSO%d WHERE CNO = $1 AND WNO = nullif($2, '')::int", 2, "처방전", cno, wno, jsDate, printConfig, output);
}

int PrintReceiptPayment(char *cno, char *wno, char *jsDate, char *pcId, char *doctorId, char *printConfig, char *output)
{
    return print("SELECT 1" BILL " AND RECVAMOUNT + RECVTAXAMOUNT > 0", 3, "영수증", cno, wno, jsDate, printConfig, output);
}
