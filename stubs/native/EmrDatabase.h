/* Shared by the native stand-ins that reach the EMR database (AlromexMobileSelfCounter, UBInterface, the document
   renderers): libpq (libpq.so.5) loaded at run time, and a connection to PostgreSQL ysr2000 found as the C# code finds it:
   DBServer.ini (PGHostIpAddress, PGPort) of the install folder (install("YSR2000")), login from YSR_DB_USER / YSR_DB_PASSWORD. */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

static void *(*pq_connectdb)(const char *);
static int (*pq_status)(const void *);
static void *(*pq_execParams)(void *, const char *, int, const void *, const char *const *, const int *, const int *, int);
static int (*pq_resultStatus)(const void *);
static int (*pq_ntuples)(const void *);
static char *(*pq_getvalue)(const void *, int, int);
static char *(*pq_cmdTuples)(void *);
static void (*pq_clear)(void *);
static void (*pq_finish)(void *);

/* D:\<name>, C:\<name>, E:\<name>, F:\<name>: the first that exists (relative to the working folder, as the C# code finds it) */
static const char *install(const char *name)
{
    static char dir[64];
    struct stat st;
    const char *d;
    for (d = "DCEF"; *d; d++) {
        snprintf(dir, sizeof dir, "%c:\\%s", *d, name);
        if (stat(dir, &st) == 0) return dir;
    }
    return NULL;
}

/* a new connection to the EMR database, or NULL (no login, no libpq, or the database can't be reached) */
static void *emr_connect(void)
{
    static void *lib;
    const char *u = getenv("YSR_DB_USER"), *p = getenv("YSR_DB_PASSWORD");
    const char *dir = install("YSR2000");
    char path[64], line[256], host[128] = "127.0.0.1", port[16] = "5432", info[512];
    FILE *f = NULL;
    void *conn;
    if (dir) { snprintf(path, sizeof path, "%s/DBServer.ini", dir); f = fopen(path, "r"); }
    while (f && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (strncmp(line, "PGHostIpAddress=", 16) == 0) snprintf(host, sizeof host, "%s", line + 16);
        if (strncmp(line, "PGPort=", 7) == 0) snprintf(port, sizeof port, "%s", line + 7);
    }
    if (f) fclose(f);
    if (!u || !p || (!lib && !(lib = dlopen("libpq.so.5", RTLD_NOW))))
        return NULL;
    pq_connectdb = dlsym(lib, "PQconnectdb"); pq_status = dlsym(lib, "PQstatus");
    pq_execParams = dlsym(lib, "PQexecParams"); pq_resultStatus = dlsym(lib, "PQresultStatus");
    pq_ntuples = dlsym(lib, "PQntuples"); pq_getvalue = dlsym(lib, "PQgetvalue");
    pq_cmdTuples = dlsym(lib, "PQcmdTuples"); pq_clear = dlsym(lib, "PQclear"); pq_finish = dlsym(lib, "PQfinish");
    snprintf(info, sizeof info, "host=%s port=%s dbname=ysr2000 user=%s password=%s client_encoding=UTF8", host, port, u, p);
    conn = pq_connectdb(info);
    if (pq_status(conn) == 0) return conn;
    pq_finish(conn);
    return NULL;
}
