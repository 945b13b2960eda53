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
#include <stdlib.h>
#include <stdint.h>
#include <stddef.h>

typedef int BOOL;

/* The session this process runs in; the console's session is the same one. */
#define DESKTOP_SESSION 1u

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

/* kernel32.dll: a Windows 10 workstation, no terminal server suite. */
typedef struct {
    uint32_t dwOSVersionInfoSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformId;
    char szCSDVersion[128];
    uint16_t wServicePackMajor, wServicePackMinor, wSuiteMask;
    uint8_t wProductType, wReserved;
} OSVERSIONINFOEX;

BOOL GetVersionEx(OSVERSIONINFOEX *info)
{
    size_t size = info->dwOSVersionInfoSize;
    OSVERSIONINFOEX v = { 0 };

    if (size != sizeof v && size != offsetof(OSVERSIONINFOEX, wServicePackMajor)) {
        errno = 122; /* ERROR_INSUFFICIENT_BUFFER */
        return 0;
    }
    v.dwOSVersionInfoSize = (uint32_t)size;
    v.dwMajorVersion = 10;
    v.dwBuildNumber = 19045;
    v.dwPlatformId = 2;        /* VER_PLATFORM_WIN32_NT */
    v.wSuiteMask = 0x0100;     /* VER_SUITE_SINGLEUSERTS: a plain desktop */
    v.wProductType = 1;        /* VER_NT_WORKSTATION */
    memcpy(info, &v, size);
    return 1;
}

typedef struct {
    uint16_t wProcessorArchitecture, wReserved;
    uint32_t dwPageSize;
    void *lpMinimumApplicationAddress, *lpMaximumApplicationAddress;
    uintptr_t dwActiveProcessorMask;
    uint32_t dwNumberOfProcessors, dwProcessorType, dwAllocationGranularity;
    uint16_t wProcessorLevel, wProcessorRevision;
} SYSTEM_INFO;

void GetNativeSystemInfo(SYSTEM_INFO *info)
{
    memset(info, 0, sizeof *info);
#if defined(__x86_64__)
    info->wProcessorArchitecture = 9;  /* PROCESSOR_ARCHITECTURE_AMD64 */
#elif defined(__aarch64__)
    info->wProcessorArchitecture = 12; /* PROCESSOR_ARCHITECTURE_ARM64 */
#else
    info->wProcessorArchitecture = 0;  /* PROCESSOR_ARCHITECTURE_INTEL */
#endif
    info->dwPageSize = (uint32_t)sysconf(_SC_PAGESIZE);
    info->dwNumberOfProcessors = (uint32_t)sysconf(_SC_NPROCESSORS_ONLN);
    info->dwAllocationGranularity = 65536;
}

uint32_t GetCurrentProcessId(void)
{
    return (uint32_t)getpid();
}

BOOL ProcessIdToSessionId(uint32_t pid, uint32_t *session)
{
    *session = DESKTOP_SESSION;
    return 1;
}

uint32_t WTSGetActiveConsoleSessionId(void)
{
    return DESKTOP_SESSION;
}

/* wtsapi32.dll: the current session is the console's. */
BOOL WTSQuerySessionInformation(void *server, int sessionId, int infoClass, void **buffer, uint32_t *bytes)
{
    uint32_t *id = malloc(sizeof *id);

    *id = DESKTOP_SESSION;
    *buffer = id;
    *bytes = sizeof *id;
    return 1;
}

void WTSFreeMemory(void *memory)
{
    free(memory);
}

/* kernel32.dll LoadLibrary: the runtime's modules are "loaded"; any non-null handle will do. */
void *LoadLibrary(const char *name)
{
    return (void *)1;
}

/*
 * WkWin32/64.dll, WkExt32/64.dll: the dongle runtime, present, finding no key. The local system
 * and any server can be accessed; they have no ports and no keys. A call that needs a key fails
 * with ERROR_SERIAL_NOT_FOUND (18) as the last error.
 */
#define WKB_ERROR_SERIAL_NOT_FOUND 18
static int wkbLastError;

static int NoKey(void)
{
    wkbLastError = WKB_ERROR_SERIAL_NOT_FOUND;
    return 0;
}

int WkbAccess2(unsigned int flCtrl, void *pvCtrl) { wkbLastError = 0; return 1; }
int WkbRelease2(int hwkbsys) { return 1; }
int WkbGetVersion3(int hwkbsys) { return 0x0600; }
int WkbGetLastError(void) { return wkbLastError; }
int WkbSetLastError(int idError) { int previous = wkbLastError; wkbLastError = idError; return previous; }
int WkxGetLastError(void) { return wkbLastError; }

