/*
 * pty fix: a stand-in helper for running on Linux, not part of the program.
 * Mono 6.8's SerialPort.Open sets the RTS/DTR modem lines, which a pseudo-terminal lacks, so the
 * ioctl fails with ENOTTY and Open throws. Loaded with LD_PRELOAD, this lets the four modem-line
 * ioctls succeed on such a device, TIOCMGET reporting no lines set.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (real_ioctl == NULL)
    {
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
        {
            *(int *)arg = 0;
        }
        return 0;
    }
    return result;
}
