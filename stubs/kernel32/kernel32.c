/*
 * STAND-IN for the Win32 calls of kernel32.dll that the FlashMAX II tools make and that Mono
 * does not serve, on dlopen/dlsym.  The tools' .config files map kernel32.dll to this library on Mono.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <stdio.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* The folder that LoadLibrary searches first, as SetDllDirectory sets it. */
static char g_dll_directory[PATH_MAX];

EXPORT int SetDllDirectory(const char *path)
{
	snprintf(g_dll_directory, sizeof(g_dll_directory), "%s", path ? path : "");
	return 1;
}

static void *open_in(const char *dir, const char *file)
{
	char path[2 * PATH_MAX];
	snprintf(path, sizeof(path), "%s/%s", dir, file);
	return dlopen(path, RTLD_NOW);
}

/* welrobex.dll is libwelrobex.so, searched as Windows searches: the DLL directory, the application's
 * folder (where this library is), then the system's. */
EXPORT void *LoadLibrary(const char *name)
{
	char file[PATH_MAX], here[PATH_MAX];
	const char *base = strrchr(name, '\\');
	base = base ? base + 1 : name;
	size_t len = strlen(base);
	if (len > 4 && strcasecmp(base + len - 4, ".dll") == 0)
		len -= 4;
	snprintf(file, sizeof(file), "lib%.*s.so", (int)len, base);

	void *handle = NULL;
	Dl_info self;
	if (g_dll_directory[0])
		handle = open_in(g_dll_directory, file);
	if (!handle && dladdr((void *)LoadLibrary, &self) && self.dli_fname) {
		snprintf(here, sizeof(here), "%s", self.dli_fname);
		char *slash = strrchr(here, '/');
		if (slash) {
			*slash = '\0';
			handle = open_in(here, file);
		}
	}
	if (!handle)
		handle = dlopen(file, RTLD_NOW);
	if (!handle)
		errno = ENOENT;
	return handle;
}

EXPORT void *GetProcAddress(void *module, const char *name)
{
	return dlsym(module, name);
}

EXPORT int FreeLibrary(void *module)
{
	return dlclose(module) == 0;
}
