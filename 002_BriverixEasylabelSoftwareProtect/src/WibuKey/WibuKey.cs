/*
 * Binds the WibuKey native API through P/Invoke and hides which bitness of the libraries is in use
 * behind one abstract class. DllImports declares each operation with HWKBSYSTEM and HWKBENTRY
 * parameters. Dll64 and Dll32 implement each operation by reading the int handle field, calling
 * the matching export from their own library files, and wrapping any handle that comes back. The
 * HWKBSYSTEM returned by Access2 is the type that Open2 and the other system-level calls take, and
 * the HWKBENTRY returned by Open2 is the type that Crypt2, QueryEntry2 and Close2 take.
 * Constructing either subclass first tries to load its control-panel module from a fixed install
 * folder.
 */
namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
	using System;
	using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Every member except the two bitness checks is abstract. Code that holds a DllImports
    /// reference therefore works unchanged with either subclass, and this class cannot be
    /// instantiated on its own.
    /// </summary>
    public abstract class DllImports
    {
        /// <summary>
        /// This is Win32 LoadLibrary. It returns IntPtr.Zero when the file cannot be loaded and
        /// does not throw.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Handle parameters are typed as HWKBSYSTEM or HWKBENTRY here, and the subclasses turn
        /// them into the int that the native exports take.
        /// </summary>
        internal abstract HWKBENTRY Open2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, int lFirmCode, int lUserCode, IntPtr pvCtrl);
        internal abstract int Close2(HWKBENTRY hwkbe);
        /// <summary>
        /// Buffers and out-values travel as IntPtr. The caller allocates that memory, for example
        /// with Marshal.AllocHGlobal, and keeps it valid for the whole call; nothing in this file
        /// copies or frees it.
        /// </summary>
        internal abstract int Crypt2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, IntPtr pvCtrl, uint cbSrc, IntPtr pcbDest);
        internal abstract int QueryEntry2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, uint cbDest);
        internal abstract int GetVersion3(HWKBSYSTEM hwkbsys);
        /// <summary>
        /// This reads the WibuKey API's own error code through WkbGetLastError, not the Win32
        /// thread error. GetLastErrorExtended reads the extension library's code instead.
        /// </summary>
        internal abstract int GetLastError();
        internal abstract int SetLastError(int idError);
        internal abstract int ListPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr wkbbxl, uint cbDest);
        internal abstract int EnumPorts2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr abDest, uint cchDest);
        internal abstract HWKBSYSTEM Access2(uint flCtrl, IntPtr pvCtrl);
        internal abstract int Release2(HWKBSYSTEM hwkbsys);
        internal abstract int QuerySystem2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);
        internal abstract int QueryPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pvDest, uint cbDest);
        internal abstract int ListBox2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvDest, uint cbDest);
        internal abstract int QueryInfo2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);
        internal abstract int EnumServers2(uint flCtrl, IntPtr pszDest, uint cchDest);
        internal abstract int Program2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvPgmData);
        internal abstract int QueryNetUser(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, uint idUser, IntPtr pvDest, uint cbDest);
        internal abstract int QueryNetCluster(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, IntPtr pvDest, uint cbDest);
        internal abstract int QueryNetServer(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);
        internal abstract bool ShowControlPanel(uint flFlags, int iStart);
        /// <summary>
        /// This is the only public operation, so code outside this assembly can reach it while
        /// every other native call stays internal.
        /// </summary>
        public abstract int GetRemoteContext2(IntPtr pwkxRtc, IntPtr pwkxStatus);
        internal abstract int SetRemoteUpdate2(IntPtr pwkxRtu, IntPtr pwkxStatus);
        internal abstract int GetLastErrorExtended();

        /// <summary>
        /// This reports the bitness of the running process, not of the OS. A 32-bit process on
        /// 64-bit Windows sees 4 here, so Is32Bit is true.
        /// </summary>
        public static bool Is32Bit
        {
            get { return 4 == IntPtr.Size; }
        }

        /// <summary>
        /// For pointer sizes 4 and 8, exactly one of Is32Bit and Is64Bit is true.
        /// </summary>
        public static bool Is64Bit
        {
            get { return 8 == IntPtr.Size; }
        }

        /// <summary>
        /// Only the file name of the argument is kept, so any folder passed in is dropped. For
        /// example, wibuke64.cpl becomes the x86 Program Files folder plus WibuKey\Bin\wibuke64.cpl
        /// on a 64-bit OS.
        /// </summary>
        protected DllImports(string cplDllName)
        {
            // The folder depends on the OS, not the process. On 64-bit Windows this is the x86
            // Program Files folder for Dll64 as well as for Dll32.
            cplDllName = Path.Combine(Environment.Is64BitOperatingSystem ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), 
                @"WibuKey\Bin\", Path.GetFileName(cplDllName));
            // Loading the module by full path places it in the process before WktShowControlPanel
            // is first called, so the later bare-name lookup by the P/Invoke loader can find the
            // module already loaded. The handle is not stored. If this load fails, nothing happens
            // here, and the first ShowControlPanel call then depends on the normal DLL search.
            IntPtr pDll = LoadLibrary(cplDllName);
        }
    }

    /// <summary>
    /// Binds the 64-bit library names. The base constructor runs before anything else and preloads
    /// wibuke64.cpl.
    /// </summary>
    internal class Dll64 : DllImports
    {
        /// <summary>
        /// Going by the attributes below, WkWin64 supplies the Wkb and Wkm exports, WkExt64 the Wkx
        /// exports, and the control-panel module the single Wkt export.
        /// </summary>
        public const string ApiLib64 = "WkWin64.dll";
        public const string ApiExtLib64 = "WkExt64.dll";
        public const string Cpl64 = "wibuke64.cpl";

        /// <summary>
        /// Exports are resolved on first call, not when the class loads. A missing DLL raises
        /// DllNotFoundException, and a missing export raises EntryPointNotFoundException, only when
        /// that method is first invoked. Strings travel as IntPtr, so the caller marshals any text
        /// itself.
        /// </summary>
        [DllImport(ApiLib64)]
        internal static extern int WkbOpen2(int hwkbsys, uint flCtrl, IntPtr pszPort, int lFirmCode, int lUserCode, IntPtr pvCtrl);

        [DllImport(ApiLib64)]
        internal static extern int WkbClose2(int hwkbe);

        [DllImport(ApiLib64)]
        internal static extern int WkbCrypt2(int hwkbe, uint flCtrl, IntPtr pvDest, IntPtr pvCtrl, uint cbSrc, IntPtr pcbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkbQueryEntry2(int hwkbe, uint flCtrl, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkbGetVersion3(int hwkbsys);

        [DllImport(ApiLib64)]
        internal static extern int WkbGetLastError();

        [DllImport(ApiLib64)]
        internal static extern int WkbSetLastError(int idError);

        [DllImport(ApiLib64)]
        internal static extern int WkbListPort2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr wkbbxl, uint cbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkbEnumPorts2(int hwkbsys, uint flCtrl, IntPtr abDest, uint cchDest);

        /// <summary>
        /// This import takes no handle and is the source of the int that Access2 wraps as a system
        /// handle.
        /// </summary>
        [DllImport(ApiLib64)]
        internal static extern int WkbAccess2(uint flCtrl, IntPtr pvCtrl);

        [DllImport(ApiLib64)]
        internal static extern int WkbRelease2(int hwkbsys);

        [DllImport(ApiLib64)]
        internal static extern int WkbQuerySystem2(int hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkbQueryPort2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkbListBox2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkbQueryInfo2(int hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        /// <summary>
        /// Like WkbAccess2, this needs no system handle.
        /// </summary>
        [DllImport(ApiLib64)]
        internal static extern int WkbEnumServers2(uint flCtrl, IntPtr pszDest, uint cchDest);

        [DllImport(ApiLib64)]
        internal static extern int WkbProgram2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvPgmData);

        /// <summary>
        /// The Wkm exports come from the same main library as the Wkb exports.
        /// </summary>
        [DllImport(ApiLib64)]
        internal static extern int WkmQueryNetUser(int hwkbsys, uint flCtrl, uint idCluster, uint idUser, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkmQueryNetCluster(int hwkbsys, uint flCtrl, uint idCluster, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib64)]
        internal static extern int WkmQueryNetServer(int hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        /// <summary>
        /// The remote-context and remote-update calls come from the extension library and take only
        /// pointers, never a handle.
        /// </summary>
        [DllImport(ApiExtLib64)]
        internal static extern int WkxGetRemoteContext2(IntPtr pwkxRtc, IntPtr pwkxStatus);

        [DllImport(ApiExtLib64)]
        internal static extern int WkxSetRemoteUpdate2(IntPtr pwkxRtu, IntPtr pwkxStatus);

        [DllImport(ApiExtLib64)]
        internal static extern int WkxGetLastError();

        /// <summary>
        /// This is declared against the bare control-panel file name, which the constructor's
        /// full-path preload lets resolve. The bool return is marshalled as a 4-byte Win32 BOOL,
        /// the P/Invoke default.
        /// </summary>
        [DllImport(Cpl64)]
        internal static extern bool WktShowControlPanel(uint flFlags, int iStart);

        /// <summary>
        /// Passes the 64-bit control-panel name to the base constructor, which tries to load it
        /// before any import is used.
        /// </summary>
        public Dll64() : base(Cpl64)
        { }

        /// <summary>
        /// Whatever int the export returns, including any failure value, is wrapped as is, because
        /// no check happens here.
        /// </summary>
        internal override HWKBSYSTEM Access2(uint flCtrl, IntPtr pvCtrl)
        {
            return new HWKBSYSTEM(WkbAccess2(flCtrl, pvCtrl));
        }

        /// <summary>
        /// Reads the handle field and returns the native status code unchanged. Every override
        /// below that takes a handle follows this same pattern.
        /// </summary>
        internal override int Close2(HWKBENTRY hwkbe)
        {
            return WkbClose2(hwkbe.handle);
        }

        internal override int Crypt2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, IntPtr pvCtrl, uint cbSrc, IntPtr pcbDest)
        {
            return WkbCrypt2(hwkbe.handle, flCtrl, pvDest, pvCtrl, cbSrc, pcbDest);
        }

        internal override int EnumPorts2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr abDest, uint cchDest)
        {
            return WkbEnumPorts2(hwkbsys.handle, flCtrl, abDest, cchDest);
        }

        internal override int EnumServers2(uint flCtrl, IntPtr pszDest, uint cchDest)
        {
            return WkbEnumServers2(flCtrl, pszDest, cchDest);
        }

        internal override int GetLastError()
        {
            return WkbGetLastError();
        }

        internal override int GetVersion3(HWKBSYSTEM hwkbsys)
        {
            return WkbGetVersion3(hwkbsys.handle);
        }

        internal override int ListBox2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvDest, uint cbDest)
        {
            return WkbListBox2(hwkbsys.handle, flCtrl, pszPort, pwkbsr, pvDest, cbDest);
        }

        internal override int ListPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr wkbbxl, uint cbDest)
        {
            return WkbListPort2(hwkbsys.handle, flCtrl, pszPort, wkbbxl, cbDest);
        }

        /// <summary>
        /// This is the entry-level counterpart of Access2. It reads the system handle going in,
        /// passes the two codes straight through, and wraps the returned int as an HWKBENTRY with
        /// no check.
        /// </summary>
        internal override HWKBENTRY Open2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, int lFirmCode, int lUserCode, IntPtr pvCtrl)
        {
            return new HWKBENTRY(WkbOpen2(hwkbsys.handle, flCtrl, pszPort, lFirmCode, lUserCode, pvCtrl));
        }

        internal override int Program2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvPgmData)
        {
            return WkbProgram2(hwkbsys.handle, flCtrl, pszPort, pwkbsr, pvPgmData);
        }

        internal override int QueryEntry2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkbQueryEntry2(hwkbe.handle, flCtrl, pvDest, cbDest);
        }

        internal override int QueryInfo2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkbQueryInfo2(hwkbsys.handle, flCtrl, pvDest, cbDest);
        }

        internal override int QueryPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pvDest, uint cbDest)
        {
            return WkbQueryPort2(hwkbsys.handle, flCtrl, pszPort, pvDest, cbDest);
        }

        internal override int QuerySystem2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkbQuerySystem2(hwkbsys.handle, flCtrl, pvDest, cbDest);
        }

        internal override int Release2(HWKBSYSTEM hwkbsys)
        {
            return WkbRelease2(hwkbsys.handle);
        }

        internal override int SetLastError(int idError)
        {
            return WkbSetLastError(idError);
        }

        internal override int QueryNetCluster(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, IntPtr pvDest, uint cbDest)
        {
            return WkmQueryNetCluster(hwkbsys.handle, flCtrl, idCluster, pvDest, cbDest);
        }

        internal override int QueryNetServer(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkmQueryNetServer(hwkbsys.handle, flCtrl, pvDest, cbDest);
        }

        internal override int QueryNetUser(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, uint idUser, IntPtr pvDest, uint cbDest)
        {
            return WkmQueryNetUser(hwkbsys.handle, flCtrl, idCluster, idUser, pvDest, cbDest);
        }

        /// <summary>
        /// This stays public because the base declares it public, and an override cannot change
        /// accessibility.
        /// </summary>
        public override int GetRemoteContext2(IntPtr pwkxRtc, IntPtr pwkxStatus)
        {
            return WkxGetRemoteContext2(pwkxRtc, pwkxStatus);
        }

        internal override int SetRemoteUpdate2(IntPtr pwkxRtu, IntPtr pwkxStatus)
        {
            return WkxSetRemoteUpdate2(pwkxRtu, pwkxStatus);
        }

        /// <summary>
        /// Reads the extension library's error code, which is separate from the WkbGetLastError
        /// value that GetLastError returns.
        /// </summary>
        internal override int GetLastErrorExtended()
        {
            return WkxGetLastError();
        }

        /// <summary>
        /// The first call here binds the control-panel export, which relies on the preload done in
        /// the base constructor.
        /// </summary>
        internal override bool ShowControlPanel(uint flFlags, int iStart)
        {
            return WktShowControlPanel(flFlags, iStart);
        }
    }

    /// <summary>
    /// Mirrors Dll64 member for member, with only the three library names differing. A change to
    /// one class has to be repeated in the other.
    /// </summary>
    internal class Dll32 : DllImports
    {
        /// <summary>
        /// These are the 32-bit counterparts of the Dll64 names, with the same split: Wkb and Wkm
        /// in WkWin32, Wkx in WkExt32, and Wkt in the control-panel module.
        /// </summary>
        public const string ApiLib32 = "WkWin32.dll";
        public const string ApiExtLib32 = "WkExt32.dll";
        public const string Cpl32 = "wibuke32.cpl";

        /// <summary>
        /// These declarations must match the 32-bit exports. Handles stay int and flags stay uint
        /// in both builds, while IntPtr follows the process bitness.
        /// </summary>
        [DllImport(ApiLib32)]
        internal static extern int WkbOpen2(int hwkbsys, uint flCtrl, IntPtr pszPort, int lFirmCode, int lUserCode, IntPtr pvCtrl);

        [DllImport(ApiLib32)]
        internal static extern int WkbClose2(int hwkbe);

        [DllImport(ApiLib32)]
        internal static extern int WkbCrypt2(int hwkbe, uint flCtrl, IntPtr pvDest, IntPtr pvCtrl, uint cbSrc, IntPtr pcbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbQueryEntry2(int hwkbe, uint flCtrl, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbGetVersion3(int hwkbsys);

        [DllImport(ApiLib32)]
        internal static extern int WkbGetLastError();

        [DllImport(ApiLib32)]
        internal static extern int WkbSetLastError(int idError);

        [DllImport(ApiLib32)]
        internal static extern int WkbListPort2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr wkbbxl, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbEnumPorts2(int hwkbsys, uint flCtrl, IntPtr abDest, uint cchDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbAccess2(uint flCtrl, IntPtr pvCtrl);

        [DllImport(ApiLib32)]
        internal static extern int WkbRelease2(int hwkbsys);

        [DllImport(ApiLib32)]
        internal static extern int WkbQuerySystem2(int hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbQueryPort2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbListBox2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbQueryInfo2(int hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbEnumServers2(uint flCtrl, IntPtr pszDest, uint cchDest);

        [DllImport(ApiLib32)]
        internal static extern int WkbProgram2(int hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvPgmData);

        [DllImport(ApiLib32)]
        internal static extern int WkmQueryNetUser(int hwkbsys, uint flCtrl, uint idCluster, uint idUser, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkmQueryNetCluster(int hwkbsys, uint flCtrl, uint idCluster, IntPtr pvDest, uint cbDest);

        [DllImport(ApiLib32)]
        internal static extern int WkmQueryNetServer(int hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        [DllImport(ApiExtLib32)]
        internal static extern int WkxGetRemoteContext2(IntPtr pwkxRtc, IntPtr pwkxStatus);

        [DllImport(ApiExtLib32)]
        internal static extern int WkxSetRemoteUpdate2(IntPtr pwkxRtu, IntPtr pwkxStatus);

        [DllImport(ApiExtLib32)]
        internal static extern int WkxGetLastError();

        /// <summary>
        /// Like its 64-bit twin, this is bound by bare file name and relies on the preload in the
        /// base constructor.
        /// </summary>
        [DllImport(Cpl32)]
        internal static extern bool WktShowControlPanel(uint flFlags, int iStart);

        /// <summary>
        /// Preloads wibuke32.cpl through the base constructor. On a 64-bit OS the file is looked up
        /// in the x86 Program Files folder.
        /// </summary>
        public Dll32() : base(Cpl32)
        { }

        /// <summary>
        /// Wraps the raw result exactly as Dll64.Access2 does, whatever its value.
        /// </summary>
        internal override HWKBSYSTEM Access2(uint flCtrl, IntPtr pvCtrl)
        {
            return new HWKBSYSTEM(WkbAccess2(flCtrl, pvCtrl));
        }

        internal override int Close2(HWKBENTRY hwkbe)
        {
            return WkbClose2(hwkbe.handle);
        }

        internal override int Crypt2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, IntPtr pvCtrl, uint cbSrc, IntPtr pcbDest)
        {
            return WkbCrypt2(hwkbe.handle, flCtrl, pvDest, pvCtrl, cbSrc, pcbDest);
        }

        internal override int EnumPorts2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr abDest, uint cchDest)
        {
            return WkbEnumPorts2(hwkbsys.handle, flCtrl, abDest, cchDest);
        }

        internal override int EnumServers2(uint flCtrl, IntPtr pszDest, uint cchDest)
        {
            return WkbEnumServers2(flCtrl, pszDest, cchDest);
        }

        internal override int GetLastError()
        {
            return WkbGetLastError();
        }

        internal override int GetVersion3(HWKBSYSTEM hwkbsys)
        {
            return WkbGetVersion3(hwkbsys.handle);
        }

        internal override int ListBox2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvDest, uint cbDest)
        {
            return WkbListBox2(hwkbsys.handle, flCtrl, pszPort, pwkbsr, pvDest, cbDest);
        }

        internal override int ListPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr wkbbxl, uint cbDest)
        {
            return WkbListPort2(hwkbsys.handle, flCtrl, pszPort, wkbbxl, cbDest);
        }

        /// <summary>
        /// As in Dll64, the returned int becomes an HWKBENTRY whatever its value.
        /// </summary>
        internal override HWKBENTRY Open2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, int lFirmCode, int lUserCode, IntPtr pvCtrl)
        {
            return new HWKBENTRY(WkbOpen2(hwkbsys.handle, flCtrl, pszPort, lFirmCode, lUserCode, pvCtrl));
        }

        internal override int Program2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvPgmData)
        {
            return WkbProgram2(hwkbsys.handle, flCtrl, pszPort, pwkbsr, pvPgmData);
        }

        internal override int QueryEntry2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkbQueryEntry2(hwkbe.handle, flCtrl, pvDest, cbDest);
        }

        internal override int QueryInfo2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkbQueryInfo2(hwkbsys.handle, flCtrl, pvDest, cbDest);
        }

        internal override int QueryPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pvDest, uint cbDest)
        {
            return WkbQueryPort2(hwkbsys.handle, flCtrl, pszPort, pvDest, cbDest);
        }

        internal override int QuerySystem2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkbQuerySystem2(hwkbsys.handle, flCtrl, pvDest, cbDest);
        }

        internal override int Release2(HWKBSYSTEM hwkbsys)
        {
            return WkbRelease2(hwkbsys.handle);
        }

        /// <summary>
        /// Sets the WibuKey API's stored error code, not the Win32 thread error.
        /// </summary>
        internal override int SetLastError(int idError)
        {
            return WkbSetLastError(idError);
        }

        internal override int QueryNetCluster(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, IntPtr pvDest, uint cbDest)
        {
            return WkmQueryNetCluster(hwkbsys.handle, flCtrl, idCluster, pvDest, cbDest);
        }

        internal override int QueryNetServer(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest)
        {
            return WkmQueryNetServer(hwkbsys.handle, flCtrl, pvDest, cbDest);
        }

        internal override int QueryNetUser(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, uint idUser, IntPtr pvDest, uint cbDest)
        {
            return WkmQueryNetUser(hwkbsys.handle, flCtrl, idCluster, idUser, pvDest, cbDest);
        }

        /// <summary>
        /// This is public for the same reason as in Dll64: the base member is public.
        /// </summary>
        public override int GetRemoteContext2(IntPtr pwkxRtc, IntPtr pwkxStatus)
        {
            return WkxGetRemoteContext2(pwkxRtc, pwkxStatus);
        }

        internal override int SetRemoteUpdate2(IntPtr pwkxRtu, IntPtr pwkxStatus)
        {
            return WkxSetRemoteUpdate2(pwkxRtu, pwkxStatus);
        }

        internal override int GetLastErrorExtended()
        {
            return WkxGetLastError();
        }

        internal override bool ShowControlPanel(uint flFlags, int iStart)
        {
            return WktShowControlPanel(flFlags, iStart);
        }
    }
}
