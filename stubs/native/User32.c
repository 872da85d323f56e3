/* Stand-in for the Windows User32.dll functions that code running under Mono calls (001's MsgSender and
 * MonitorDeviceHelper). Windows are the top-level windows of the X display ($DISPLAY), found by title through
 * Xlib. A posted message is not delivered: PostMessage appends "hwnd msg wParam lParam" (hwnd and msg in hex)
 * to the log named by POSTMESSAGE_LOG, else PostMessage.log beside this library. */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static int has_title(Display *display, Window window, const char *title)
{
    int found = 0;
    char *name = NULL;
    Atom type;
    int format;
    unsigned long count, after;
    unsigned char *utf8 = NULL;

    if (XFetchName(display, window, &name) && name) {
        found = strcmp(name, title) == 0;
        XFree(name);
    }
    if (!found && XGetWindowProperty(display, window, XInternAtom(display, "_NET_WM_NAME", False), 0, 1024, False,
            XInternAtom(display, "UTF8_STRING", False), &type, &format, &count, &after, &utf8) == Success && utf8) {
        found = strcmp((char *)utf8, title) == 0;
        XFree(utf8);
    }
    return found;
}

/* The class name is not looked at; a null title finds nothing. */
intptr_t FindWindow(const char *className, const char *windowName)
{
    Display *display;
    Window root, parent, *children = NULL;
    unsigned int count, i;
    intptr_t found = 0;

    if (!windowName || !(display = XOpenDisplay(NULL)))
        return 0;
    if (XQueryTree(display, DefaultRootWindow(display), &root, &parent, &children, &count)) {
        for (i = 0; i < count && !found; i++)
            if (has_title(display, children[i], windowName))
                found = (intptr_t)children[i];
        if (children)
            XFree(children);
    }
    XCloseDisplay(display);
    return found;
}

int PostMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    char path[4096];
    const char *log = getenv("POSTMESSAGE_LOG");
    Dl_info self;
    FILE *file;

    if (!log && dladdr((void *)PostMessage, &self) && self.dli_fname) {
        const char *slash = strrchr(self.dli_fname, '/');
        int length = slash ? (int)(slash - self.dli_fname + 1) : 0;
        snprintf(path, sizeof path, "%.*sPostMessage.log", length, self.dli_fname);
        log = path;
    }
    if (!log || !(file = fopen(log, "a")))
        return 0;
    fprintf(file, "0x%lx 0x%x %d %d\n", (long)hWnd, msg, wParam, lParam);
    fclose(file);
    return 1;
}

/* Device notifications never come here; the handle only tells the caller that registering worked. */
intptr_t RegisterDeviceNotification(intptr_t hRecipient, void *notificationFilter, int flags)
{
    static intptr_t handles;
    return ++handles;
}
