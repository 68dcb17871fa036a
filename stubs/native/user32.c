/*
 * Stand-in for user32.dll, built here as libuser32.so: only SetCursorPos, which moves the X
 * pointer of the display in DISPLAY (through the libX11 that the process has) and writes the
 * coordinates to standard error. On Windows the system's user32.dll is used.
 */
#include <dlfcn.h>
#include <stdio.h>

typedef void *(*open_display)(const char *name);
typedef unsigned long (*default_root_window)(void *display);
typedef int (*warp_pointer)(void *display, unsigned long source, unsigned long destination, int source_x,
                            int source_y, unsigned int source_width, unsigned int source_height, int x, int y);
typedef int (*sync)(void *display, int discard);

int SetCursorPos(int x, int y)
{
    static void *display;
    static warp_pointer warp;
    static sync flush;
    static unsigned long root;

    fprintf(stderr, "user32: SetCursorPos %d %d\n", x, y);
    if (!display) {
        void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
        if (!x11)
            return 0;
        display = ((open_display)dlsym(x11, "XOpenDisplay"))(NULL);
        if (!display)
            return 0;
        root = ((default_root_window)dlsym(x11, "XDefaultRootWindow"))(display);
        warp = (warp_pointer)dlsym(x11, "XWarpPointer");
        flush = (sync)dlsym(x11, "XSync");
    }
    warp(display, 0, root, 0, 0, 0, 0, x, y);
    flush(display, 0);
    return 1;
}
