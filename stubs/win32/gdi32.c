/* Stand-in for Windows gdi32.dll under Mono (libgdi32.so): CopyEnhMetaFile/DeleteEnhMetaFile for the EMF
 * export. Under Mono an HENHMETAFILE (Metafile.GetHenhmetafile) is libgdiplus' GpMetafile, and libgdiplus
 * records no drawing into metafiles: the file written is a valid EMF with the picture's size and
 * resolution (header and end record) but no drawing records. A memory copy (file name NULL) goes through a
 * temporary file. Mono's GetHenhmetafile gives the Metafile object's own image, which the object disposes:
 * DeleteEnhMetaFile disposes only the copies made here. */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))

typedef struct
{
    int32_t type;
    uint32_t size, version, emfPlusFlags;
    float dpiX, dpiY;
    int32_t x, y, width, height;
    uint8_t rest[100];                      /* EMF header union, EmfPlusHeaderSize, logical dpi */
} MetafileHeader;

typedef struct
{
    uint32_t iType, nSize;
    int32_t rclBounds[4], rclFrame[4];
    uint32_t dSignature, nVersion, nBytes, nRecords;
    uint16_t nHandles, sReserved;
    uint32_t nDescription, offDescription, nPalEntries;
    int32_t szlDevice[2], szlMillimeters[2];
    uint32_t cbPixelFormat, offPixelFormat, bOpenGL;
    int32_t szlMicrometers[2];
} ENHMETAHEADER;

typedef struct { uint32_t iType, nSize, nPalEntries, offPalEntries, nSizeLast; } EMREOF;

int GdipGetMetafileHeaderFromMetafile(void *metafile, MetafileHeader *header);
int GdipCreateMetafileFromFile(const uint16_t *file, void **metafile);
int GdipDisposeImage(void *image);

typedef struct copy { void *hemf; struct copy *next; } copy_t;
static copy_t *copies;                      /* the metafiles CopyEnhMetaFile made */

API void *CopyEnhMetaFile(void *hemf, const char *file)
{
    MetafileHeader h;
    ENHMETAHEADER e;
    EMREOF eof = { 14, sizeof(EMREOF), 0, 16, sizeof(EMREOF) };
    uint16_t wfile[4096];
    char tmp[] = "/tmp/emfXXXXXX";
    const char *in;
    char *out = (char *)wfile;
    size_t inleft, outleft = sizeof(wfile) - 2;
    iconv_t cd;
    void *copy = NULL;
    copy_t *c;
    FILE *f;
    int ok, fd;

    memset(&h, 0, sizeof(h));
    if (hemf == NULL || GdipGetMetafileHeaderFromMetafile(hemf, &h) != 0)
        return NULL;
    if (file == NULL)
    {
        if ((fd = mkstemp(tmp)) < 0)
            return NULL;
        close(fd);
        file = tmp;
    }
    in = file;
    inleft = strlen(file);
    if (!(h.dpiX > 0 && h.dpiX < 10000 && h.dpiY > 0 && h.dpiY < 10000))
        h.dpiX = h.dpiY = 96;                   /* libgdiplus leaves a recorded metafile's dpi unset */
    memset(&e, 0, sizeof(e));
    e.iType = 1;
    e.nSize = sizeof(e);
    e.rclBounds[0] = h.x;
    e.rclBounds[1] = h.y;
    e.rclBounds[2] = h.x + h.width - 1;
    e.rclBounds[3] = h.y + h.height - 1;
    e.rclFrame[0] = (int32_t)(h.x * 2540 / h.dpiX);
    e.rclFrame[1] = (int32_t)(h.y * 2540 / h.dpiY);
    e.rclFrame[2] = (int32_t)((h.x + h.width) * 2540 / h.dpiX);
    e.rclFrame[3] = (int32_t)((h.y + h.height) * 2540 / h.dpiY);
    e.dSignature = 0x464D4520;
    e.nVersion = 0x10000;
    e.nBytes = sizeof(e) + sizeof(eof);
    e.nRecords = 2;
    e.nHandles = 1;
    e.szlDevice[0] = h.width;
    e.szlDevice[1] = h.height;
    e.szlMicrometers[0] = (int32_t)(h.width * 25400 / h.dpiX);
    e.szlMicrometers[1] = (int32_t)(h.height * 25400 / h.dpiY);
    e.szlMillimeters[0] = e.szlMicrometers[0] / 1000;
    e.szlMillimeters[1] = e.szlMicrometers[1] / 1000;
    ok = (f = fopen(file, "wb")) != NULL;
    ok = ok && fwrite(&e, sizeof(e), 1, f) == 1 && fwrite(&eof, sizeof(eof), 1, f) == 1;
    ok = (f == NULL || fclose(f) == 0) && ok;
    memset(wfile, 0, sizeof(wfile));         /* libgdiplus takes the name as UTF-16 */
    ok = ok && (cd = iconv_open("UTF-16LE", "UTF-8")) != (iconv_t)-1;
    if (ok)
    {
        ok = iconv(cd, (char **)&in, &inleft, &out, &outleft) != (size_t)-1;
        iconv_close(cd);
    }
    ok = ok && GdipCreateMetafileFromFile(wfile, &copy) == 0;
    if (file == tmp)
        unlink(tmp);                        /* libgdiplus has read the records into memory */
    if (!ok || (c = malloc(sizeof(copy_t))) == NULL)
    {
        if (copy != NULL)
            GdipDisposeImage(copy);
        return NULL;
    }
    c->hemf = copy;
    c->next = copies;
    copies = c;
    return copy;
}

API int DeleteEnhMetaFile(void *hemf)
{
    copy_t **p, *c;

    for (p = &copies; *p != NULL; p = &(*p)->next)
        if ((*p)->hemf == hemf)
        {
            c = *p;
            *p = c->next;
            free(c);
            return GdipDisposeImage(hemf) == 0;
        }
    return hemf != NULL;                    /* a Metafile object's own image: the object disposes it */
}
