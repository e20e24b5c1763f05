/*
 * STAND-IN for the Win32 calls of kernel32.dll that the FlashMAX II tools make and that Mono
 * does not serve: libraries on dlopen/dlsym, processes and pipes on fork/exec/pipe.  The tools'
 * .config files map kernel32.dll to this library on Mono.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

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

/* A HANDLE: a pipe end (a file descriptor) or a process. */
typedef struct {
	int fd;
	pid_t pid;
	int exited, status;
} handle_t;

typedef struct {
	int32_t length;
	void *lpSecurityDescriptor;
	int32_t bInheritHandle;
} security_attributes_t;

typedef struct {
	uint32_t cb;
	char *lpReserved, *lpDesktop, *lpTitle;
	uint32_t dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
	int16_t wShowWindow, cbReserved2;
	void *lpReserved2;
	handle_t *hStdInput, *hStdOutput, *hStdError;
} startupinfo_t;

typedef struct {
	handle_t *hProcess, *hThread;
	uint32_t dwProcessId, dwThreadId;
} process_information_t;

#define HANDLE_FLAG_INHERIT 1
#define STARTF_USESTDHANDLES 0x100
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define STILL_ACTIVE 259

static handle_t *new_handle(int fd, pid_t pid)
{
	handle_t *h = calloc(1, sizeof(handle_t));
	h->fd = fd;
	h->pid = pid;
	return h;
}

static void set_inherit(int fd, int inherit)
{
	int flags = fcntl(fd, F_GETFD);
	fcntl(fd, F_SETFD, inherit ? flags & ~FD_CLOEXEC : flags | FD_CLOEXEC);
}

EXPORT int CreatePipe(handle_t **read_end, handle_t **write_end, security_attributes_t *attributes, uint32_t size)
{
	int fds[2];
	if (pipe(fds) != 0)
		return 0;
	if (size)
		fcntl(fds[1], F_SETPIPE_SZ, (int)size);
	int inherit = attributes && attributes->bInheritHandle;
	set_inherit(fds[0], inherit);
	set_inherit(fds[1], inherit);
	*read_end = new_handle(fds[0], 0);
	*write_end = new_handle(fds[1], 0);
	return 1;
}

/* Closes a pipe end. */
EXPORT int CloseHandle(handle_t *handle)
{
	if (!handle || handle->pid)
		return 0;
	close(handle->fd);
	free(handle);
	return 1;
}

EXPORT int SetHandleInformation(handle_t *handle, int32_t mask, uint32_t flags)
{
	if (!handle || handle->pid)
		return 0;
	if (mask & HANDLE_FLAG_INHERIT)
		set_inherit(handle->fd, flags & HANDLE_FLAG_INHERIT);
	return 1;
}

/* The command line's arguments, as Windows splits them: at blanks, "quoted" parts kept whole. */
static char **split_command_line(const char *line)
{
	size_t n = 0, cap = 8;
	char **argv = malloc(cap * sizeof(char *));
	const char *p = line;
	while (*p) {
		while (*p == ' ' || *p == '\t')
			p++;
		if (!*p)
			break;
		char *arg = malloc(strlen(p) + 1), *out = arg;
		int quoted = 0;
		for (; *p && (quoted || (*p != ' ' && *p != '\t')); p++) {
			if (*p == '"')
				quoted = !quoted;
			else if (*p == '\\' && p[1] == '"')
				*out++ = *++p;
			else
				*out++ = *p;
		}
		*out = '\0';
		if (n + 2 > cap)
			argv = realloc(argv, (cap *= 2) * sizeof(char *));
		argv[n++] = arg;
	}
	argv[n] = NULL;
	return argv;
}

static void free_argv(char **argv)
{
	for (char **a = argv; *a; a++)
		free(*a);
	free(argv);
}

static void std_handle(handle_t *handle, int std_fd)
{
	int fd = handle ? handle->fd : open("/dev/null", O_RDWR);
	if (fd != std_fd)
		dup2(fd, std_fd);
}

/* Runs the program of the command line (the application name when given), hidden: there is no window
 * here.  With STARTF_USESTDHANDLES its standard handles are the ones given.  Fails (ERROR_FILE_NOT_FOUND
 * = ENOENT = 2) when the program cannot be started. */
EXPORT int CreateProcess(const char *application, const char *command_line, void *process_attributes, void *thread_attributes,
			 int inherit_handles, uint32_t creation_flags, void *environment, const char *directory,
			 startupinfo_t *startup, process_information_t *info)
{
	(void)process_attributes;
	(void)thread_attributes;
	(void)inherit_handles;
	(void)creation_flags;
	(void)environment;
	char **argv = split_command_line(command_line ? command_line : application);
	int report[2];
	if (!argv[0] || pipe2(report, O_CLOEXEC) != 0) {
		free_argv(argv);
		errno = EINVAL;
		return 0;
	}
	pid_t pid = fork();
	if (pid == 0) {
		if (startup && (startup->dwFlags & STARTF_USESTDHANDLES)) {
			std_handle(startup->hStdInput, 0);
			std_handle(startup->hStdOutput, 1);
			std_handle(startup->hStdError, 2);
		}
		if (directory && chdir(directory) != 0)
			_exit(127);
		execvp(application ? application : argv[0], argv);
		int err = errno;
		if (write(report[1], &err, sizeof(err)) < 0)
			_exit(127);
		_exit(127);
	}
	close(report[1]);
	int err = 0;
	ssize_t got = pid > 0 ? read(report[0], &err, sizeof(err)) : -1;
	close(report[0]);
	free_argv(argv);
	if (pid < 0)
		return 0;
	if (got == sizeof(err)) {
		waitpid(pid, NULL, 0);
		errno = err;
		return 0;
	}
	info->hProcess = new_handle(-1, pid);
	info->hThread = NULL;
	info->dwProcessId = (uint32_t)pid;
	info->dwThreadId = 0;
	return 1;
}

EXPORT int32_t WaitForSingleObject(handle_t *handle, int32_t milliseconds)
{
	if (!handle || !handle->pid)
		return WAIT_OBJECT_0;
	struct timespec step = { 0, 10 * 1000000L };
	for (int32_t waited = 0; !handle->exited; waited += 10) {
		if (waitpid(handle->pid, &handle->status, WNOHANG) == handle->pid) {
			handle->exited = 1;
			break;
		}
		if (milliseconds >= 0 && waited >= milliseconds)
			return WAIT_TIMEOUT;
		nanosleep(&step, NULL);
	}
	return WAIT_OBJECT_0;
}

EXPORT int32_t GetExitCodeProcess(handle_t *handle, int32_t *exit_code)
{
	if (!handle || !handle->pid)
		return 0;
	if (!handle->exited && waitpid(handle->pid, &handle->status, WNOHANG) == handle->pid)
		handle->exited = 1;
	*exit_code = !handle->exited ? STILL_ACTIVE : WIFEXITED(handle->status) ? WEXITSTATUS(handle->status) : 128 + WTERMSIG(handle->status);
	return 1;
}

EXPORT int ReadFile(handle_t *handle, void *buffer, int32_t size, int32_t *read_count, int32_t overlapped)
{
	(void)overlapped;
	if (!handle || handle->pid)
		return 0;
	ssize_t n = read(handle->fd, buffer, (size_t)size);
	if (n < 0)
		return 0;
	*read_count = (int32_t)n;
	return 1;
}
