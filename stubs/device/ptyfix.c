/* Stands in for the modem-control lines that a pty lacks, so that Mono's SerialPort opens
 * the stand-in's pty (stubs/device/run). Mono 6.8's set_signal (libMonoPosixHelper)
 * asks the line states with TIOCMGET and sets DTR/RTS with TIOCMSET; a pty answers ENOTTY
 * and SerialPort.Open throws "Inappropriate ioctl for device". This preload library answers
 * those modem-line ioctls itself, only when the real call fails with ENOTTY (the lines are
 * kept in one variable); every other call goes to the real ioctl unchanged.
 *   build: gcc -shared -fPIC -o ptyfix.so ptyfix.c -ldl      (done by stubs/device/mono-pty)
 *   use:   LD_PRELOAD=/path/ptyfix.so mono GMIVUpdate.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real_ioctl(fd, request, arg);
    if (r == -1 && errno == ENOTTY && arg != NULL) {
        if (request == TIOCMGET)
            *(int *)arg = lines;
        else if (request == TIOCMSET)
            lines = *(int *)arg;
        else if (request == TIOCMBIS)
            lines |= *(int *)arg;
        else if (request == TIOCMBIC)
            lines &= ~*(int *)arg;
        else
            return r;
        errno = 0;
        return 0;
    }
    return r;
}
