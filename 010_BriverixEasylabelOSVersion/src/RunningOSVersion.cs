/*
 * Reads the running Windows version through GetVersionEx once, in the constructor, and answers
 * version, product type, suite and 64-bit questions from that cached OSVERSIONINFOEX. Systems
 * below major version 5 leave the cache zeroed and set only the NT/9x flag. Session questions are
 * not cached: they call the kernel32 and Wtsapi32 session APIs each time they are read.
 * RunningOnConsole builds on the version properties and SessionID to pick how to find the current
 * session.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Briverix.Easylabel.OSVersion
{
    public class RunningOSVersion
    {
        /// <summary>
        /// Passed as the session argument, not the server handle, in the WTSQuerySessionInformation
        /// call in RunningOnConsole.
        /// </summary>
        private const int WTS_CURRENT_SERVER_HANDLE = -1;
        private const byte VER_NT_WORKSTATION = 1;
        /// <summary>
        /// Single-bit flags tested against wSuiteMask with a bitwise AND.
        /// </summary>
        private const uint VER_SUITE_TERMINAL = 16;
        private const uint VER_SUITE_SINGLEUSERTS = 256;
        private const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = (0xffff);
        private const ushort PROCESSOR_ARCHITECTURE_INTEL = (0);
        private const ushort PROCESSOR_ARCHITECTURE_IA64 = (6);
        private const ushort PROCESSOR_ARCHITECTURE_AMD64 = (9);
        private const ushort PROCESSOR_ARCHITECTURE_IA32_ON_WIN64 = (10);

        /// <summary>
        /// Used only for its marshalled size in the constructor's first GetVersionEx call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OSVERSIONINFO
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
        }

        /// <summary>
        /// Marshalled sequentially, so field order and widths must match the native layout. The
        /// first six fields repeat OSVERSIONINFO, and the service pack, suite mask and product type
        /// fields follow them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OSVERSIONINFOEX
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;

            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            public ushort wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        /// <summary>
        /// Filled by GetNativeSystemInfo in OSIs64Bit, which reads only the processor architecture
        /// from it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEM_INFO
        {
            internal _PROCESSOR_INFO_UNION uProcessorInfo;
            public UInt32 dwPageSize;
            public System.IntPtr lpMinimumApplicationAddress;
            public System.IntPtr lpMaximumApplicationAddress;
            public System.IntPtr dwActiveProcessorMask;
            public UInt32 dwNumberOfProcessors;
            public UInt32 dwProcessorType;
            public UInt32 dwAllocationGranularity;
            public UInt16 dwProcessorLevel;
            public UInt16 dwProcessorRevision;
        }

        [DllImport("kernel32.dll")]
        static extern bool ProcessIdToSessionId(
            UInt32 dwProcessId,
            out UInt32 pSessionId);

        [DllImport("kernel32.dll")]
        static extern void GetNativeSystemInfo([In] ref SYSTEM_INFO lpSystemInfo);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll")]
        static extern UInt32 GetCurrentProcessId();

        [DllImport("kernel32.dll")]
        static extern bool VerifyVersionInfo([In] ref OSVERSIONINFOEX lpVersionInfo, uint dwTypeMask, ulong dwlConditionMask);

        [DllImport("kernel32.dll")]
        static extern ulong VerSetConditionMask(ulong dwlConditionMask, uint dwTypeBitMask, byte dwConditionMask);

        [DllImport("kernel32.dll")]
        static extern bool GetVersionEx(ref OSVERSIONINFOEX osvi);

        [DllImport("kernel32.dll", SetLastError = false)]
        static extern uint WTSGetActiveConsoleSessionId();
       
        [DllImport("Wtsapi32.dll")]
        static extern bool WTSQuerySessionInformation(System.IntPtr hServer,
                    int sessionId, WTS_INFO_CLASS wtsInfoClass, out System.IntPtr ppBuffer, out uint pBytesReturned);

        [DllImport("Wtsapi32.dll")]
        static extern void WTSFreeMemory(System.IntPtr memory);
     
        /// <summary>
        /// Members take implicit values counting up from 0, so WTSSessionId is 4, and reordering
        /// the list would change the value sent to WTSQuerySessionInformation.
        /// </summary>
        private enum WTS_INFO_CLASS
        {
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType
        }

        /// <summary>
        /// Explicit offsets overlay wProcessorArchitecture on the low two bytes of dwOemId, with
        /// wReserved on the upper two.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct _PROCESSOR_INFO_UNION
        {
            [FieldOffset(0)]
            internal uint dwOemId;
            [FieldOffset(0)]
            internal ushort wProcessorArchitecture;
            [FieldOffset(2)]
            internal ushort wReserved;
        };

        /// <summary>
        /// Stays all zero when the major version is below 5, so every version and suite property
        /// then returns false.
        /// </summary>
        private OSVERSIONINFOEX osvi;
        private bool windowsNTOr9x = false;
        /// <summary>
        /// Holds 2 until OSIs64Bit is read on a version 5.1 or later system. That getter is the
        /// only code that overwrites it, so read OSIs64Bit before ProcessorArch.
        /// </summary>
        private ushort processorarch = 2;

        public RunningOSVersion()
        {
            OSVERSIONINFOEX osVersionInfoEx = new OSVERSIONINFOEX();
            // The first query declares only the smaller OSVERSIONINFO size, and its result is used
            // only to decide whether the extended query below is made.
            osVersionInfoEx.dwOSVersionInfoSize = (uint)Marshal.SizeOf(typeof(OSVERSIONINFO));
            RunningOSVersion.GetVersionEx(ref osVersionInfoEx);
            if (osVersionInfoEx.dwMajorVersion < 5)
            {
                this.windowsNTOr9x = true;
            }
            else
            {
                // The second query declares the full extended size, so the product type and suite
                // mask fields are filled in as well.
                this.osvi.dwOSVersionInfoSize = Convert.ToUInt32(Marshal.SizeOf(this.osvi));
                RunningOSVersion.GetVersionEx(ref this.osvi);
            }
        }

        public bool WindowsNTor9x
        { 
            get { return windowsNTOr9x; } 
        }

        public bool Windows2000
        { 
            // Product type splits machines with the same version number. For example, 5.0 with
            // type 1 is Windows2000, and 5.0 with any other type is Windows2000Server.
            get { return ((this.osvi.dwMajorVersion == 5) && (this.osvi.dwMinorVersion == 0) && (this.osvi.wProductType == VER_NT_WORKSTATION)); } 
        }

        public bool WindowsXP
        { 
            // Unlike its neighbours, this test ignores the product type, so it matches every 5.1
            // system.
            get { return ((this.osvi.dwMajorVersion == 5) && (this.osvi.dwMinorVersion == 1)); } 
        }

        public bool WindowsXPx64
        { 
            get { return ((this.osvi.dwMajorVersion == 5) && (this.osvi.dwMinorVersion == 2) && (this.osvi.wProductType == VER_NT_WORKSTATION)); } 
        }

        public bool WindowsVista
        { 
            get { return ((this.osvi.dwMajorVersion == 6) && (this.osvi.dwMinorVersion == 0) && this.osvi.wProductType == VER_NT_WORKSTATION); } 
        }

        public bool Windows2000Server
        { 
            get { return ((this.osvi.dwMajorVersion == 5) && (this.osvi.dwMinorVersion == 0) && (this.osvi.wProductType != VER_NT_WORKSTATION)); } 
        }

        public bool WindowsServer2003
        { 
            get { return ((this.osvi.dwMajorVersion == 5) && (this.osvi.dwMinorVersion == 2) && (this.osvi.wProductType != VER_NT_WORKSTATION)); } 
        }

        public bool WindowsLonghornServer
        { 
            get { return ((this.osvi.dwMajorVersion == 6) && (this.osvi.dwMinorVersion == 0) && (this.osvi.wProductType != VER_NT_WORKSTATION)); } 
        }

        public ushort ProcessorArch
        { 
            get { return processorarch; } 
        }

        public bool OSIs64Bit
        {
            get
            {
                // Calls GetNativeSystemInfo only for version 5.1 or later. A 5.0 system, or a
                // zeroed cache, returns false without calling it.
                if ((this.osvi.dwMajorVersion > 5) ||
                   ((this.osvi.dwMajorVersion == 5) && (this.osvi.dwMinorVersion >= 1)))
                {
                    SYSTEM_INFO uSystemInfo = new SYSTEM_INFO();
                    GetNativeSystemInfo(ref uSystemInfo);
                    this.processorarch = uSystemInfo.uProcessorInfo.wProcessorArchitecture;
                    // Architectures 6, 9 and 10 give true. Intel (0), unknown (0xffff) and any
                    // other value fall through to false.
                    switch (uSystemInfo.uProcessorInfo.wProcessorArchitecture)
                    {
                        case (PROCESSOR_ARCHITECTURE_IA64):
                        case (PROCESSOR_ARCHITECTURE_AMD64):
                        case (PROCESSOR_ARCHITECTURE_IA32_ON_WIN64):
                            return true;
                    }
                }
                return false;
            }
        }

        public bool TerminalServicesApplicationServer
        {
            get
            {
                // The server must have Terminal Services and must not be single-user. For example,
                // a server with wSuiteMask 16 gives true, and one with 16|256 = 272 gives false.
                if (this.osvi.wProductType != VER_NT_WORKSTATION && this.TerminalServicesIsInstalled &&
                    (this.osvi.wSuiteMask & VER_SUITE_SINGLEUSERTS) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool TerminalServicesIsInstalled
        {
            get
            {
                return (this.osvi.wSuiteMask & VER_SUITE_TERMINAL) != 0;
            }
        }

        public bool RunningOnConsole
        {
            get
            {
                // Systems before version 5 are always treated as being on the console.
                if (WindowsNTor9x)
                {
                    return true;
                }
                else if (Windows2000 || Windows2000Server)
                {
                    // On Windows 2000, the console session is taken to be session 0. If SessionID
                    // fails it returns -1, and this gives false.
                    return (SessionID == 0);
                }
                else
                {
                    System.IntPtr pSessionId = System.IntPtr.Zero;
                    uint uiBytesReturned;
                    int sessionid = 0;

                    try
                    {
                        // The API allocates the buffer. The session id is read from it as a 32-bit
                        // integer, and the finally block releases it on every path.
                        WTSQuerySessionInformation(System.IntPtr.Zero, WTS_CURRENT_SERVER_HANDLE, WTS_INFO_CLASS.WTSSessionId, out pSessionId, out uiBytesReturned);
                        sessionid = Marshal.ReadInt32(pSessionId);
                    }
                    catch
                    { 
                        // Any exception here, such as a missing library, counts as running on the
                        // console. The finally block still runs before the value is returned.
                        return true;
                    }
                    finally
                    {
                        WTSFreeMemory(pSessionId);
                        pSessionId = System.IntPtr.Zero;
                    }

                    // The int and the uint are both widened to long for this comparison. A console
                    // id above int.MaxValue can therefore never equal a read session id.
                    return (sessionid == WTSGetActiveConsoleSessionId());
                }
            }
        }

        public int SessionID
        {
            get
            {
                if (WindowsNTor9x)
                {
                    return -1;
                }
                else
                {
                    UInt32 sessionid;
                    // The uint result is cast to int, so -1 means either a pre-version-5 system or
                    // a failed call, not a real session.
                    if (ProcessIdToSessionId(RunningOSVersion.GetCurrentProcessId(), out sessionid))
                    {
                        return (int)sessionid;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }
    }
}
