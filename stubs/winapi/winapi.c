/*
 * Stand-in for the Windows API entry points that RemoteFAX P/Invokes (gdi32.dll, kernel32.dll,
 * User32.dll, Advapi32.dll). RemoteFAX.exe.config maps those DLL names to this library with Mono
 * dllmap lines. Only the called entry points exist:
 *   AddFontResourceW / RemoveFontResourceW  1 when the font file exists, else 0
 *   GetLongPathName                         copies the path itself (no 8.3 short names here)
 *   GetDriveType                            fixed for a local root, remote for a network file
 *                                           system, no-root when the path does not exist
 *   OpenProcessToken                        fails (no Windows access tokens here)
 *   CloseHandle                             succeeds
 *   SetForegroundWindow                     nonzero when given a window handle
 * Windows paths joined with backslashes are read with '/' as separator.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/vfs.h>

#define DRIVE_NO_ROOT_DIR 1
#define DRIVE_FIXED 3
#define DRIVE_REMOTE 4

/* UTF-16 (LPWStr) to a newly allocated UTF-8 string with backslashes turned into slashes. */
static char *wide_to_path(const uint16_t *w)
{
    size_t n = 0, i = 0, o = 0;
    char *s;
    if (w == NULL)
        return NULL;
    while (w[n] != 0)
        n++;
    s = malloc(n * 4 + 1);
    if (s == NULL)
        return NULL;
    while (i < n)
    {
        uint32_t c = w[i++];
        if (c >= 0xD800 && c < 0xDC00 && i < n && w[i] >= 0xDC00 && w[i] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[i++] - 0xDC00);
        if (c == '\\')
            c = '/';
        if (c < 0x80)
            s[o++] = (char)c;
        else if (c < 0x800)
        {
            s[o++] = (char)(0xC0 | (c >> 6));
            s[o++] = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            s[o++] = (char)(0xE0 | (c >> 12));
            s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            s[o++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            s[o++] = (char)(0xF0 | (c >> 18));
            s[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            s[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    s[o] = 0;
    return s;
}

/* UTF-8 (LPStr / LPTStr under Mono) copy with backslashes turned into slashes. */
static char *narrow_to_path(const char *p)
{
    char *s, *c;
    if (p == NULL || *p == 0)
        p = ".";
    s = strdup(p);
    if (s == NULL)
        return NULL;
    for (c = s; *c; c++)
        if (*c == '\\')
            *c = '/';
    return s;
}

static int font_file_exists(const uint16_t *fileName)
{
    struct stat st;
    char *path = wide_to_path(fileName);
    int found = path != NULL && stat(path, &st) == 0 && S_ISREG(st.st_mode);
    free(path);
    return found ? 1 : 0;
}

int AddFontResourceW(const uint16_t *fileName)
{
    return font_file_exists(fileName);
}

int RemoveFontResourceW(const uint16_t *fileName)
{
    return font_file_exists(fileName);
}

/* Returns the length copied, or the buffer size needed (with the terminator) when it is too small. */
int GetLongPathName(const char *shortPath, char *longPath, int longPathLength)
{
    size_t len;
    if (shortPath == NULL)
        return 0;
    len = strlen(shortPath);
    if (longPath == NULL || (size_t)longPathLength <= len)
        return (int)len + 1;
    memcpy(longPath, shortPath, len + 1);
    return (int)len;
}

int GetDriveType(const char *rootPathName)
{
    struct statfs fs;
    char *path = narrow_to_path(rootPathName);
    int type = DRIVE_NO_ROOT_DIR;
    if (path != NULL && statfs(path, &fs) == 0)
    {
        switch ((uint32_t)fs.f_type)
        {
        case 0x6969:      /* NFS */
        case 0x517B:      /* SMB */
        case 0xFF534D42:  /* CIFS */
        case 0xFE534D42:  /* SMB2 */
        case 0x564C:      /* NCP */
        case 0x01021997:  /* 9P */
            type = DRIVE_REMOTE;
            break;
        default:
            type = DRIVE_FIXED;
            break;
        }
    }
    free(path);
    return type;
}

int OpenProcessToken(void *processHandle, uint32_t desiredAccess, void **tokenHandle)
{
    (void)processHandle;
    (void)desiredAccess;
    (void)tokenHandle;
    return 0;
}

int CloseHandle(void *handle)
{
    (void)handle;
    return 1;
}

int SetForegroundWindow(int hWnd)
{
    return hWnd != 0 ? 1 : 0;
}
