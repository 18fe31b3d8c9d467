/* Stand-in for a serial port's modem-control lines on a pseudo-terminal (the device stand-in's
 * --pty mode). A Linux pty has no DTR/RTS lines, so ioctl TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC fail
 * with ENOTTY and Mono's SerialPort.Open gives up; here they succeed with no lines set.
 * Build: gcc -shared -fPIC -o /tmp/ptyserial.so stubs/ptyserial.c -ldl
 * Use:   LD_PRELOAD=/tmp/ptyserial.so mono CyveVo.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return r;
}
