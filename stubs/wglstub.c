/*
 * Stand-in for the Windows calls GLDemo makes to bind OpenGL to a window (user32 GetDC/ReleaseDC,
 * gdi32 ChoosePixelFormat/SetPixelFormat/SwapBuffers, opengl32 wgl*), written on GLX for Mono on
 * Linux. Mono's dllmap (FileViewerTypes.dll.config) sends those names here; every gl* call goes to
 * Mesa's libGL itself. A "DC" is the X window of the control (Mono's Control.Handle) and the visual
 * chosen for it; a "HGLRC" is a GLXContext.
 */
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <GL/glx.h>

typedef struct { Window win; XVisualInfo *vi; } DC;

static Display *dpy;

void *GetDC(void *hwnd)
{
    DC *dc;
    if (!dpy && !(dpy = XOpenDisplay(NULL)))
        return NULL;
    dc = calloc(1, sizeof(DC));
    dc->win = (Window)hwnd;
    return dc;
}

int ReleaseDC(void *hwnd, DC *dc)
{
    if (!dc)
        return 0;
    if (dc->vi)
        XFree(dc->vi);
    free(dc);
    return 1;
}

/* The window's own visual when GL can draw to it double-buffered with depth, else the first that can. */
int ChoosePixelFormat(DC *dc, const void *pfd)
{
    XWindowAttributes wa;
    XVisualInfo tmpl;
    int n = 0, v;
    static int attrs[] = { GLX_RGBA, GLX_DOUBLEBUFFER, GLX_DEPTH_SIZE, 16, None };

    if (!dc)
        return 0;
    if (XGetWindowAttributes(dpy, dc->win, &wa)) {
        tmpl.visualid = XVisualIDFromVisual(wa.visual);
        dc->vi = XGetVisualInfo(dpy, VisualIDMask, &tmpl, &n);
        if (dc->vi && (glXGetConfig(dpy, dc->vi, GLX_USE_GL, &v) || !v
                       || glXGetConfig(dpy, dc->vi, GLX_DOUBLEBUFFER, &v) || !v)) {
            XFree(dc->vi);
            dc->vi = NULL;
        }
    }
    if (!dc->vi)
        dc->vi = glXChooseVisual(dpy, DefaultScreen(dpy), attrs);
    return dc->vi ? 1 : 0;
}

int SetPixelFormat(DC *dc, int format, const void *pfd)
{
    return dc && dc->vi && format == 1;
}

void *wglCreateContext(DC *dc)
{
    if (!dc || !dc->vi)
        return NULL;
    return glXCreateContext(dpy, dc->vi, NULL, True);
}

int wglMakeCurrent(DC *dc, GLXContext ctx)
{
    if (!dpy)
        return 0;
    if (!dc || !ctx)
        return glXMakeCurrent(dpy, None, NULL);
    return glXMakeCurrent(dpy, dc->win, ctx);
}

int wglDeleteContext(GLXContext ctx)
{
    if (!dpy || !ctx)
        return 0;
    if (glXGetCurrentContext() == ctx)
        glXMakeCurrent(dpy, None, NULL);
    glXDestroyContext(dpy, ctx);
    return 1;
}

int SwapBuffers(DC *dc)
{
    if (!dc)
        return 0;
    glXSwapBuffers(dpy, dc->win);
    return 1;
}

void *wglGetProcAddress(const char *name)
{
    return (void *)glXGetProcAddress((const GLubyte *)name);
}
