/*
 * Stand-in for the user32.dll and gdi32.dll functions SplInter calls, for this Linux machine
 * (mono + X11), where those Windows libraries do not exist. App.config maps both dll names to
 * libwin32stub.so. SetWindowPos restacks the X windows; UpdateLayeredWindow puts the bitmap
 * selected into the source DC into the window (its alpha blended over the forms' colour, as
 * there is no compositor); DeleteObject frees the bitmap that mono's Bitmap.GetHbitmap made; the
 * other functions only report success.
 */
#include <stdint.h>
#include <dlfcn.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define SWP_NOZORDER 0x0004

static Display *display = NULL;

/* The object that the last SelectObject put into a DC; the DCs here hold nothing else. */
static void *selected = NULL;

/* libgdiplus, where mono's bitmaps live */
typedef struct
{
    int X, Y, Width, Height;
} GpRect;

typedef struct
{
    unsigned int Width;
    unsigned int Height;
    int Stride;
    int PixelFormat;
    void *Scan0;
    uintptr_t Reserved;
} GpBitmapData;

static void *Gdiplus(const char *name)
{
    static void *lib = NULL;

    if (lib == NULL)
    {
        lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    }
    return lib == NULL ? NULL : dlsym(lib, name);
}

static int OpenDisplay(void)
{
    if (display == NULL)
    {
        display = XOpenDisplay(NULL);
    }
    return display != NULL;
}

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
    if (!OpenDisplay())
    {
        return 0;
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

#define FORM_R 0xEC
#define FORM_G 0xE9
#define FORM_B 0xD8
#define PixelFormat32bppARGB 0x0026200A
#define ImageLockModeRead 1

typedef struct
{
    int cx, cy;
} SIZE;

int UpdateLayeredWindow(void *hwnd, void *hdcDst, void *pptDst, SIZE *psize, void *hdcSrc,
                        void *pprSrc, int crKey, void *pblend, int dwFlags)
{
    int (*lockBits)(void *, GpRect *, int, int, GpBitmapData *) = Gdiplus("GdipBitmapLockBits");
    int (*unlockBits)(void *, GpBitmapData *) = Gdiplus("GdipBitmapUnlockBits");
    GpRect rect = { 0, 0, psize->cx, psize->cy };
    GpBitmapData data;
    XImage *image;
    Pixmap pixmap;
    char *pixels;
    GC gc;
    int x, y;

    if (selected == NULL || lockBits == NULL || unlockBits == NULL || !OpenDisplay())
    {
        return 1;
    }
    if (lockBits(selected, &rect, ImageLockModeRead, PixelFormat32bppARGB, &data) != 0)
    {
        return 1;
    }
    pixels = malloc((size_t)rect.Width * rect.Height * 4);
    for (y = 0; y < rect.Height; y++)
    {
        unsigned char *src = (unsigned char *)data.Scan0 + (size_t)y * data.Stride;
        unsigned char *dst = (unsigned char *)pixels + (size_t)y * rect.Width * 4;
        for (x = 0; x < rect.Width; x++, src += 4, dst += 4)
        {
            /* BGRA over the forms' colour */
            dst[0] = (src[0] * src[3] + FORM_B * (255 - src[3])) / 255;
            dst[1] = (src[1] * src[3] + FORM_G * (255 - src[3])) / 255;
            dst[2] = (src[2] * src[3] + FORM_R * (255 - src[3])) / 255;
            dst[3] = 0;
        }
    }
    unlockBits(selected, &data);
    image = XCreateImage(display, DefaultVisual(display, DefaultScreen(display)), 24, ZPixmap, 0,
                         pixels, rect.Width, rect.Height, 32, 0);
    /* the picture becomes the window's background, which the X server shows again after an expose */
    pixmap = XCreatePixmap(display, (Window)(uintptr_t)hwnd, rect.Width, rect.Height, 24);
    gc = XCreateGC(display, pixmap, 0, NULL);
    XPutImage(display, pixmap, gc, image, 0, 0, 0, 0, rect.Width, rect.Height);
    XFreeGC(display, gc);
    XDestroyImage(image);
    XSetWindowBackgroundPixmap(display, (Window)(uintptr_t)hwnd, pixmap);
    XFreePixmap(display, pixmap);
    XClearWindow(display, (Window)(uintptr_t)hwnd);
    XSync(display, False);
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
    void *previous = selected;

    selected = hObject == (void *)1 ? NULL : hObject;
    return previous == NULL ? (void *)1 : previous;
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
    if (hObject == selected)
    {
        selected = NULL;
    }
    if (dispose == NULL)
    {
        dispose = (int (*)(void *))Gdiplus("GdipDisposeImage");
    }
    if (dispose != NULL)
    {
        dispose(hObject);
    }
    return 1;
}
