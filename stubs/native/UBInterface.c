/* Stand-in for the vendor's UBInterface.dll (Windows-only): the EMR's sign-in check.
   COpenUBInterface opens the EMR database (EmrDatabase.h: PostgreSQL ysr2000 of DBServer.ini, login from
   YSR_DB_USER / YSR_DB_PASSWORD as the YSRSConst stand-in hands out), through libpq loaded at run time.
   CUBInterfaceRequest answers from its input (fields ending in \x08) and the user's USERINFO row:
     kind 0 (login) [id, password, ..]: 1 when the password is the user's PASSWORD (2 when PWDINVALID
       is set: the password has to be changed), 0 otherwise.
     kind 1 (change password) [id, ..]: the real DLL asks for the new password in its own window; here
       nothing can be typed, so the password stays and only its date is renewed (PWDSETDATE today,
       PWDINVALID 0). 1 when the user exists, 0 otherwise.
   Other kinds answer 0. */
#include "EmrDatabase.h"

static void *conn;

int COpenUBInterface(char *serviceNumber, char *companyCode, char *softwareCode, char *dbConnectionInfo, char *keyValue)
{
    if (!(conn = emr_connect()))
        return 0;
    strcpy(keyValue, "1");
    return 1;
}

int CCloseUBInterface(char *keyValue)
{
    if (conn) pq_finish(conn);
    conn = NULL;
    return 1;
}

int CUBInterfaceRequest(char *kind, char *keyValue, char *inputData, char *outputData)
{
    const char *f[2] = { "", "" };
    char *s = inputData, *e;
    void *r;
    int i, result = 0;
    for (i = 0; i < 2 && (e = strchr(s, '\x08')); i++, s = e + 1) { *e = 0; f[i] = s; }
    outputData[0] = 0;
    if (!conn) return 0;
    if (strcmp(kind, "0") == 0) {
        r = pq_execParams(conn, "SELECT coalesce(PWDINVALID, 0) FROM USERINFO WHERE USERID = $1 AND coalesce(PASSWORD, '') = $2",
                          2, NULL, f, NULL, NULL, 0);
        if (pq_ntuples(r) == 1) result = strcmp(pq_getvalue(r, 0, 0), "0") == 0 ? 1 : 2;
    } else if (strcmp(kind, "1") == 0) {
        r = pq_execParams(conn, "UPDATE USERINFO SET PWDSETDATE = current_date, PWDINVALID = 0 WHERE USERID = $1",
                          1, NULL, f, NULL, NULL, 0);
        result = strcmp(pq_cmdTuples(r), "1") == 0 ? 1 : 0;
    } else
        return 0;
    pq_clear(r);
    return result;
}
