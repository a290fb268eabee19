/* Stand-in for the vendor's YSRSConst.dll (Windows-only): hands the code the login of the local EMR
   database. The login comes from the settings YSR_DB_USER and YSR_DB_PASSWORD (environment);
   without them there is no login and the calls answer FALSE. The values are handed on as they are
   (the YSRCrypto stand-in's decryption passes them through). */
#include <stdlib.h>
#include <string.h>

static int get_login(int index, char *userId, char *password)
{
    const char *u = getenv("YSR_DB_USER");
    const char *p = getenv("YSR_DB_PASSWORD");
    if (index < 0 || !u || !p || !*u)
        return 0;
    strcpy(userId, u);
    strcpy(password, p);
    return 1;
}

/* Sybase SQL Anywhere 로그인 */
int GetDBConstData(int index, char *userId, char *password) { return get_login(index, userId, password); }

/* PostgreSQL 로그인 */
int GetPgDBConstData(int index, char *userId, char *password) { return get_login(index, userId, password); }
