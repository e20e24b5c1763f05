/*
 * STAND-IN for the Win32 calls of kernel32.dll that the FlashMAX II tools make and that Mono
 * does not serve.  The tools' .config files map kernel32.dll to this library on Mono.
 */
#include <limits.h>
#include <stdio.h>

#define EXPORT __attribute__((visibility("default")))

/* The folder that LoadLibrary searches first, as SetDllDirectory sets it. */
static char g_dll_directory[PATH_MAX];

EXPORT int SetDllDirectory(const char *path)
{
	snprintf(g_dll_directory, sizeof(g_dll_directory), "%s", path ? path : "");
	return 1;
}
