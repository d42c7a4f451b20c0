/* Stand-in for Windows user32.dll under Mono (libuser32.so): the window calls the program makes, answered
 * from the Windows Forms control behind the handle (Control.FromHandle through Mono's embedding API).
 * SendMessage answers EM_LINEINDEX only; GetSystemMenu/EnableMenuItem do nothing (Mono cannot grey the close
 * box alone); the clipboard calls keep a process-local clipboard (Windows Forms' own Clipboard is separate)
 * that releases its metafile through libgdi32.so's DeleteEnhMetaFile when emptied. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <string.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/object.h>

#define API __attribute__((visibility("default")))
#define EM_LINEINDEX 0xBB
#define CF_ENHMETAFILE 14
#define CF_MAX 32

typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t length, flags, showCmd; POINT ptMinPosition, ptMaxPosition; RECT normalPosition; } WINDOWPLACEMENT;
typedef struct { int32_t x, y, width, height; } Rectangle;   /* System.Drawing.Rectangle */

/* Managed calls */

static void find_swf(void *assembly, void *image)
{
    MonoImage *img = mono_assembly_get_image((MonoAssembly *)assembly);
    if (strcmp(mono_image_get_name(img), "System.Windows.Forms") == 0)
        *(MonoImage **)image = img;
}

static MonoObject *control(void *hwnd)
{
    static MonoMethod *from_handle;
    MonoImage *swf = NULL;
    MonoObject *exc = NULL, *ctl;
    void *args[1] = { &hwnd };

    if (from_handle == NULL)
    {
        mono_assembly_foreach(find_swf, &swf);
        if (swf == NULL)
            return NULL;
        from_handle = mono_class_get_method_from_name(mono_class_from_name(swf, "System.Windows.Forms", "Control"), "FromHandle", 1);
    }
    ctl = mono_runtime_invoke(from_handle, NULL, args, &exc);
    return exc == NULL ? ctl : NULL;
}

/* calls obj.name(args) with virtual dispatch; 1 on success, the (boxed) result in *ret */
static int call(MonoObject *obj, const char *name, int argc, void **args, MonoObject **ret)
{
    MonoClass *k;
    MonoMethod *m = NULL;
    MonoObject *exc = NULL, *r;

    for (k = obj != NULL ? mono_object_get_class(obj) : NULL; k != NULL && m == NULL; k = mono_class_get_parent(k))
        m = mono_class_get_method_from_name(k, name, argc);
    if (m == NULL)
        return 0;
    r = mono_runtime_invoke(mono_object_get_virtual_method(obj, m), obj, args, &exc);
    if (ret != NULL)
        *ret = r;
    return exc == NULL;
}

static int call_int(MonoObject *obj, const char *name, int argc, void **args, int32_t *value)
{
    MonoObject *r;
    if (!call(obj, name, argc, args, &r) || r == NULL)
        return 0;
    *value = *(int32_t *)mono_object_unbox(r);
    return 1;
}

/* Window text */

static MonoString *window_text(void *hwnd)
{
    MonoObject *r;
    return call(control(hwnd), "get_Text", 0, NULL, &r) ? (MonoString *)r : NULL;
}

API int GetWindowTextLength(void *hwnd)
{
    MonoString *s = window_text(hwnd);
    mono_unichar2 *c;
    int i, n, len;

    if (s == NULL)
        return 0;
    c = mono_string_chars(s);
    n = len = mono_string_length(s);
    for (i = 0; i < len; i++)
        if (c[i] == '\n' && (i == 0 || c[i - 1] != '\r'))
            n++;
    return n;
}

API int GetWindowText(void *hwnd, char *buf, int size)
{
    MonoString *s = window_text(hwnd);
    char *text, *p;
    int n = 0;

    if (size <= 0)
        return 0;
    if (s != NULL)
    {
        text = mono_string_to_utf8(s);
        for (p = text; *p && n < size - 1; p++)
        {
            if (*p == '\n' && (p == text || p[-1] != '\r'))
            {
                if (n >= size - 2)
                    break;
                buf[n++] = '\r';
            }
            buf[n++] = *p;
        }
        mono_free(text);
    }
    buf[n] = 0;
    return n;
}

API int SetWindowText(void *hwnd, const char *text)
{
    void *args[1] = { mono_string_new(mono_domain_get(), text != NULL ? text : "") };
    return call(control(hwnd), "set_Text", 1, args, NULL);
}

/* Messages */

