/*
 * Stand-in for the Windows shell's ShellExecute, through which Process.Start opens a file
 * with the program associated to it (the .ahk association) or a folder. Mono on Linux would
 * hand such a file to xdg-open, but the Mono of Debian 12 never does and fails instead, so
 * this Mono profiler module (loaded by linux.sh with --profile=shellexecute) takes the place
 * of Process.ShellExecuteEx_internal: it runs "xdg-open FILE" from PATH in the start info's
 * working directory, and fails with "file not found", as ShellExecute does, when the opener
 * exits non-zero.
 */
#include <mono/metadata/profiler.h>
#include <mono/metadata/object.h>
#include <mono/metadata/loader.h>
#include <sys/wait.h>
#include <unistd.h>

#define ERROR_FILE_NOT_FOUND 2

/* The first members of System.Diagnostics.Process.ProcInfo, the only ones used here. */
typedef struct {
    void *process_handle;
    int pid; /* -GetLastError() on failure */
} ProcInfo;

struct _MonoProfiler {
    int unused;
};
static MonoProfiler profiler;

static char *text_field(MonoObject *obj, const char *name)
{
    MonoString *value = NULL;
    mono_field_get_value(obj, mono_class_get_field_from_name(mono_object_get_class(obj), name), &value);
    return value ? mono_string_to_utf8(value) : NULL;
}

static MonoBoolean shell_execute(MonoObject *start_info, ProcInfo *info)
{
    char *file = text_field(start_info, "fileName");
    char *directory = text_field(start_info, "directory");
    int status = -1;
    pid_t pid = fork();
    if (pid == 0) {
        if (directory && *directory && chdir(directory) != 0)
            _exit(ERROR_FILE_NOT_FOUND);
        execlp("xdg-open", "xdg-open", file, (char *)NULL);
        _exit(127);
    }
    if (pid > 0)
        waitpid(pid, &status, 0);
    mono_free(file);
    mono_free(directory);
    /* As for an opener on Windows, there is no process handle to follow. */
    info->process_handle = (void *)-1;
    if (pid > 0 && WIFEXITED(status) && WEXITSTATUS(status) == 0) {
        info->pid = pid;
        return 1;
    }
    info->pid = -ERROR_FILE_NOT_FOUND;
    return 0;
}

static void runtime_initialized(MonoProfiler *prof)
{
    mono_add_internal_call("System.Diagnostics.Process::ShellExecuteEx_internal", shell_execute);
}

void mono_profiler_init_shellexecute(const char *options)
{
    mono_profiler_set_runtime_initialized_callback(mono_profiler_create(&profiler), runtime_initialized);
}
