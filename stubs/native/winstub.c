/*
 * Host stand-in (not part of the product): the Windows functions and dongle runtime DLLs that the
 * suite P/Invokes and Mono lacks, for running on Linux. Each assembly's .config maps the DLL names
 * here with <dllmap>. Windows answers as a plain desktop session; a dump call writes a plain text
 * record of what it was asked instead of a minidump.
 */
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <errno.h>

typedef int BOOL;

/* dbghelp.dll: writes "pid, process name, dump type" to the file handle (a file descriptor). */
BOOL MiniDumpWriteDump(void *hProcess, unsigned int pid, long hFile, unsigned int dumpType,
                       void *exceptionParam, void *userStreamParam, void *callbackParam)
{
    char path[64], name[256] = "", record[512];
    FILE *comm;
    int n;

    snprintf(path, sizeof path, "/proc/%u/comm", pid);
    comm = fopen(path, "r");
    if (comm == NULL) {
        errno = 87; /* ERROR_INVALID_PARAMETER: no such process */
        return 0;
    }
    if (fgets(name, sizeof name, comm) != NULL)
        name[strcspn(name, "\n")] = '\0';
    fclose(comm);

    n = snprintf(record, sizeof record, "MiniDumpWriteDump\nProcessId=%u\nProcessName=%s\nDumpType=0x%08X\n",
                 pid, name, dumpType);
    if (write((int)hFile, record, (size_t)n) != n)
        return 0;
    return 1;
}
