/*
 * Stand-in for the Windows API that src/Win32API.cs calls (kernel32, user32, gdi32), backed by
 * the X display: built by `make -C stubs` into libkernel32.so, libuser32.so and libgdi32.so,
 * which Mono finds for "kernel32.dll", "user32.dll" and "gdi32.dll" through LD_LIBRARY_PATH.
 * Windows handles (HWND) are X window ids; the low-level hooks read the X server's input through
 * the RECORD extension on a thread of their own.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/XKBlib.h>
#include <X11/keysym.h>
#include <X11/Xproto.h>
#include <X11/extensions/record.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef int WINBOOL;
typedef void *HANDLE;
typedef intptr_t LRESULT;
typedef LRESULT (*HOOKPROC)(int nCode, uintptr_t wParam, intptr_t lParam);
typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { POINT pt; uint32_t mouseData, flags, time; uintptr_t dwExtraInfo; } MSLLHOOKSTRUCT;
typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;

enum { WH_KEYBOARD_LL = 13, WH_MOUSE_LL = 14, LLKHF_UP = 0x80 };
enum { WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201,
       WM_RBUTTONDOWN = 0x204, WM_MBUTTONDOWN = 0x207, WM_MOUSEWHEEL = 0x20A };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy;

__attribute__((constructor)) static void init(void) { XInitThreads(); }

static int ignore_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

/* The display for the calls from the program's threads. */
static Display *display(void)
{
    if (!dpy) dpy = XOpenDisplay(NULL);
    return dpy;
}

/* A call on windows holds the lock, and the X errors it causes (a window gone) are ignored. */
static XErrorHandler begin_call(void)
{
    pthread_mutex_lock(&lock);
    return XSetErrorHandler(ignore_error);
}

static void end_call(Display *d, XErrorHandler old)
{
    XSync(d, False);
    XSetErrorHandler(old);
    pthread_mutex_unlock(&lock);
}

/* kernel32: the console is already there. */
WINBOOL AttachConsole(int pid) { (void)pid; return 1; }
WINBOOL FreeConsole(void) { return 1; }
HANDLE GetModuleHandle(const char *name) { (void)name; return (HANDLE)1; }

/* user32 and gdi32: the device context of window 0 is the screen. */
HANDLE GetDC(HANDLE hWnd) { (void)hWnd; return display() ? (HANDLE)1 : NULL; }
int ReleaseDC(HANDLE hWnd, HANDLE hDC) { (void)hWnd; return hDC != NULL; }

uint32_t GetPixel(HANDLE hDC, int x, int y)
{
    Display *d = display();
    uint32_t color = 0xFFFFFFFF; /* CLR_INVALID */
    if (!hDC || !d) return color;
    pthread_mutex_lock(&lock);
    Screen *s = DefaultScreenOfDisplay(d);
    if (x >= 0 && y >= 0 && x < WidthOfScreen(s) && y < HeightOfScreen(s)) {
        XImage *img = XGetImage(d, RootWindowOfScreen(s), x, y, 1, 1, AllPlanes, ZPixmap);
        if (img) {
            unsigned long p = XGetPixel(img, 0, 0), m[3] = { img->red_mask, img->green_mask, img->blue_mask };
            color = 0;
            for (int i = 0; i < 3; i++) {
                int shift = m[i] ? __builtin_ctzl(m[i]) : 0;
                unsigned long max = m[i] >> shift, v = (p & m[i]) >> shift;
                color |= (uint32_t)(max ? v * 255 / max : 0) << (8 * i);
            }
            XDestroyImage(img);
        }
    }
    pthread_mutex_unlock(&lock);
    return color;
}

static int has_wm_state(Display *d, Window w)
{
    Atom type = None; int format; unsigned long n, after; unsigned char *data = NULL;
    XGetWindowProperty(d, w, XInternAtom(d, "WM_STATE", False), 0, 0, False, AnyPropertyType,
                       &type, &format, &n, &after, &data);
    if (data) XFree(data);
    return type != None;
}

/* The window under w that a window manager marked with WM_STATE, or 0. */
static Window find_client(Display *d, Window w)
{
    Window root, parent, *kids = NULL, found = 0;
    unsigned int count = 0;
    if (has_wm_state(d, w)) return w;
    if (XQueryTree(d, w, &root, &parent, &kids, &count))
        for (unsigned int i = 0; i < count && !found; i++) found = find_client(d, kids[i]);
    if (kids) XFree(kids);
    return found;
}

