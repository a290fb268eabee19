/* Stand-in for ZalrarenImpl.dll (Windows-only), the EMR's notifier to the Zalraren platform (014 Util/ZalrarenImplMethods.cs).
   Strings are UTF-16 (CharSet.Unicode). Init opens a session and Dest closes it; between them:
   - Execute(command, params): TRUE for the platform commands the EMR sends (POSTSTAUSWITHJKEY, POSTWAITINGNUM,
     POSTNEWWAIT, PUTRSVSTATE, PUTWAITRANKEND, POSTVISITREQUEST), FALSE for any other or outside a session.
   - ExecuteAPICall(command, params, response): POSTVISITREQUEST (userId\akey\awaitRank\afamilyMemberId) answers the
     platform's new visit request {"_id":"..."}: 24 hex digits like the platform's ids, the time in seconds (8) and an
     FNV-1a hash of the request (16). Any other command, or outside a session: FALSE. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>
#include <time.h>

static int session;
static const char *commands[] = { "POSTSTAUSWITHJKEY", "POSTWAITINGNUM", "POSTNEWWAIT", "PUTRSVSTATE", "PUTWAITRANKEND", "POSTVISITREQUEST" };

void Init(void) { session = 1; }
void Dest(void) { session = 0; }

/* UTF-16 command equal to the ASCII name */
static int is(const uint16_t *command, const char *name)
{
    while (*name && *command == (uint16_t)*name) { command++; name++; }
    return !*name && !*command;
}

int Execute(const uint16_t *command, const uint16_t *params)
{
    unsigned i;
    for (i = 0; session && i < sizeof commands / sizeof *commands; i++)
        if (is(command, commands[i])) return 1;
    return 0;
}

int ExecuteAPICall(const uint16_t *command, const uint16_t *params, uint16_t *response)
{
    uint64_t h = 14695981039346656037ULL;
    char id[64];
    int i;
    if (!session || !is(command, "POSTVISITREQUEST") || !*params) return 0;
    for (; *params; params++) h = (h ^ *params) * 1099511628211ULL;
    snprintf(id, sizeof id, "{\"_id\":\"%08x%016llx\"}", (unsigned)time(NULL), (unsigned long long)h);
    for (i = 0; id[i]; i++) response[i] = (uint16_t)id[i];
    response[i] = 0;
    return 1;
}
