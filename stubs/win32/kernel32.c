/* Stand-in for Windows kernel32.dll under Mono (libkernel32.so): the INI-file calls
 * (GetPrivateProfileString/Int/Section/SectionNames, WritePrivateProfileString) over real files with
 * Windows' rules, and QueryPerformanceCounter/Frequency from CLOCK_MONOTONIC.
 * Strings are the UTF-8 char* Mono passes for CharSet.Ansi; files are written with CRLF. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define API __attribute__((visibility("default")))

typedef struct { char *raw, *buf, *sec, *key, *val; } line_t;   /* sec: header name; key/val: entry */
typedef struct { line_t *l; int n; } ini_t;
typedef struct { char *b; uint32_t size, pos; int over; } list_t;

/* INI file */

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s))
        s++;
    for (e = s + strlen(s); e > s && isspace((unsigned char)e[-1]); )
        *--e = 0;
    return s;
}

static char *join(const char *a, const char *b, const char *c)
{
    char *s = malloc(strlen(a) + strlen(b) + strlen(c) + 1);
    strcat(strcat(strcpy(s, a), b), c);
    return s;
}

static void set_line(line_t *p, char *raw)
{
    char *s, *e;
    free(p->raw);
    free(p->buf);
    p->raw = raw;
    p->buf = strdup(raw);
    p->sec = p->key = p->val = NULL;
    s = trim(p->buf);
    if (*s == '[')
    {
        if ((e = strchr(s, ']')) != NULL)
            *e = 0;
        p->sec = trim(s + 1);
    }
    else if (*s && *s != ';')
    {
        if ((e = strchr(s, '=')) != NULL)
        {
            *e = 0;
            p->val = trim(e + 1);
        }
        p->key = trim(s);
    }
}

static void insert_line(ini_t *ini, int at, char *raw)
{
    ini->l = realloc(ini->l, (ini->n + 1) * sizeof(line_t));
    memmove(ini->l + at + 1, ini->l + at, (ini->n - at) * sizeof(line_t));
    memset(ini->l + at, 0, sizeof(line_t));
    ini->n++;
    set_line(ini->l + at, raw);
}

static void delete_lines(ini_t *ini, int at, int count)
{
    int i;
    for (i = at; i < at + count; i++)
    {
        free(ini->l[i].raw);
        free(ini->l[i].buf);
    }
    memmove(ini->l + at, ini->l + at + count, (ini->n - at - count) * sizeof(line_t));
    ini->n -= count;
}

static void load(ini_t *ini, const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text = NULL, *s, *e;
    size_t len = 0;

    ini->l = NULL;
    ini->n = 0;
    if (f == NULL)
        return;
    if (getdelim(&text, &len, 0, f) > 0)
        for (s = text; *s; s = e + 1)
        {
            e = s + strcspn(s, "\n");
            insert_line(ini, ini->n, strndup(s, (e > s && e[-1] == '\r') ? e - s - 1 : e - s));
            if (*e == 0)
                break;
        }
    free(text);
    fclose(f);
}

static int save(ini_t *ini, const char *path)
{
    FILE *f = fopen(path, "wb");
    int i, ok = f != NULL;
    for (i = 0; ok && i < ini->n; i++)
        ok = fprintf(f, "%s\r\n", ini->l[i].raw) >= 0;
    if (f != NULL && fclose(f) != 0)
        ok = 0;
    return ok;
}

static void unload(ini_t *ini)
{
    delete_lines(ini, 0, ini->n);
    free(ini->l);
}

/* first line of section app (its header), -1 if absent; *end = one past its last line */
static int find_section(ini_t *ini, const char *app, int *end)
{
    int i, start = -1;
    for (i = 0; i < ini->n; i++)
        if (ini->l[i].sec != NULL)
        {
            if (start >= 0)
                break;
            if (strcasecmp(ini->l[i].sec, app) == 0)
                start = i;
        }
    *end = i;
    return start;
}

static int find_key(ini_t *ini, int start, int end, const char *key)
{
    int i;
    for (i = start + 1; i < end; i++)
        if (ini->l[i].key != NULL && strcasecmp(ini->l[i].key, key) == 0)
            return i;
    return -1;
}

/* Result buffers */

static int copy_string(char *buf, int size, const char *s)
{
    int n = (int)strlen(s);
    if (size <= 0)
        return 0;
    if (n > size - 1)
        n = size - 1;
    memcpy(buf, s, n);
    buf[n] = 0;
    return n;
}

