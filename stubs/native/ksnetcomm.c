/* 대역(stand-in): KSNET 카드단말 에이전트 DLL C:\KSAGENT\ksnetcomm.dll 의 KSCATApproval (에이전트와 단말까지 대신한다).
 * 단말에 꽂힌 카드는 환경 변수 KSNET_CARD(카드번호)이고, 없으면 카드가 없는 단말처럼 답한다.
 * 요청 전문을 읽어 응답 전문의 고정 위치(상태 40, 응답코드 41, 승인일 49, 카드명 62, 메시지 78, 승인번호 94,
 * VAN 거래번호 106, 마스킹 카드번호 336; 카드 확인 S4 는 11)에 답을 쓰고 응답 길이를 돌려준다.
 *  - S4 (카드 삽입 확인): 카드가 있으면 "INS"
 *  - 0200 승인: 카드가 있으면 승인(O), 승인번호와 거래번호는 시각과 금액에서 만든다; 없으면 거절(X)
 *  - 0420 취소: 원거래 승인번호를 돌려준다; 노카드 취소(KSVTR)는 카드 없이 받은 거래번호로 취소한다 */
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
    if (len < 14 || !fs || fs - req < 150 || fs + 99 > req + len) return -1; /* 전문 오류 */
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
