/* 대역(stand-in) 보조: QR 스캐너 stand-in(stubs/QrScanner)의 가상 포트는 pty 라 모뎀 신호선(DTR/RTS)이 없고,
 * Mono 의 SerialPort.Open 은 ioctl(TIOCMGET) 이 ENOTTY 로 실패하면 포트를 열지 못한다.
 * LD_PRELOAD 로 얹으면 신호선이 없는 포트의 모뎀 신호 요청을 "신호 없음, 성공" 으로 답한다 (그 밖의 ioctl 은 그대로). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    static int (*real)(int, unsigned long, void *);
    if (!real) real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return r;
}