/* The client window of a top-level window: with a window manager, the one inside its frame. */
static Window client_of(Display *d, Window w)
{
    Window c = find_client(d, w);
    return c ? c : w;
}

/* Top-level windows, topmost first; the caller frees the list with XFree. */
static Window *top_levels(Display *d, unsigned int *count)
{
    Window root, parent, *kids = NULL;
    if (!XQueryTree(d, DefaultRootWindow(d), &root, &parent, &kids, count)) return NULL;
    for (unsigned int i = 0; i < *count / 2; i++) {
        Window t = kids[i]; kids[i] = kids[*count - 1 - i]; kids[*count - 1 - i] = t;
    }
    return kids;
}

HANDLE WindowFromPoint(POINT pt)
{
    Display *d = display();
    Window found = 0;
    if (!d) return NULL;
    XErrorHandler old = begin_call();
    unsigned int count = 0;
    Window *kids = top_levels(d, &count);
    for (unsigned int i = 0; i < count && !found; i++) {
        XWindowAttributes a;
        if (XGetWindowAttributes(d, kids[i], &a) && a.map_state == IsViewable && a.class == InputOutput
            && pt.x >= a.x && pt.y >= a.y && pt.x < a.x + a.width + 2 * a.border_width
            && pt.y < a.y + a.height + 2 * a.border_width)
            found = client_of(d, kids[i]);
    }
    if (kids) XFree(kids);
    end_call(d, old);
    return (HANDLE)found;
}

/* The window's title (_NET_WM_NAME, else WM_NAME) as UTF-8; the caller frees it. */
static char *title_of(Display *d, Window w)
{
    Atom type; int format; unsigned long n, after; unsigned char *data = NULL;
    if (XGetWindowProperty(d, w, XInternAtom(d, "_NET_WM_NAME", False), 0, 4096, False,
                           XInternAtom(d, "UTF8_STRING", False), &type, &format, &n, &after, &data) == Success
        && data && type != None) {
        char *s = strdup((char *)data);
        XFree(data);
        return s;
    }
    if (data) XFree(data);
    char *name = NULL;
    if (XFetchName(d, w, &name) && name) {
        char *s = strdup(name);
        XFree(name);
        return s;
    }
    return NULL;
}

/* The class of WM_CLASS; the caller frees it. */
static char *class_of(Display *d, Window w)
{
    XClassHint hint = { NULL, NULL };
    char *s = NULL;
    if (XGetClassHint(d, w, &hint)) {
        if (hint.res_class) s = strdup(hint.res_class);
        if (hint.res_name) XFree(hint.res_name);
        if (hint.res_class) XFree(hint.res_class);
    }
    return s;
}

static int copy_string(Display *d, HANDLE hWnd, char *(*get)(Display *, Window), char *buf, int max)
{
    int len = 0;
    if (!d || max <= 0) return 0;
    XErrorHandler old = begin_call();
    char *s = get(d, (Window)hWnd);
    end_call(d, old);
    if (s) {
        len = (int)strlen(s);
        if (len > max - 1) len = max - 1;
        memcpy(buf, s, len);
        free(s);
    }
    buf[len] = 0;
    return len;
}

int GetWindowText(HANDLE hWnd, char *lpString, int nMaxCount)
{
    return copy_string(display(), hWnd, title_of, lpString, nMaxCount);
}

int GetClassName(HANDLE hWnd, char *lpClassName, int nMaxCount)
{
    return copy_string(display(), hWnd, class_of, lpClassName, nMaxCount);
}

/* The first top-level window whose class and title match; NULL matches any. */
HANDLE FindWindow(const char *lpClassName, const char *lpWindowName)
{
    Display *d = display();
    Window found = 0;
    if (!d) return NULL;
    XErrorHandler old = begin_call();
    unsigned int count = 0;
    Window *kids = top_levels(d, &count);
    for (unsigned int i = 0; i < count && !found; i++) {
        Window w = client_of(d, kids[i]);
        char *cls = lpClassName ? class_of(d, w) : NULL, *title = lpWindowName ? title_of(d, w) : NULL;
        if ((!lpClassName || (cls && !strcasecmp(cls, lpClassName)))
            && (!lpWindowName || (title && !strcmp(title, lpWindowName)))) found = w;
        free(cls);
        free(title);
    }
    if (kids) XFree(kids);
    end_call(d, old);
    return (HANDLE)found;
}

