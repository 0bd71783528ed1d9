/*
 * Stand-in for Windows' user32.dll, which these Linux machines lack: the three
 * functions that Utility declares, done over X11 for Mono's Windows Forms.
 * Mono loads it as libuser32.so for DllImport("user32.dll").
 */
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

static Display *display;
static int failed;

static int ignoreError(Display *d, XErrorEvent *e)
{
    failed = 1;
    return 0;
}

static int openDisplay(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display != NULL;
}

/* Keeps X errors (a window gone meanwhile) from ending the process. */
static XErrorHandler trapErrors(void)
{
    failed = 0;
    return XSetErrorHandler(ignoreError);
}

static int releaseErrors(XErrorHandler previous)
{
    XSync(display, False);
    XSetErrorHandler(previous);
    return !failed;
}

static int matches(Window w, const char *className, const char *title)
{
    XClassHint hint = {0};
    char *name = NULL;
    int found = 1;
    if (className)
        found = XGetClassHint(display, w, &hint) && hint.res_class && !strcmp(hint.res_class, className);
    if (found && title)
        found = XFetchName(display, w, &name) && name && !strcmp(name, title);
    if (hint.res_name) XFree(hint.res_name);
    if (hint.res_class) XFree(hint.res_class);
    if (name) XFree(name);
    return found;
}

static Window search(Window parent, const char *className, const char *title)
{
    Window root, up, *children = NULL, found = 0;
    unsigned int count, i;
    if (!XQueryTree(display, parent, &root, &up, &children, &count))
        return 0;
    for (i = 0; i < count && !found; i++)
    {
        if (matches(children[i], className, title))
        {
            /* A Mono form's Handle is the client window inside the top-level window that carries its title. */
            Window *inner = NULL;
            unsigned int innerCount = 0;
            found = children[i];
            if (XQueryTree(display, found, &root, &up, &inner, &innerCount) && innerCount > 0)
                found = inner[0];
            if (inner) XFree(inner);
        }
        else
            found = search(children[i], className, title);
    }
    if (children) XFree(children);
    return found;
}

Window FindWindow(const char *className, const char *title)
{
    XErrorHandler previous;
    Window found;
    if (!openDisplay()) return 0;
    previous = trapErrors();
    found = search(DefaultRootWindow(display), className, title);
    releaseErrors(previous);
    return found;
}

int PostMessage(Window hWnd, unsigned int msg, int wParam, int lParam)
{
    XEvent event;
    XErrorHandler previous;
    if (!openDisplay() || !hWnd) return 0;
    previous = trapErrors();
    memset(&event, 0, sizeof event);
    event.xclient.type = ClientMessage;
    event.xclient.window = hWnd;
    event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
    event.xclient.format = 32;
    event.xclient.data.l[0] = hWnd;
    event.xclient.data.l[1] = msg;
    event.xclient.data.l[2] = wParam;
    event.xclient.data.l[3] = lParam;
    XSendEvent(display, hWnd, False, 0, &event);
    return releaseErrors(previous);
}

/* X11 has no message filter: allowing a message always succeeds. */
int ChangeWindowMessageFilterEx(Window hWnd, unsigned int msg, unsigned int action, void *changeInfo)
{
    return 1;
}