/* An empty '|'-separated list. */
int WkbEnumPorts2(int hwkbsys, unsigned int flCtrl, char *abDest, unsigned int cchDest)
{
    if (cchDest > 0)
        abDest[0] = '\0';
    return 1;
}

int WkbEnumServers2(unsigned int flCtrl, char *pszDest, unsigned int cchDest)
{
    return WkbEnumPorts2(0, flCtrl, pszDest, cchDest);
}

/* A port with no keys: cBox and the serials are zero. */
int WkbListPort2(int hwkbsys, unsigned int flCtrl, const char *pszPort, void *wkbbxl, unsigned int cbDest)
{
    memset(wkbbxl, 0, cbDest);
    return 1;
}

int WkbOpen2(int hwkbsys, unsigned int flCtrl, const char *pszPort, int lFirmCode, int lUserCode, void *pvCtrl) { return NoKey(); }
int WkbListBox2(int hwkbsys, unsigned int flCtrl, const char *pszPort, void *pwkbsr, void *pvDest, unsigned int cbDest) { return NoKey(); }
int WkbQuerySystem2(int hwkbsys, unsigned int flCtrl, void *pvDest, unsigned int cbDest) { return NoKey(); }
int WkxGetRemoteContext2(void *pwkxRtc, void *pwkxStatus) { return NoKey(); }

/*
 * WibuCm32/64.dll: the CodeMeter runtime, present, finding no container. The subsystem (Ctrl bit
 * 0x80000) can be accessed and has no boxes; every access to a container or licence, and every call
 * that needs one, fails with "not found" (200; 201 when the box list is asked for). The access struct
 * starts with its Ctrl word, as 006's CMACCESS2 lays it out.
 */
#define CM_SUBSYSTEM 0x80000u
#define CM_NOT_FOUND 200
#define CM_NO_BOXES 201
static int cmLastError;

static int CmNotFound(int error)
{
    cmLastError = error;
    return 0;
}

void *CmAccess2(unsigned int flCtrl, const uint32_t *cmacc)
{
    if (cmacc != NULL && (cmacc[0] & CM_SUBSYSTEM)) {
        cmLastError = 0;
        return (void *)1;
    }
    CmNotFound(CM_NOT_FOUND);
    return NULL;
}

int CmRelease(void *hcmse) { return 1; }
int CmGetLastErrorCode(void) { return cmLastError; }

int CmGetLastErrorText(unsigned int flCtrl, char *pszErrorText, unsigned int cbErrorText)
{
    int n = snprintf(pszErrorText, cbErrorText, "CodeMeter error %d: %s", cmLastError,
                     cmLastError == 0 ? "no error" : "no CodeMeter container found");
    return n < 0 ? 0 : n;
}

int CmGetBoxes(void *hcmse, unsigned int idPort, void *cmBoxInfo, unsigned int numBoxes) { return CmNotFound(CM_NO_BOXES); }
int CmGetBoxContents(void *hcmse, unsigned int flCtrl, unsigned int ulFirmCode, const void *pcmBoxInfo, void *pcmBoxEntry, unsigned int cbBoxEntry) { return CmNotFound(CM_NOT_FOUND); }
int CmGetInfo(void *hcmse, unsigned int flCtrl, void *pvDest, unsigned int destSize) { return CmNotFound(CM_NOT_FOUND); }
int CmGetRemoteContext2(void *hcmse, unsigned int flCtrl, const void *pvRacFile, const void *pFirmCodes, unsigned int numCodes) { return CmNotFound(CM_NOT_FOUND); }
int CmLtCleanup(void *hcmse, unsigned int flCtrl) { return CmNotFound(CM_NOT_FOUND); }

int CmGetRemoteContextBuffer(void *hcmBox, unsigned int flCtrl, const uint32_t *pulFirmCodes, unsigned int cbFirmCodes,
                             void *pvMemBuffer, unsigned int cbMemBuffer, int *pcbWritten)
{
    *pcbWritten = 0;
    return CmNotFound(CM_NOT_FOUND);
}

/* No licence file is taken: no container is made, the result and its count are zero. */
int CmExecuteRemoteUpdate(void *hcmse, unsigned int flCtrl, const void *pMemBuffer, unsigned int cbMemBuffer,
                          const void *pCmFasSelect, unsigned int cbCmFasSelect, void *pCmFasResult,
                          unsigned int cbCmFasResult, int *pcbCmFasResultCount)
{
    if (pcbCmFasResultCount != NULL)
        *pcbCmFasResultCount = 0;
    return CmNotFound(CM_NOT_FOUND);
}

/* user32.dll: bringing a window forward always succeeds. */
BOOL SetForegroundWindow(void *hWnd) { return 1; }
BOOL ShowWindow(void *hWnd, int nCmdShow) { return 1; }
