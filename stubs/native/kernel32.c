/*
 * Stand-in for the kernel32 calls the programs import, for Linux (built as libkernel32.so).
 * Loader: LoadLibrary/GetProcAddress/FreeLibrary over dlopen/dlsym/dlclose. The program builds a
 * Windows path with backslashes; it is read as the Linux path it names.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

static char *unix_path(const char *path)
{
    char *copy = strdup(path);
    for (char *c = copy; *c; c++)
        if (*c == '\\')
            *c = '/';
    return copy;
}

void *LoadLibrary(const char *name)
{
    char *path = unix_path(name);
    void *module = dlopen(path, RTLD_NOW | RTLD_LOCAL);
    free(path);
    return module;
}

void *GetProcAddress(void *module, const char *name)
{
    /* dlsym(NULL) would search every loaded library; Windows fails on a null module. */
    return module ? dlsym(module, name) : NULL;
}

int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}
