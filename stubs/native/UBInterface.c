/* Stand-in for the vendor's UBInterface.dll (Windows-only): the EMR's sign-in check.
   COpenUBInterface opens the EMR database (EmrDatabase.h: PostgreSQL ysr2000 of DBServer.ini, login from
   YSR_DB_USER / YSR_DB_PASSWORD as the YSRSConst stand-in hands out), through libpq loaded at run time.
   CUBInterfaceRequest answers from its input (fields ending in \x08) and the user's USERINFO row:
     kind 0 (login) [id, password, ..]: 1 when the password is the user's PASSWORD (2 when PWDINVALID
       is set: the password has to be changed), 0 otherwise; an empty password never matches.
     kind 1 (change password): the real DLL asks for the new password in its own window, which is not
       here, so no password is changed: it answers 0, like every other kind. */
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
    if (!conn || strcmp(kind, "0") != 0) return 0;
    r = pq_execParams(conn, "SELECT coalesce(PWDINVALID, 0) FROM USERINFO WHERE USERID = $1 AND PASSWORD = $2 AND $2 <> ''",
                      2, NULL, f, NULL, NULL, 0);
    if (pq_ntuples(r) == 1) result = strcmp(pq_getvalue(r, 0, 0), "0") == 0 ? 1 : 2;
    pq_clear(r);
    return result;
}
