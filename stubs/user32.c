/* Stand-in for user32.dll on Linux: answers the user32 calls that Win32ApiUtils makes from the X
   server through Xlib. The root window is the desktop, a window's text is its name (UTF-8) and
   its class name the class of its WM_CLASS. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <stdlib.h>
#include <string.h>

#define GW_HWNDNEXT 2
#define GW_CHILD 5

static Display *display;

static int ignore_error(Display *d, XErrorEvent *e) { return 0; }

static Display *open_display(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

static int copy_out(const char *text, char *buffer, int size)
{
    int n = text ? strlen(text) : 0;
    if (size <= 0)
        return 0;
    if (n >= size)
        n = size - 1;
    memcpy(buffer, text ? text : "", n);
    buffer[n] = 0;
    return n;
}

void *GetDesktopWindow(void)
{
    Display *d = open_display();
    return d ? (void *)DefaultRootWindow(d) : NULL;
}

void *GetWindow(void *hwnd, unsigned int cmd)
{
    Display *d = open_display();
    Window root, parent, *children = NULL, found = 0, w = (Window)hwnd;
    unsigned int count = 0, i;
    if (!d)
        return NULL;
    XErrorHandler old = XSetErrorHandler(ignore_error);
    if (cmd == GW_CHILD && XQueryTree(d, w, &root, &parent, &children, &count) && count)
        found = children[0];
    else if (cmd == GW_HWNDNEXT && XQueryTree(d, w, &root, &parent, &children, &count) && parent)
    {
        XFree(children);
        children = NULL;
        if (XQueryTree(d, parent, &root, &parent, &children, &count))
            for (i = 0; i + 1 < count; i++)
                if (children[i] == w)
                    found = children[i + 1];
    }
    if (children)
        XFree(children);
    XSetErrorHandler(old);
    return (void *)found;
}

int GetWindowTextA(void *hwnd, char *buffer, int size)
{
    Display *d = open_display();
    XTextProperty prop;
    char **list = NULL;
    int count = 0, n;
    if (!d)
        return copy_out(NULL, buffer, size);
    XErrorHandler old = XSetErrorHandler(ignore_error);
    if ((XGetTextProperty(d, (Window)hwnd, &prop, XInternAtom(d, "_NET_WM_NAME", False)) ||
         XGetWMName(d, (Window)hwnd, &prop)) && prop.value)
    {
        Xutf8TextPropertyToTextList(d, &prop, &list, &count);
        XFree(prop.value);
    }
    XSetErrorHandler(old);
    n = copy_out(count > 0 ? list[0] : NULL, buffer, size);
    if (list)
        XFreeStringList(list);
    return n;
}

int GetClassNameA(void *hwnd, char *buffer, int size)
{
    Display *d = open_display();
    XClassHint hint = { NULL, NULL };
    int n;
    if (!d)
        return copy_out(NULL, buffer, size);
    XErrorHandler old = XSetErrorHandler(ignore_error);
    XGetClassHint(d, (Window)hwnd, &hint);
    XSetErrorHandler(old);
    n = copy_out(hint.res_class, buffer, size);
    if (hint.res_name)
        XFree(hint.res_name);
    if (hint.res_class)
        XFree(hint.res_class);
    return n;
}
