using LicenseTool.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;


namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
	/// <summary>
	/// Holds the licence state found by the last scan of WibuKey boxes and CodeMeter containers,
	/// and creates, exports or deletes CodeMeter licences for the box it found. The public fields
	/// hold the result of the last scan.
	/// </summary>
	public class WibuLicense
	{
		/// <summary>
		/// Only boxes whose first entry carries one of these firm codes count as ours.
		/// </summary>
		private static readonly uint[] briverixWKFirmCodes = new uint[] { 250275, 2173 };
		/// <summary>
		/// Every product code is probed one by one in GetBriverixCMBoxEntries. A container should
		/// hold exactly one of them, so adding a code here can turn a valid container into a
		/// MultipleKeys result.
		/// </summary>
		private static readonly uint[] cmProdCodes = new uint[] { briverixCMProdCode, briverixCMProdCodeMU, briverixCMProdCodeTS,
		briverixCMProdCodeT, briverixCMProdCodeMUT, briverixCMProdCodeTST };

		/// <summary>
		/// Negative values are keyErr codes, and zero or more is a program type. It starts at -4
		/// until the first scan sets it.
		/// </summary>
		public int highkey = -4; //holds the highest key programType active;
		public int wibukey; //WibuKey as Int32
		public int cmkey;	//CodeMeter key as Int32
		public int numUsers = 1; // Number of Users Allowed
		public int numPrinters; //Number of Printers Allowed
		public string wkSN = "";  //Wibu Serial Number as a String;
		public bool isCodeMeter; //identiefes which system the key it is
		public bool isKeyLess;
		public bool isExpired;
		public bool isTimed;
		public bool isActivated;
		public TimeSpan usagePeriod;
		public DateTime startDate;
		private ushort cmBoxMask;
		private uint cmBoxSerial;
		private const int briverixCMFirmCode = 6002375;
		private const uint briverixCMProdCode = 123;
		private const uint briverixCMProdCodeT = 124;
		private const uint briverixCMProdCodeMU = 700;
		private const uint briverixCMProdCodeMUT = 701;
		private const uint briverixCMProdCodeTS = 300;
		private const uint briverixCMProdCodeTST = 301;

		/// <summary>
		/// Distinct non-zero firm codes in the CodeMeter container found last. It stays null until
		/// a CodeMeter box has been selected.
		/// </summary>
		private uint[] firmCodes;

		// API instance (low-level)
		API wk = new API();
		CmApi cmapi = new CmApi();

		public WibuLicense()
		{
		}

		/// <summary>
		/// Compares only the decoded licence state, not the raw key values or the box mask and
		/// serial. Two scans of the same unchanged licence compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			WibuLicense other = obj as WibuLicense;
			if (other != null)
			{
				return wkSN == other.wkSN && isCodeMeter == other.isCodeMeter && isKeyLess == other.isKeyLess && highkey == other.highkey
					&& numUsers == other.numUsers && numPrinters == other.numPrinters && isExpired == other.isExpired && isTimed == other.isTimed
					&& usagePeriod == other.usagePeriod && isActivated == other.isActivated && startDate == other.startDate;
			}
			// Anything that is not a WibuLicense falls back to reference equality.
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Reads the WibuPrinterKeyID that is plugged into the parallel port of the computer
		/// and returns a code that can be used to determine which printers the
		/// KeyID allows to be used.
		/// </summary>
		/// <returns>
		/// + value -> the Wibu Box was successfully read and the value is the program type
		/// - value -> an error occured. The value is the error code
		///		-1 = No license found
		///		-2 = Windows didn't initialize the API correct
		///		-3 = Multiple licenses found, can't use any
		///		-5 = License found, but without right entries
		///		-6 = License found, no programm type set
		/// </returns>
		public int ScanForKeys()
		{
			// Every result field is reset first, so values from an earlier scan never survive a
			// scan that stops early on an error code.
			firmCodes = null;
			isCodeMeter = false;
			isKeyLess = false;
			isExpired = false;
			isTimed = false;
			isActivated = false;
			startDate = new DateTime();
			usagePeriod = new TimeSpan(0, 0, 0);
			numPrinters = 0;
			numUsers = 1;
			wkSN = "";
			// Stays -4 when the WibuKey path answers, so cmkey shows that CodeMeter was not
			// queried.
			cmkey = -4;

			// detect old WibuBoxes first
			wibukey = readWibuKey();
			// CodeMeter is only consulted when no WibuKey box was found or the WibuKey API is
			// missing. Any other WibuKey result, including an error such as MultipleKeys, wins
			// over CodeMeter.
			if (wibukey == (int)keyErr.NoKeyFound || wibukey == (int)keyErr.NoAPIFound)
			{
				// no or wrong WibuKey, now look for codemeter
				cmkey = ReadCMKey();

				// keep highest key active
				if (cmkey >= 0 || cmkey != (int)keyErr.NoKeyFound)
				{
					// highkey always mirrors the value returned, so callers may read either one.
					highkey = cmkey;
					return cmkey;
				}
			}
			highkey = wibukey;
			return wibukey;
		}

		/// <summary>
		///  Create remote transfer container for our keys that were just set up on the desktop.
		/// </summary>
		public void CreateRTC()
		{
			// A CodeMeter licence is exported through the CodeMeter remote context file instead of
			// the WibuKey .rtc format.
			if (isCodeMeter)
			{
				GetCodeMeterContextFile();
				return;
			}
			string rtcName = "EASYLABEL_" + wkSN + ".rtc";
			string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			WKXRMT_CONTEXT rc = new WKXRMT_CONTEXT();
			rc.mpvDest = System.IO.Path.Combine(desktopPath, rtcName);
			// The struct records its own size, so the size has to be set before the struct is
			// marshalled.
			rc.mcbStructSize = Marshal.SizeOf(rc);
			rc.mcBox = 1;
			rc.mflCtrl = 16;
			rc.mfuEntries = -1;
			WKXTSTATUS status = new WKXTSTATUS();
			status.mcbStructSize = Marshal.SizeOf(status);
			IntPtr pRc = IntPtr.Zero, pStatus = IntPtr.Zero;
			int created = 0;
			try
			{ 
				// The native call takes raw pointers, so both structs are copied into unmanaged
				// memory. The finally block frees them even if the call throws.
				pRc = Marshal.AllocHGlobal(Marshal.SizeOf(rc));
				Marshal.StructureToPtr(rc, pRc, false);
				pStatus = Marshal.AllocHGlobal(Marshal.SizeOf(status));
				Marshal.StructureToPtr(status, pStatus, false);
				// Zero means no file was made.
				created = wk.DllCaller.GetRemoteContext2(pRc, pStatus);
			}
			finally
			{
				if (pStatus != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pStatus);
				}
				if (pRc != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pRc);
				}
			}
			if (created == 0)
			{
				MessageBox.Show(new WibuKeyException((HWKBENTRY)0, (HWKBSYSTEM)0, wk).Message, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			MessageBox.Show(string.Format(WibuKeyID_Strings.rtc_created, rtcName), WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Ask user if a software license should be created, if yes, we will open the GUI
		/// and set it up. This may fail if the system does not support digital licenses.
		/// </summary>
		public int AskCreateSoftLicense()
		{
			// Returns 1 only when the container was created, exported and rescanned. Every refusal
			// or failure returns 0.
			if (MessageBox.Show(WibuKeyID_Strings.setup_digital_license, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return 0;
			}
			// The export below needs the box mask and serial that this call stores in cmBoxMask
			// and cmBoxSerial, so the order is fixed.
			if (CreateSoftLicenseContainer() == 0)
			{
				MessageBox.Show(WibuKeyID_Strings.error_digital_container, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return 0;
			}
			if (GetCodeMeterContextFile() == 0)
			{
				MessageBox.Show(WibuKeyID_Strings.error_digital_license, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return 0;
			}
			// Rescans so that the fields describe the container that was just created.
			highkey = ScanForKeys();
			return 1;
		}

		/// <summary>
		/// Get a byte buffer that contains the CodeMeter license context of our vendor on this system. 
		/// </summary>
		public byte[] GetCodeMeterContextBuffer()
		{
			// Access the box
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				BoxMask = cmBoxMask,
				SerialNumber = cmBoxSerial
			};
			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				throw new Exception("CodeMeter container not found.");
			}

			uint[] vendorCodes = new uint[] { briverixCMFirmCode };
			byte[] buffer = new byte[0];
			int cbRtc;
			int iRet;
			try
			{
				// Size-probing loop. The first call passes an empty buffer. While the API reports
				// error 112, the buffer is reallocated to the size it asked for (cbRtc) and the
				// call is repeated. Any other failure ends the loop.
				while (true)
				{
					iRet = cmapi.GetRemoteContextBuffer(cmHandle, 0, vendorCodes, (uint)vendorCodes.Length, buffer, (uint)buffer.Length, out cbRtc);
					if (iRet > 0)
						break;
					if (cmapi.GetLastErrorCode() == 112)
						buffer = new byte[cbRtc];
					else
						break;
				}
			}
			finally
			{
				// The handle is released before the result is judged, so the thrown exception
				// cannot leak it.
				cmapi.Release(cmHandle);
			}
			if (iRet <= 0)
			{
				throw new Exception($"Failed to get remote context with code: {cmapi.GetLastErrorCode()}.");
			}
			// Trims the buffer to the bytes actually written. For example, a 4096-byte buffer with
			// cbRtc 3120 becomes 3120 bytes.
			Array.Resize(ref buffer, cbRtc);
			return buffer;
		}

		/// <summary>
		/// Delete software license
		/// </summary>
		public void DeleteDigitalLicense()
		{
			// Only a keyless CodeMeter container (CmAct) may be deleted. A hardware stick is
			// refused.
			if (!isCodeMeter || !isKeyLess)
				throw new Exception("Not a digital license.");
			// Refuses when any other firm code is present, so that another vendor's licences in
			// the same container are never removed. firmCodes must already be set by a CodeMeter
			// scan.
			if (firmCodes.Length > 1)
				throw new Exception("Container has licenses from other vendors.");
			// The serial is kept so the rescan below can prove that the container is really gone.
			string lastSN = wkSN;
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				BoxMask = cmBoxMask,
				SerialNumber = cmBoxSerial
			};
			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				throw new Exception("CodeMeter container not found.");
			}
			try
			{
				if (cmapi.LtCleanup(cmHandle, 8) == 0)
				{
					throw new Exception($"Failed to delete container with code: {cmapi.GetLastErrorCode()}.");
				}
			}
			finally
			{
				cmapi.Release(cmHandle);
			}
			// Success is judged by rescanning. If the same container serial is still found, the
			// deletion is treated as failed.
			ScanForKeys();
			if (wkSN == lastSN)
				throw new Exception("Failed to delete license.");
		}


		///---------------------------------
		///  reading WibuBox keys
		///---------------------------------

		/// <summary>
		/// Search for local WibuBoxes. Keep the WK serial numbers for reference.
		/// </summary>
		private int readWibuKey()
		{
			int rv = (int)keyErr.NoKeyFound;
			try
			{
				bool showScan = false;

				//get local WK boxes
				var boxInfo = ReadBoxes( ProtectionLocationType.Local, showScan);
				// Returns NoKeyFound here so that ScanForKeys goes on to search for CodeMeter.
				if (boxInfo.boxes.Count == 0)
				{
					// no OldGen Licenses found, so we will have to check on CodeMeter
					return rv;
				}
				if (boxInfo.boxes.Count > 1)
				{
					// multiple keys is not supported anymore, must have only one key connected on one computer
					return (int)keyErr.MultipleKeys;
				}

				// The serial is stored before the entry checks, so wkSN is set even for an empty
				// box.
				wkSN = boxInfo.serials[0].ToString();

				if (boxInfo.boxes[0].cEntry == 0)
				{
					// WK is empty
					return (int)keyErr.keyNoEntrys;
				}
				// Bit 8192 of the first entry's control flags is clear on old, empty boxes. That
				// case has its own result code instead of an error.
				if ((boxInfo.boxes[0].cEntry == 1) && ((boxInfo.boxes[0].awkbbxe[0].flCtrl & 8192) == 0))
				{
					// old empty WK, ok, no error
					return (int)keyErr.OldEmptyKey;
				}

				// find the entry with the highest program type
				for (int boxNo = 0; boxNo < boxInfo.boxes.Count; boxNo++)
				{
					for (int i = 0; i < boxInfo.boxes[boxNo].cEntry; i++)
					{
						// Starts from rv, which is NoKeyFound (negative), so the first real entry
						// always wins. The printer count is taken from the same entry as the
						// winning program type.
						if (boxInfo.boxes[boxNo].awkbbxe[i].ulDataHigh > rv)
						{
							rv = (int)boxInfo.boxes[boxNo].awkbbxe[i].ulDataHigh;
							numPrinters = (int)boxInfo.boxes[boxNo].awkbbxe[i].ulDataLow;
						}
					}

					// read users, we set it 1 as the default
					if (boxInfo.boxes[boxNo].cEntry == 2)
					{
						// With exactly two entries, the user count is the distance between their
						// user codes, made positive. For example, user codes 1000 and 1005 give 5
						// users.
						numUsers = (int)(boxInfo.boxes[boxNo].awkbbxe[1].ulUserCode - boxInfo.boxes[boxNo].awkbbxe[0].ulUserCode);
						if (numUsers < 0)
						{
							numUsers = numUsers * -1;
						}
					}
				}
				return rv;
			}
			catch (WibuKeyException wke)
			{
				// A Wibu-specific error is shown to the user and then reported as NoKeyFound. Any
				// other exception means the API is not usable.
				MessageBox.Show(wke.Message, WibuKeyID_Strings.easylabel_lic_tool);
			}
			catch (Exception)
			{
				return (int)keyErr.NoAPIFound;
			}
			return (int)keyErr.NoKeyFound;
		}

		/// <summary>
		/// Computes the server list based on the <paramref name="pt"/> protection location.
		/// </summary>
		/// <returns></returns>
		string[] GetWkServers(ProtectionLocationType pt, bool ShowScanningDialog)
		{
			// a local dongle
			string[] servers = new string[0];
			uint enumFlags = 0;
			if (!ShowScanningDialog)
			{
				// Flag 2 is set when no scanning dialog is wanted, which suppresses it.
				enumFlags |= 2;
			}

			switch (pt)
			{
				case ProtectionLocationType.Local:
					// local is missing in EnumServers, silly Wibu
					servers = new string[1];
					break;
				case ProtectionLocationType.Network:
					servers = wk.WkbEnumServers(enumFlags);
					break;
				case ProtectionLocationType.Both:
					// as requested
					servers = wk.WkbEnumServers(enumFlags);
					// Appends a null entry so the local machine is scanned along with the network
					// servers.
					System.Array.Resize(ref servers, servers.Length + 1);
					break;
			}
			return servers;
		}

		/// <summary>
		/// Reads all boxes carrying one of our firm codes from the servers of the given protection location.
		/// </summary>
		/// <returns></returns>
		BoxInfo ReadBoxes(ProtectionLocationType pt, bool ShowScanningDialog)
		{
			WibuKeyHelperFunctions wkhf = new WibuKeyHelperFunctions();
			List<WKBBOXDATA> boxes = new List<WKBBOXDATA>();
			List<WKBSERIAL> serials = new List<WKBSERIAL>();
			List<string> servernames = new List<string>();
			foreach (string servername in GetWkServers(pt, ShowScanningDialog))
			{
				// access the boxes inside the wibu panel
				HWKBSYSTEM wkbSystem = wkhf.AccessSilent(servername);
				foreach (string port in wk.WkbEnumPorts(wkbSystem, 0))
				{
					// find the attached boxes
					WKBSERIAL[] wkbsr;
					wk.WkbListPort(wkbSystem, 0, port, out wkbsr);
					for (int boxIndex = 0; boxIndex < wkbsr.Length; boxIndex++)
					{
						WKBBOXDATA wkbbox = new WKBBOXDATA();
						wk.WkbListBox(wkbSystem, 0, port, wkbsr[boxIndex], out wkbbox);
						// Boxes with no entries are skipped before awkbbxe[0] is read.
						if (wkbbox.cEntry != 0 && briverixWKFirmCodes.Contains(wkbbox.awkbbxe[0].ulFirmCode))
						{
							// this is one of our boxes
							servernames.Add(servername);
							boxes.Add(wkbbox);
							serials.Add(wkbsr[boxIndex]);
						}
					}
				}
				// Released per server after all ports are listed. An exception thrown inside the
				// loop skips this release.
				wk.WkbRelease(wkbSystem);
			}
			// we have box based license boxes
			return new BoxInfo
			{
				boxes = boxes,
				servernames = servernames,
				serials = serials,
			};
		}

		///---------------------------------
		/// reading CodeMeter keys
		///---------------------------------

		/// <summary>
		/// Open all reachable CodeMeter containers and gather the boxinfo from them.
		/// </summary>
		/// <returns>Array of CMDBoxInfo Structures that and set if a valid License was found</returns>
		private CMBOXINFO[] ReadCMBoxes()
		{
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				Ctrl = 0x80000,
				Servername = ""
			};
			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				throw new CmException();
			}
			CMBOXINFO[] cmBoxInfos;
			// Starts with room for one box. GetBoxes returns the total count, so the loop
			// reallocates and retries until everything fits.
			int count = 1;
			try
			{
				do
				{
					cmBoxInfos = new CMBOXINFO[count];
					count = cmapi.GetBoxes(cmHandle, 0, cmBoxInfos, (uint)count);
				}
				while (count > 0 && count > cmBoxInfos.Length);
			}
			finally
			{
				cmapi.Release(cmHandle);
			}
			if (0 == count)
			{
				// A zero count with error 0 or 201 means no boxes, which is not an error, so an
				// empty array is returned.
				switch (cmapi.GetLastErrorCode())
				{
					case 0:
					case 201:
						break;

					default:
						throw new CmException();
				}
			}

			// Trims the array to the real count. For example, three boxes in a larger buffer leave
			// three elements.
			Array.Resize(ref cmBoxInfos, count);
			return cmBoxInfos;
		}

		/// <summary>
		/// Read the available programmed firm items of the box
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <returns>Array of CMDBoxEntry items.</returns>
		private CMBOXENTRY[] GetBoxContents(in CMBOXINFO boxInfo)
		{
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				Servername = "",
				Ctrl = 0x80000
			};

			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				throw new CmException();
			}

			CMBOXENTRY[] cmBoxEntries;
			// The first call uses an empty array to learn the count. The array is then resized
			// until the result fits.
			int count = 0;
			GetBoxContentsFlags cmFlags = GetBoxContentsFlags.Box;
			do
			{
				cmBoxEntries = new CMBOXENTRY[count];
				count = cmapi.GetBoxContents(cmHandle, cmFlags, 0, boxInfo, cmBoxEntries, (uint)cmBoxEntries.Length);
			}
			while (count > cmBoxEntries.Length);

			// This release is not inside a finally block. An exception from GetBoxContents leaves
			// the handle open.
			cmapi.Release(cmHandle);

			// A zero count with no error means the box is empty, and an empty array is returned.
			if (0 == count && cmapi.GetLastErrorCode() != 0)
			{
				throw new CmException();
			}

			Array.Resize(ref cmBoxEntries, count);
			return cmBoxEntries;
		}

		/// <summary>
		/// Read the available programmed firm items of the box and get all BoxFirmCodes.
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <returns>Array of firm codes.</returns>
		private uint[] GetBoxFirmCodes(in CMBOXINFO boxInfo)
		{
			// dont return a firmcode of 0
			return GetBoxContents(boxInfo).Select(entry => entry.mulFirmCode).Where(code => code != 0).Distinct().ToArray();
		}

		/// <summary>
		/// Tries to open a CM container with the Briverix firm code
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <returns>Returns true if the firm item can be opened</returns>
		private bool CanOpenBriverixFirmItem(in CMBOXINFO boxInfo)
		{
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				Servername = "",
				Ctrl = 0x100000
			};
			cmAccess2.FirmCode = briverixCMFirmCode;
			cmAccess2.BoxMask = boxInfo.BoxMask;
			cmAccess2.SerialNumber = boxInfo.SerialNumber;

			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				return false;
			}

			cmapi.Release(cmHandle);
			return true;
		}

		/// <summary>
		/// Tries to check all firm items in a box if at least one is programmed with the Briverix firm code
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <returns>Returns true if any firm item is programmed with the briverix firm code</returns>
		private bool HasProgrammedBriverixFirmItem(in CMBOXINFO boxInfo)
		{
			// Unlike CanOpenBriverixFirmItem, this also matches items that exist but cannot be
			// opened, for example locked or expired ones.
			return GetBoxContents(boxInfo).Any(entry => entry.mulFirmCode == briverixCMFirmCode);
		}

		/// <summary>
		/// Discover detailed status information about a CodeMeter license item.
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <param name="firmCode">Firm code of a CodeMeter entry</param>
		/// <param name="prodCode">Product code of a CodeMeter entry</param>
		/// <returns>The CMBoxStatus item</returns>		
		private CMBOXSTATUS GetBoxStatus(in CMBOXINFO boxInfo, uint firmCode = 0, uint prodCode = 0)
		{
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				Servername = "",
				Ctrl = 0x10100,
				BoxMask = boxInfo.BoxMask,
				SerialNumber = boxInfo.SerialNumber,
				FirmCode = firmCode,
				ProductCode = prodCode
			};
			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				throw new CmException(cmapi);
			}

			// read the status
			CMBOXSTATUS cmStatus = new CMBOXSTATUS();
			object cmInfo = cmStatus;
			// Info type 16 fills the boxed struct, so cmStatus must stay bound to the same object
			// as cmInfo.
			int ret = cmapi.GetInfo(cmHandle, 16, ref cmInfo);
			cmapi.Release(cmHandle);
			if (0 == ret)
			{
				throw new CmException(cmapi);
			}
			return cmStatus;
		}

		/// <summary>
		/// Discover whether the box is a CmActLicense (keyless) container
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <returns>Bool, true if the license is a keyless CM license</returns>	
		private bool IsCmAct(in CMBOXINFO boxInfo)
		{
			CMBOXSTATUS cmStatus = GetBoxStatus(boxInfo);
			return cmStatus.flags.HasFlag(BoxStatusFlags.IsCmAct);
		}

		/// <summary>
		/// Opens the container with a specific firm and product code and reads the entry information.
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <param name="firmCode">Firm code of a CodeMeter entry</param>
		/// <param name="prodCode">Product code of a CodeMeter entry</param>
		/// <returns>The CMDBoxEntry2 item, or null if the item is not programmed</returns>
		private CMBOXENTRY2 GetCMBoxEntry(in CMBOXINFO boxInfo, uint firmCode, uint prodCode)
		{
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				Servername = "",
				Ctrl = 0x10100,
				BoxMask = boxInfo.BoxMask,
				SerialNumber = boxInfo.SerialNumber,
				FirmCode = firmCode,
				ProductCode = prodCode
			};

			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				switch (cmapi.GetLastErrorCode())
				{
					// Errors 0 and 200 are treated as "item absent" rather than as failures.
					case 0:
					case 200:
						return null;

					default:
						throw new CmException(cmapi);
				}
			}

			CMBOXENTRY2 cmBoxEntry = new CMBOXENTRY2();
			try
			{
				// Boxing keeps cmBoxEntry as the same object that GetInfo fills through cmInfo.
				object cmInfo = cmBoxEntry;
				if (0 == cmapi.GetInfo(cmHandle, 51, ref cmInfo))
				{
					throw new CmException(cmapi);
				}
			}
			finally
			{
				cmapi.Release(cmHandle);
			}
			return cmBoxEntry;
		}

		/// <summary>
		/// Gets the entries of the box that are programmed with our firm code and one of our product codes
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <returns>Array of CMDBoxEntry2 items</returns>
		/// <remarks>
		/// Unlike <see cref="GetBoxContents(in CMBOXINFO)"/> reading the box contents by
		/// CmGetBoxContents this function does not consider any items
		/// in remote updates.
		/// </remarks>
		private CMBOXENTRY2[] GetBriverixCMBoxEntries(in CMBOXINFO boxInfo)
		{
			//try every product code with our firm code
			List<CMBOXENTRY2> boxEntries = new List<CMBOXENTRY2>();
			// Probes each product code on its own, so every match is returned. ReadCMKey treats
			// more than one match as MultipleKeys.
			foreach (uint prodCode in cmProdCodes)
			{
				CMBOXENTRY2 boxEntry = GetCMBoxEntry(boxInfo, briverixCMFirmCode, prodCode);
				if (boxEntry != null)
				{
					boxEntries.Add(boxEntry);
				}
			}
			return boxEntries.ToArray();
		}

		/// <summary>
		/// Discover information about the license duration and usage status for a give box and an array of entry information
		/// </summary>
		/// <param name="boxInfo">CodeMeter box info item</param>
		/// <param name="firmCode">Firm code of a CodeMeter entry</param>
		/// <param name="prodCode">Product code of a CodeMeter entry</param>
		/// <returns>Array of CMDEntryData items</returns>
		private CMENTRYDATA[] GetDynamicCMEntryData(in CMBOXINFO boxInfo, uint firmCode, uint prodCode)
		{
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				Servername = "",
				Ctrl = 0x100,
				BoxMask = boxInfo.BoxMask,
				SerialNumber = boxInfo.SerialNumber,
				FirmCode = firmCode,
				ProductCode = prodCode
			};
			// Some Entries can be not available because their period has expired

			isExpired = false;
			IntPtr cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
			{
				// Error 71 on the plain access marks the entry as expired. Every other error is
				// fatal.
				if (cmapi.GetLastErrorCode() == 71)
				{
					isExpired = true;
				}
				else
				{
					throw new CmException(cmapi);
				}
			}
			else
			{
				cmapi.Release(cmHandle);
			}

			// get the license and its properties
			cmAccess2.Ctrl = 0x10100;
			cmHandle = cmapi.Access2(0, cmAccess2);

			if (IntPtr.Zero == cmHandle)
			{
				throw new CmException(cmapi);
			}
			CMENTRYDATA[] entries = null;
			try
			{
				entries = cmapi.GetEntryData(cmHandle);
				if (entries == null)
					throw new CmException(cmapi);
			}
			finally
			{
				cmapi.Release(cmHandle);
			}
			return entries;
		}

		/// <summary>
		/// Discover products data
		/// </summary>
		/// <param name="cmentdata">CMDEntryData structure</param>
		/// <param name="progType">out program type</param>
		/// <param name="nPrinters">out number of printers</param>
		private void DecodeELEntryData(CMENTRYDATA[] cmentdata, out int progType, out int nPrinters)
		{
			string codemeterKey = "";
			bool foundFlag = false;
			progType = (int)keyErr.keyErrOldType;
			nPrinters = 0;

			// Decode the required fields from cmentries[cInd] returned by the CodeMeter box 
			for (int k = 0; k < cmentdata.Length; k++)
			{
				// The program entry has four bytes, big-endian in 16-bit pairs. For example, bytes
				// 0,5,0,3 give progType 5 and 3 printers.
				if ((cmentdata[k].Ctrl & 32) == 32 && cmentdata[k].Size == 4)
				{
					foundFlag = true;
					progType = cmentdata[k].Data[0] * 256 + cmentdata[k].Data[1];
					nPrinters = cmentdata[k].Data[2] * 256 + cmentdata[k].Data[3];
				}

				// read the key pattern string
				if ((cmentdata[k].Ctrl & 1024) == 1024)
				{
					// Size counts UTF-16 characters, so it is doubled to get bytes. For example, 9
					// characters need 18 bytes.
					int len = (int)Math.Min(cmentdata[k].Size * 2, int.MaxValue);
					codemeterKey = Encoding.Unicode.GetString(cmentdata[k].Data, 0, len);
				}
			}
			if (!foundFlag || codemeterKey != "EASYLABEL")
			{
				throw new Exception("Data entries in the CodeMeter product item contain invalid data.");
			}
		}


		/// <summary>
		/// Main function to read license and its properties from CodeMeter netsStick
		/// </summary>
		/// <returns></returns>
		private int ReadCMKey()
		{
			// A box, firm item or product item with any of these states is rejected with
			// keyStatHasFlag.
			BoxStatusFlags cmBoxFlag = BoxStatusFlags.StateLocked | BoxStatusFlags.Invalid | BoxStatusFlags.Broken | BoxStatusFlags.Disabled;
			try
			{
				// A cheap call whose only purpose is to find out whether the CodeMeter DLL can be
				// loaded.
				cmapi.GetLastErrorCode();
			}
			catch (DllNotFoundException)
			{
				return (int)keyErr.NoAPIFound;
			}

			CMBOXINFO[] cmBoxInfos = ReadCMBoxes();

			//filter box infos for the boxes we can open with our firm code.
			//if none, look for boxes that contain any item programmed with our firm code
			var briverixBoxInfos = cmBoxInfos.Where(box => CanOpenBriverixFirmItem(box)).ToList();
			if (briverixBoxInfos.Count == 0)
			{
				// Fallback for containers whose items exist but cannot be opened. With more than
				// one such container, none can be chosen.
				briverixBoxInfos = cmBoxInfos.Where(box => HasProgrammedBriverixFirmItem(box)).ToList();
				if (briverixBoxInfos.Count > 1)
				{
					isCodeMeter = true;
					return (int)keyErr.keyStatHasFlag;
				}
			}

			switch (briverixBoxInfos.Count)
			{
				case 0:
					// no license box could be found
					return (int)keyErr.NoKeyFound;
				case 1:
					// this is the license we were looking for
					isCodeMeter = true;
					break;
				default:
					// multiple license containers found
					isCodeMeter = true;
					return (int)keyErr.MultipleKeys;
			}

			CMBOXINFO boxInfo = briverixBoxInfos[0];

			// read the content of the box
			cmBoxMask = boxInfo.BoxMask;
			cmBoxSerial = boxInfo.SerialNumber;
			// Displayed as mask-serial, for example mask 3 with serial 1234567 gives "3-1234567".
			// This same string is used in the export file name.
			wkSN = cmBoxMask.ToString() + '-' + cmBoxSerial.ToString();
			firmCodes = GetBoxFirmCodes(boxInfo);

			// First check serial card, for isKeyless & isCmAct
			CMBOXSTATUS cmStatus = GetBoxStatus(boxInfo);

			// isKeyless is isCmAct
			isKeyLess = cmStatus.flags.HasFlag(BoxStatusFlags.IsCmAct);

			// Box status is checked first, then firm status, then product status, so the first
			// problem found decides the result.
			if ((cmStatus.flags & cmBoxFlag) != 0)
			{
				return (int)keyErr.keyStatHasFlag;
			}

			// get the status of the content (only valid items)
			CMBOXSTATUS cmStatusFirm = GetBoxStatus(boxInfo, briverixCMFirmCode);
			if ((cmStatusFirm.flags & cmBoxFlag) != 0)
			{
				return (int)keyErr.keyStatHasFlag;
			}

			// read Box Entries, should only be one item
			CMBOXENTRY2[] cmBoxEntries = GetBriverixCMBoxEntries(boxInfo);

			// complain if we failed getting the number of box entries -> no box entries found
			if (cmBoxEntries.Length == 0)
			{
				// A usable firm item without any of our product codes counts as an old or unknown
				// key type.
				return (int)keyErr.keyErrOldType;
			}
			else if (cmBoxEntries.Length > 1)
			{
				return (int)keyErr.MultipleKeys;
			}

			CMBOXENTRY2 boxEntry = cmBoxEntries[0];

			// get the status of the content (only valid items)
			CMBOXSTATUS cmStatusEntry = GetBoxStatus(boxInfo, boxEntry.FirmCode, boxEntry.ProductCode);
			if ((cmStatusEntry.flags & cmBoxFlag) != 0)
			{
				return (int)keyErr.keyStatHasFlag;
			}

			// now lets find out how many concurrent users we have
			numUsers = (int)boxEntry.LicenseQuantity;

			// freshly read entry data for the dynamically changing data (remaining time, entry open count, ...)
			// this also tells us if the license is expired
			CMENTRYDATA[] entdata = GetDynamicCMEntryData(boxInfo, boxEntry.FirmCode, boxEntry.ProductCode);

			// Decode the required fields from cmentries[cInd] returned by the CodeMeter box 
			int progType = 0;
			// Throws on invalid entry data instead of returning a code. Callers of ScanForKeys see
			// an exception.
			DecodeELEntryData(entdata, out progType, out numPrinters);

			// Run last, so the expiry and activation fields are only set for a fully decoded
			// licence.
			CalculateExpirationDate(boxEntry);
			return progType;
		}


		/// <summary>
		/// Write the current CodeMeter license into a file
		/// </summary>
		/// <returns></returns>
		private int GetCodeMeterContextFile()
		{
			IntPtr cmHandle;
			// Access the box
			IntPtr pCMDat = IntPtr.Zero;
			IntPtr pRtcFilename = IntPtr.Zero;

			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				BoxMask = cmBoxMask,
				SerialNumber = cmBoxSerial
			};
			cmHandle = cmapi.Access2(0, cmAccess2);
			if (IntPtr.Zero == cmHandle)
				return 0;

			// Get the export file name
			string rtcFileName = "EASYLABEL_" + wkSN + ".WibuCmRaC";
			string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), rtcFileName);

			try
			{
				// The firm-code filter is passed as a one-element native array holding our firm
				// code.
				pCMDat = Marshal.AllocHGlobal(sizeof(int));
				Marshal.WriteInt32(pCMDat, briverixCMFirmCode);
				// Wide-string path in unmanaged memory. It is freed in finally together with the
				// handle.
				pRtcFilename = Marshal.StringToHGlobalUni(path);
				cmapi.GetRemoteContext2(cmHandle, 512, pRtcFilename, pCMDat, 1);
			}
			finally
			{
				if (pCMDat != IntPtr.Zero)
					Marshal.FreeHGlobal(pCMDat);
				if (pRtcFilename != IntPtr.Zero)
					Marshal.FreeHGlobal(pRtcFilename);
				cmapi.Release(cmHandle);
			}
			MessageBox.Show(string.Format(WibuKeyID_Strings.rtc_created, rtcFileName), WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return 1;
		}

		/// <summary>
		/// Generate a software license container, the corresponding USB-Stick does not exist aka it is keyless
		/// </summary>
		/// <returns></returns>
		private int CreateSoftLicenseContainer()
		{
			// Access the container
			IntPtr cmHandle;
			CMACCESS2 cmAccess2 = new CMACCESS2
			{
				Ctrl = 0x80000,
				Servername = ""
			};
			try
			{
				// Access can throw when CodeMeter is not installed, so the exception is caught and
				// turned into a plain 0.
				cmHandle = cmapi.Access2(0, cmAccess2);
			}
			catch (Exception)
			{
				return 0;
			}
			if (IntPtr.Zero == cmHandle)
			{
				return 0;
			}

			// Convert binary license file into a byte[]
			// Copy LIF to unmanaged memory
			byte[] binaryLicenseFile = LicenseTool.Properties.Resources.EASYLABEL_WibuCmLIF;
			int lifSize = binaryLicenseFile.Length;
			IntPtr pLif = Marshal.AllocHGlobal(lifSize);
			Marshal.Copy(binaryLicenseFile, 0, pLif, lifSize);

			// Make the license
			CMFAS cmFasRequest = new CMFAS();
			CMFAS cmFasResult;
			cmFasRequest.mflSelect = 0;
			IntPtr pcbLicData = Marshal.AllocHGlobal(sizeof(int));

			// Write the license file to the CodeMeter container.
			int retVal = cmapi.ExecuteRemoteUpdate(
				cmHandle, // IN  Handle de acceso
				1, // IN  Formato del archivo de licencia
				pLif, // IN  Archivo de licencia en formato Wibu Binary U8 System (LIF)
				(uint)lifSize, // IN  Tamaño del archivo de licencia
				cmFasRequest, // IN  FAS-Query-Request (solo está permitido el flag "Wait for Storage")
				1, // IN  Tamaño del "FAS-Query-Result-Buffer"
				out cmFasResult, // OUT FAS-Query-Result-Buffer
				1, // IN  Modo de respuesta (solo están permitidos "ERRORS_ONLY" y "NO_WITHIN_FAS")
				pcbLicData); // OUT Puntero al array de bytes "Licence-Data-Buffer"
			// Read straight after the call, before any other CodeMeter call can overwrite the last
			// error.
			int lastError = cmapi.GetLastErrorCode();

			// Copy length of licence data to byte[]
			int actualLicenseDataSize = Marshal.ReadInt32(pcbLicData);

			// Cleanup
			Marshal.FreeHGlobal(pLif);
			Marshal.FreeHGlobal(pcbLicData);
			cmapi.Release(cmHandle);

			// Process the results
			if (retVal != 1 ||
					lastError != 0 ||
					cmFasResult.mulResult != 0 ||
					actualLicenseDataSize != 1)
			{
				return 0;
			}

			// Extract our Box information from the resulting license
			cmBoxMask = cmFasResult.musMask;
			cmBoxSerial = cmFasResult.mulSerial;
			wkSN = cmBoxMask.ToString() + '-' + cmBoxSerial.ToString();
			return 1;
		}

		/// <summary>
		/// Compute the expiration date of the license
		/// </summary>
		/// <param name="boxent">Structure CMDBoxEntry2.</param>
		private void CalculateExpirationDate(CMBOXENTRY2 boxent)
		{
			isTimed = false;

			// Check LifeTime (usage net)
			if (boxent.UsagePeriodLifeTime > 0)
			{
				isTimed = true;
				usagePeriod = new TimeSpan(0, 0, (int)boxent.UsagePeriodLifeTime);
			}

			isActivated = true;
			// check for test licenses that werent activated.
			if (1 == boxent.UsagePeriodStartTime.Day &&
					1 == boxent.UsagePeriodStartTime.Month &&
					2000 == boxent.UsagePeriodStartTime.Year)
			{
				isActivated = false;
			}

			// The start time is stored in UTC and shown in local time. For example, 10:00 UTC
			// becomes 11:00 in a UTC+1 zone.
			startDate = new DateTime(boxent.UsagePeriodStartTime.Year,
			boxent.UsagePeriodStartTime.Month,
			boxent.UsagePeriodStartTime.Day,
			boxent.UsagePeriodStartTime.Hours,
			boxent.UsagePeriodStartTime.Minutes,
			boxent.UsagePeriodStartTime.Seconds,
			0,
			DateTimeKind.Utc);
			startDate = startDate.ToLocalTime();
			return;
		}
	}
}
