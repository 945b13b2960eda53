/*
 * Puts a native licensing library behind one abstract set of methods. CmDllImports declares the
 * calls, and CmDll64 and CmDll32 each import the same entry points, from WibuCm64.dll or
 * WibuCm32.dll, and forward every override straight to them with the arguments unchanged. The two
 * classes differ only in the library name, because a process can load only a native DLL that
 * matches its own bitness, which Is32Bit and Is64Bit report from the pointer size. CmException
 * turns the error code and text it reads through CmApi into a .NET exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
    /// <summary>
    /// A caller holding a CmDllImports reference calls the same methods whichever import class sits
    /// behind it, so the bitness choice is made once, where the instance is created.
    /// </summary>
    internal abstract class CmDllImports
    {

        /// <summary>
        /// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so at most one of these two
        /// properties is true.
        /// </summary>
        public static bool Is32Bit => 4 == System.IntPtr.Size;

        public static bool Is64Bit => 8 == System.IntPtr.Size;

        internal abstract IntPtr Access2(
            UInt32 flCtrl,
            CMACCESS2 cmacc);

        internal abstract Int32 Release(
            IntPtr hcmse);

        internal abstract Int32 GetLastErrorCode();

        /// <summary>
        /// The [Out] and MarshalAs attributes on this abstract parameter are only metadata; the
        /// marshalling that takes effect is the one declared on the extern methods in the
        /// subclasses.
        /// </summary>
        internal abstract Int32 GetLastErrorText(
            ErrorTextOption flCtrl,
            [Out, MarshalAs(UnmanagedType.LPArray)] Byte[] pszErrorText,
            UInt32 cbErrorText);

        internal abstract Int32 GetBoxes(
            IntPtr hcmse,
            UInt32 idPort,
            [Out] CMBOXINFO[] cmBoxInfo,
            UInt32 numBoxes);

        /// <summary>
        /// pvDest is a raw pointer with no marshalling, so the caller has to allocate that memory
        /// and read the result out of it after the call.
        /// </summary>
        internal abstract Int32 GetInfo(
            IntPtr hcmse,
            UInt32 flCtrl,
            IntPtr pvDest,
            UInt32 destSize);

        internal abstract int GetRemoteContext2(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvRacFile,
            IntPtr pFirCodes,
            uint numCodes);

        /// <summary>
        /// Unlike GetInfo, this mixes managed arrays, which the extern marshals, with an out count
        /// that the native side fills.
        /// </summary>
        internal abstract int GetRemoteContextBuffer(
            IntPtr hcmBox,
            uint flCtrl,
            uint[] pulFirmCodes,
            uint cbFirmCodes,
            byte[] pvMemBuffer,
            uint cbMemBuffer,
            out Int32 pcbWritten);

        /// <summary>
        /// pvData and pvReturn are raw pointers passed through untouched, so the caller owns that
        /// memory and any conversion to or from managed types.
        /// </summary>
        internal abstract int ActLicenseControl(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvData,
            uint cbData,
            IntPtr pvReturn,
            uint cbReturn);

        /// <summary>
        /// in passes the select struct by read-only reference and out gives the native side a
        /// reference to write into; the last argument is a raw pointer the caller supplies.
        /// </summary>
        internal abstract int ExecuteRemoteUpdate(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pMemBuffer,
            uint cbMemBuffer,
            in CMFAS pCmFasSelect,
            uint cbCmFasSelect,
            out CMFAS pCmFasResult,
            uint cbCmFasResult,
            IntPtr pcbCmFasResultCount);

        internal abstract Int32 LtCleanup(
            IntPtr hcmse,
            UInt32 flCtrl);

        internal abstract Int32 GetBoxContents(
            IntPtr hcmse,
            GetBoxContentsFlags flCtrl,
            uint ulFirmCode,
            in CMBOXINFO pcmBoxInfo,
            CMBOXENTRY[] pcmBoxEntry,
            uint cbBoxEntry);
    }

    class CmDll64 : CmDllImports
    {

        /// <summary>
        /// The runtime resolves this name through its DLL search when a method on this class is
        /// first called, not when an instance is created; a missing library then surfaces as
        /// DllNotFoundException and one of the wrong bitness as BadImageFormatException.
        /// </summary>
        public const string CmApiLib64 = "WibuCm64.dll";

        /// <summary>
        /// DllImport without an EntryPoint binds to the native export with the same name as the
        /// method, which is why the externs keep the Cm prefix and the overrides drop it.
        /// </summary>
        [DllImport(CmApiLib64)]
        internal unsafe static extern IntPtr CmAccess2(
            UInt32 flCtrl,
            CMACCESS2 cmacc);

        [DllImport(CmApiLib64)]
        internal unsafe static extern Int32 CmRelease(
            IntPtr hcmse);

        [DllImport(CmApiLib64)]
        internal unsafe static extern Int32 CmGetLastErrorCode();

        /// <summary>
        /// With [Out] and LPArray, the byte buffer is passed as a pointer to its first element and
        /// the native writes appear in the managed array; the buffer length travels separately in
        /// cbErrorText.
        /// </summary>
        [DllImport(CmApiLib64)]
        internal unsafe static extern Int32 CmGetLastErrorText(
            ErrorTextOption flCtrl,
            [Out, MarshalAs(UnmanagedType.LPArray)] Byte[] pszErrorText,
            UInt32 cbErrorText);

        /// <summary>
        /// [Out] on the CMBOXINFO array makes the marshaller copy what the native side writes back
        /// into the managed elements.
        /// </summary>
        [DllImport(CmApiLib64)]
        internal unsafe static extern Int32 CmGetBoxes(
            IntPtr hcmse,
            UInt32 idPort,
            [Out] CMBOXINFO[] cmBoxInfo,
            UInt32 numBoxes);

        [DllImport(CmApiLib64)]
        internal unsafe static extern Int32 CmGetInfo(
            IntPtr hcmse,
            UInt32 flCtrl,
            IntPtr pvDest,
            UInt32 destSize);

        [DllImport(CmApiLib64)]
        internal unsafe static extern int CmGetRemoteContext2(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvRacFile,
            IntPtr pFirmCodes,
            uint numCodes);

        /// <summary>
        /// uint[] and byte[] are blittable, so they are pinned and passed as pointers, and native
        /// writes show up in them even without [Out]; pcbWritten is passed by reference for the
        /// native side to fill.
        /// </summary>
        [DllImport(CmApiLib64)]
        internal unsafe static extern int CmGetRemoteContextBuffer(
            IntPtr hcmBox,
            uint flCtrl,
            uint[] pulFirmCodes,
            uint cbFirmCodes,
            byte[] pvMemBuffer,
            uint cbMemBuffer,
            out Int32 pcbWritten);

        [DllImport(CmApiLib64)]
        internal unsafe static extern int CmActLicenseControl(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvData,
            uint cbData,
            IntPtr pvReturn,
            uint cbReturn);

        /// <summary>
        /// The in and out struct parameters are marshalled as references, while pcbCmFasResultCount
        /// stays a raw pointer whose memory the caller provides.
        /// </summary>
        [DllImport(CmApiLib64)]
        internal unsafe static extern int CmExecuteRemoteUpdate(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pMemBuffer,
            uint cbMemBuffer,
            in CMFAS pCmFasSelect,
            uint cbCmFasSelect,
            out CMFAS pCmFasResult,
            uint cbCmFasResult,
            IntPtr pcbCmFasResultCount);

        [DllImport(CmApiLib64)]
        internal unsafe static extern Int32 CmLtCleanup(
            IntPtr hcmse,
            UInt32 flCtrl);

        /// <summary>
        /// [Out] with LPArray passes the entry array as a pointer and copies the filled entries
        /// back after the call.
        /// </summary>
        [DllImport(CmApiLib64)]
        internal unsafe static extern Int32 CmGetBoxContents(
            IntPtr hcmse,
            GetBoxContentsFlags flCtrl,
            uint ulFirmCode,
            in CMBOXINFO pcmBoxInfo,
            [Out, MarshalAs(UnmanagedType.LPArray)] CMBOXENTRY[] pcmBoxEntry,
            uint cbBoxEntry);


        /// <summary>
        /// Each override only forwards to its extern, so return values, error codes and out
        /// parameters come straight from the native library with nothing checked or converted here.
        /// </summary>
        internal override IntPtr Access2(
            UInt32 flCtrl,
            CMACCESS2 cmacc) => CmAccess2(flCtrl, cmacc);

        internal override Int32 Release(
            IntPtr hcmse) => CmRelease(hcmse);

        internal override Int32 GetLastErrorCode() => CmGetLastErrorCode();

        /// <summary>
        /// The override's Byte[] carries no attributes, but the extern it calls does, so the [Out]
        /// array marshalling still applies.
        /// </summary>
        internal override Int32 GetLastErrorText(
            ErrorTextOption flCtrl,
            Byte[] pszErrorText,
            UInt32 cbErrorText)
        => CmGetLastErrorText(flCtrl, pszErrorText, cbErrorText);

        internal override Int32 GetBoxes(
            IntPtr hcmse,
            UInt32 idPort,
            CMBOXINFO[] cmBoxInfo,
            UInt32 numBoxes)
        => CmGetBoxes(hcmse, idPort, cmBoxInfo, numBoxes);

        internal override Int32 GetInfo(
            IntPtr hcmse,
            UInt32 flCtrl,
            IntPtr pvDest,
            UInt32 destSize) => CmGetInfo(hcmse, flCtrl, pvDest, destSize);

        internal override int GetRemoteContext2(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvRacFile,
            IntPtr pFirmCodes,
            uint numCodes)
            => CmGetRemoteContext2(hcmse, flCtrl, pvRacFile, pFirmCodes, numCodes);

        internal override int GetRemoteContextBuffer(
            IntPtr hcmBox,
            uint flCtrl,
            uint[] pulFirmCodes,
            uint cbFirmCodes,
            byte[] pvMemBuffer,
            uint cbMemBuffer,
            out Int32 pcbWritten)
            => CmGetRemoteContextBuffer(hcmBox, flCtrl, pulFirmCodes, cbFirmCodes,
                pvMemBuffer, cbMemBuffer, out pcbWritten);

        internal override int ActLicenseControl(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvData,
            uint cbData,
            IntPtr pvReturn,
            uint cbReturn) => CmActLicenseControl(hcmse, flCtrl, pvData, cbData, pvReturn, cbReturn);

        /// <summary>
        /// out pCmFasResult is forwarded as out, so the native write lands directly in the caller's
        /// variable.
        /// </summary>
        internal override int ExecuteRemoteUpdate(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pMemBuffer,
            uint cbMemBuffer,
            in CMFAS pCmFasSelect,
            uint cbCmFasSelect,
            out CMFAS pCmFasResult,
            uint cbCmFasResult,
            IntPtr pcbCmFasResultCount) => CmExecuteRemoteUpdate(hcmse, flCtrl, pMemBuffer, cbMemBuffer, pCmFasSelect, cbCmFasSelect, out pCmFasResult, cbCmFasResult, pcbCmFasResultCount);

        /// <summary>
        /// uint here and UInt32 in the base are the same type, so this still overrides the base
        /// signature.
        /// </summary>
        internal override int LtCleanup(
            IntPtr hcmse,
            uint flCtrl) => CmLtCleanup(hcmse, flCtrl);

        internal override int GetBoxContents(
            IntPtr hcmse,
            GetBoxContentsFlags flCtrl,
            uint ulFirmCode,
            in CMBOXINFO pcmBoxInfo,
            CMBOXENTRY[] pcmBoxEntry,
            uint cbBoxEntry) => CmGetBoxContents(hcmse, flCtrl, ulFirmCode, pcmBoxInfo, pcmBoxEntry, cbBoxEntry);

    }

    /// <summary>
    /// Mirrors CmDll64 with identical signatures and only the library name changed, so any import
    /// added or altered in one class needs the same change in the other.
    /// </summary>
    class CmDll32 : CmDllImports
    {

        /// <summary>
        /// A 64-bit process cannot load a 32-bit DLL, so this binding only works where Is32Bit is
        /// true.
        /// </summary>
        public const string CmApiLib32 = "WibuCm32.dll";

        [DllImport(CmApiLib32)]
        internal unsafe static extern IntPtr CmAccess2(
            UInt32 flCtrl,
            CMACCESS2 cmacc);

        [DllImport(CmApiLib32)]
        internal unsafe static extern Int32 CmRelease(
            IntPtr hcmse);

        [DllImport(CmApiLib32)]
        internal unsafe static extern Int32 CmGetLastErrorCode();

        [DllImport(CmApiLib32)]
        internal unsafe static extern Int32 CmGetLastErrorText(
            ErrorTextOption flCtrl,
            [Out, MarshalAs(UnmanagedType.LPArray)] Byte[] pszErrorText,
            UInt32 cbErrorText);

        [DllImport(CmApiLib32)]
        internal unsafe static extern Int32 CmGetBoxes(
            IntPtr hcmse,
            UInt32 idPort,
            [Out] CMBOXINFO[] cmBoxInfo,
            UInt32 numBoxes);

        [DllImport(CmApiLib32)]
        internal unsafe static extern Int32 CmGetInfo(
            IntPtr hcmse,
            UInt32 flCtrl,
            IntPtr pvDest,
            UInt32 destSize);

        [DllImport(CmApiLib32)]
        internal unsafe static extern int CmGetRemoteContext2(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvRacFile,
            IntPtr pFirmCodes,
            uint numCodes);

        [DllImport(CmApiLib32)]
        internal unsafe static extern int CmGetRemoteContextBuffer(
            IntPtr hcmBox,
            uint flCtrl,
            uint[] pulFirmCodes,
            uint cbFirmCodes,
            byte[] pvMemBuffer,
            uint cbMemBuffer,
            out Int32 pcbWritten);

        [DllImport(CmApiLib32)]
        internal unsafe static extern int CmActLicenseControl(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvData,
            uint cbData,
            IntPtr pvReturn,
            uint cbReturn);

        [DllImport(CmApiLib32)]
        internal unsafe static extern int CmExecuteRemoteUpdate(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pMemBuffer,
            uint cbMemBuffer,
            in CMFAS pCmFasSelect,
            uint cbCmFasSelect,
            out CMFAS pCmFasResult,
            uint cbCmFasResult,
            IntPtr pcbCmFasResultCount);

        [DllImport(CmApiLib32)]
        internal unsafe static extern Int32 CmLtCleanup(
            IntPtr hcmse,
            UInt32 flCtrl);

        [DllImport(CmApiLib32)]
        internal unsafe static extern Int32 CmGetBoxContents(
            IntPtr hcmse,
            GetBoxContentsFlags flCtrl,
            uint ulFirmCode,
            in CMBOXINFO pcmBoxInfo,
            [Out, MarshalAs(UnmanagedType.LPArray)] CMBOXENTRY[] pcmBoxEntry,
            uint cbBoxEntry);


        /// <summary>
        /// Forwarding works the same as in CmDll64: native results and out values pass through
        /// unchanged.
        /// </summary>
        internal override IntPtr Access2(
            UInt32 flCtrl,
            CMACCESS2 cmacc) => CmAccess2(flCtrl, cmacc);

        internal override Int32 Release(
            IntPtr hcmse) => CmRelease(hcmse);

        internal override Int32 GetLastErrorCode() => CmGetLastErrorCode();

        internal override Int32 GetLastErrorText(
            ErrorTextOption flCtrl,
            Byte[] pszErrorText,
            UInt32 cbErrorText)
        => CmGetLastErrorText(flCtrl, pszErrorText, cbErrorText);

        internal override Int32 GetBoxes(
            IntPtr hcmse,
            UInt32 idPort,
            CMBOXINFO[] cmBoxInfo,
            UInt32 numBoxes)
        => CmGetBoxes(hcmse, idPort, cmBoxInfo, numBoxes);

        internal override Int32 GetInfo(
            IntPtr hcmse,
            UInt32 flCtrl,
            IntPtr pvDest,
            UInt32 destSize) => CmGetInfo(hcmse, flCtrl, pvDest, destSize);

        internal override int GetRemoteContext2(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvRacFile,
            IntPtr pFirmCodes,
            uint numCodes)
            => CmGetRemoteContext2(hcmse, flCtrl, pvRacFile, pFirmCodes, numCodes);

        internal override int GetRemoteContextBuffer(
            IntPtr hcmBox,
            uint flCtrl,
            uint[] pulFirmCodes,
            uint cbFirmCodes,
            byte[] pvMemBuffer,
            uint cbMemBuffer,
            out Int32 pcbWritten)
            => CmGetRemoteContextBuffer(hcmBox, flCtrl, pulFirmCodes, cbFirmCodes,
                pvMemBuffer, cbMemBuffer, out pcbWritten);

        internal override int ActLicenseControl(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pvData,
            uint cbData,
            IntPtr pvReturn,
            uint cbReturn) => CmActLicenseControl(hcmse, flCtrl, pvData, cbData, pvReturn, cbReturn);

        internal override int ExecuteRemoteUpdate(
            IntPtr hcmse,
            uint flCtrl,
            IntPtr pMemBuffer,
            uint cbMemBuffer,
            in CMFAS pCmFasSelect,
            uint cbCmFasSelect,
            out CMFAS pCmFasResult,
            uint cbCmFasResult,
            IntPtr pcbCmFasResultCount) => CmExecuteRemoteUpdate(hcmse, flCtrl, pMemBuffer, cbMemBuffer, pCmFasSelect, cbCmFasSelect, out pCmFasResult, cbCmFasResult, pcbCmFasResultCount);

        internal override int LtCleanup(
            IntPtr hcmse,
            uint flCtrl) => CmLtCleanup(hcmse, flCtrl);

        /// <summary>
        /// The entry array is forwarded without attributes; the extern's [Out, LPArray] declaration
        /// decides how it is marshalled.
        /// </summary>
        internal override int GetBoxContents(
            IntPtr hcmse,
            GetBoxContentsFlags flCtrl,
            uint ulFirmCode,
            in CMBOXINFO pcmBoxInfo,
            CMBOXENTRY[] pcmBoxEntry,
            uint cbBoxEntry) => CmGetBoxContents(hcmse, flCtrl, ulFirmCode, pcmBoxInfo, pcmBoxEntry, cbBoxEntry);
    }

    /// <summary>
    /// Carries the native error code along with the CmApi instance it was read from, so handlers
    /// can inspect both after catching.
    /// </summary>
    public class CmException : Exception
    {
        /// <summary>
        /// Both fields are set only in the protected constructor and are exposed through read-only
        /// properties.
        /// </summary>
        private CmApi cmApi;
        private int errorCode;

        public CmApi CmApi { get { return cmApi; } }
        public int ErrorCode { get { return errorCode; } }

        /// <summary>
        /// Protected, so outside code can only build the exception from a CmApi and cannot supply
        /// its own code and text; innerException is passed on to the base Exception.
        /// </summary>
        protected CmException(CmApi cmApi, int errorCode, string text, Exception innerException = null) : base(text, innerException)
        {
            this.cmApi = cmApi;
            this.errorCode = errorCode;
        }

        /// <summary>
        /// The code and text are read when the exception is constructed, so they are the values
        /// current at that moment, not when it is thrown or caught.
        /// </summary>
        public CmException(CmApi cmApi) : this(cmApi, cmApi.GetLastErrorCode(), cmApi.GetLastErrorText())
        {
        }

        /// <summary>
        /// Builds a new CmApi and reads the error code and text from it.
        /// </summary>
        public CmException() : this(new CmApi())
        {
        }
    }

}
