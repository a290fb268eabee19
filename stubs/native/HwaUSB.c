/* 대역(stand-in): 화성 HMK-072 영수증 프린터의 Lib\HwaUSB.dll.
 * Linux 의 USB 프린터 장치(/dev/usb/lp0)가 있으면 연결(0), 없으면 연결 안 됨(-1).
 * 상태 바이트: 열린 장치는 정상(0), 장치가 없으면 bit 7 (None). */
#include <fcntl.h>

static int fd = -1;

int UsbOpen(const char *model)
{
    if (fd < 0) fd = open("/dev/usb/lp0", O_RDWR);
    return fd < 0 ? -1 : 0;
}

int NewRealRead(void)
{
    return fd < 0 ? 0x80 : 0;
}
