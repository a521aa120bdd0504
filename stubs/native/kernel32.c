/* Stand-in for the few Windows kernel32 functions that mapping a session file calls
 * (Module1.OpenMappedFile, MapFile, CloseMappedFile), written over POSIX open and mmap. Handles
 * are file descriptors; INVALID_HANDLE_VALUE is -1 and a failed mapping is NULL, as on Windows. */
#define _GNU_SOURCE
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#define GENERIC_WRITE 0x40000000u
#define PAGE_READWRITE 4u
#define FILE_MAP_WRITE 2u

/* The length of every view that is mapped, for UnmapViewOfFile. */
struct view { void *address; size_t length; struct view *next; };
static struct view *views;

/* UTF-16 to UTF-8, for the path. */
static char *utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(4 * n + 1), *o = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { *o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | ((c >> 6) & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
        else { *o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | ((c >> 12) & 0x3F)); *o++ = (char)(0x80 | ((c >> 6) & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F)); }
    }
    *o = 0;
    return out;
}

/* Opens an existing file only (the creation disposition that OpenMappedFile passes). */
void *CreateFileW(const uint16_t *name, uint32_t access, uint32_t share, void *attributes,
                  uint32_t disposition, uint32_t flags, void *template_file)
{
    char *path = utf8(name);
    int fd = open(path, (access & GENERIC_WRITE) ? O_RDWR : O_RDONLY);
    free(path);
    return (void *)(intptr_t)fd;
}

/* The mapping is a second descriptor of the file; an empty file can't be mapped. */
void *CreateFileMappingW(void *file, void *attributes, uint32_t protect, uint32_t size_high,
                         uint32_t size_low, const uint16_t *name)
{
    struct stat st;
    int fd = (int)(intptr_t)file;
    if (fstat(fd, &st) != 0 || st.st_size == 0)
        return NULL;
    int mapping = dup(fd);
    return mapping < 0 ? NULL : (void *)(intptr_t)mapping;
}

/* Maps the whole file from the given offset when bytes is 0, at base when it is given. */
void *MapViewOfFileEx(void *mapping, uint32_t access, uint32_t offset_high, uint32_t offset_low,
                      uint32_t bytes, void *base)
{
    struct stat st;
    int fd = (int)(intptr_t)mapping;
    off_t offset = ((off_t)offset_high << 32) | offset_low;
    if (fstat(fd, &st) != 0 || offset >= st.st_size)
        return NULL;
    size_t length = bytes ? bytes : (size_t)(st.st_size - offset);
    int prot = PROT_READ | ((access & FILE_MAP_WRITE) ? PROT_WRITE : 0);
    void *address = mmap(base, length, prot, MAP_SHARED | (base ? MAP_FIXED_NOREPLACE : 0), fd, offset);
    if (address == MAP_FAILED)
        return NULL;
    struct view *v = malloc(sizeof *v);
    v->address = address;
    v->length = length;
    v->next = views;
    views = v;
    return address;
}

int UnmapViewOfFile(void *address)
{
    for (struct view **p = &views; *p; p = &(*p)->next) {
        if ((*p)->address == address) {
            struct view *v = *p;
            *p = v->next;
            int ok = munmap(v->address, v->length) == 0;
            free(v);
            return ok;
        }
    }
    return 0;
}

int CloseHandle(void *handle)
{
    return close((int)(intptr_t)handle) == 0;
}
