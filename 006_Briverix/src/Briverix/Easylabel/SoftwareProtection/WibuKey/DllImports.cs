using System;
namespace Briverix.Easylabel.SoftwareProtection.WibuKey {
    using LONG = System.Int32;
    using LPDWORD = System.IntPtr;

    /// <summary>
    /// Abstract base class for the DLL imports.
    /// </summary>
    abstract class DllImports
	{
        //WKAPI HWKBENTRY WKAPI WkbOpen2(HWKBSYSTEM hwkbsys, uint flCtrl, LPCTSTR pszPort, LONG lFirmCode, LONG lUserCode, LPVOID pvCtrl);
        internal abstract HWKBENTRY Open2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, LONG lFirmCode, LONG lUserCode, IntPtr pvCtrl);

        //WKAPI int WKAPI WkbClose2(HWKBENTRY hwkbe);
        internal abstract int Close2(HWKBENTRY hwkbe);

        //WKAPI int WKAPI WkbCrypt2(HWKBENTRY hwkbe, uint flCtrl, LPVOID FAR *pvDest, LPVOID pvSrc, uint cbSrc, LPDWORD pcbDest);
        internal abstract int Crypt2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, IntPtr pvCtrl, uint cbSrc, IntPtr pcbDest);

        //WKAPI int WKAPI WkbQueryEntry2(HWKBENTRY hwkbe, uint flCtrl, void* pvDest, uint cbDest);
        internal abstract int QueryEntry2(HWKBENTRY hwkbe, uint flCtrl, IntPtr pvDest, uint cbDest);

        //WKAPI int WKAPI WkbGetVersion3(HWKBSYSTEM hwkbsys);
        internal abstract int GetVersion3(HWKBSYSTEM hwkbsys);

        //WKAPI int WKAPI WkbGetLastError();
        internal abstract int GetLastError();

        //WKAPI int WKAPI WkbSetLastError(int idError);
        internal abstract int SetLastError(int idError);

        //WKAPI int WKAPI WkbListPort2(HWKBSYSTEM hwkbsys, uint flCtrl, LPCTSTR pszPort, WKBLISTPORTBLOCK* wkbbxl, uint cbDest);
        internal abstract int ListPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr wkbbxl, uint cbDest);

        //WKAPI int WKAPI WkbEnumPorts2(HWKBSYSTEM hwkbsys, uint flCtrl, void* abDest, uint cchDest);
        internal abstract int EnumPorts2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr abDest, uint cchDest);

        //WKAPI HWKBSYSTEM WKAPI WkbAccess2(uint flCtrl, LPVOID pvCtrl);
        internal abstract HWKBSYSTEM Access2(uint flCtrl, IntPtr pvCtrl);

        //WKAPI int WKAPI WkbRelease2(HWKBSYSTEM hwkbsys);
        internal abstract int Release2(HWKBSYSTEM hwkbsys);

        //WKAPI int WKAPI WkbQuerySystem2(HWKBSYSTEM hwkbsys, uint flCtrl, void* pvDest, uint cbDest);
        internal abstract int QuerySystem2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        //WKAPI int WKAPI WkbQueryPort2(HWKBSYSTEM hwkbsys, uint flCtrl, LPCTSTR pszPort, void* pvDest, uint cbDest);
        internal abstract int QueryPort2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pvDest, uint cbDest);

        //WKAPI int WKAPI WkbListBox2(HWKBSYSTEM hwkbsys, uint flCtrl, LPCTSTR pszPort, const WKBSERIAL* pwkbsr, void* pvDest, uint cbDest);
        internal abstract int ListBox2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvDest, uint cbDest);

        //WKAPI int WKAPI WkbQueryInfo2(HWKBSYSTEM hwkbsys, uint flCtrl, void* pvDest, uint cbDest);
        internal abstract int QueryInfo2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        //WKAPI int WKAPI WkbEnumServers2(uint flCtrl, void* pszDest, uint cchDest);
        internal abstract int EnumServers2(uint flCtrl, IntPtr pszDest, uint cchDest);

        //WKAPI int WKAPI WkbProgram2(HWKBSYSTEM hwkbsys, uint flCtrl, LPCTSTR pszPort, const WKBSERIAL* pwkbsr, void* pvPgmData);
        internal abstract int Program2(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pszPort, IntPtr pwkbsr, IntPtr pvPgmData);

        //WKAPI int WKAPI WkbQueryNetUser(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, uint idUser, void* pvDest, uint cbDest);
        internal abstract int QueryNetUser(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, uint idUser, IntPtr pvDest, uint cbDest);

        //WKAPI int WKAPI WkbQueryNetCluster(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, void* pvDest, uint cbDest);
        internal abstract int QueryNetCluster(HWKBSYSTEM hwkbsys, uint flCtrl, uint idCluster, IntPtr pvDest, uint cbDest);

        //WKAPI int WKAPI WkbQueryNetServer(HWKBSYSTEM hwkbsys, uint flCtrl, void* pvDest, uint cbDest);
        internal abstract int QueryNetServer(HWKBSYSTEM hwkbsys, uint flCtrl, IntPtr pvDest, uint cbDest);

        //WKCPLAPI BOOL WKCPLAPI WkbShowControlPanel(uint flFlags, int iStart);
        internal abstract bool ShowControlPanel(uint flFlags, int iStart);

        //WKAPI int WKAPI WkbGetRemoteContext2(WKXRMT_CONTEXT* pwkxRtc, WKXTSTATUS* pwkxStatus);
        internal abstract int GetRemoteContext2(IntPtr pwkxRtc, IntPtr pwkxStatus);

        //WKAPI int WKAPI WkbSetRemoteUpdate2(WKXRMT_UPDATE* pwkxRtu, WKXTSTATUS* pwkxStatus);
        internal abstract int SetRemoteUpdate2(IntPtr pwkxRtu, IntPtr pwkxStatus);

        // int WKAPI WkbGetLastErrorExtended();
        internal abstract int GetLastErrorExtended();

        /// <summary>
        /// Returns <c>true</c> if the current operating system is 32 bit.
        /// </summary>
        public static bool Is32Bit
        {
            // This reflects the pointer size of the running process, not of the operating system.
            // A 32-bit process on 64-bit Windows reports true here.
            get { return (4 == System.IntPtr.Size); }
        }

        /// <summary>
        /// Returns <c>true</c> if the current operating system is 64 bit.
        /// </summary>
        public static bool Is64Bit
        {
            // True only for a 64-bit process. Is32Bit and Is64Bit are mutually exclusive.
            get { return (8 == System.IntPtr.Size); }
        }
    }
}
