using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
	// The raw CodeMeter structures as WibuLicense and WibuCmDll.cs use them. Their layouts are our own;
	// no vendor header is available. The native stand-in in stubs/native reads and writes the same layouts.

	/// <summary>
	/// What to open: the subsystem (Ctrl 0x80000), a container (box mask and serial) or one of its items
	/// (firm and product code).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public class CMACCESS2
	{
		public uint Ctrl;
		public uint FirmCode;
		public uint ProductCode;
		public uint SerialNumber;
		public ushort BoxMask;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string Servername = "";
	}

	/// <summary>
	/// A container, named by its mask and serial number.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CMBOXINFO
	{
		public ushort BoxMask;
		public uint SerialNumber;
	}

	/// <summary>
	/// A firm item of a container.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CMBOXENTRY
	{
		public uint mulFirmCode;
	}

	/// <summary>
	/// A time as the runtime gives it, in UTC.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CMTIME
	{
		public ushort Year;
		public ushort Month;
		public ushort Day;
		public ushort Hours;
		public ushort Minutes;
		public ushort Seconds;
	}

	/// <summary>
	/// A product item of a container (info 51).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class CMBOXENTRY2
	{
		public uint FirmCode;
		public uint ProductCode;
		public uint LicenseQuantity;
		public uint UsagePeriodLifeTime;
		public CMTIME UsagePeriodStartTime;
	}

	[Flags]
	public enum BoxStatusFlags : uint
	{
		IsCmAct = 1,
		StateLocked = 2,
		Invalid = 4,
		Broken = 8,
		Disabled = 16
	}

	/// <summary>
	/// The state of a container or of one of its items (info 16).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class CMBOXSTATUS
	{
		public BoxStatusFlags flags;
	}

	/// <summary>
	/// One data entry of a product item: its kind (Ctrl), the length of its data and the data.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CMENTRYDATA
	{
		public uint Ctrl;
		public uint Size;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public byte[] Data;
	}

	/// <summary>
	/// The scan's error results, as ErrorType gives them. An old empty key counts as a blank key.
	/// </summary>
	internal enum keyErr
	{
		NoKeyFound = ErrorType.NoKey,
		NoAPIFound = ErrorType.NoDriver,
		MultipleKeys = ErrorType.MultipleKeys,
		keyNoEntrys = ErrorType.BlankKey,
		OldEmptyKey = ErrorType.BlankKey,
		keyErrOldType = ErrorType.NoLicense,
		keyStatHasFlag = ErrorType.BadLicense
	}

	/// <summary>
	/// The WibuKey boxes with our firm codes, with the server and serial of each.
	/// </summary>
	internal class BoxInfo
	{
		public List<WKBBOXDATA> boxes;
		public List<string> servernames;
		public List<WKBSERIAL> serials;
	}
}