WINBOOL GetWindowRect(HANDLE hWnd, RECT *lpRect)
{
    Display *d = display();
    XWindowAttributes a;
    Window child;
    int x = 0, y = 0, ok = 0;
    if (!d || !hWnd) return 0;
    XErrorHandler old = begin_call();
    if (XGetWindowAttributes(d, (Window)hWnd, &a)
        && XTranslateCoordinates(d, (Window)hWnd, DefaultRootWindow(d), 0, 0, &x, &y, &child)) {
        /* The border counts, as the frame does on Windows. */
        lpRect->left = x - a.border_width;
        lpRect->top = y - a.border_width;
        lpRect->right = x + a.width + a.border_width;
        lpRect->bottom = y + a.height + a.border_width;
        ok = 1;
    }
    end_call(d, old);
    return ok;
}

/* ---- Low-level hooks over the RECORD extension ---- */

struct recording { Display *ctrl, *data; XRecordContext ctx; };
static HOOKPROC hooks[2];           /* [0] keyboard, [1] mouse */
static struct recording *current;   /* the recording that delivers to hooks */

/* The Windows virtual-key code of an X keysym; 0 for one that has none. */
static uint32_t vk_of(KeySym k)
{
    static const struct { KeySym sym; uint32_t vk; } map[] = {
        { XK_BackSpace, 0x08 }, { XK_Tab, 0x09 }, { XK_Return, 0x0D }, { XK_KP_Enter, 0x0D },
        { XK_Pause, 0x13 }, { XK_Caps_Lock, 0x14 }, { XK_Escape, 0x1B }, { XK_space, 0x20 },
        { XK_Prior, 0x21 }, { XK_Next, 0x22 }, { XK_End, 0x23 }, { XK_Home, 0x24 }, { XK_Left, 0x25 },
        { XK_Up, 0x26 }, { XK_Right, 0x27 }, { XK_Down, 0x28 }, { XK_Print, 0x2C }, { XK_Insert, 0x2D },
        { XK_Delete, 0x2E }, { XK_Super_L, 0x5B }, { XK_Super_R, 0x5C }, { XK_Menu, 0x5D },
        { XK_KP_Multiply, 0x6A }, { XK_KP_Add, 0x6B }, { XK_KP_Subtract, 0x6D }, { XK_KP_Decimal, 0x6E },
        { XK_KP_Divide, 0x6F }, { XK_Num_Lock, 0x90 }, { XK_Scroll_Lock, 0x91 }, { XK_Shift_L, 0xA0 },
        { XK_Shift_R, 0xA1 }, { XK_Control_L, 0xA2 }, { XK_Control_R, 0xA3 }, { XK_Alt_L, 0xA4 },
        { XK_Alt_R, 0xA5 }, { XK_semicolon, 0xBA }, { XK_equal, 0xBB }, { XK_comma, 0xBC }, { XK_minus, 0xBD },
        { XK_period, 0xBE }, { XK_slash, 0xBF }, { XK_grave, 0xC0 }, { XK_bracketleft, 0xDB },
        { XK_backslash, 0xDC }, { XK_bracketright, 0xDD }, { XK_apostrophe, 0xDE },
    };
    if (k >= XK_a && k <= XK_z) return 'A' + (uint32_t)(k - XK_a);
    if (k >= XK_A && k <= XK_Z) return 'A' + (uint32_t)(k - XK_A);
    if (k >= XK_0 && k <= XK_9) return '0' + (uint32_t)(k - XK_0);
    if (k >= XK_KP_0 && k <= XK_KP_9) return 0x60 + (uint32_t)(k - XK_KP_0);
    if (k >= XK_F1 && k <= XK_F24) return 0x70 + (uint32_t)(k - XK_F1);
    for (size_t i = 0; i < sizeof map / sizeof map[0]; i++)
        if (map[i].sym == k) return map[i].vk;
    return 0;
}

