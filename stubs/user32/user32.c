/*
 * Stand-in for Windows' user32: the calls that Norvatro.Common.Win32.Win32 (001) makes, on X11 under Mono.
 * Windows is the host that can't be had here; this library gives those calls a small working replacement.
 * It draws on Mono's own X display connection (System.Windows.Forms' X11 driver, XplatUIX11.DisplayHandle,
 * read through Mono's embedding API), and hands libgdiplus graphics out as the HDCs.
 * Build: stubs/user32/build (gcc, libX11, libgdiplus).
 */
#include <stddef.h>
#include <dlfcn.h>
#include <X11/Xlib.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;
typedef struct { void *hdc; int fErase; RECT rcPaint; int fRestore; int fIncUpdate; unsigned char rgbReserved[32]; } PAINTSTRUCT;
typedef struct { int cbSize; int dwFlags; void *hWnd; int dwHoverTime; } TRACKMOUSEEVENT;

extern int GdipCreateFromXDrawable_linux(Drawable d, Display *dpy, void **graphics);
extern int GdipDeleteGraphics(void *graphics);

/* Mono's display connection: drawing on a connection of our own would be painted over by Mono's. */
static Display *display(void)
{
	static Display *dpy;
	void *(*image_loaded)(const char *), *(*class_from_name)(void *, const char *, const char *);
	void *(*field_from_name)(void *, const char *), *(*class_vtable)(void *, void *), *(*domain_get)(void);
	void (*static_get_value)(void *, void *, void *);
	void *image, *klass, *field, *vtable;

	if (dpy)
		return dpy;
	image_loaded = dlsym(RTLD_DEFAULT, "mono_image_loaded");
	class_from_name = dlsym(RTLD_DEFAULT, "mono_class_from_name");
	field_from_name = dlsym(RTLD_DEFAULT, "mono_class_get_field_from_name");
	class_vtable = dlsym(RTLD_DEFAULT, "mono_class_vtable");
	domain_get = dlsym(RTLD_DEFAULT, "mono_domain_get");
	static_get_value = dlsym(RTLD_DEFAULT, "mono_field_static_get_value");
	if (!image_loaded || !class_from_name || !field_from_name || !class_vtable || !domain_get || !static_get_value)
		return NULL;
	if (!(image = image_loaded("System.Windows.Forms"))
	    || !(klass = class_from_name(image, "System.Windows.Forms", "XplatUIX11"))
	    || !(field = field_from_name(klass, "DisplayHandle"))
	    || !(vtable = class_vtable(domain_get(), klass)))
		return NULL;
	static_get_value(vtable, field, &dpy);
	return dpy;
}

static int client_rect(Window w, RECT *r)
{
	XWindowAttributes a;
	Display *dpy = display();

	if (!dpy || !w || !XGetWindowAttributes(dpy, w, &a))
		return 0;
	r->left = r->top = 0;
	r->right = a.width;
	r->bottom = a.height;
	return 1;
}

int GetWindowRect(Window w, RECT *r)
{
	Window child;
	int x, y;

	if (!client_rect(w, r) || !XTranslateCoordinates(display(), w, DefaultRootWindow(display()), 0, 0, &x, &y, &child))
		return 0;
	r->left = x;
	r->top = y;
	r->right += x;
	r->bottom += y;
	return 1;
}

/* Mono has validated the window before its WM_PAINT reaches a subclass: the update area is the whole client area. */
int GetUpdateRect(Window w, RECT *r, int erase)
{
	(void)erase;
	return client_rect(w, r) && r->right > 0 && r->bottom > 0;
}

void *GetDC(Window w)
{
	void *graphics = NULL;
	Display *dpy = display();

	if (!dpy || !w || GdipCreateFromXDrawable_linux(w, dpy, &graphics) != 0)
		return NULL;
	return graphics;
}

int ReleaseDC(Window w, void *hdc)
{
	(void)w;
	if (!hdc)
		return 0;
	GdipDeleteGraphics(hdc);
	XFlush(display());
	return 1;
}

void *BeginPaint(Window w, PAINTSTRUCT *ps)
{
	ps->fErase = 0;
	ps->fRestore = ps->fIncUpdate = 0;
	if (!client_rect(w, &ps->rcPaint))
		return ps->hdc = NULL;
	return ps->hdc = GetDC(w);
}

int EndPaint(Window w, const PAINTSTRUCT *ps)
{
	ReleaseDC(w, ps->hdc);
	return 1;
}

/* A cleared area with exposures: the X server sends an Expose, which Mono turns into WM_PAINT. */
int InvalidateRect(Window w, const RECT *r, int erase)
{
	Display *dpy = display();

	(void)erase;
	if (!dpy || !w)
		return 0;
	if (r)
		XClearArea(dpy, w, r->left, r->top, r->right - r->left, r->bottom - r->top, True);
	else
		XClearArea(dpy, w, 0, 0, 0, 0, True);
	XFlush(dpy);
	return 1;
}

int UpdateWindow(Window w)
{
	Display *dpy = display();

	if (!dpy || !w)
		return 0;
	XSync(dpy, False);
	return 1;
}

/* Mono's X11 driver already sends WM_MOUSELEAVE on LeaveNotify: the request holds when the window exists. */
int TrackMouseEvent(TRACKMOUSEEVENT *track)
{
	RECT r;

	return track && client_rect((Window)track->hWnd, &r);
}

int ClientToScreen(Window w, POINT *p)
{
	Window child;
	Display *dpy = display();

	return dpy && w && XTranslateCoordinates(dpy, w, DefaultRootWindow(dpy), p->x, p->y, &p->x, &p->y, &child);
}

/* The deepest mapped window under the screen point, as Mono's client windows are the handles. */
Window WindowFromPoint(POINT p)
{
	Window from, to, child;
	int x, y;
	Display *dpy = display();

	if (!dpy)
		return 0;
	from = DefaultRootWindow(dpy);
	x = p.x;
	y = p.y;
	while (XTranslateCoordinates(dpy, from, from, x, y, &x, &y, &child) && child) {
		if (!XTranslateCoordinates(dpy, from, child, x, y, &x, &y, &to))
			return 0;
		from = child;
	}
	return from;
}
