/*
 * Stand-in for the kernel32 calls the programs import, for Linux (built as libkernel32.so).
 * Loader: LoadLibrary/GetProcAddress/FreeLibrary over dlopen/dlsym/dlclose. The program builds a
 * Windows path with backslashes; it is read as the Linux path it names.
 * Named events: OpenEvent/SetEvent/ResetEvent/CloseHandle. An event is a file in the folder that
 * STUB_EVENT_DIR names (default: events in the working folder), named after the event with its
 * backslashes as folders ("Global\X" is Global/X), holding 1 when set and 0 when reset. OpenEvent
 * finds only an event whose file exists: the service that creates them is not part of this suite.
 */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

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

void *OpenEvent(unsigned int desired_access, int inherit_handle, const char *name)
{
    const char *dir = getenv("STUB_EVENT_DIR");
    char *event = unix_path(name);
    char *path;
    if (!dir || !*dir)
        dir = "events";
    path = malloc(strlen(dir) + strlen(event) + 2);
    sprintf(path, "%s/%s", dir, event);
    free(event);
    if (access(path, F_OK) != 0) {
        free(path);
        return NULL;
    }
    return path;
}

static int write_state(void *event, const char *state)
{
    FILE *f = event ? fopen((const char *)event, "w") : NULL;
    if (!f)
        return 0;
    fputs(state, f);
    return fclose(f) == 0;
}

int SetEvent(void *event) { return write_state(event, "1"); }
int ResetEvent(void *event) { return write_state(event, "0"); }

int CloseHandle(void *handle)
{
    free(handle);
    return handle != NULL;
}
