/* Replacement for the Kernel32 file-mapping calls that SharedMemory.cs makes (no Kernel32 on
 * Linux): a named mapping is a POSIX shared memory object of the same name, as the host stand-in
 * creates it. Built by the report generator's build as libKernel32.so beside ReportGenerator.exe. */
#include <fcntl.h>
#include <stdint.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#define FILE_MAP_WRITE 0x2
#define MAX_VIEWS 64

static struct { void *base; size_t size; } views[MAX_VIEWS];

/* The handle is the descriptor plus one, so that a failure is NULL as on Windows. */
void *OpenFileMapping(uint32_t access, int32_t inherit, const char *name)
{
    char path[256];
    path[0] = '/';
    strncpy(path + 1, name, sizeof(path) - 2);
    path[sizeof(path) - 1] = 0;
    int fd = shm_open(path, (access & FILE_MAP_WRITE) ? O_RDWR : O_RDONLY, 0);
    return fd < 0 ? NULL : (void *)(intptr_t)(fd + 1);
}

int32_t CloseHandle(void *handle)
{
    return close((int)(intptr_t)handle - 1) == 0;
}

/* A byte count of 0 maps the whole object from the offset. */
void *MapViewOfFile(void *mapping, uint32_t access, uint32_t offsetHigh, uint32_t offsetLow, size_t bytes)
{
    int fd = (int)(intptr_t)mapping - 1;
    struct stat st;
    off_t offset = ((off_t)offsetHigh << 32) | offsetLow;
    if (fd < 0 || fstat(fd, &st) != 0 || offset >= st.st_size) return NULL;
    size_t size = bytes ? bytes : (size_t)(st.st_size - offset);
    int prot = PROT_READ | ((access & FILE_MAP_WRITE) ? PROT_WRITE : 0);
    void *base = mmap(NULL, size, prot, MAP_SHARED, fd, offset);
    if (base == MAP_FAILED) return NULL;
    for (int i = 0; i < MAX_VIEWS; i++)
        if (!views[i].base) { views[i].base = base; views[i].size = size; return base; }
    munmap(base, size);
    return NULL;
}

int32_t UnmapViewOfFile(void *base)
{
    for (int i = 0; i < MAX_VIEWS; i++)
        if (base && views[i].base == base)
        {
            munmap(base, views[i].size);
            views[i].base = NULL;
            return 1;
        }
    return 0;
}

/* Fills MEMORY_BASIC_INFORMATION for a mapped view: base, allocation base, protection, and the
 * region size in the fourth pointer-sized slot; answers 0 for an address it did not map. */
size_t VirtualQuery(void *address, void **info, size_t length)
{
    for (int i = 0; i < MAX_VIEWS; i++)
        if (views[i].base && (char *)address >= (char *)views[i].base && (char *)address < (char *)views[i].base + views[i].size)
        {
            if (length < 6 * sizeof(void *)) return 0;
            memset(info, 0, length);
            info[0] = address;
            info[1] = views[i].base;
            info[2] = (void *)(intptr_t)0x02; /* PAGE_READONLY */
            info[3] = (void *)(uintptr_t)(views[i].size - ((char *)address - (char *)views[i].base));
            info[4] = (void *)(intptr_t)0x1000; /* MEM_COMMIT */
            return 6 * sizeof(void *);
        }
    return 0;
}
