// Host stand-in (not part of the product): the dongle vendor's managed API, namespace CodeMeter,
// with only the members that 002's software protection calls. It answers as a runtime that is
// installed and finds no key: the subsystem can be opened and lists no boxes; every licence
// access fails with NoBoxFound, which is then the last error; no licence information exists.
using System;

namespace CodeMeter
{
    /// <summary>An open access to the runtime.</summary>
    public class HCMSysEntry
    {
    }

    public enum CmAccessOption
    {
        Server,
        UseLocalKeyOnly
    }

    public class CmAccess
    {
        [Flags]
        public enum Option : uint
        {
            Floating = 0x0001,
            LocalOnly = 0x0002,
            SubSystem = 0x0004,
            Force = 0x0008
        }
    }

    public class CmAccess2
    {
        public CmAccess.Option Ctrl;
        public uint FirmCode;
        public uint ProductCode;
        public uint LicenseQuantity;
        public uint SerialNumber;
        public ushort BoxMask;
        public string Servername;
    }

    public enum ErrorCodes2
    {
        OK = 0,
        NoBoxFound = 200,
        AccessDenied = 201,
        NetLimitExceeded = 202,
        NetTimeLimitExceeded = 203,
        NetServerNotFound = 204,
        NetConnectionLost = 205,
        NetIsNoServer = 206,
        NetNoServerAvailable = 207
    }

    public enum CmGetInfoOption
    {
        Communication,
        DataRefOutput,
        AccessInformation
    }

    public class CmCommunication
    {
        public string IpV4Address;
    }

    public enum GlobalEntryOption : uint
    {
        Default = 0x0000,
        ContentDataMask = 0x0001,
        ReadAccessData = 0x0002
    }

    public static class CmConvert
    {
        public static uint Cast(GlobalEntryOption option)
        {
            return (uint)option;
        }

        public static GlobalEntryOption ToGlobalEntryOption(uint ctrl)
        {
            return (GlobalEntryOption)ctrl;
        }
    }

    public class CmEntryData
    {
        public uint Ctrl;
        public uint DataLen;
        public byte[] Data;
    }

    public class CmBoxInfo
    {
        public ushort BoxMask;
        public uint SerialNumber;
    }

    public enum CmGetBoxesOption
    {
        Local
    }

    public class CmTime
    {
        public uint Year, Month, Day, Hours, Minutes, Seconds;
    }

    public class CmBoxEntry2
    {
        public uint UsagePeriodLifeTime;
        public CmTime UsagePeriodStartTime = new CmTime();
    }

    public class CmBaseCrypt
    {
        public enum Option : uint
        {
            Default = 0
        }

        public Option Ctrl;
        public uint EncryptionCode;
        public uint EncryptionCodeOptions;
    }

    public class CmCrypt2
    {
        public CmBaseCrypt BaseCrypt = new CmBaseCrypt();
        public byte[] InitKey;
    }

    public enum CmCryptOption
    {
        ActivateUsagePeriod
    }

    public class Api
    {
        private ErrorCodes2 lastError = ErrorCodes2.OK;

        /// <summary>
        /// The subsystem opens; a licence access finds no box and returns null.
        /// </summary>
        public HCMSysEntry CmAccess2(CmAccessOption option, CmAccess2 access)
        {
            if ((access.Ctrl & CmAccess.Option.SubSystem) != 0)
            {
                lastError = ErrorCodes2.OK;
                return new HCMSysEntry();
            }
            lastError = ErrorCodes2.NoBoxFound;
            return null;
        }

        public ErrorCodes2 CmGetLastErrorCode2()
        {
            return lastError;
        }

        public void CmRelease(HCMSysEntry entry)
        {
        }

        public CmBoxInfo[] CmGetBoxes(HCMSysEntry entry, CmGetBoxesOption option)
        {
            return new CmBoxInfo[0];
        }

        /// <summary>
        /// A subsystem access holds no licence information.
        /// </summary>
        public object CmGetInfo(HCMSysEntry entry, CmGetInfoOption option)
        {
            lastError = ErrorCodes2.NoBoxFound;
            return null;
        }

        public bool CmCrypt2(HCMSysEntry entry, CmCryptOption option, CmCrypt2 crypt, byte[] data)
        {
            lastError = ErrorCodes2.NoBoxFound;
            return false;
        }
    }
}
