/*
 * Part of the stand-in plate charger (see Charger.cs): the modem lines of its serial line.
 * The charger is reached over a pseudo-terminal, which has no modem lines, and on this kernel asking a
 * pseudo-terminal for them fails with ENOTTY, which Mono's SerialPort.Open does not accept (it sets DTR
 * and RTS on every port it opens). Loaded with LD_PRELOAD into the process that opens the port, this
 * library answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC on a terminal that has no modem lines as a
 * serial line would: it keeps the DTR and RTS that were set, and reports CTS, DSR and CD as on. Every
 * other call, and every device that has modem lines, goes to the C library unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

#define MAX_FDS 1024

static int lines[MAX_FDS];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (next_ioctl == NULL)
        next_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = next_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && fd >= 0 && fd < MAX_FDS && isatty(fd)) {
        int *bits = (int *)arg;
        switch (request) {
        case TIOCMGET:
            *bits = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
            return 0;
        case TIOCMSET:
            lines[fd] = *bits & (TIOCM_DTR | TIOCM_RTS);
            return 0;
        case TIOCMBIS:
            lines[fd] |= *bits & (TIOCM_DTR | TIOCM_RTS);
            return 0;
        case TIOCMBIC:
            lines[fd] &= ~*bits;
            return 0;
        }
        errno = ENOTTY;
    }
    return result;
}