/* double-NUL list; on overflow the last string is cut and the result is size - 2, as Windows does */
static void list_add(list_t *L, const char *s)
{
    uint32_t n = (uint32_t)strlen(s);
    if (L->over || L->size < 2)
        return;
    if (L->pos + n + 2 > L->size)
    {
        L->over = 1;
        n = L->pos < L->size - 2 ? L->size - 2 - L->pos : 0;
        memcpy(L->b + L->pos, s, n);
        L->b[L->size - 2] = L->b[L->size - 1] = 0;
        L->pos = L->size - 2;
        return;
    }
    memcpy(L->b + L->pos, s, n + 1);
    L->pos += n + 1;
}

static uint32_t list_end(list_t *L)
{
    if (!L->over && L->size > 0)
    {
        L->b[L->pos] = 0;
        if (L->pos == 0 && L->size > 1)
            L->b[1] = 0;
    }
    return L->size > 0 ? L->pos : 0;
}

/* Profile API */

API int GetPrivateProfileString(const char *app, const char *key, const char *def, char *buf, int size, const char *file)
{
    ini_t ini;
    int i, start, end, k, n;
    char *d, *v;

    load(&ini, file);
    if ((start = find_section(&ini, app, &end)) >= 0 && (k = find_key(&ini, start, end, key)) >= 0)
    {
        v = ini.l[k].val != NULL ? ini.l[k].val : "";
        i = (int)strlen(v);
        if (i > 1 && (v[0] == '"' || v[0] == '\'') && v[i - 1] == v[0])
        {
            v[i - 1] = 0;
            v++;
        }
        n = copy_string(buf, size, v);
    }
    else
    {
        d = strdup(def != NULL ? def : "");
        for (i = (int)strlen(d); i > 0 && d[i - 1] == ' '; )
            d[--i] = 0;
        n = copy_string(buf, size, d);
        free(d);
    }
    unload(&ini);
    return n;
}

API int GetPrivateProfileInt(const char *app, const char *key, int def, const char *file)
{
    char buf[64], *s;
    int neg, base = 10;
    long v;

    if (GetPrivateProfileString(app, key, "", buf, sizeof(buf), file) == 0)
        return def;
    s = trim(buf);
    if ((neg = *s == '-') || *s == '+')
        s++;
    if (s[0] == '0' && (s[1] == 'x' || s[1] == 'X'))
    {
        base = 16;
        s += 2;
    }
    v = strtol(s, NULL, base);
    return (int)(neg ? -v : v);
}

API uint32_t GetPrivateProfileSection(const char *app, char *buf, uint32_t size, const char *file)
{
    ini_t ini;
    list_t L = { buf, size, 0, 0 };
    int i, start, end;

    load(&ini, file);
    if ((start = find_section(&ini, app, &end)) >= 0)
        for (i = start + 1; i < end; i++)
            if (ini.l[i].key != NULL)
            {
                char *entry = join(ini.l[i].key, ini.l[i].val != NULL ? "=" : "", ini.l[i].val != NULL ? ini.l[i].val : "");
                list_add(&L, entry);
                free(entry);
            }
    unload(&ini);
    return list_end(&L);
}

API uint32_t GetPrivateProfileSectionNames(char *buf, uint32_t size, const char *file)
{
    ini_t ini;
    list_t L = { buf, size, 0, 0 };
    int i;

    load(&ini, file);
    for (i = 0; i < ini.n; i++)
        if (ini.l[i].sec != NULL)
            list_add(&L, ini.l[i].sec);
    unload(&ini);
    return list_end(&L);
}

/* value NULL deletes the key; file and section are created on demand */
API int64_t WritePrivateProfileString(const char *app, const char *key, const char *value, const char *file)
{
    ini_t ini;
    int i, start, end, k, ok = 1;

    load(&ini, file);
    start = find_section(&ini, app, &end);
    if (value == NULL)
    {
        if (start >= 0 && (k = find_key(&ini, start, end, key)) >= 0)
        {
            delete_lines(&ini, k, 1);
            ok = save(&ini, file);
        }
    }
    else
    {
        if (start >= 0 && (k = find_key(&ini, start, end, key)) >= 0)
            set_line(ini.l + k, join(ini.l[k].key, "=", value));
        else
        {
            if (start < 0)
            {
                insert_line(&ini, ini.n, join("[", app, "]"));
                start = ini.n - 1;
                end = ini.n;
            }
            for (i = end; i > start + 1 && ini.l[i - 1].sec == NULL && ini.l[i - 1].key == NULL; i--)
                ;
            insert_line(&ini, i, join(key, "=", value));
        }
        ok = save(&ini, file);
    }
    unload(&ini);
    return ok;
}

/* Timing */

API int QueryPerformanceCounter(int64_t *count)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    *count = (int64_t)t.tv_sec * 1000000000 + t.tv_nsec;
    return 1;
}

API int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000;
    return 1;
}
