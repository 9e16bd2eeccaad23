/* Stand-in for kernel32.dll's library loading on Linux: LoadLibraryA, GetProcAddress and
   FreeLibrary over dlopen, dlsym and dlclose. */
#include <dlfcn.h>

void *LoadLibraryA(const char *path)
{
    return dlopen(path, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *module, const char *name)
{
    return dlsym(module, name);
}

int FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}
