/*
 * Stand-in for the companion program that drives the multi-monitor mouse
 * driver, which these machines lack. It opens the window that the program
 * looks for (class MUMOAPPGUI, title mumoapp_gui), tells the program the
 * monitor count given as its argument, and answers each command it gets.
 * Started as: mumoapp N
 */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

/* The values of constants in Utility_and_Constants.cs. */
#define WM_USER 0x0400
#define WM_CONFIG_UPDATED (WM_USER + 1)
#define WM_MONITOR_DATA (WM_USER + 2)
#define WM_IDENTIFY_MONITORS (WM_USER + 3)
#define WM_MUMOAPP_RESPONSE (WM_USER + 4)
#define WMAPP_MONITOR_CONFIG (0x8000 + 3)

/* From libuser32.so, the user32 stand-in beside this file. */
Window FindWindow(const char *className, const char *title);
int PostMessage(Window hWnd, unsigned int msg, int wParam, int lParam);

/* The program's window carries one of the titles defaultString and customString in Resources.resx. */
static Window findProgram(void)
{
    Window found = FindWindow(NULL, "Welvenix - Default");
    return found ? found : FindWindow(NULL, "Welvenix - Custom");
}

int main(int argc, char **argv)
{
    Display *display = XOpenDisplay(NULL);
    XClassHint hint = { "mumoapp", "MUMOAPPGUI" };
    Atom postAtom;
    Window window, program = 0;
    XEvent event;
    int tries;

    if (!display || argc < 2)
    {
        fprintf(stderr, "usage: mumoapp N (needs DISPLAY)\n");
        return 1;
    }
    window = XCreateSimpleWindow(display, DefaultRootWindow(display), 0, 0, 120, 20, 0, 0, 0);
    XSetClassHint(display, window, &hint);
    XStoreName(display, window, "mumoapp_gui");
    XMapWindow(display, window);
    XFlush(display);
    postAtom = XInternAtom(display, "_SWF_PostMessageAtom", False);

    for (tries = 0; tries < 50 && !(program = findProgram()); tries++)
        usleep(100000);
    if (program)
        PostMessage(program, WMAPP_MONITOR_CONFIG, WM_MONITOR_DATA, atoi(argv[1]));

    for (;;)
    {
        XNextEvent(display, &event);
        if (event.type != ClientMessage || event.xclient.message_type != postAtom
                || event.xclient.data.l[1] != WMAPP_MONITOR_CONFIG)
            continue;
        if (event.xclient.data.l[2] == WM_CONFIG_UPDATED)
            printf("WM_CONFIG_UPDATED\n");
        else if (event.xclient.data.l[2] == WM_IDENTIFY_MONITORS)
            printf("WM_IDENTIFY_MONITORS\n");
        else
            continue;
        fflush(stdout);
        PostMessage(findProgram(), WMAPP_MONITOR_CONFIG, WM_MUMOAPP_RESPONSE, 0);
    }
}
