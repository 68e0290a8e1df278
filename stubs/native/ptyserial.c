/* Stand-in for a serial line's modem-control lines on a pseudo-terminal, loaded with
 * LD_PRELOAD. Mono's SerialPort sets DTR and RTS when it opens a port; a pseudo-terminal (the
 * relay console stand-in's /dev/ttyUSB... from socat) has no such lines and the kernel refuses
 * those requests, so here they succeed with all lines low. Every other ioctl is passed on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, argument);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        result = 0;
    }
    return result;
}
