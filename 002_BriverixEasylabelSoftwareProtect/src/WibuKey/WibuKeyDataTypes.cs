/*
 * Declares WibuKey enums and structs whose StructLayout, Pack, Size and MarshalAs settings fix the
 * byte layout each struct takes when marshaled to unmanaged memory. No methods are defined, so the
 * types only carry data. Several pairs hold the same fields in two forms, such as WKM_USER with
 * strings and DateTime beside WKM_USER_ORIG with uint and WKBTIMESTAMP fields. Changing field
 * order, field types, Pack or Size changes the marshaled layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.Versioning;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
	/// <summary>
	/// Not marked Flags, yet Dialog, UTF8Encoding and WCharEncoding are separate bits that can be
	/// combined. ErrorText and LocalEncoding both equal 0, so Dialog | UTF8Encoding gives 272, and
	/// a value of 0 means both defaults at once.
	/// </summary>
	public enum ErrorTextOption : uint
	{
		ErrorText,
		Dialog = 16u,
		LocalEncoding = 0u,
		UTF8Encoding = 256u,
		WCharEncoding = 512u
	}

	/// <summary>
	/// All values are negative, -7 through -1, so they never overlap the WKBERRORTYPE codes, which
	/// run from 0 upward.
	/// </summary>
	public enum ErrorType
	{
		BadLicense = -7,
		NoLicense = -6,
		BlankKey = -5,
		KeyNotScannedYet = -4,
		MultipleKeys = -3,
		NoDriver = -2,
		NoKey = -1
	}

	/// <summary>
	/// Pack = 8 keeps the integer fields naturally aligned. Each ByValTStr field is an inline
	/// character buffer of fixed length (64, 16 and 40), so a longer string is cut to fit with room
	/// left for its terminator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct CMFAS
	{
		public uint mflSelect;

		public uint mulItemType;

		public uint mulSerial;

		public ushort musMask;

		public ushort musReserved1;

		public uint mulFirmCode;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string mabDeviceId;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string maulReserved5;

		public uint mulResult;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
		public string maulReserved4;
	}

	/// <summary>
	/// AllEntries is 0 and sets no bit, so HasFlag(AllEntries) is true for any value. Fi |
	/// UseLocalTime gives 4097.
	/// </summary>
	[Flags]
	public enum GetBoxContentsFlags : uint
	{
		AllEntries = 0u,
		Fi = 1u,
		Box = 2u,
		UseLocalTime = 4096u
	}

	/// <summary>
	/// Pack = 1 removes all padding. szVersion and the two bool fields carry no MarshalAs, so by
	/// default the string goes as a pointer to an ANSI string and each bool as a 4-byte Win32 BOOL.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct WIBUKEYDATA
	{
		public int lFirmCode;

		public int lUserCode;

		public uint ulSelection;

		public int wkbsel;

		public HWKBENTRY hwkbe;

		public WKBBOXLIST wkbbxl;

		public WKBPORTNAME wkbpn;

		public int hwkbsys;

		public int nVersion;

		public string szVersion;

		public bool fSysDrv;

		public int ulActionCodeCrypt;

		public bool fSubsys;

		public uint flSystem;
	}

	/// <summary>
	/// pszAppName is passed as a pointer to an ANSI string, not as inline text. hwndMainWindow
	/// marshals as the bare handle, while HandleRef keeps its wrapper object alive for the call.
	/// The private fields still take up space, which holds the later fields at their offsets.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct WKBAPPINFO
	{
		public uint flCtrl;

		[MarshalAs(UnmanagedType.LPStr)]
		public string pszAppName;

		public byte bVersionLow;

		public byte bVersionHigh;

		public ushort fsAccessMask;

		public HandleRef hwndMainWindow;

		private uint flMenuItemCtrl;

		public ushort idLanguage;

		private ushort usReserved1;

		private uint ulReserved2;

		private uint ulReserved3;
	}

	/// <summary>
	/// Size = 28 equals five 4-byte fields plus two 4-byte pointers. With 8-byte pointers the
	/// fields need 36 bytes and the struct takes that size, because Size only sets a minimum.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 28)]
	public struct WKBAREA
	{
		public uint flCtrl;

		public uint flSelCtrl;

		public uint ulSelectCode;

		public uint ulCrc;

		private uint ulReserved;

		public IntPtr pbGapMap;

		public IntPtr pvCtrl;
	}

	/// <summary>
	/// The five uints fill the fixed Size of 20 exactly.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 20)]
	public struct WKBBOXENTRY
	{
		public uint flCtrl;

		public uint ulFirmCode;

		public uint ulUserCode;

		public uint ulDataLow;

		public uint ulDataHigh;
	}

	/// <summary>
	/// Implicit members count on from the last explicit value, so the codes group in blocks of 32:
	/// 0 to 29, then ERROR_PORT_IS_BUSY = 32 up to ERROR_NO_USER_SET = 41, then 64 to 67, 96 to
	/// 107, and 128 to 129. The values 30 and 31 name no member.
	/// </summary>
	public enum WKBERRORTYPE
	{
		NO_ERROR,
		ERROR_INVALID_HANDLE,
		ERROR_NO_MORE_HANDLES,
		ERROR_INVALID_PORT,
		ERROR_INVALID_PARAMETER,
		ERROR_BUFFER_OVERFLOW,
		ERROR_LOCK_VIOLATION,
		ERROR_NOT_READY,
		ERROR_NOT_CONNECTED,
		ERROR_INVALID_FUNCTION,
		ERROR_NOT_CRYPTIC,
		ERROR_OPTION_NOT_SUPPORTED,
		ERROR_MEMORY_TOO_SMALL,
		ERROR_INVALID_VERSION,
		ERROR_INVALID_LEVEL,
		ERROR_CRC_VERIFY,
		ERROR_NOT_SELECTED,
		ERROR_ENTRY_NOT_FOUND,
		ERROR_SERIAL_NOT_FOUND,
		ERROR_ENTRY_NOT_CHANGED,
		ERROR_INVALID_ENTRY,
		ERROR_BAD_SIGNATURE,
		ERROR_POWER_TOO_SMALL,
		ERROR_ALREADY_SELECTED,
		ERROR_BOXLIMIT_IS_ZERO,
		ERROR_PROGRAM_VERIFY,
		ERROR_ALGCFG_MEMORY,
		ERROR_ALGORITHM_NOT_SUPPORTED,
		ERROR_BAD_EXTMEM,
		ERROR_INVALID_EXTMEM_PAGE,
		ERROR_PORT_IS_BUSY = 32,
		ERROR_INVALID_SELECTION,
		ERROR_ENTRY_ALREADY_USED,
		ERROR_OUT_OF_DATE,
		ERROR_BAD_ADDRESS,
		ERROR_INVALID_COMMAND,
		ERROR_INVALID_SUBSYSTEM,
		ERROR_DATA_TOO_COMPLEX,
		ERROR_EXCLUSIVE_MODE_CONFLICT,
		ERROR_NO_USER_SET,
		ERROR_IN_ACTION = 64,
		ERROR_UNDEFINED_ACTION,
		ERROR_TOO_MANY_ACTIONS,
		ERROR_SUBSYSTEM_IN_ACTION,
		ERROR_NO_NET_SYSTEM = 96,
		ERROR_NET_SEND_FAULT,
		ERROR_NET_RECEIVE_FAULT,
		ERROR_NET_NOT_READY,
		ERROR_NET_IS_BUSY,
		ERROR_BAD_NET_SYSTEM,
		ERROR_NET_LIMIT_IS_ZERO,
		ERROR_NET_USER_CANCELLED,
		ERROR_NET_DATA_TOO_COMPLEX,
		ERROR_SERVER_NOT_FOUND,
		ERROR_NET_TIME_ELAPSED,
		ERROR_NET_CONNECTION_LOST,
		ERROR_NO_KRNL_DRIVER = 128,
		ERROR_KRNL_COMMUNICATION
	}

	/// <summary>
	/// The array is copied as eight inline 2-byte elements, 16 bytes in all, rather than as a
	/// pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct WKBIPADDR
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.I2)]
		public ushort[] aus;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct WKBOPENFIND
	{
		public uint flCtrl;

		public uint ulFirmCode;

		public uint ulUserCode;

		public uint ulEntrySkip;
	}

	public struct WKBPORT
	{
		public uint ulAddress;
	}

	/// <summary>
	/// Size = 263 pads the marshaled struct far past its three fields, which take 12 bytes with
	/// 4-byte pointers. pszPort itself is a pointer to an ANSI string, not inline text.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 263)]
	public struct WKBPORTNAME
	{
		public uint flCtrl;

		public int lPort;

		[MarshalAs(UnmanagedType.LPStr)]
		public string pszPort;
	}

	/// <summary>
	/// As with WKBPORTNAME, Size = 275 reserves far more than the fields use, and pszServerName is
	/// a pointer rather than inline text.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 275)]
	public struct WKBSYSTEM
	{
		public uint flCtrl;

		[MarshalAs(UnmanagedType.LPStr)]
		public string pszServerName;

		public ushort idNetUser;

		public short cMaxUser;

		public ushort cFreeUser;

		public ushort cbMaxData;

		public ushort cRefreshError;

		private ushort usReserved1;
	}

	/// <summary>
	/// The eight ushorts fill the 16 bytes, in the same order as the Win32 SYSTEMTIME fields.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 16)]
	public struct WKBTIMESTAMP
	{
		public ushort wYear;

		public ushort wMonth;

		public ushort wDayOfWeek;

		public ushort wDay;

		public ushort wHour;

		public ushort wMinute;

		public ushort wSecond;

		public ushort wMilliseconds;
	}

	/// <summary>
	/// No StructLayout is given, which for a C# struct still means sequential layout.
	/// </summary>
	public struct WKM_CLUSTER
	{
		public uint CtrlFlags;

		public string Name;

		public uint FirmCode;

		public uint UserCode;

		public ushort ClusterID;

		public ushort cMaxUser;

		public ushort cFreeUser;
	}

	/// <summary>
	/// awkmclu is a single inline WKM_CLUSTER_ORIG, so the struct has room for one entry, whatever
	/// cEntry holds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct WKM_CLUSTERLIST
	{
		public uint ulCtrl;

		public uint idUpdate;

		public ushort cEntry;

		public ushort cSubsequent;

		internal WKM_CLUSTER_ORIG awkmclu;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct WKM_CLUSTERMAP
	{
		public uint ulCtrl;

		public uint idUpdate;

		public byte[] abMap;
	}

	/// <summary>
	/// With Pack = 1, the fields before ClusterData take 24 bytes, and the 200 inline bytes bring
	/// each struct to 224.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct WKM_CLUSTER_ORIG
	{
		public uint ulCtrl;

		public uint ofszName;

		public uint ulFirmCode;

		public uint ulUserCode;

		public ushort idCluster;

		public ushort cMaxUser;

		public ushort cFreeUser;

		public ushort cFreeUserWkNet;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public byte[] ClusterData;
	}

	public struct WKM_SERVER
	{
		public uint CtrlFlags;

		public string Name;

		public string Description;

		public WKBIPADDR IPAddr;

		public uint iUpdate;

		public uint cAvailCluster;

		public uint cUsedCluster;
	}

	/// <summary>
	/// The fields follow the order of WKM_USER_ORIG, with strings where that struct has uint fields
	/// and DateTime where it has WKBTIMESTAMP.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct WKM_USER
	{
		public uint CtrlFlags;

		public string UserName;

		public string AppName;

		public string ComputerName;

		public WKBIPADDR ComputerIP;

		public ushort UserID;

		public ushort cSharedConnection;

		public uint ConnectionID;

		public DateTime LogonTime;

		public DateTime AccessTime;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct WKM_USERLIST
	{
		public uint CtrlFlags;

		public uint UpdateCount;

		public ushort cEntry;

		public short cUser;

		public WKM_USER User;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct WKM_USERMAP
	{
		public ushort cbMap;

		public ushort idCluster;

		public byte[] abMap;
	}

	/// <summary>
	/// awkmusm holds one WKM_USERMAP inline, and that map's abMap is an array reference with no
	/// fixed length given.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct WKM_USERMAPLIST
	{
		public uint ulCtrl;

		public uint idUpdate;

		public ushort cEntry;

		public ushort cSubsequent;

		public WKM_USERMAP awkmusm;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct WKM_USER_ORIG
	{
		public uint ulCtrl;

		public uint ofszUserName;

		public uint ofszAppName;

		public uint ofszComputer;

		public WKBIPADDR wkbiaComputer;

		public ushort idUser;

		public ushort cSharedConnection;

		public uint idConnection;

		public WKBTIMESTAMP wkbtsLogon;

		public WKBTIMESTAMP wkbtsAccess;
	}

	/// <summary>
	/// Two ushorts plus a 4-byte pointer fill Size = 8. mabSignature is passed as a pointer to an
	/// ANSI string.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8)]
	public struct WKXEXTMEMACCESS
	{
		public ushort mfsCtrl;

		public ushort miPage;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mabSignature;
	}

	/// <summary>
	/// The IntPtr fields carry raw addresses that are passed through unchanged, while the string
	/// fields go as ANSI string pointers.
	/// </summary>
	public struct WKXRMT_CONTEXT
	{
		public int mcbStructSize;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mpszSubSystem;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mpszPortSpec;

		public IntPtr mpwkbsrFirst;

		public uint mcBox;

		public uint mflCtrl;

		public int mfuEntries;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mpvDest;

		public uint mcbDest;

		public uint mcExtMemAccess;

		public IntPtr mpxmacc;
	}

	public struct WKXRMT_UPDATE
	{
		public int mcbStructSize;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mpszSubSystem;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mpszPortSpec;

		public IntPtr mpwkbsrFirst;

		public uint mcBox;

		public uint mflCtrl;

		[MarshalAs(UnmanagedType.LPStr)]
		public string mpvSrc;

		public uint mcbSrc;
	}

	/// <summary>
	/// The members are distinct bits that combine: Deleted | Disabled is 3, and all four together
	/// are 15.
	/// </summary>
	[Flags]
	public enum CleanupOption
	{
		Deleted = 1,
		Disabled = 2,
		Hiddenhistory = 4,
		Container = 8
	}

	/// <summary>
	/// This is not a Flags enum, so Both is its own value, 2. Local | Network gives 1, which is
	/// Network, not Both.
	/// </summary>
	public enum ProtectionLocationType
	{
		Local,
		Network,
		Both,
		Invalid
	}
}
