/* Helper of the QR scanner stand-in (stubs/QrScanner): its port is a pty without modem lines (DTR/RTS), and Mono's
   SerialPort.Open fails when ioctl(TIOCMGET) fails with ENOTTY. Put on the kiosk side's process with LD_PRELOAD, it answers
   the modem line requests of such a port with "no lines, success" (any other ioctl goes through as it is). */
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
