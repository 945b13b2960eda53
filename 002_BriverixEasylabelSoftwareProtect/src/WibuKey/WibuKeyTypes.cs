using System;
using System.Runtime.InteropServices;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
    /// <summary>
    /// Handle of an access to the key system (local or a network server); 0 is no access.
    /// </summary>
    public class HWKBSYSTEM
    {
        public int handle;

        public HWKBSYSTEM(int handle)
        {
            this.handle = handle;
        }

        public static explicit operator HWKBSYSTEM(int handle)
        {
            return new HWKBSYSTEM(handle);
        }
    }

    /// <summary>
    /// Handle of an opened key entry; 0 is none.
    /// </summary>
    public class HWKBENTRY
    {
        public int handle;

        public HWKBENTRY(int handle)
        {
            this.handle = handle;
        }

        public static explicit operator HWKBENTRY(int handle)
        {
            return new HWKBENTRY(handle);
        }
    }

    /// <summary>
    /// A key's serial number: its mask and number, shown as "mask-number".
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WKBSERIAL
    {
        public ushort usMask;
        public ushort usReserved;
        public uint ulSerial;

        public override string ToString()
        {
            return string.Format("{0}-{1}", usMask, ulSerial);
        }
    }

    /// <summary>
    /// The serials of the keys on one port.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WKBBOXLIST
    {
        public uint cBox;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public WKBSERIAL[] awkbsr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class PORTLIST
    {
        public WKBBOXLIST wkbbxl;
    }

    /// <summary>
    /// The entries of one key.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class WKBBOXDATA
    {
        public uint cEntry;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public WKBBOXENTRY[] awkbbxe;
    }

    /// <summary>
    /// What an access to the key system asks for.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WKBACCESS
    {
        public uint flCtrl;
        public uint flStdCtrl;
        public int lFirmCode;
        public int lUserCode;
        public byte bVersionHigh;
        public byte bVersionLow;
        public ushort usRefreshTime;
        public uint idNetuser;

        [MarshalAs(UnmanagedType.LPStr)]
        public string pszAppName;

        [MarshalAs(UnmanagedType.LPStr)]
        public string pszServerName;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class WKXTSTATUS
    {
        public int mcbStructSize;
        public int mlStatus;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WKBOPENENTRY
    {
        public uint flCtrl;
        public uint ulSelection;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WKBBOXCONFIG
    {
        public uint flCtrl;
        public uint ulConfig;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WKBEXTMEM
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] abData;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] abSignature;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WKBPROGRAM
    {
        public uint flCtrl;
        public WKBBOXENTRY wkbbxe;
    }

    public enum EWKBSTDCTRLTYPE : uint
    {
        WKB_ACCESS_STD_CINFO_ALL_ENTRIES = 0x00000001
    }

    [Flags]
    public enum EWKBCTRLTYPE : uint
    {
        WKB_ACCESS_DATA_VALID = 0x00000001,
        WKB_ACCESS_MODE_SILENT = 0x00010000,
        WKB_ACCESS_MODE_NET_VERIFY_OTHER = 0x00020000
    }

    [Flags]
    public enum EWKBMODETYPE : uint
    {
        WKBMODE_DONTTOUCH = 0x00000000,
        WKBMODE_NET = 0x00000002
    }

    public enum EWKBSYSTEMTYPE : uint
    {
        WKB_SYS_STD_SERVER_IP_ADDRESS_ASCII = 0x00000011
    }

    [Flags]
    public enum EWKBEXMODETYPE : uint
    {
        WKB_NO_CHECKS = 0x00000000,
        WKB_FAST_ACCESS = 0x00000200,
        WKBMODEEX_CASE_INSENSITIVE = 0x00000400
    }

    /// <summary>
    /// Moves strings and buffers to native memory (ANSI text) and back; the caller frees each
    /// pointer with Marshal.FreeHGlobal.
    /// </summary>
    public static class Serializer
    {
        public static IntPtr CreateStringPtr(string text)
        {
            return Marshal.StringToHGlobalAnsi(text);
        }

        /// <summary>
        /// A zeroed buffer of the given size.
        /// </summary>
        public static IntPtr CreateStringPtr(uint size)
        {
            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            Marshal.Copy(new byte[size], 0, buffer, (int)size);
            return buffer;
        }

        public static IntPtr CreateStringPtr(out string text, int size)
        {
            text = new string('\0', size);
            return CreateStringPtr((uint)size + 1);
        }

        public static IntPtr ZeroTerminate(byte[] data)
        {
            IntPtr buffer = CreateStringPtr((uint)data.Length + 1);
            Marshal.Copy(data, 0, buffer, data.Length);
            return buffer;
        }

        public static IntPtr ZeroTerminate(string text)
        {
            return Marshal.StringToHGlobalAnsi(text);
        }

        public static string GetPtrString(IntPtr text)
        {
            return Marshal.PtrToStringAnsi(text);
        }
    }

    /// <summary>
    /// A failed call of the key runtime, with the runtime's last error.
    /// </summary>
    public class WibuKeyException : Exception
    {
        public WKBERRORTYPE ErrCode;
        public string sErrorText;

        public WibuKeyException(HWKBENTRY hwkbe, HWKBSYSTEM hwkbsys, API api)
            : this((WKBERRORTYPE)api.DllCaller.GetLastError())
        {
        }

        private WibuKeyException(WKBERRORTYPE errCode)
            : base("WibuKey error " + (int)errCode + ": " + errCode)
        {
            this.ErrCode = errCode;
            this.sErrorText = this.Message;
        }
    }

    public class WibuKeyHelperFunctions
    {
        private readonly API wk = new API();

        /// <summary>
        /// Access to the keys of this computer (null or empty server) or of a key server, without
        /// the runtime's dialogs.
        /// </summary>
        public HWKBSYSTEM AccessSilent(string server)
        {
            WKBACCESS access = new WKBACCESS();
            access.flCtrl = (uint)EWKBCTRLTYPE.WKB_ACCESS_MODE_SILENT;
            access.pszServerName = server;
            EWKBMODETYPE mode = string.IsNullOrEmpty(server) ? EWKBMODETYPE.WKBMODE_DONTTOUCH : EWKBMODETYPE.WKBMODE_NET;
            return wk.WkbAccess((uint)mode, access);
        }
    }
}
