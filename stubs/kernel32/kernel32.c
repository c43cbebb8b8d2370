/* Stand-in for the Windows kernel32.dll functions that the parts call through DllImport, for Mono on Linux.
 * Built into bin/libkernel32.so by part 035's project; a <part>.dll.config beside the part maps "kernel32.dll"
 * to it. Only the called functions are here:
 *   WideCharToMultiByte - part 035 (StringProperty) measures how many bytes a text needs in the system's
 *   ANSI code page. On this machine that code page is UTF-8, so the text (UTF-16, as Mono passes LPWStr) is
 *   encoded as UTF-8; with an output buffer the bytes are also written. */
#include <stdint.h>
#include <stddef.h>

static int utf8_length(uint32_t c)
{
    return c < 0x80 ? 1 : c < 0x800 ? 2 : c < 0x10000 ? 3 : 4;
}

int WideCharToMultiByte(unsigned int codePage, unsigned int flags, const uint16_t *wide, int wideCount,
                        char *out, int outSize, const char *defaultChar, int *usedDefaultChar)
{
    int total = 0;
    int i;
    (void)codePage; (void)flags; (void)defaultChar;
    if (usedDefaultChar)
        *usedDefaultChar = 0;
    if (wide == NULL)
        return 0;
    if (wideCount < 0)
        for (wideCount = 0; wide[wideCount] != 0; wideCount++) {}
    for (i = 0; i < wideCount; i++) {
        uint32_t c = wide[i];
        int n;
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < wideCount && wide[i + 1] >= 0xDC00 && wide[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (wide[i + 1] - 0xDC00);
            i++;
        }
        n = utf8_length(c);
        if (out != NULL && outSize > 0) {
            if (total + n > outSize)
                return 0;
            if (n == 1) out[total] = (char)c;
            else if (n == 2) { out[total] = (char)(0xC0 | (c >> 6)); out[total + 1] = (char)(0x80 | (c & 0x3F)); }
            else if (n == 3) { out[total] = (char)(0xE0 | (c >> 12)); out[total + 1] = (char)(0x80 | ((c >> 6) & 0x3F)); out[total + 2] = (char)(0x80 | (c & 0x3F)); }
            else { out[total] = (char)(0xF0 | (c >> 18)); out[total + 1] = (char)(0x80 | ((c >> 12) & 0x3F)); out[total + 2] = (char)(0x80 | ((c >> 6) & 0x3F)); out[total + 3] = (char)(0x80 | (c & 0x3F)); }
        }
        total += n;
    }
    return total;
}

/* Page-file-backed file mappings, which part 012's ScansetPipeline keeps its scanset cache in (its .dll.config,
 * Norrato.TOFDS.dll.config, maps kernel32.dll here):
 *   GetSystemInfo - only the page size and the allocation granularity (64-bit SYSTEM_INFO layout) are filled.
 *   CreateFileMapping - only a mapping of the paging file (hFile = INVALID_HANDLE_VALUE): anonymous shared memory
 *   of the size asked; the handle is the mapping's record. MapViewOfFile gives the memory at the offset;
 *   UnmapViewOfFile leaves it to the mapping; CloseHandle of a mapping frees it. */
#include <sys/mman.h>
#include <stdlib.h>
#include <string.h>

typedef struct { void *base; size_t size; } mapping_t;

void GetSystemInfo(unsigned char *info)
{
    memset(info, 0, 48);
    *(uint32_t *)(info + 4) = 4096;
    *(uint32_t *)(info + 40) = 65536;
}

void *CreateFileMapping(intptr_t file, void *attributes, uint32_t protect, uint32_t sizeHigh, uint32_t sizeLow, const uint16_t *name)
{
    mapping_t *m;
    size_t size = ((size_t)sizeHigh << 32) | sizeLow;
    (void)attributes; (void)protect; (void)name;
    if (file != -1 || size == 0)
        return NULL;
    m = malloc(sizeof(mapping_t));
    if (m == NULL)
        return NULL;
    m->base = mmap(NULL, size, PROT_READ | PROT_WRITE, MAP_SHARED | MAP_ANONYMOUS, -1, 0);
    if (m->base == MAP_FAILED) {
        free(m);
        return NULL;
    }
    m->size = size;
    return m;
}

void *MapViewOfFile(mapping_t *m, uint32_t access, uint32_t offsetHigh, uint32_t offsetLow, uint32_t count)
{
    size_t offset = ((size_t)offsetHigh << 32) | offsetLow;
    (void)access;
    if (m == NULL || offset + count > m->size)
        return NULL;
    return (char *)m->base + offset;
}

int UnmapViewOfFile(void *address)
{
    return address != NULL;
}

void *CloseHandle(mapping_t *m)
{
    if (m == NULL)
        return NULL;
    munmap(m->base, m->size);
    free(m);
    return (void *)1;
}
