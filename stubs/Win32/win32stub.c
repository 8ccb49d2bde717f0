/*
 * Stand-in for the few Win32 functions the product imports from USER32.DLL and kernel32,
 * which do not exist under Mono on Linux. Mono maps the DLL names to this library with a
 * <dllmap> in the importing assembly's .config file; the build compiles it with gcc
 * (Win32.targets).
 *
 *   FindWindow(class, title)   a top-level X window whose title (WM_NAME or _NET_WM_NAME)
 *                              equals title, case-insensitively; 0 when there is none.
 *                              The class name is not looked at.
 *   PostMessage(hwnd, msg, wParam, lParam)
 *                              hwnd is a Mono Control.Handle, which is the X window id of
 *                              the control's client window. Mono's X11 driver turns a
 *                              ClientMessage of atom "_SWF_PostMessageAtom" with the data
 *                              (hwnd, msg, wParam, lParam) into that message, queued for the
 *                              window's own thread and handed to its WndProc; this sends
 *                              such a ClientMessage to the window with XSendEvent.
 *   OpenSemaphore / OpenMutex  open an existing POSIX named semaphore "/<name>" (semaphores
 *                              and mutexes share one namespace, as on Windows); 0 when none.
 *   CreateSemaphore            creates (or opens) "/<name>"; used by the watchdog stand-in.
 *                              A name created here is unlinked when the process exits or is
 *                              ended by SIGTERM, SIGINT or SIGHUP, as a Windows object goes
 *                              away with its last handle.
 *   WaitForSingleObject        waits on the semaphore: 0 (WAIT_OBJECT_0), 0x102 (WAIT_TIMEOUT)
 *                              or 0xFFFFFFFF (WAIT_FAILED); -1 ms waits forever.
 *   CloseHandle                closes a handle returned above.
 *
 * libX11 is loaded with dlopen, so no X11 development headers are needed to build this.
 */
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <semaphore.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

/* ---- the part of Xlib used here (stable ABI) ---- */
typedef unsigned long XWindow;
typedef unsigned long XAtom;
typedef struct _XDisplay XDisplay;
typedef struct {
	int type;
	unsigned long serial;
	int send_event;
	XDisplay *display;
	XWindow window;
	XAtom message_type;
	int format;
	union { char b[20]; short s[10]; long l[5]; } data;
} XClientMessage;
typedef union { int type; XClientMessage xclient; long pad[24]; } XEventU;
typedef int (*XErrorHandlerFn)(XDisplay *, void *);

#define X_CLIENT_MESSAGE 33
#define X_ANY_PROPERTY_TYPE 0UL

static struct {
	void *lib;
	XDisplay *(*OpenDisplay)(const char *);
	int (*CloseDisplay)(XDisplay *);
	XWindow (*DefaultRootWindow)(XDisplay *);
	int (*QueryTree)(XDisplay *, XWindow, XWindow *, XWindow *, XWindow **, unsigned int *);
	int (*FetchName)(XDisplay *, XWindow, char **);
	XAtom (*InternAtom)(XDisplay *, const char *, int);
	int (*GetWindowProperty)(XDisplay *, XWindow, XAtom, long, long, int, XAtom, XAtom *, int *,
				 unsigned long *, unsigned long *, unsigned char **);
	int (*SendEvent)(XDisplay *, XWindow, int, long, XEventU *);
	int (*Flush)(XDisplay *);
	int (*Sync)(XDisplay *, int);
	int (*Free)(void *);
	XErrorHandlerFn (*SetErrorHandler)(XErrorHandlerFn);
} X;

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;

