/* Stand-in for the Windows kernel32 functions that run under Mono: LoadLibrary, GetProcAddress and
 * FreeLibrary over dlopen/dlsym/dlclose. "X.dll" is loaded as libX.so from this library's folder. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <limits.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

void *LoadLibrary(const char *name)
{
    Dl_info self;
    char dir[PATH_MAX] = ".", path[PATH_MAX];
    size_t len = strlen(name);
    if (dladdr((void *)LoadLibrary, &self) && self.dli_fname && strrchr(self.dli_fname, '/'))
        snprintf(dir, sizeof dir, "%.*s", (int)(strrchr(self.dli_fname, '/') - self.dli_fname), self.dli_fname);
    if (len > 4 && strcasecmp(name + len - 4, ".dll") == 0)
        len -= 4;
    snprintf(path, sizeof path, "%s/lib%.*s.so", dir, (int)len, name);
    void *module = dlopen(path, RTLD_NOW);
    return module ? module : dlopen(name, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *procName)
{
    return dlsym(module, procName);
}

int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}
