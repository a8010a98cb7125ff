/*
 * Stand-in for the Windows user32.dll and gdi32.dll calls that the program makes, for Linux
 * under Mono (mapped by the <dllmap> lines that linux.sh adds to Macro.exe.config).
 * SetWindowsHookEx with WH_KEYBOARD_LL starts a thread that polls the X server's keyboard
 * (XQueryKeymap) and hands each new key-down of a letter or digit to the hook procedure as
 * Windows would: a WM_KEYDOWN with a KBDLLHOOKSTRUCT holding the virtual-key code.
 * UnhookWindowsHookEx stops it. GetDeviceCaps answers the screen's height for VERTRES and
 * DESKTOPVERTRES, as X applies no scaling.
 */
#include <X11/Xlib.h>
#include <X11/XKBlib.h>
#include <X11/keysym.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define WH_KEYBOARD_LL 13
#define WM_KEYDOWN 0x100
#define VERTRES 10
#define DESKTOPVERTRES 117

typedef intptr_t (*HOOKPROC)(int code, uintptr_t wParam, intptr_t lParam);

typedef struct {
    uint32_t vkCode, scanCode, flags, time;
    uintptr_t dwExtraInfo;
} KBDLLHOOKSTRUCT;

typedef struct {
    HOOKPROC proc;
    int stopped;
    pthread_mutex_t lock;
} Hook;

static int virtual_key(Display *dpy, int keycode)
{
    KeySym sym = XkbKeycodeToKeysym(dpy, keycode, 0, 0);
    if (sym >= XK_a && sym <= XK_z)
        return 'A' + (int)(sym - XK_a);
    if (sym >= XK_0 && sym <= XK_9)
        return '0' + (int)(sym - XK_0);
    return 0;
}

static void *poll_keyboard(void *arg)
{
    Hook *hook = arg;
    Display *dpy = XOpenDisplay(NULL);
    char before[32] = {0}, now[32];
    for (;;) {
        pthread_mutex_lock(&hook->lock);
        if (hook->stopped) {
            pthread_mutex_unlock(&hook->lock);
            break;
        }
        if (dpy) {
            XQueryKeymap(dpy, now);
            for (int keycode = 8; keycode < 256; keycode++) {
                int bit = 1 << (keycode % 8);
                int vk = (now[keycode / 8] & bit) && !(before[keycode / 8] & bit) ? virtual_key(dpy, keycode) : 0;
                if (vk) {
                    KBDLLHOOKSTRUCT info = { (uint32_t)vk, (uint32_t)(keycode - 8), 0, 0, 0 };
                    hook->proc(0, WM_KEYDOWN, (intptr_t)&info);
                }
            }
            memcpy(before, now, sizeof before);
        }
        pthread_mutex_unlock(&hook->lock);
        usleep(5000);
    }
    if (dpy)
        XCloseDisplay(dpy);
    pthread_mutex_destroy(&hook->lock);
    free(hook);
    return NULL;
}

void *SetWindowsHookEx(int idHook, HOOKPROC proc, void *hMod, uint32_t threadId)
{
    pthread_t thread;
    Hook *hook;
    if (idHook != WH_KEYBOARD_LL || !proc)
        return NULL;
    hook = calloc(1, sizeof *hook);
    hook->proc = proc;
    pthread_mutex_init(&hook->lock, NULL);
    if (pthread_create(&thread, NULL, poll_keyboard, hook) != 0) {
        free(hook);
        return NULL;
    }
    pthread_detach(thread);
    return hook;
}

/* Once this returns, the hook procedure is not called again; the thread then frees the hook. */
int UnhookWindowsHookEx(void *hhk)
{
    Hook *hook = hhk;
    if (!hook)
        return 0;
    pthread_mutex_lock(&hook->lock);
    hook->stopped = 1;
    pthread_mutex_unlock(&hook->lock);
    return 1;
}

intptr_t CallNextHookEx(void *hhk, int nCode, uintptr_t wParam, intptr_t lParam)
{
    return 0;
}

int GetDeviceCaps(void *hdc, int index)
{
    Display *dpy;
    int height;
    if (index != VERTRES && index != DESKTOPVERTRES)
        return 0;
    dpy = XOpenDisplay(NULL);
    if (!dpy)
        return 0;
    height = DisplayHeight(dpy, DefaultScreen(dpy));
    XCloseDisplay(dpy);
    return height;
}
