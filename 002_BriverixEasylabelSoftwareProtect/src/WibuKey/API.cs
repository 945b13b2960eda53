/*
 * Wraps native functions behind managed methods: each method copies its managed arguments into
 * unmanaged memory, makes one call through DllCaller, copies any output back into managed structs,
 * strings or arrays, and frees the native memory in a finally block. The constructor picks the
 * 32-bit or 64-bit import class once, and every later call goes through that shared instance. A
 * native result of zero, or a zero handle from an open or access call, becomes a WibuKeyException
 * carrying an entry handle, a system handle and this API. WkbAccess yields the HWKBSYSTEM handle
 * that many methods take, WkbOpen turns it into the HWKBENTRY used by WkbCrypt, WkbQueryEntry and
 * WkbClose, and WkbRelease hands the system handle back. Every native call that takes a flag word
 * gets bit 0x100 set, either OR-ed into flCtrl or inside a fixed literal.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
    public class API
    {
        /// <summary>
        /// Shared by every method below; assigned once by the constructor to the import class that
        /// matches the process bitness.
        /// </summary>
        public DllImports DllCaller = default(DllImports);

        /// <summary>
        /// Checks 32-bit first and returns, so the 64-bit branch runs only when Is32Bit is false;
        /// if neither flag is true, DllCaller keeps its default value.
        /// </summary>
        public API()
        {
            if (DllImports.Is32Bit == true)
            {
                DllCaller = new Dll32();
                return;
            }

            if (DllImports.Is64Bit == true)
            {
                DllCaller = new Dll64();
            }
        }

        /// <summary>
        /// Returns the version number reported by the native side; zero is treated as failure, so a
        /// version returned from here is never zero.
        /// </summary>
        public int WkbGetVersion(HWKBSYSTEM hwkbsys)
        {
            try
            {
                int WkbGetVersionResult = DllCaller.GetVersion3(hwkbsys);
                if (WkbGetVersionResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
                return WkbGetVersionResult;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Fills sDest from a fixed 256-byte native buffer, read as an ANSI string up to its first
        /// zero byte. sDest is assigned before the result is checked, so it may already hold buffer
        /// contents when the method then throws. The bare catch turns every exception, including
        /// the one thrown for a zero result, into a fresh WibuKeyException.
        /// </summary>
        public void WkbQueryInfo(HWKBSYSTEM hwkbsys, uint flCtrl, ref string sDest)
        {
            IntPtr pNativeDest = IntPtr.Zero;
            uint cbDest = 256;
            try
            {
                pNativeDest = Marshal.AllocHGlobal((int)cbDest);
                // The literal 256 is the same bit that other methods OR in as 0x100.
                int WkbQueryInfoResult = DllCaller.QueryInfo2(hwkbsys, flCtrl | 256, pNativeDest, cbDest);
                sDest = Marshal.PtrToStringAnsi(pNativeDest);
                if (WkbQueryInfoResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch
            {
                throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
            }
            finally
            {
                Marshal.FreeHGlobal(pNativeDest);
            }
        }

        /// <summary>
        /// Core open: the port name is marshalled to native memory and freed again after the call,
        /// and the native function returns the entry handle by value. A zero handle counts as
        /// failure and is handed to the exception as the entry.
        /// </summary>
        public HWKBENTRY WkbOpen(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, int lFirmCode, int lUserCode, IntPtr pvCtrl)
        {
            IntPtr nativeData = IntPtr.Zero;
            HWKBENTRY hwkbe = default(HWKBENTRY);

            try
            {
                nativeData = Serializer.CreateStringPtr(sPort);
                hwkbe = DllCaller.Open2(hwkbsys, flCtrl | 0x100, nativeData, lFirmCode, lUserCode, pvCtrl);
                if (0 == hwkbe.handle)
                {
                    throw new WibuKeyException(hwkbe, hwkbsys, this);
                }
                return hwkbe;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(nativeData);
            }
        }

        /// <summary>
        /// Copies the WKBOPENENTRY into native memory and forwards its address to the IntPtr
        /// overload. The copy is freed as soon as that call returns, so the native side can only
        /// use it during the call. OR-ing 0x100 here and again in the callee gives the same flag
        /// word.
        /// </summary>
        public HWKBENTRY WkbOpen(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, int lFirmCode, int lUserCode, WKBOPENENTRY pvCtrl)
        {
            IntPtr ptrWKBOPENENTRY = default(IntPtr);
            try
            {
                ptrWKBOPENENTRY = Marshal.AllocHGlobal(Marshal.SizeOf(pvCtrl));
                Marshal.StructureToPtr(pvCtrl, ptrWKBOPENENTRY, false);
                return WkbOpen(hwkbsys, flCtrl | 0x100, sPort, lFirmCode, lUserCode, ptrWKBOPENENTRY);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(ptrWKBOPENENTRY);
            }
        }

        /// <summary>
        /// Same forwarding as the WKBOPENENTRY overload, with a WKBOPENFIND block copied to native
        /// memory for the duration of the call.
        /// </summary>
        public HWKBENTRY WkbOpen(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, int lFirmCode, int lUserCode, WKBOPENFIND pvCtrl)
        {
            IntPtr ptrWKBOPENFIND = default(IntPtr);
            try
            {
                ptrWKBOPENFIND = Marshal.AllocHGlobal(Marshal.SizeOf(pvCtrl));
                Marshal.StructureToPtr(pvCtrl, ptrWKBOPENFIND, false);
                return WkbOpen(hwkbsys, flCtrl | 0x100, sPort, lFirmCode, lUserCode, ptrWKBOPENFIND);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(ptrWKBOPENFIND);
            }
        }

        /// <summary>
        /// Opens with no control block by passing a null pointer to the core overload.
        /// </summary>
        public HWKBENTRY WkbOpen(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, int lFirmCode, int lUserCode)
        {
            return WkbOpen(hwkbsys, flCtrl, sPort, lFirmCode, lUserCode, IntPtr.Zero);
        }

        /// <summary>
        /// A zero result from the native close throws; no system handle is known here, so zero is
        /// passed in its place.
        /// </summary>
        public void WkbClose(HWKBENTRY hwkbe)
        {
            try
            {
                if (DllCaller.Close2(hwkbe) == 0)
                {
                    throw new WibuKeyException(hwkbe, (HWKBSYSTEM)0, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reads the native last-error code and casts it to WKBERRORTYPE without any check, so
        /// every value, including zero, is returned as is.
        /// </summary>
        public WKBERRORTYPE WkbGetError()
        {
            try
            {
                return (WKBERRORTYPE)DllCaller.GetLastError();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Raw form used by both public overloads: the caller allocates and frees pDest and pvCtrl.
        /// pcbDest may be IntPtr.Zero, which both overloads pass.
        /// </summary>
        internal void WkbCrypt(HWKBENTRY hwkbe, uint flCtrl, IntPtr pDest, IntPtr pvCtrl, uint cbSrc, IntPtr pcbDest)
        {
            try
            {
                if (DllCaller.Crypt2(hwkbe, flCtrl | 0x100, pDest, pvCtrl, cbSrc, pcbDest) == 0)
                {
                    throw new WibuKeyException(hwkbe, (HWKBSYSTEM)0, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Transforms pvDest in place: the bytes are staged in native memory by
        /// Serializer.ZeroTerminate, the WKBAREA control block is marshalled beside them, and after
        /// the call the native bytes are copied back over the caller's array. For a 16-byte array,
        /// cbSrc is 16 and the first 16 native bytes return to the array.
        /// </summary>
        public void WkbCrypt(HWKBENTRY hwkbe, uint flCtrl, byte[] pvDest, WKBAREA pvCtrl)
        {
            IntPtr nativebuffer = IntPtr.Zero;
            IntPtr nativaData = IntPtr.Zero;

            try
            {
                nativebuffer = Serializer.ZeroTerminate(pvDest);

                nativaData = Marshal.AllocHGlobal(Marshal.SizeOf(pvCtrl));
                Marshal.StructureToPtr(pvCtrl, nativaData, false);

                WkbCrypt(hwkbe, flCtrl | 0x100, nativebuffer, nativaData, (uint)pvDest.Length, IntPtr.Zero);

                // Only pvDest.Length bytes come back, so the array keeps its original size.
                Marshal.Copy(nativebuffer, pvDest, 0, pvDest.Length);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(nativebuffer);
                Marshal.FreeHGlobal(nativaData);
            }
        }

        /// <summary>
        /// String form of the in-place transform: cbSrc is the string's character count, and the
        /// result is read back as ANSI up to the first zero byte, so output that contains a zero
        /// byte comes back shorter than the input.
        /// </summary>
        public void WkbCrypt(HWKBENTRY hwkbe, uint flCtrl, ref string pvDest, WKBAREA pvCtrl)
        {
            IntPtr nativaData = IntPtr.Zero;
            IntPtr nativebuffer = IntPtr.Zero;
            try
            {
                nativaData = Marshal.AllocHGlobal(Marshal.SizeOf(pvCtrl));
                Marshal.StructureToPtr(pvCtrl, nativaData, false);

                nativebuffer = Serializer.ZeroTerminate(pvDest);

                WkbCrypt(hwkbe, flCtrl | 0x100, nativebuffer, nativaData, (uint)pvDest.Length, IntPtr.Zero);

                pvDest = Marshal.PtrToStringAnsi(nativebuffer);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(nativaData);
                Marshal.FreeHGlobal(nativebuffer);
            }
        }

        /// <summary>
        /// Lists the entries found on one port. A PORTLIST is marshalled to native memory, filled
        /// by the native call, then read back into the same object; the first cBox serials from its
        /// awkbsr array become the output. For example, cBox 3 yields a three-element array holding
        /// awkbsr[0] to awkbsr[2].
        /// </summary>
        public void WkbListPort(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, out WKBSERIAL[] wkbsDest)
        {
            PORTLIST pl;
            IntPtr nativedata = IntPtr.Zero;
            IntPtr nativeStr = IntPtr.Zero;

            try
            {
                pl = new PORTLIST();
                var cbDest = (uint)Marshal.SizeOf(pl);

                nativedata = Marshal.AllocHGlobal((int)cbDest);
                Marshal.StructureToPtr(pl, nativedata, true);
                nativeStr = Serializer.CreateStringPtr(sPort);

                if (DllCaller.ListPort2(hwkbsys, flCtrl | 0x100, nativeStr, nativedata, cbDest) == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }

                // This PtrToStructure overload fills an existing object in place and does not
                // accept a boxed value type, so pl has to be a class instance for this to work.
                Marshal.PtrToStructure(nativedata, pl);
                wkbsDest = new WKBSERIAL[(int)pl.wkbbxl.cBox];
                // If cBox exceeds the length of awkbsr, Array.Copy throws and the catch path below
                // runs.
                Array.Copy(pl.wkbbxl.awkbsr, wkbsDest, (int)pl.wkbbxl.cBox);
            }
            catch (Exception e)
            {
                // The out parameter is cleared before the exception is rethrown.
                wkbsDest = null;
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(nativedata);
                Marshal.FreeHGlobal(nativeStr);
            }
        }

        /// <summary>
        /// Enumerates port names into a 255-byte native buffer and splits the returned text on '|'.
        /// For example "A|B" gives two names, and an empty string gives one empty element, since
        /// Split on a non-null string never returns an empty array.
        /// </summary>
        public string[] WkbEnumPorts(HWKBSYSTEM hwkbsys, uint flCtrl)
        {
            IntPtr pcsDest = IntPtr.Zero;
            int WkEnumPortsResult;
            try
            {
                var cbDest = (uint)255;
                pcsDest = Serializer.CreateStringPtr(cbDest);

                WkEnumPortsResult = DllCaller.EnumPorts2(hwkbsys, flCtrl | 0x100, pcsDest, cbDest);
                if (WkEnumPortsResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }

                string cs = Serializer.GetPtrString(pcsDest);
                return cs.Split('|');
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcsDest);
            }
        }

        /// <summary>
        /// The default flags of 256 equal the 0x100 bit the main overload adds anyway, so exactly
        /// 0x100 reaches the native side.
        /// </summary>
        public string[] WkbEnumPorts(HWKBSYSTEM hwkbsys)
        {
            return WkbEnumPorts(hwkbsys, 256);
        }

        /// <summary>
        /// Enumerates servers into a 1024-byte buffer. The text is read and split before the result
        /// is checked, but a zero result still throws, so the array is only returned on success. No
        /// handle is involved, so both handles in the exception are zero.
        /// </summary>
        public string[] WkbEnumServers(uint flCtrl)
        {
            IntPtr pbDest = IntPtr.Zero;

            try
            {
                var cbDest = (uint)1024;
                pbDest = Serializer.CreateStringPtr(cbDest);

                var WkEnumServersResult = DllCaller.EnumServers2(flCtrl | 0x100, pbDest, cbDest);
                string str = Serializer.GetPtrString(pbDest);
                string[] ret = str.Split('|');
                if (WkEnumServersResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, (HWKBSYSTEM)0, this);
                }

                return ret;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pbDest);
            }
        }

        /// <summary>
        /// Reads data for an open entry with the fixed flag word 272 (0x110); there is no flCtrl
        /// parameter here. The struct is read back from native memory before the result is checked.
        /// </summary>
        public void WkbQueryEntry(HWKBENTRY hwkbe, out WKBBOXENTRY pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;

            try
            {
                pvDest = default(WKBBOXENTRY);
                uint tb = (uint)Marshal.SizeOf(pvDest);
                pcbDest = Marshal.AllocHGlobal((int)tb);
                Marshal.StructureToPtr(pvDest, pcbDest, false);
                uint cbDest = (uint)Marshal.SizeOf(pvDest);

                var WkbQueryEntryResult = DllCaller.QueryEntry2(hwkbe, 272, pcbDest, cbDest);
                pvDest = (WKBBOXENTRY)Marshal.PtrToStructure(pcbDest, typeof(WKBBOXENTRY));
                if (WkbQueryEntryResult == 0)
                {
                    throw new WibuKeyException(hwkbe, (HWKBSYSTEM)0, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
            }
        }

        /// <summary>
        /// Queries with flag 256 into a buffer 32 bytes larger than WKBOPENENTRY and reports that
        /// enlarged size as the buffer length; only the leading SizeOf bytes are read back into the
        /// struct.
        /// </summary>
        public void WkbQueryEntry(HWKBENTRY hwkbe, out WKBOPENENTRY pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;

            try
            {
                pvDest = new WKBOPENENTRY();
                int ptrSize = Marshal.SizeOf(pvDest) + 32;
                pcbDest = Marshal.AllocHGlobal(ptrSize);

                var WkbQueryEntryResult = DllCaller.QueryEntry2(hwkbe, 256, pcbDest, (uint)ptrSize);
                pvDest = (WKBOPENENTRY)Marshal.PtrToStructure(pcbDest, typeof(WKBOPENENTRY));
                if (WkbQueryEntryResult == 0)
                {
                    throw new WibuKeyException(hwkbe, (HWKBSYSTEM)0, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
            }
        }

        /// <summary>
        /// Uses flag 288 (0x120) and fills the new WKBBOXDATA in place through
        /// PtrToStructure(IntPtr, object), which accepts only class instances; the filled object is
        /// what the out parameter returns.
        /// </summary>
        public void WkbQueryEntry(HWKBENTRY hwkbe, out WKBBOXDATA pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;

            try
            {
                pvDest = new WKBBOXDATA();
                pcbDest = Marshal.AllocHGlobal(Marshal.SizeOf(pvDest));
                Marshal.StructureToPtr(pvDest, pcbDest, false);
                uint ucbDest = (uint)Marshal.SizeOf(pvDest);

                var WkbQueryEntryResult = DllCaller.QueryEntry2(hwkbe, 288, pcbDest, ucbDest);
                Marshal.PtrToStructure(pcbDest, pvDest);
                if (WkbQueryEntryResult == 0)
                {
                    throw new WibuKeyException(hwkbe, (HWKBSYSTEM)0, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
            }
        }

        /// <summary>
        /// Opens a system handle from the WKBACCESS block, which is copied into native memory for
        /// the call and freed afterwards. The returned handle feeds WkbOpen and the query, list and
        /// program methods, and WkbRelease hands it back.
        /// </summary>
        public HWKBSYSTEM WkbAccess(uint flCtrl, WKBACCESS pvCtrl)
        {
            IntPtr wkbWkbAccess = IntPtr.Zero;
            IntPtr serverName = IntPtr.Zero;
            HWKBSYSTEM hwkbsys = default(HWKBSYSTEM);
            try
            {
                serverName = Serializer.ZeroTerminate(pvCtrl.pszServerName);
                wkbWkbAccess = Marshal.AllocHGlobal(Marshal.SizeOf(pvCtrl));
                Marshal.StructureToPtr(pvCtrl, wkbWkbAccess, false);

                hwkbsys = DllCaller.Access2(flCtrl | 0x100, wkbWkbAccess);
                // A zero handle is failure and is passed to the exception as the system handle.
                if (0 == hwkbsys.handle)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
                return hwkbsys;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(serverName);
                Marshal.FreeHGlobal(wkbWkbAccess);
            }
        }

        /// <summary>
        /// A zero result from the native release throws; the entry handle is unknown here and
        /// passed as zero.
        /// </summary>
        public void WkbRelease(HWKBSYSTEM hwkbsys)
        {
            try
            {
                if (DllCaller.Release2(hwkbsys) == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Queries system data into a buffer of exactly SizeOf(WKBSYSTEM) bytes, pre-filled from a
        /// default struct; the struct is copied back before the result is checked.
        /// </summary>
        public void WkbQuerySystem(HWKBSYSTEM hwkbsys, uint flCtrl, out WKBSYSTEM pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;

            try
            {
                pvDest = default(WKBSYSTEM);
                uint cbDest = (uint)Marshal.SizeOf(pvDest);
                pcbDest = Marshal.AllocHGlobal(Convert.ToInt32(cbDest));
                Marshal.StructureToPtr(pvDest, pcbDest, false);

                var WkbQuerySystemResult = DllCaller.QuerySystem2(hwkbsys, flCtrl | 0x100, pcbDest, cbDest);
                pvDest = (WKBSYSTEM)Marshal.PtrToStructure(pcbDest, typeof(WKBSYSTEM));
                if (WkbQuerySystemResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
            }
        }

        /// <summary>
        /// Same flow as the WKBSYSTEM overload, reading the system data into a WKBOPENENTRY.
        /// </summary>
        public void WkbQuerySystem(HWKBSYSTEM hwkbsys, uint flCtrl, out WKBOPENENTRY pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;
            try
            {
                pvDest = new WKBOPENENTRY();
                uint cbDest = (uint)Marshal.SizeOf(pvDest);
                pcbDest = Marshal.AllocHGlobal(Convert.ToInt32(cbDest));
                Marshal.StructureToPtr(pvDest, pcbDest, false);

                var WkbQuerySystemResult = DllCaller.QuerySystem2(hwkbsys, flCtrl | 0x100, pcbDest, cbDest);
                pvDest = (WKBOPENENTRY)Marshal.PtrToStructure(pcbDest, typeof(WKBOPENENTRY));
                if (WkbQuerySystemResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
            }
        }

        /// <summary>
        /// Queries system text into a native buffer built from 255 NUL characters plus a
        /// terminator, while 255 is reported as the size. The native return value is the count of
        /// characters read back, so a result of 12 reads 12 bytes. A zero result reads an empty
        /// string.
        /// </summary>
        public void WkbQuerySystem(HWKBSYSTEM hwkbsys, uint flCtrl, out string pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;

            try
            {
                uint cbDest = 255;
                pvDest = new string('\0', (int)(cbDest));
                pcbDest = Marshal.StringToHGlobalAnsi(pvDest);

                var WkbQuerySystemResult = DllCaller.QuerySystem2(hwkbsys, flCtrl | 0x100, pcbDest, cbDest);
                pvDest = Marshal.PtrToStringAnsi(pcbDest, WkbQuerySystemResult);
                if (WkbQuerySystemResult == 0)
                {
                    // The exception is built only to inspect ErrCode; when that is zero the empty
                    // result is accepted and the method returns normally with an empty pvDest.
                    var e = new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                    if ((int)e.ErrCode != 0)
                    {
                        throw e;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
            }
        }

        /// <summary>
        /// Calls the system query with a null buffer and size zero, adding bit 2 and 0x100 to the
        /// caller's flags; for flCtrlAdd 0 the native call gets 0x102. Nothing is returned, and
        /// only a zero result throws.
        /// </summary>
        public void WkbShowQuerySystemDialog(HWKBSYSTEM hwkbsys, uint flCtrlAdd)
        {
            try
            {
                flCtrlAdd = flCtrlAdd | 2 | 0x100;
                var WkbQuerySystemResult = DllCaller.QuerySystem2(hwkbsys, flCtrlAdd, IntPtr.Zero, 0);
                if (WkbQuerySystemResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// The port queries share one shape: the port name and an output buffer sized to the
        /// requested struct go to native memory, the buffer is read back, then a zero result
        /// throws. This overload returns a WKBPORTNAME.
        /// </summary>
        public void WkbQueryPort(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, out WKBPORTNAME pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;
            IntPtr pNativeStr = IntPtr.Zero;

            try
            {
                pvDest = default(WKBPORTNAME);
                uint cbDest = (uint)Marshal.SizeOf(pvDest);
                pcbDest = Marshal.AllocHGlobal(Convert.ToInt32(cbDest));
                Marshal.StructureToPtr(pvDest, pcbDest, false);

                pNativeStr = Serializer.CreateStringPtr(sPort);

                var WkbQueryPortResult = DllCaller.QueryPort2(hwkbsys, flCtrl | 0x100, pNativeStr, pcbDest, cbDest);
                pvDest = (WKBPORTNAME)Marshal.PtrToStructure(pcbDest, typeof(WKBPORTNAME));
                if (WkbQueryPortResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
                Marshal.FreeHGlobal(pNativeStr);
            }
        }

        /// <summary>
        /// Same flow as the WKBPORTNAME overload, reading a WKBPORT instead.
        /// </summary>
        public void WkbQueryPort(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, out WKBPORT pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;
            IntPtr pNativeStr = IntPtr.Zero;

            try
            {
                pvDest = default(WKBPORT);
                uint cbDest = (uint)Marshal.SizeOf(pvDest);
                pcbDest = Marshal.AllocHGlobal(Convert.ToInt32(cbDest));
                Marshal.StructureToPtr(pvDest, pcbDest, false);

                pNativeStr = Serializer.CreateStringPtr(sPort);

                var WkbQueryPortResult = DllCaller.QueryPort2(hwkbsys, flCtrl | 0x100, pNativeStr, pcbDest, cbDest);
                pvDest = (WKBPORT)Marshal.PtrToStructure(pcbDest, typeof(WKBPORT));
                if (WkbQueryPortResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
                Marshal.FreeHGlobal(pNativeStr);
            }
        }

        /// <summary>
        /// Text form: Serializer.CreateStringPtr(out pvDest, 255) supplies both the native buffer
        /// and an initial pvDest, and the answer is read back as ANSI up to the first zero byte,
        /// whatever value the native call returns.
        /// </summary>
        public void WkbQueryPort(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, out string pvDest)
        {
            IntPtr pcbDest = IntPtr.Zero;
            IntPtr pNativeStr = IntPtr.Zero;

            try
            {
                uint cbDest = 255;
                pcbDest = Serializer.CreateStringPtr(out pvDest, (int)cbDest);

                pNativeStr = Serializer.CreateStringPtr(sPort);

                var WkbQueryPortResult = DllCaller.QueryPort2(hwkbsys, flCtrl | 0x100, pNativeStr, pcbDest, cbDest);
                pvDest = Marshal.PtrToStringAnsi(pcbDest);
                if (WkbQueryPortResult == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pcbDest);
                Marshal.FreeHGlobal(pNativeStr);
            }
        }

        /// <summary>
        /// Typed front for the internal WkbListBox: sizes the native buffer from WKBBOXDATA, passes
        /// the instance as object, and casts the filled object back.
        /// </summary>
        public void WkbListBox(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, WKBSERIAL pwkbsr, out WKBBOXDATA pvDest)
        {
            object dest = null;
            try
            {
                pvDest = new WKBBOXDATA();
                var cbDest = (uint)Marshal.SizeOf(pvDest);
                dest = pvDest;
                WkbListBox(hwkbsys, flCtrl, sPort, pwkbsr, ref dest, cbDest);
                pvDest = (WKBBOXDATA)dest;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Same pattern as the WKBBOXDATA overload, for WKBBOXCONFIG.
        /// </summary>
        public void WkbListBox(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, WKBSERIAL pwkbsr, out WKBBOXCONFIG pvDest)
        {
            object dest = null;
            try
            {
                pvDest = new WKBBOXCONFIG();
                var cbDest = (uint)Marshal.SizeOf(pvDest);
                dest = pvDest;
                WkbListBox(hwkbsys, flCtrl, sPort, pwkbsr, ref dest, cbDest);
                pvDest = (WKBBOXCONFIG)dest;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Replaces abData with a fresh 32-byte array on every call, so any data the caller put
        /// there is discarded, while abSignature is kept if present and otherwise set to 8 zero
        /// bytes. Both arrays are set before the object is sized and marshalled.
        /// </summary>
        public void WkbListBox(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, WKBSERIAL pwkbsr, ref WKBEXTMEM pvDest)
        {
            object dest = null;
            try
            {
                pvDest.abData = new byte[32];
                if (null == pvDest.abSignature)
                {
                    pvDest.abSignature = new byte[8];
                }
                var cbDest = (uint)Marshal.SizeOf(pvDest);
                dest = pvDest;
                WkbListBox(hwkbsys, flCtrl, sPort, pwkbsr, ref dest, cbDest);
                pvDest = (WKBEXTMEM)dest;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Shared list call: the serial and the destination object are copied into native memory,
        /// the port name is marshalled, and after a nonzero result the native bytes are copied back
        /// into pvDest in place. cbDest must be at least the destination's marshalled size, since
        /// StructureToPtr writes that many bytes into a buffer of cbDest bytes.
        /// </summary>
        internal void WkbListBox(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, WKBSERIAL pwkbsr, ref object pvDest, uint cbDest)
        {
            IntPtr pNativesr = IntPtr.Zero;
            IntPtr pNativeDest = IntPtr.Zero;
            IntPtr pNativeStr = IntPtr.Zero;

            try
            {
                pNativesr = Marshal.AllocHGlobal(Marshal.SizeOf(pwkbsr));
                Marshal.StructureToPtr(pwkbsr, pNativesr, false);

                pNativeDest = Marshal.AllocHGlobal((int)cbDest);
                Marshal.StructureToPtr(pvDest, pNativeDest, false);

                pNativeStr = Serializer.CreateStringPtr(sPort);
                if (DllCaller.ListBox2(hwkbsys, flCtrl | 0x100, pNativeStr, pNativesr, pNativeDest, cbDest) == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
                // This PtrToStructure overload fills an existing object and rejects boxed value
                // types, so every destination passed in must be a class instance.
                Marshal.PtrToStructure(pNativeDest, pvDest);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pNativeStr);
                Marshal.FreeHGlobal(pNativesr);
                Marshal.FreeHGlobal(pNativeDest);
            }
        }

        /// <summary>
        /// Sends programming data for one serial: the serial and the WKBPROGRAM block are copied
        /// into native memory for the call only, and nothing is read back; a zero result throws.
        /// </summary>
        public void WkbProgram(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, WKBSERIAL pwkbsr, WKBPROGRAM pvPgmData)
        {
            IntPtr pNativesr = IntPtr.Zero;
            IntPtr pNativeDest = IntPtr.Zero;
            IntPtr pNativeStr = IntPtr.Zero;

            try
            {
                Encoding.Default.GetBytes(sPort);
                pNativesr = Marshal.AllocHGlobal(Marshal.SizeOf(pwkbsr));
                Marshal.StructureToPtr(pwkbsr, pNativesr, false);

                pNativeDest = Marshal.AllocHGlobal(Marshal.SizeOf(pvPgmData));
                Marshal.StructureToPtr(pvPgmData, pNativeDest, false);

                pNativeStr = Serializer.CreateStringPtr(sPort);
                if (DllCaller.Program2(hwkbsys, flCtrl | 0x100, pNativeStr, pNativesr, pNativeDest) == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pNativeStr);
                Marshal.FreeHGlobal(pNativesr);
                Marshal.FreeHGlobal(pNativeDest);
            }
        }

        /// <summary>
        /// Same as the WKBPROGRAM overload, with a WKBEXTMEM as the data block.
        /// </summary>
        public void WkbProgram(HWKBSYSTEM hwkbsys, uint flCtrl, string sPort, WKBSERIAL pwkbsr, WKBEXTMEM pvPgmData)
        {
            IntPtr pNativesr = IntPtr.Zero;
            IntPtr pNativeDest = IntPtr.Zero;
            IntPtr pNativeStr = IntPtr.Zero;

            try
            {
                pNativesr = Marshal.AllocHGlobal(Marshal.SizeOf(pwkbsr));
                Marshal.StructureToPtr(pwkbsr, pNativesr, false);

                pNativeDest = Marshal.AllocHGlobal(Marshal.SizeOf(pvPgmData));
                Marshal.StructureToPtr(pvPgmData, pNativeDest, false);

                pNativeStr = Serializer.CreateStringPtr(sPort);
                if (DllCaller.Program2(hwkbsys, flCtrl | 0x100, pNativeStr, pNativesr, pNativeDest) == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, hwkbsys, this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pNativesr);
                Marshal.FreeHGlobal(pNativeDest);
                Marshal.FreeHGlobal(pNativeStr);
            }
        }

        /// <summary>
        /// Passes the remote context in and, after a nonzero result, reads the status back into the
        /// caller's pwkxStatus object in place; the context copy is not read back. No handles are
        /// involved, so the exception gets zero for both.
        /// </summary>
        public void WkxGetRemoteContext(WKXRMT_CONTEXT pwkxRtc, WKXTSTATUS pwkxStatus)
        {
            IntPtr pNativepwkxRtc = IntPtr.Zero;
            IntPtr pNativepwkxStatus = IntPtr.Zero;

            try
            {
                pNativepwkxRtc = Marshal.AllocHGlobal(Marshal.SizeOf(pwkxRtc));
                Marshal.StructureToPtr(pwkxRtc, pNativepwkxRtc, false);

                pNativepwkxStatus = Marshal.AllocHGlobal(Marshal.SizeOf(pwkxStatus));
                Marshal.StructureToPtr(pwkxStatus, pNativepwkxStatus, false);

                if (DllCaller.GetRemoteContext2(pNativepwkxRtc, pNativepwkxStatus) == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, (HWKBSYSTEM)0, this);
                }
                Marshal.PtrToStructure(pNativepwkxStatus, pwkxStatus);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pNativepwkxStatus);
                Marshal.FreeHGlobal(pNativepwkxRtc);
            }
        }

        /// <summary>
        /// Mirror of WkxGetRemoteContext for an update block: pwkxRtu goes in only, and pwkxStatus
        /// is refreshed in place after a nonzero result.
        /// </summary>
        public void WkxSetRemoteUpdate(WKXRMT_UPDATE pwkxRtu, WKXTSTATUS pwkxStatus)
        {
            IntPtr pNativepwkxRtu = IntPtr.Zero;
            IntPtr pNativepwkxStatus = IntPtr.Zero;

            try
            {
                pNativepwkxRtu = Marshal.AllocHGlobal(Marshal.SizeOf(pwkxRtu));
                Marshal.StructureToPtr(pwkxRtu, pNativepwkxRtu, false);

                pNativepwkxStatus = Marshal.AllocHGlobal(Marshal.SizeOf(pwkxStatus));
                Marshal.StructureToPtr(pwkxStatus, pNativepwkxStatus, false);

                if (DllCaller.SetRemoteUpdate2(pNativepwkxRtu, pNativepwkxStatus) == 0)
                {
                    throw new WibuKeyException((HWKBENTRY)0, (HWKBSYSTEM)0, this);
                }
                Marshal.PtrToStructure(pNativepwkxStatus, pwkxStatus);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(pNativepwkxRtu);
                Marshal.FreeHGlobal(pNativepwkxStatus);
            }
        }
    }
}
