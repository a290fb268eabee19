/* Shared part of the stand-ins for the vendor's document renderers MedicalReceiptImpl.dll, DetailedMedicalExpenseImpl.dll and
   PrescriptionImpl.dll (Windows-only; 002 DalviVia calls them through Utils/<Name>ImplMethods.cs: stdcall, UTF-16 strings, JSON out).
   Like the real ones they read the visit from the EMR database, PostgreSQL ysr2000 (host and port from DBServer.ini of the install
   folder, login from YSR_DB_USER / YSR_DB_PASSWORD, libpq loaded at run time), and leave their
   files in <ALROMEX2000>\Temp (the first of D:\ALROMEX2000, C:\, E:, F: that exists, as DalviVia's PathUtil finds it; else .\Temp):
   <kind>_<chart>_<wno>_<date> .png (a blank page), .pdf (one blank page), .json (the data the 016 models read, built by the
   database from the visit's rows) and, for the pharmacy, _QR.bmp. The data JSON depends only on the rows, so it changes when they do. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "EmrDatabase.h"

#define OUT_CHARS 4096   /* the callers' StringBuilder capacity */

static const unsigned char png[] = {   /* 1x1 white */
    0x89, 0x50, 0x4e, 0x47, 0x0d, 0x0a, 0x1a, 0x0a, 0x00, 0x00, 0x00, 0x0d, 0x49, 0x48, 0x44, 0x52, 0x00, 0x00,
    0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x02, 0x00, 0x00, 0x00, 0x90, 0x77, 0x53, 0xde, 0x00, 0x00, 0x00,
    0x0c, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9c, 0x63, 0xf8, 0xff, 0xff, 0x3f, 0x00, 0x05, 0xfe, 0x02, 0xfe, 0x0d,
    0xef, 0x46, 0xb8, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4e, 0x44, 0xae, 0x42, 0x60, 0x82 };
static const unsigned char bmp[] = {   /* 1x1 white, 24 bit */
    0x42, 0x4d, 0x3a, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x36, 0x00, 0x00, 0x00, 0x28, 0x00, 0x00, 0x00,
    0x01, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x00, 0x18, 0x00, 0x00, 0x00, 0x00, 0x00, 0x04, 0x00,
    0x00, 0x00, 0x13, 0x0b, 0x00, 0x00, 0x13, 0x0b, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
    0xff, 0xff, 0xff, 0x00 };
static const char pdf[] = "%PDF-1.4\n1 0 obj <</Type/Catalog/Pages 2 0 R>> endobj\n2 0 obj <</Type/Pages/Kids[3 0 R]/Count 1>> endobj\n"
    "3 0 obj <</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]>> endobj\nxref\n0 4\n0000000000 65535 f \n0000000009 00000 n \n"
    "0000000054 00000 n \n0000000105 00000 n \ntrailer <</Size 4/Root 1 0 R>>\nstartxref\n170\n%%EOF\n";

/* the arguments in UTF-8; the files' paths, escaped for JSON */
static char arg[8][512], image[512], pdfPath[512], dataPath[512], qrPath[512];

static void utf8(const uint16_t *w, char *o)
{
    char *e = o + 508;
    for (; w && *w && o < e; w++) {
        if (*w < 0x80) *o++ = (char)*w;
        else if (*w < 0x800) { *o++ = 0xc0 | *w >> 6; *o++ = 0x80 | (*w & 0x3f); }
        else { *o++ = 0xe0 | *w >> 12; *o++ = 0x80 | (*w >> 6 & 0x3f); *o++ = 0x80 | (*w & 0x3f); }
    }
    *o = 0;
}

/* the caller's output: the JSON of fmt, in UTF-16; returns ok */
static int answer(uint16_t *output, int ok, const char *fmt, ...)
{
    char s[OUT_CHARS * 3];
    const unsigned char *u = (const unsigned char *)s;
    uint16_t *e = output + OUT_CHARS - 1;
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(s, sizeof s, fmt, ap);
    va_end(ap);
    while (*u && output < e) {
        if (*u < 0x80) *output++ = *u++;
        else if (*u < 0xe0) { *output++ = (u[0] & 0x1f) << 6 | (u[1] & 0x3f); u += 2; }
        else { *output++ = (u[0] & 0x0f) << 12 | (u[1] & 0x3f) << 6 | (u[2] & 0x3f); u += 3; }
    }
    *output = 0;
    return ok;
}

/* the first value of the first row of sql run with text parameters (malloc'd), NULL when there is none or no database */
static char *query(const char *sql, int n, const char *const *params)
{
    void *conn = emr_connect(), *r;
    char *value = NULL;
    if (!conn) return NULL;
    r = pq_execParams(conn, sql, n, NULL, params, NULL, NULL, 0);
    if (pq_ntuples(r) > 0) value = strdup(pq_getvalue(r, 0, 0));
    pq_clear(r);
    pq_finish(conn);
    return value;
}

/* writes <ALROMEX2000>\Temp\<name> and puts its path, escaped for JSON, in json */
static void put(const char *name, const void *data, size_t size, char *json)
{
    const char *root = install("ALROMEX2000");
    char path[400], *s;
    FILE *f;
    snprintf(path, sizeof path, "%s/Temp", root ? root : ".");
    mkdir(path, 0777);
    snprintf(path + strlen(path), sizeof path - strlen(path), "/%s", name);
    if ((f = fopen(path, "wb"))) { fwrite(data, 1, size, f); fclose(f); }
    for (s = path; *s; s++) { if (*s == '\\' || *s == '"') *json++ = '\\'; *json++ = *s; }
    *json = 0;
}

/* the visit's data from sql (parameters params); on a row writes the document's files <kind>_<chart>_<wno>_<date>.*, else 0 */
static int render(const char *kind, const char *chart, const char *wno, const char *date, int qr, const char *sql, int n, const char *const *params)
{
    char name[300], file[320];
    char *data = query(sql, n, params);
    if (!data || !*data) { free(data); return 0; }
    snprintf(name, sizeof name, "%s_%s_%s_%s", kind, chart, wno, date);
    snprintf(file, sizeof file, "%s.json", name); put(file, data, strlen(data), dataPath);
    snprintf(file, sizeof file, "%s.png", name); put(file, png, sizeof png, image);
    snprintf(file, sizeof file, "%s.pdf", name); put(file, pdf, sizeof pdf - 1, pdfPath);
    snprintf(file, sizeof file, "%s_QR.bmp", name); if (qr) put(file, bmp, sizeof bmp, qrPath);
    free(data);
    return 1;
}