static void on_event(XPointer closure, XRecordInterceptData *d)
{
    struct recording *rec = (struct recording *)closure;
    if (d->category == XRecordFromServer && d->data) {
        xEvent *ev = (xEvent *)d->data;
        int type = ev->u.u.type & 0x7F, detail = ev->u.u.detail;
        HOOKPROC proc;
        pthread_mutex_lock(&lock);
        proc = current == rec ? hooks[type == KeyPress || type == KeyRelease ? 0 : 1] : NULL;
        pthread_mutex_unlock(&lock);
        if (proc && (type == KeyPress || type == KeyRelease)) {
            KBDLLHOOKSTRUCT k = { 0 };
            k.vkCode = vk_of(XkbKeycodeToKeysym(rec->ctrl, (KeyCode)detail, 0, 0));
            k.scanCode = (uint32_t)detail;
            k.flags = type == KeyRelease ? LLKHF_UP : 0;
            k.time = ev->u.keyButtonPointer.time;
            if (k.vkCode) proc(0, type == KeyPress ? WM_KEYDOWN : WM_KEYUP, (intptr_t)&k);
        } else if (proc) {
            MSLLHOOKSTRUCT m = { { ev->u.keyButtonPointer.rootX, ev->u.keyButtonPointer.rootY }, 0, 0,
                                 ev->u.keyButtonPointer.time, 0 };
            uintptr_t msg = 0;
            if (type == MotionNotify) msg = WM_MOUSEMOVE;
            else if (detail >= 1 && detail <= 3) {
                /* X buttons 1, 2, 3 are left, middle, right; each up message follows its down. */
                static const uintptr_t down[] = { WM_LBUTTONDOWN, WM_MBUTTONDOWN, WM_RBUTTONDOWN };
                msg = down[detail - 1] + (type == ButtonRelease);
            } else if ((detail == 4 || detail == 5) && type == ButtonPress) {
                msg = WM_MOUSEWHEEL;
                m.mouseData = (uint32_t)(detail == 4 ? 120 : -120) << 16;
            }
            if (msg) proc(0, msg, (intptr_t)&m);
        }
    }
    XRecordFreeData(d);
}

static void *record_thread(void *arg)
{
    struct recording *rec = arg;
    XRecordEnableContext(rec->data, rec->ctx, on_event, (XPointer)rec);
    pthread_mutex_lock(&lock);
    XRecordFreeContext(rec->ctrl, rec->ctx);
    XCloseDisplay(rec->data);
    XCloseDisplay(rec->ctrl);
    free(rec);
    pthread_mutex_unlock(&lock);
    return NULL;
}

static struct recording *start_recording(void)
{
    struct recording *rec = calloc(1, sizeof *rec);
    int major, minor;
    XRecordClientSpec all = XRecordAllClients;
    XRecordRange *range = NULL;
    pthread_t thread;
    rec->ctrl = XOpenDisplay(NULL);
    rec->data = XOpenDisplay(NULL);
    if (rec->ctrl && rec->data && XRecordQueryVersion(rec->ctrl, &major, &minor)
        && (range = XRecordAllocRange()) != NULL) {
        range->device_events.first = KeyPress;
        range->device_events.last = MotionNotify;
        rec->ctx = XRecordCreateContext(rec->ctrl, 0, &all, 1, &range, 1);
        XFree(range);
        XSync(rec->ctrl, False);
        if (rec->ctx && pthread_create(&thread, NULL, record_thread, rec) == 0) {
            pthread_detach(thread);
            return rec;
        }
        if (rec->ctx) XRecordFreeContext(rec->ctrl, rec->ctx);
    }
    if (rec->data) XCloseDisplay(rec->data);
    if (rec->ctrl) XCloseDisplay(rec->ctrl);
    free(rec);
    return NULL;
}

HANDLE SetWindowsHookEx(int idHook, HOOKPROC lpfn, HANDLE hMod, int dwThreadId)
{
    (void)hMod; (void)dwThreadId;
    if ((idHook != WH_KEYBOARD_LL && idHook != WH_MOUSE_LL) || !lpfn) return NULL;
    pthread_mutex_lock(&lock);
    if (!current) current = start_recording();
    if (current) hooks[idHook == WH_MOUSE_LL] = lpfn;
    pthread_mutex_unlock(&lock);
    return current ? (HANDLE)(intptr_t)idHook : NULL;
}

LRESULT CallNextHookEx(HANDLE hhk, int nCode, uintptr_t wParam, intptr_t lParam)
{
    (void)hhk; (void)nCode; (void)wParam; (void)lParam;
    return 0;
}

WINBOOL UnhookWindowsHookEx(HANDLE hhk)
{
    intptr_t id = (intptr_t)hhk;
    if (id != WH_KEYBOARD_LL && id != WH_MOUSE_LL) return 0;
    pthread_mutex_lock(&lock);
    hooks[id == WH_MOUSE_LL] = NULL;
    if (current && !hooks[0] && !hooks[1]) {
        /* The recording thread frees it once the context stops. */
        XRecordDisableContext(current->ctrl, current->ctx);
        XFlush(current->ctrl);
        current = NULL;
    }
    pthread_mutex_unlock(&lock);
    return 1;
}
