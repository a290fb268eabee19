/* Stand-in for Lib\HwaUSB.dll of the Hwasung HMK-072 receipt printer (Windows-only).
   UsbOpen connects (0) when Linux has the USB printer device /dev/usb/lp0, else -1 (not connected).
   NewRealRead's status byte: 0 (normal) for the open device, bit 7 (None) without it. */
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