API intptr_t SendMessage(void *hwnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
    int32_t line = (int32_t)wParam, index = -1;
    void *args[1] = { &line };

    (void)lParam;
    if (msg == EM_LINEINDEX)
    {
        if (line == -1)
            call_int(control(hwnd), "GetFirstCharIndexOfCurrentLine", 0, NULL, &index);
        else
            call_int(control(hwnd), "GetFirstCharIndexFromLine", 1, args, &index);
        return index;
    }
    return 0;
}

/* Window placement: showCmd SW_SHOWNORMAL 1, SW_SHOWMINIMIZED 2, SW_SHOWMAXIMIZED 3; FormWindowState
 * Normal 0, Minimized 1, Maximized 2; flags WPF_RESTORETOMAXIMIZED 2 while maximized. The program restores
 * only normal (1) or maximized (3). */

API int GetWindowPlacement(void *hwnd, WINDOWPLACEMENT *wp)
{
    MonoObject *form = control(hwnd), *r;
    int32_t state;
    Rectangle b;

    if (!call_int(form, "get_WindowState", 0, NULL, &state)
        || !call(form, state == 0 ? "get_Bounds" : "get_RestoreBounds", 0, NULL, &r) || r == NULL)
        return 0;
    b = *(Rectangle *)mono_object_unbox(r);
    wp->length = sizeof(WINDOWPLACEMENT);
    wp->flags = state == 2 ? 2 : 0;
    wp->showCmd = state + 1;
    wp->ptMinPosition.x = wp->ptMinPosition.y = wp->ptMaxPosition.x = wp->ptMaxPosition.y = -1;
    wp->normalPosition.left = b.x;
    wp->normalPosition.top = b.y;
    wp->normalPosition.right = b.x + b.width;
    wp->normalPosition.bottom = b.y + b.height;
    return 1;
}

API int SetWindowPlacement(void *hwnd, const WINDOWPLACEMENT *wp)
{
    MonoObject *form = control(hwnd);
    Rectangle b = { wp->normalPosition.left, wp->normalPosition.top,
                    wp->normalPosition.right - wp->normalPosition.left, wp->normalPosition.bottom - wp->normalPosition.top };
    int32_t normal = 0, state = wp->showCmd == 3 ? 2 : 0;
    void *bounds[1] = { &b }, *normal_state[1] = { &normal }, *new_state[1] = { &state };

    if (wp->length != sizeof(WINDOWPLACEMENT))
        return 0;
    return call(form, "set_WindowState", 1, normal_state, NULL) && call(form, "set_Bounds", 1, bounds, NULL)
        && call(form, "set_WindowState", 1, new_state, NULL);
}

/* System menu */

API void *GetSystemMenu(void *hwnd, int revert)
{
    (void)revert;
    return hwnd;
}

API int EnableMenuItem(void *menu, uint32_t item, uint32_t enable)
{
    (void)menu;
    (void)item;
    (void)enable;
    return 0;
}

/* Clipboard */

static int clip_open;
static void *clip_data[CF_MAX];             /* by format */

API int OpenClipboard(void *hwnd)
{
    (void)hwnd;
    if (clip_open)
        return 0;
    clip_open = 1;
    return 1;
}

/* DeleteEnhMetaFile of libgdi32.so, which lies beside this library */
static int delete_enh_metafile(void *hemf)
{
    static int (*delete_emf)(void *);
    Dl_info self;
    char path[4096], *name;
    void *gdi32;

    if (delete_emf == NULL && dladdr((void *)delete_enh_metafile, &self) != 0 && strlen(self.dli_fname) < sizeof(path) - 16)
    {
        strcpy(path, self.dli_fname);
        name = strrchr(path, '/');
        strcpy(name != NULL ? name + 1 : path, "libgdi32.so");
        if ((gdi32 = dlopen(path, RTLD_LAZY)) != NULL)
            delete_emf = (int (*)(void *))dlsym(gdi32, "DeleteEnhMetaFile");
    }
    return delete_emf != NULL && delete_emf(hemf);
}

API int EmptyClipboard(void)
{
    if (!clip_open)
        return 0;
    if (clip_data[CF_ENHMETAFILE] != NULL)
        delete_enh_metafile(clip_data[CF_ENHMETAFILE]);
    memset(clip_data, 0, sizeof(clip_data));
    return 1;
}

API void *SetClipboardData(uint32_t format, void *data)
{
    if (!clip_open || format >= CF_MAX)
        return NULL;
    clip_data[format] = data;
    return data;
}

API int CloseClipboard(void)
{
    if (!clip_open)
        return 0;
    clip_open = 0;
    return 1;
}
