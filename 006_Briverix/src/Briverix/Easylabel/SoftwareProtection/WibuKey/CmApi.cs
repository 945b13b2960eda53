using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
	/// <summary>
	/// The CodeMeter calls of the licence tool, over the 32- or 64-bit binding that suits the process.
	/// </summary>
	public class CmApi
	{
		/// <summary>
		/// GetInfo's code for the data entries of an opened product item.
		/// </summary>
		private const uint EntryDataInfo = 64;
		private const int MaxEntries = 32;

		private CmDllImports dll;

		public CmApi()
		{
			if (CmDllImports.Is32Bit)
				dll = new CmDll32();
			else
				dll = new CmDll64();
		}

		public IntPtr Access2(uint flCtrl, CMACCESS2 cmacc) => dll.Access2(flCtrl, cmacc);

		public int Release(IntPtr hcmse) => dll.Release(hcmse);

		public int GetLastErrorCode() => dll.GetLastErrorCode();

		public string GetLastErrorText()
		{
			byte[] text = new byte[256];
			dll.GetLastErrorText(ErrorTextOption.UTF8Encoding, text, (uint)text.Length);
			int length = Array.IndexOf(text, (byte)0);
			return Encoding.UTF8.GetString(text, 0, length < 0 ? text.Length : length);
		}

		public int GetBoxes(IntPtr hcmse, uint idPort, CMBOXINFO[] cmBoxInfo, uint numBoxes) => dll.GetBoxes(hcmse, idPort, cmBoxInfo, numBoxes);

		public int GetBoxContents(IntPtr hcmse, GetBoxContentsFlags flCtrl, uint ulFirmCode, in CMBOXINFO pcmBoxInfo, CMBOXENTRY[] pcmBoxEntry, uint cbBoxEntry)
			=> dll.GetBoxContents(hcmse, flCtrl, ulFirmCode, pcmBoxInfo, pcmBoxEntry, cbBoxEntry);

		/// <summary>
		/// Fills the given object (a formatted class such as CMBOXSTATUS) with the information flCtrl asks for.
		/// Returns the bytes written, 0 on failure.
		/// </summary>
		public int GetInfo(IntPtr hcmse, uint flCtrl, ref object info)
		{
			int size = Marshal.SizeOf(info);
			IntPtr dest = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(info, dest, false);
				int written = dll.GetInfo(hcmse, flCtrl, dest, (uint)size);
				if (written != 0)
					Marshal.PtrToStructure(dest, info);
				return written;
			}
			finally
			{
				Marshal.FreeHGlobal(dest);
			}
		}

		/// <summary>
		/// The data entries of an opened product item, null on failure.
		/// </summary>
		public CMENTRYDATA[] GetEntryData(IntPtr hcmse)
		{
			int entrySize = Marshal.SizeOf(typeof(CMENTRYDATA));
			IntPtr dest = Marshal.AllocHGlobal(entrySize * MaxEntries);
			try
			{
				int written = dll.GetInfo(hcmse, EntryDataInfo, dest, (uint)(entrySize * MaxEntries));
				if (written == 0)
					return null;
				CMENTRYDATA[] entries = new CMENTRYDATA[written / entrySize];
				for (int i = 0; i < entries.Length; i++)
					entries[i] = (CMENTRYDATA)Marshal.PtrToStructure(dest + i * entrySize, typeof(CMENTRYDATA));
				return entries;
			}
			finally
			{
				Marshal.FreeHGlobal(dest);
			}
		}

		public int GetRemoteContextBuffer(IntPtr hcmBox, uint flCtrl, uint[] pulFirmCodes, uint cbFirmCodes, byte[] pvMemBuffer, uint cbMemBuffer, out int pcbWritten)
			=> dll.GetRemoteContextBuffer(hcmBox, flCtrl, pulFirmCodes, cbFirmCodes, pvMemBuffer, cbMemBuffer, out pcbWritten);

		public int GetRemoteContext2(IntPtr hcmse, uint flCtrl, IntPtr pvRacFile, IntPtr pFirmCodes, uint numCodes)
			=> dll.GetRemoteContext2(hcmse, flCtrl, pvRacFile, pFirmCodes, numCodes);

		public int ExecuteRemoteUpdate(IntPtr hcmse, uint flCtrl, IntPtr pMemBuffer, uint cbMemBuffer, in CMFAS pCmFasSelect, uint cbCmFasSelect, out CMFAS pCmFasResult, uint cbCmFasResult, IntPtr pcbCmFasResultCount)
			=> dll.ExecuteRemoteUpdate(hcmse, flCtrl, pMemBuffer, cbMemBuffer, pCmFasSelect, cbCmFasSelect, out pCmFasResult, cbCmFasResult, pcbCmFasResultCount);

		public int LtCleanup(IntPtr hcmse, uint flCtrl) => dll.LtCleanup(hcmse, flCtrl);
	}
}