static int load_x11(void)
{
	if (X.lib)
		return 1;
	X.lib = dlopen("libX11.so.6", RTLD_NOW | RTLD_GLOBAL);
	if (!X.lib)
		return 0;
#define SYM(f) *(void **)(&X.f) = dlsym(X.lib, "X" #f)
	SYM(OpenDisplay); SYM(CloseDisplay); SYM(DefaultRootWindow); SYM(QueryTree); SYM(FetchName);
	SYM(InternAtom); SYM(GetWindowProperty); SYM(SendEvent); SYM(Flush); SYM(Sync); SYM(Free);
	SYM(SetErrorHandler);
#undef SYM
	return X.OpenDisplay && X.SendEvent && X.QueryTree && X.SetErrorHandler;
}

/* X errors (a window gone while it is looked at) are counted, not fatal. */
static int x_errors;
static int ignore_x_error(XDisplay *d, void *e) { (void)d; (void)e; x_errors++; return 0; }

static int title_matches(XDisplay *d, XWindow w, XAtom net_wm_name, XAtom utf8, const char *title)
{
	char *name = NULL;
	int match = 0;
	if (X.FetchName(d, w, &name) && name) {
		match = strcasecmp(name, title) == 0;
		X.Free(name);
	}
	if (!match && net_wm_name) {
		XAtom type; int format; unsigned long n, after; unsigned char *prop = NULL;
		if (X.GetWindowProperty(d, w, net_wm_name, 0, 1024, 0, utf8, &type, &format, &n, &after, &prop) == 0 && prop) {
			match = format == 8 && strcasecmp((char *)prop, title) == 0;
			X.Free(prop);
		}
	}
	return match;
}

/* Top-level windows are the root's children, or (under a window manager) their children. */
static XWindow find_titled(XDisplay *d, XWindow w, int depth, XAtom a1, XAtom a2, const char *title)
{
	XWindow root, parent, *kids = NULL, found = 0;
	unsigned int n = 0, i;
	if (!X.QueryTree(d, w, &root, &parent, &kids, &n))
		return 0;
	for (i = n; i-- > 0 && !found;) {
		if (title_matches(d, kids[i], a1, a2, title))
			found = kids[i];
		else if (depth < 2)
			found = find_titled(d, kids[i], depth + 1, a1, a2, title);
	}
	if (kids)
		X.Free(kids);
	return found;
}

intptr_t FindWindow(const char *lpClassName, const char *lpWindowName)
{
	XWindow found = 0;
	(void)lpClassName;
	if (!lpWindowName || !load_x11())
		return 0;
	pthread_mutex_lock(&x_lock);
	XDisplay *d = X.OpenDisplay(NULL);
	if (d) {
		XErrorHandlerFn old = X.SetErrorHandler(ignore_x_error);
		found = find_titled(d, X.DefaultRootWindow(d), 0, X.InternAtom(d, "_NET_WM_NAME", 0),
				    X.InternAtom(d, "UTF8_STRING", 0), lpWindowName);
		X.Sync(d, 0);
		X.SetErrorHandler(old);
		X.CloseDisplay(d);
	}
	pthread_mutex_unlock(&x_lock);
	return (intptr_t)found;
}

static XDisplay *post_display;
static XAtom post_atom;

long PostMessage(intptr_t hwnd, int msg, intptr_t wParam, intptr_t lParam)
{
	int ok = 0;
	if (!hwnd || !load_x11())
		return 0;
	pthread_mutex_lock(&x_lock);
	if (!post_display && (post_display = X.OpenDisplay(NULL)))
		post_atom = X.InternAtom(post_display, "_SWF_PostMessageAtom", 0);
	if (post_display) {
		XEventU ev;
		memset(&ev, 0, sizeof ev);
		ev.xclient.type = X_CLIENT_MESSAGE;
		ev.xclient.window = (XWindow)hwnd;
		ev.xclient.message_type = post_atom;
		ev.xclient.format = 32;
		ev.xclient.data.l[0] = (long)hwnd;
		ev.xclient.data.l[1] = msg;
		ev.xclient.data.l[2] = (long)wParam;
		ev.xclient.data.l[3] = (long)lParam;
		XErrorHandlerFn old = X.SetErrorHandler(ignore_x_error);
		int errors = x_errors;
		ok = X.SendEvent(post_display, (XWindow)hwnd, 0, 0L, &ev) != 0;
		X.Sync(post_display, 0);
		ok = ok && errors == x_errors;
		X.SetErrorHandler(old);
	}
	pthread_mutex_unlock(&x_lock);
	return ok;
}

