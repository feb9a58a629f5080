/* Stand-in for the Windows calls Exe_awake makes through user32.dll and Kernel32.dll: no windows here. */
#define _GNU_SOURCE
#include <unistd.h>
#include <sys/syscall.h>

typedef int (*EnumThreadWndProc)(void *hwnd, void *lparam);

/* No windows to enumerate: the callback is never called. */
int EnumThreadWindows(int thread_id, EnumThreadWndProc callback, void *lparam) { return 1; }

int GetCurrentThreadId(void) { return (int)syscall(SYS_gettid); }

/* Nothing can be brought to the front. */
int SetForegroundWindow(void *hwnd) { return 0; }
