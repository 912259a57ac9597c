/*
 * Stand-in for the user32.dll and gdi32.dll functions SplInter calls, for this Linux machine
 * (mono + X11), where those Windows libraries do not exist. App.config maps both dll names to
 * libwin32stub.so. SetWindowPos restacks the X windows; DeleteObject frees the bitmap that
 * mono's Bitmap.GetHbitmap made; the other functions only report success.
 */
#include <stdint.h>
#include <dlfcn.h>
#include <X11/Xlib.h>

#define SWP_NOZORDER 0x0004

static Display *display = NULL;

/* The window that stacks: the ancestor of w whose parent is the root window. */
static Window TopLevel(Window w)
{
    Window root;
    Window parent;
    Window *children;
    unsigned int count;

    while (XQueryTree(display, w, &root, &parent, &children, &count))
    {
        if (children != NULL)
        {
            XFree(children);
        }
        if (parent == root || parent == 0)
        {
            break;
        }
        w = parent;
    }
    return w;
}

/* user32 */

int SetWindowPos(void *hWnd, void *hWndInsertAfter, int X, int Y, int cx, int cy, unsigned int uFlags)
{
    intptr_t after = (intptr_t)hWndInsertAfter;
    Window w;

    if (uFlags & SWP_NOZORDER)
    {
        return 1;
    }
    if (display == NULL)
    {
        display = XOpenDisplay(NULL);
        if (display == NULL)
        {
            return 0;
        }
    }
    w = TopLevel((Window)(uintptr_t)hWnd);
    if (after == 1)
    {
        XLowerWindow(display, w);
    }
    else if (after == 0 || after == -1)
    {
        XRaiseWindow(display, w);
    }
    else
    {
        XWindowChanges changes;
        changes.sibling = TopLevel((Window)(uintptr_t)hWndInsertAfter);
        changes.stack_mode = Below;
        XConfigureWindow(display, w, CWSibling | CWStackMode, &changes);
    }
    XSync(display, False);
    return 1;
}

void *GetDC(void *hWnd)
{
    return (void *)1;
}

int ReleaseDC(void *hWnd, void *hDC)
{
    return 1;
}

int UpdateLayeredWindow(void *hwnd, void *hdcDst, void *pptDst, void *psize, void *hdcSrc,
                        void *pprSrc, int crKey, void *pblend, int dwFlags)
{
    return 1;
}

int SetSysColors(int cElements, const int *lpaElements, const int *lpaRgbValues)
{
    return 1;
}

int SystemParametersInfo(int uAction, int uParam, const char *lpvParam, int fuWinIni)
{
    return 1;
}

/* gdi32 */

void *CreateCompatibleDC(void *hDC)
{
    return (void *)1;
}

int DeleteDC(void *hdc)
{
    return 1;
}

void *SelectObject(void *hDC, void *hObject)
{
    return (void *)1;
}

/*
 * Under mono, Bitmap.GetHbitmap returns a new libgdiplus bitmap (a copy that nothing else
 * holds), so it is freed here with GdipDisposeImage.
 */
int DeleteObject(void *hObject)
{
    static int (*dispose)(void *) = NULL;

    if (hObject == NULL)
    {
        return 1;
    }
    if (dispose == NULL)
    {
        void *lib = dlopen("libgdiplus.so.0", RTLD_NOW);
        if (lib != NULL)
        {
            dispose = (int (*)(void *))dlsym(lib, "GdipDisposeImage");
        }
    }
    if (dispose != NULL)
    {
        dispose(hObject);
    }
    return 1;
}