/* ---- named objects on POSIX semaphores ---- */
typedef struct { sem_t *sem; } handle_t;

static void posix_name(const char *name, char *out, size_t size)
{
	size_t i;
	snprintf(out, size, "/%s", name);
	for (i = 1; out[i]; i++)
		if (out[i] == '/' || out[i] == '\\')
			out[i] = '_';
}

static intptr_t open_named(const char *name)
{
	char pname[256];
	sem_t *s;
	if (!name)
		return 0;
	posix_name(name, pname, sizeof pname);
	s = sem_open(pname, 0);
	if (s == SEM_FAILED)
		return 0;
	handle_t *h = malloc(sizeof *h);
	h->sem = s;
	return (intptr_t)h;
}

intptr_t OpenSemaphore(int dwDesiredAccess, int bInheritHandle, const char *lpName)
{
	(void)dwDesiredAccess; (void)bInheritHandle;
	return open_named(lpName);
}

intptr_t OpenMutex(unsigned int dwDesiredAccess, int bInheritHandle, const char *lpName)
{
	(void)dwDesiredAccess; (void)bInheritHandle;
	return open_named(lpName);
}

#define MAX_CREATED 8
static char created[MAX_CREATED][256];
static int created_count;

static void unlink_created(void)
{
	int i;
	for (i = 0; i < created_count; i++)
		sem_unlink(created[i]);
	created_count = 0;
}

static void on_signal(int sig)
{
	unlink_created();
	signal(sig, SIG_DFL);
	raise(sig);
}

intptr_t CreateSemaphore(void *lpAttributes, int lInitialCount, int lMaximumCount, const char *lpName)
{
	char pname[256];
	sem_t *s;
	(void)lpAttributes; (void)lMaximumCount;
	if (!lpName)
		return 0;
	posix_name(lpName, pname, sizeof pname);
	s = sem_open(pname, O_CREAT | O_EXCL, 0666, (unsigned)lInitialCount);
	if (s != SEM_FAILED) {
		if (created_count == 0) {
			atexit(unlink_created);
			signal(SIGTERM, on_signal);
			signal(SIGINT, on_signal);
			signal(SIGHUP, on_signal);
		}
		if (created_count < MAX_CREATED)
			strcpy(created[created_count++], pname);
	} else if (errno == EEXIST) {
		s = sem_open(pname, 0);
	}
	if (s == SEM_FAILED)
		return 0;
	handle_t *h = malloc(sizeof *h);
	h->sem = s;
	return (intptr_t)h;
}

int WaitForSingleObject(intptr_t hHandle, int dwMilliseconds)
{
	handle_t *h = (handle_t *)hHandle;
	int r;
	if (!h)
		return -1;
	if (dwMilliseconds == -1) {
		while ((r = sem_wait(h->sem)) != 0 && errno == EINTR)
			;
	} else {
		struct timespec ts;
		clock_gettime(CLOCK_REALTIME, &ts);
		ts.tv_sec += dwMilliseconds / 1000;
		ts.tv_nsec += (long)(dwMilliseconds % 1000) * 1000000L;
		if (ts.tv_nsec >= 1000000000L) {
			ts.tv_sec++;
			ts.tv_nsec -= 1000000000L;
		}
		while ((r = sem_timedwait(h->sem, &ts)) != 0 && errno == EINTR)
			;
		if (r != 0 && errno == ETIMEDOUT)
			return 0x102;
	}
	return r == 0 ? 0 : -1;
}

intptr_t CloseHandle(intptr_t hObject)
{
	handle_t *h = (handle_t *)hObject;
	if (!h)
		return 0;
	sem_close(h->sem);
	free(h);
	return 1;
}
