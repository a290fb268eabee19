/* Stand-in for KSCATApproval of the KSNET card terminal agent DLL C:\KSAGENT\ksnetcomm.dll (Windows-only); it plays the agent
   and the terminal. The card in the terminal is the setting KSNET_CARD (card number, environment); without it the terminal has no card.
   It reads the request telegram and writes the answer at the fixed places of the response telegram (status 40, response code 41,
   approval date 49, card name 62, message 78, approval number 94, VAN transaction number 106, masked card number 336; 11 for the
   S4 card check), returning the response length:
    - S4 (card inserted?): "INS" with a card, "OUT" without
    - 0200 approval: approved (O) with a card, approval and transaction numbers made from the time and the amount; refused (X) without
    - 0420 cancel: answers the original approval number; a no-card cancel (KSVTR) cancels by the transaction number it is given */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

static void put(unsigned char *r, int at, const char *s) { memcpy(r + at, s, strlen(s)); }

int KSCATApproval(unsigned char *res, const char *ip, int port, const char *req, int len, int option)
{
    const char *card = getenv("KSNET_CARD");
    int hasCard = card && *card;
    char buf[64];
    time_t now = time(NULL);
    memset(res, ' ', 400);
    res[0] = 2;

    if (len > 6 && req[0] == 2 && strncmp(req + 5, "S4", 2) == 0) {
        put(res, 1, "0020S4");
        put(res, 11, hasCard ? "INS" : "OUT");
        return 20;
    }

    const char *fs = memchr(req, 28, len);
    if (len < 14 || !fs || fs - req < 150 || fs + 99 > req + len) return -1; /* bad telegram */
    int cancel = strncmp(req + 9, "0420", 4) == 0;
    int noCard = cancel && strncmp(fs - 37, "KSVTR", 5) == 0;
    long total = strtol((snprintf(buf, 13, "%.12s", fs + 3), buf), NULL, 10);

    put(res, 1, "0400IC01");
    put(res, 9, cancel ? "0430" : "0210");
    if (!hasCard && !noCard) {
        put(res, 40, "X8326");
        put(res, 78, "NO CARD");
        return 400;
    }
    put(res, 40, "O0000");
    strftime(buf, sizeof buf, "%y%m%d", localtime(&now));
    put(res, 49, buf);
    if (hasCard && !noCard) {
        put(res, 62, card[0] == '4' ? "VISA" : card[0] == '5' ? "MASTER" : card[0] == '9' ? "BC" : "CARD");
        size_t n = strlen(card);
        snprintf(buf, sizeof buf, "%.6s%.*s%s", card, (int)(n > 10 ? n - 10 : 0), "******************", n > 10 ? card + n - 4 : "");
        put(res, 336, buf);
    }
    if (cancel) snprintf(buf, 13, "%.12s", fs + 81);
    else snprintf(buf, sizeof buf, "%08ld", (long)((now * 7 + total) % 100000000));
    put(res, 94, buf);
    if (noCard) snprintf(buf, 21, "%.20s", fs - 150);
    else strftime(buf, sizeof buf, "KS%y%m%d%H%M%S", localtime(&now));
    put(res, 106, buf);
    return 400;
}
