/*
 * Decides which edition the program runs as by reading WibuKey boxes and CodeMeter containers,
 * locally or through a network license server, and then keeps checking that the device is still
 * there. The constructor reads the expected edition from a config file, tries local WibuKey boxes
 * first, then local CodeMeter containers, and may move to a floating multi-user license;
 * ProgramExecutesAs then reconciles the key's type with the config file and the terminal-services
 * session. StartPolling adds threading timers for a periodic key check, a one-shot failure alert
 * and a daily grace-period countdown, which end by raising OnProgramTypeChanged with PlatinumDemo.
 * The readers write shared state such as keyValue, printerCount, the network handles, serverIPAddr
 * and the saved CodeMeter container identity in the cont* fields, and the later checks and
 * usage-period activation reuse it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Briverix.Easylabel.CSharpLibrary;
using Briverix.Easylabel.OSVersion;
using Briverix.Easylabel.SoftwareProtection.WibuKey;
using CodeMeter;
using System.Security.Cryptography;
using Briverix.Easylabel.Initialize;
using Briverix.Easylabel.Language;
using static Briverix.Easylabel.Initialize.StartUp;

namespace Briverix.Easylabel.SoftwareProtection
{
	/// <summary>
	/// Each instance holds its license state for the program's run: its finalizer releases a
	/// network license it still holds, and its timer callbacks run on thread-pool threads.
	/// </summary>
	public class EasylabelSoftwareProtection
	{
        /// <summary>
        /// Handlers are invoked from ChangeTypeAndCallDelegate, which a timer callback reaches, so
        /// they run on a thread-pool thread and not on the UI thread.
        /// </summary>
        public delegate void ProgramTypeChangedEventHandler(object sender, ProgramTypeChangedEventArgs e);
        public event ProgramTypeChangedEventHandler OnProgramTypeChanged;
        /// <summary>
        /// Parallel arrays built by ReadBoxes: servernames[i] is the server that boxes[i] was
        /// listed from, and both arrays have the same length.
        /// </summary>
        private struct BoxInfo
        {
            public WKBBOXDATA[] boxes;
            public string[] servernames;
        }

        /// <summary>
        /// Taken from the box that supplied the winning license, or from the box with the larger
        /// printer count when two keys carry the same type value.
        /// </summary>
        string keyServerName = "";
        /// <summary>
        /// Starts as Invalid. The constructor sets Local before any key is read, and
        /// LookForMultiUserKey switches to Network once a floating license is held. The value
        /// selects the firm code in ThisIsABriverixKey and whether the readers open local keys or
        /// the server.
        /// </summary>
        ProtectionLocationType theProtectionLocationType = ProtectionLocationType.Invalid;
        /// <summary>
        /// Comes from the key's low data word, or from bytes 2 and 3 of a CodeMeter data entry. It
        /// is reset to 0 when no boxes are found during a reset read, or when an expected
        /// multi-user license is missing.
        /// </summary>
        int printerCount;
        /// <summary>
        /// Raw type value of the license currently in use, starting at 0.
        /// SetProgramTypeAndPrinterCount compares each new key against it so that a lower value
        /// never replaces a higher one outside a reset read.
        /// </summary>
        int keyValue;
        EventLog theLog;
        ProgramType theProgramType;
 
        API wk = new API();
        Api cm = new Api();

        const int briverixFirmCode = 250275;
        const int briverixNetworkFirmCode = 2173;
        const int briverixUserCode = 123;
        const uint briverixCMFirmCode = 6002375;
        const uint briverixCMProdCode = 123;
        const uint briverixCMProdCodeT = 124;
        const uint briverixCMProdCodeMU = 700;
        const uint briverixCMProdCodeMUT = 701;
        const uint briverixCMProdCodeTS = 300;
        const uint briverixCMProdCodeTST = 301;
        const string briverixEncryptionKey = "EASYLABEL by Briverix Systems Inc";

        /// <summary>
        /// ReadCMkeys tries the codes in this order and keeps the first one that opens, so the
        /// order decides which license a container reports when it holds several.
        /// </summary>
        readonly uint[] briverixCMProdCodeList = new uint[] { briverixCMProdCode, briverixCMProdCodeMU, briverixCMProdCodeTS, briverixCMProdCodeT, briverixCMProdCodeMUT, briverixCMProdCodeTST };
        /// <summary>
        /// Only these two codes are requested as floating licenses by ObtainCMNetLicense, in this
        /// order.
        /// </summary>
        readonly uint[] briverixCMProdCodeListMU = new uint[] { briverixCMProdCodeMU, briverixCMProdCodeMUT };

        bool resellerVersion;
        bool briverixSuperKey;
        bool briverixKeyPresent;
        bool allowSwitchToMultiuser;
        /// <summary>
        /// Set from the data converter whenever a key is decoded. The constructor forces
        /// PlatinumDemo when it is true.
        /// </summary>
        bool keyVersionError;
        /// <summary>
        /// Becomes true once any CodeMeter license is seen, including an expired one. It then
        /// routes CheckForWibukeys and ReleaseNetworkLicense to their CodeMeter paths.
        /// </summary>
        bool isCodeMeter;
        
        /// <summary>
        /// Set by ObtainNetworkLicense. RefreshNetworkLicense nulls it when a check throws, so the
        /// next refresh obtains a new one silently.
        /// </summary>
        HWKBSYSTEM myNetworkHandle;
        HCMSysEntry myCMNetHandle;
        /// <summary>
        /// Holds a handle whose refresh failed. It is released only after ObtainCMNetLicense
        /// succeeds again in RefreshCMNetLicense.
        /// </summary>
        HCMSysEntry myCMNetHandleOld;
        /// <summary>
        /// Filled when a network license is obtained, and used as the server name for later network
        /// reads and checks.
        /// </summary>
        string serverIPAddr;
        /// <summary>
        /// The fields from here through contProductCode are saved by ReadCMkeys, and
        /// contProductCode also by ObtainCMNetLicense. ActivateUsagePeriod() uses them to reopen
        /// the same container later.
        /// </summary>
        CmAccessOption contAccOpt;
        ushort contBoxMask;
        uint contSerialNumber;
        uint contProductCode;

        /// <summary>
        /// Types that need no protection device: StartPolling creates no timers for them, and the
        /// constructor skips usage-period activation for them.
        /// </summary>
        ProgramType[] keyNotRequired = new ProgramType[] {ProgramType.GallarexStart, ProgramType.IxvatorStart, ProgramType.Invalid, ProgramType.PlatinumDemo, ProgramType.BriverixStart,
                                                            ProgramType.LanverelStart, ProgramType.LanverelStartApolloOnly, ProgramType.LanverelStartFargoOnly, ProgramType.LanverelStartTSCOnly};

        bool isTimed;
        bool isActivated;
        bool isExpired;
        TimeSpan usagePeriod;
        DateTime startDate;
        /// <summary>
        /// Created by StartPolling. PollKey, KeyFailed, ShowPeriodicWarning and LicenseExpired call
        /// Change on these, so they depend on StartPolling having created them.
        /// </summary>
        System.Threading.Timer keyPollTimer;
        System.Threading.Timer keyFailedTimer;
        System.Threading.Timer warningPeriodTimer;
        System.Threading.Timer endDialogTimer;
        /// <summary>
        /// Keeps repeated failed polls from re-arming the failure timers, which would restart the
        /// 40-minute alert and the daily countdown on every poll.
        /// </summary>
        bool failedTimersRunning;
        /// <summary>
        /// Set when the failure alert has been shown, so that PollKey shows a restored message once
        /// the key returns.
        /// </summary>
        bool keyFailedWarningIssued;

        /// <summary>
        /// 240000 ms is 4 minutes between key checks.
        /// </summary>
        const int keyCheckInterval = 240000;
        /// <summary>
        /// 2400000 ms is 40 minutes from the first failed poll to the one-shot failure alert.
        /// </summary>
        const int keyFailedInterval = 2400000;
        /// <summary>
        /// 86400000 ms is 24 hours, and each tick uses up one day of grace.
        /// </summary>
        const int warningPeriodInterval = 86400000;
        /// <summary>
        /// Worked example: the key fails on day 0, and the daily ticks lower the count to 6, 5, ...
        /// 1, each time with an alert. The seventh tick, about 7 days after the failure, reaches 0
        /// and switches to demo.
        /// </summary>
        const int gracePeriodDefault = 7;
        /// <summary>
        /// Decremented by ShowPeriodicWarning and restored to the default whenever a poll finds the
        /// key again.
        /// </summary>
        int gracePeriodLength = gracePeriodDefault;

        public int PrinterCount { get => printerCount; }
        /// <summary>
        /// Always reports true, whatever the key state.
        /// </summary>
        public bool SupportsEncryption { get => true; }
        public ProgramType TheProgramType { get => theProgramType; }
        public ProtectionLocationType TheProtectionLocationType { get => theProtectionLocationType; }
        public bool ResellerVersion { get => resellerVersion; }
        public bool BriverixSuperKey { get => briverixSuperKey; }
        public bool BriverixKeyPresent { get => briverixKeyPresent; }
        public bool KeyVersionError { get => keyVersionError; }
        public bool Timed { get => isTimed; }

        /// <summary> Returns true if the usage period of a time-limited license has been started </summary>
        public bool Activated { get => isActivated; }   // Activated implies Timed

        /// <summary> Returns true if the program is time-limited and the time has expired </summary>
        public bool Expired { get => isExpired; }

        /// <summary> Returns the length of the activated usage period (if the program is Timed and Activated) </summary>
        public TimeSpan UsagePeriod { get => usagePeriod; }

        /// <summary> Returns the time of activation (if the program is Timed and Activated) </summary>
        public DateTime StartDate { get => startDate; }

		/// <summary>
		/// Passes no event log and shows the multi-user scanning dialogs.
		/// </summary>
		public EasylabelSoftwareProtection(bool AllowSwitchingToMultiUser) : this(AllowSwitchingToMultiUser, null, true)
        {

        }

		public EasylabelSoftwareProtection(bool AllowSwitchingToMultiUser, EventLog theLogToUse, bool showWindow)
        {
			// May be null, so every log write below checks for it first.
			theLog = theLogToUse;

            // The config file is read here so its value can gate the multi-user lookup further
            // down.
            ProgramType expectedVersion = GetExpectedProgramVersion();

            CheckSpecialVersion(expectedVersion);

			allowSwitchToMultiuser = AllowSwitchingToMultiUser;

            // Key reading only runs while the type is still Invalid at this point.
            if (theProgramType == ProgramType.Invalid)
            {
                // Must be set before reading, so that ThisIsABriverixKey uses the local firm code
                // and the readers open only local keys.
                theProtectionLocationType = ProtectionLocationType.Local;

                // With ResetKeys true, SetProgramTypeAndPrinterCount overwrites on every matching
                // entry, so the last entry read decides the type. Once a Reseller or BriverixSuper
                // type has been set, later entries are skipped instead.
                ReadWibukeys(true, out theProgramType, theProgramType, true);

                if (theProgramType == ProgramType.Invalid)
                {
                    // CodeMeter containers are tried only when WibuKey gave no type. The flags ask
                    // it to reset, to show the dialog and to set the program type.
                    ReadCMkeys(KeyCheckFlags.ResetKey | KeyCheckFlags.ShowDialog | KeyCheckFlags.SetProgType, out theProgramType, theProgramType);
                }

                // When the config file names one of the start-type editions, no network license is
                // ever requested.
                if (expectedVersion != ProgramType.IxvatorStart && expectedVersion != ProgramType.BriverixStart && expectedVersion != ProgramType.GallarexStart && 
                                expectedVersion != ProgramType.LanverelStart && expectedVersion != ProgramType.LanverelStartApolloOnly && expectedVersion != ProgramType.LanverelStartFargoOnly &&
                                expectedVersion != ProgramType.LanverelStartTSCOnly)
                {
                    // A local key of type MultiUser also leads to the network lookup, because that
                    // type needs the floating license.
                    if (theProgramType == ProgramType.Invalid || theProgramType == ProgramType.MultiUser)
                    {
                        LookForMultiUserKey(showWindow);
                    }
                }
            }

			// Captured before ProgramExecutesAs, because that method may replace a Reseller or
			// BriverixSuper type with the edition chosen in the config file.
			resellerVersion = theProgramType == ProgramType.Reseller;
			briverixSuperKey = theProgramType == ProgramType.BriverixSuper;

            theProgramType = ProgramExecutesAs();
            
            // A version error on the key overrides whatever type was chosen above.
            if (keyVersionError)
            {
                theProgramType = ProgramType.PlatinumDemo;
            }

            if (theProgramType == ProgramType.Invalid)
            {
                if (theLog != null)
                {
                    theLog.WriteEntry("Software Protection Error: No Software Protection Device found.", EventLogEntryType.Error);
                }
            }
            else
            {
                if (theLog != null)
                {
                    ProgramTypeConverter theType = new ProgramTypeConverter(theProgramType);
                    string msg = string.Format("Program Type: {0}\nPrinter Count: {1}", theType.ToString(), printerCount.ToString());

                    theLog.WriteEntry(msg);
                }
            }

            // After this line the constructor never leaves the type as Invalid, because a missing
            // device is only logged and the program runs as PlatinumDemo.
            if (theProgramType == ProgramType.Invalid)
            {
                theProgramType = ProgramType.PlatinumDemo;
            }

            // Only a local, non-expired CodeMeter license of a type that needs a key is activated
            // here. The floating license was already activated inside ObtainCMNetLicense.
            // ActivateUsagePeriod() reopens the container saved in the cont* fields, and a failure
            // to open or activate it drops the program to demo.
            if (isCodeMeter && !isExpired && theProtectionLocationType != ProtectionLocationType.Network && !Array.Exists(keyNotRequired, element => element == theProgramType))
            {
                if (!ActivateUsagePeriod())
                {
                    theProgramType = ProgramType.PlatinumDemo;
                }
            }
        }

        private void LookForMultiUserKey(bool showWindow)
        {
            string multiUserStatus;

            // The lookup runs only when switching is allowed or the config file already expects
            // MultiUser.
            if (!allowSwitchToMultiuser && GetExpectedProgramVersion() != ProgramType.MultiUser)
                return;

            // The CodeMeter floating license is tried first.
            multiUserStatus = ObtainCMNetLicense(showWindow);
            
            // The WibuKey network license is tried only when CodeMeter failed for some reason
            // other than "no licenses". That case is recognised by its translated text, and its
            // message is kept.
            if (multiUserStatus != null && !multiUserStatus.Equals(Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MULTIUSER_NO_LICENSES_ID)) )
            {
                multiUserStatus = ObtainNetworkLicense(showWindow);
            }
  
            // A non-null status means no license was obtained. Without a MultiUser expectation,
            // the program quietly keeps the type found on local keys.
            if (multiUserStatus != null)
            {
                if (GetExpectedProgramVersion() == ProgramType.MultiUser)
                {
                    // When the config file expects MultiUser, missing licenses are an error: the
                    // count and type are cleared, and the constructor later turns Invalid into
                    // PlatinumDemo.
                    printerCount = 0;
                    theProgramType = ProgramType.Invalid;

                    MessageBox.Show(multiUserStatus, Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.PROGRAM_FULL_NAME_TXT) + " " +
                            Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MULTI_USER_TXT), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    if (theLog != null)
                    {
                        theLog.WriteEntry(multiUserStatus, EventLogEntryType.Error);
                    }
                }
            }
            else
            {
                // MULTIUSER ACTIVATED FOR FIRST TIME
                if (GetExpectedProgramVersion() != ProgramType.MultiUser)
                {
                    // The question is asked only while the config file does not yet say MultiUser.
                    // Answering Yes stores MultiUser, so later starts skip the question.
                    DialogResult dlgResult = MessageBox.Show(string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.ASK_FOR_MULTIUSER_ENABLE), Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MULTI_USER_TXT), Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.PROGRAM_FULL_NAME_TXT)),
                                                                String.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.ASK_FOR_MULTIUSER_ENABLE_CAPTION), Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MULTI_USER_TXT)),
                                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (dlgResult == DialogResult.No)
                    {
                        // A No answer gives back the license that was just obtained before the
                        // program falls back to demo.
                        ReleaseNetworkLicense();
                        theProgramType = ProgramType.PlatinumDemo;

                        return;
                    }

                    SetExpectedProgramVersion(ProgramType.MultiUser);
                }

                theProgramType = ProgramType.MultiUser;
                // From here CheckForWibukeys and ReadCMkeys work against the server instead of
                // local keys.
                theProtectionLocationType = ProtectionLocationType.Network;
                
                // The license is verified at once. With isCodeMeter set by ObtainCMNetLicense this
                // goes through RefreshCMNetLicense, and otherwise through KeyIsPresent.
                if (!CheckForWibukeys())
                {
                    theProgramType = ProgramType.Invalid;

                    return;
                }
            }
        }


        /// <summary>
        /// Runs on the finalizer thread at a time the runtime chooses. A license is released only
        /// when the instance ended up on the network.
        /// </summary>
        ~EasylabelSoftwareProtection()
		{
            if (theProtectionLocationType == ProtectionLocationType.Network)
            {
                ReleaseNetworkLicense();
            }
        }

		public String EncryptData(String dataToEncrypt)
		{
			return "";
		}

		public String DecryptData(String dataToDecrypt)
		{
			return "";
		}

		/// <summary>
		/// The read uses ResetKeys false and no dialog, so only a higher type value, or a larger
		/// printer count at the same value, changes the stored state.
		/// </summary>
		public void ReadSoftwareProtectionDevices()
		{
            ReadWibukeys(false, out theProgramType, theProgramType, false);
        }

        public void StartPolling()
        {
            // Types that need no key get no timers, and PollKey never runs for them.
            if (!keyNotRequired.Contains(theProgramType))
            {
                // The first poll runs 4 minutes after start. The other two timers are created
                // disarmed (-1) and only PollKey arms them.
                keyPollTimer = new System.Threading.Timer(PollKey, null, keyCheckInterval, keyCheckInterval);
                keyFailedTimer = new System.Threading.Timer(KeyFailed, null, -1, -1);
                warningPeriodTimer = new System.Threading.Timer(ShowPeriodicWarning, null, -1, -1);
            }
        }

        /// <summary>
        /// Invalid always counts as no key. Otherwise isCodeMeter picks the CodeMeter check or the
        /// WibuKey check, and each of them handles the local and network cases.
        /// </summary>
        bool CheckForWibukeys()
        {
            if (theProgramType == ProgramType.Invalid)
            {
                return false;
            }
            else if (isCodeMeter)
            {
                return KeyCMIsPresent();
            }
            else
            {
                return KeyIsPresent();
            }
        }

        public bool CheckForValidSoftwareProtectionDevice()
        {
            return CheckForWibukeys();
        }

        /// <summary>
        /// Returns an error message appropriate to the status; if a license was obtained, returns null
        /// </summary>
        string ObtainNetworkLicense(bool ShowScanningDialog)
        {
            // Builds the WibuKey network access request using the network firm code and the shared
            // user code.
            WKBACCESS theAccessData = new WKBACCESS();

            theAccessData.lFirmCode = briverixNetworkFirmCode;
            theAccessData.lUserCode = briverixUserCode;
            theAccessData.bVersionHigh = 1;
            theAccessData.bVersionLow = 32;
            theAccessData.usRefreshTime = 720; // 720 minutes = 12 hours
            theAccessData.flStdCtrl = (uint)EWKBSTDCTRLTYPE.WKB_ACCESS_STD_CINFO_ALL_ENTRIES;
            theAccessData.pszAppName = MSGStrings.GetTranslation(MessageStrings.MessageID.PROGRAM_FULL_NAME_TXT);

            theAccessData.idNetuser = 0xFFFF;

            theAccessData.flCtrl = (uint)EWKBCTRLTYPE.WKB_ACCESS_MODE_NET_VERIFY_OTHER;

            // Without the scanning dialog, the silent flag keeps the access call from showing any
            // window.
            if (!ShowScanningDialog)
            {
                theAccessData.flCtrl = theAccessData.flCtrl | (uint)EWKBCTRLTYPE.WKB_ACCESS_MODE_SILENT;
            }

            try
            {
                // WkbAccess throws on failure. The catch below asks WkbGetError for the reason.
                myNetworkHandle = wk.WkbAccess((uint)(EWKBMODETYPE.WKBMODE_DONTTOUCH | EWKBMODETYPE.WKBMODE_NET), theAccessData);

                // The server address is kept so that ReadBoxes and ReadCMkeys can target the same
                // server later.
                wk.WkbQuerySystem(myNetworkHandle, (uint)EWKBSYSTEMTYPE.WKB_SYS_STD_SERVER_IP_ADDRESS_ASCII, out serverIPAddr);

                return null;
            }
            catch
            {
                WKBERRORTYPE theError = wk.WkbGetError();

                // Errors are sorted into three translated messages: server unreachable, zero
                // licenses on the server, or any other lookup failure. The error value fills the
                // format argument.
                switch (theError)
                {
                    case WKBERRORTYPE.ERROR_SERVER_NOT_FOUND:
                    case WKBERRORTYPE.ERROR_NET_TIME_ELAPSED:
                    case WKBERRORTYPE.ERROR_NET_CONNECTION_LOST:
                        return string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.MULTIUSER_SRV_NOT_FOUND), theError);

                    case WKBERRORTYPE.ERROR_NET_LIMIT_IS_ZERO:
                        return MSGStrings.GetTranslation(MessageStrings.MessageID.MULTIUSER_NO_LICENSES_ID);

                    default:
                        return string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.MULTIUSER_NW_LOOKUP_FAILED), theError);
                }
            }
        }

        /// <summary>
        /// Returns null once one floating license is held, and otherwise a translated error
        /// message. The handle, server IPv4 address and product code are stored for
        /// RefreshCMNetLicense and ReleaseNetworkLicense.
        /// </summary>
        string ObtainCMNetLicense(bool ShowScanningDialog)
        {
            CmAccess2 contAccData = new CmAccess2();
            ErrorCodes2 theError;

            contAccData.Ctrl |= CodeMeter.CmAccess.Option.Floating;
            contAccData.FirmCode = briverixCMFirmCode;
            contAccData.LicenseQuantity = 1;

            foreach (uint code in briverixCMProdCodeListMU)
            {
                contAccData.ProductCode = code;

                // A null handle means this product code could not be obtained, and the loop moves
                // on to the next code.
                myCMNetHandle = cm.CmAccess2(CmAccessOption.Server, contAccData);

                if (myCMNetHandle != null)
                {
                    CmCommunication myCommData = (CmCommunication)cm.CmGetInfo(myCMNetHandle, CmGetInfoOption.Communication);
                    serverIPAddr = myCommData.IpV4Address;

                    contProductCode = code;
                    isCodeMeter = true;

                    // Activation also refreshes the timed-license fields through
                    // GetTimedLicenseInfo. On failure the handle is kept, and the untranslated
                    // message is returned.
                    if (!ActivateUsagePeriod(myCMNetHandle))
                    {
                        return "Error activating the usage period";
                    }

                    return null;
                }
            }

            // Only the error from the last product code tried is mapped below.
            theError = cm.CmGetLastErrorCode2();

            switch (theError)
            {
                // AccessDenied is grouped with the limit errors under the "no licenses" text, and
                // LookForMultiUserKey checks for that text to skip the WibuKey attempt.
                case ErrorCodes2.AccessDenied:
                case ErrorCodes2.NetLimitExceeded:
                case ErrorCodes2.NetTimeLimitExceeded:
                    return MSGStrings.GetTranslation(MessageStrings.MessageID.MULTIUSER_NO_LICENSES_ID);

                case ErrorCodes2.NetServerNotFound:
                case ErrorCodes2.NetConnectionLost:
                case ErrorCodes2.NetIsNoServer:
                case ErrorCodes2.NetNoServerAvailable:
                    return string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.MULTIUSER_SRV_NOT_FOUND), theError);

                default:
                    return string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.MULTIUSER_NW_LOOKUP_FAILED), theError);
            }

        }

        /// <summary>
        /// Opening an entry with the network firm code and user code on the held handle shows that
        /// the server still grants the license, and the entry is closed at once. A null entry
        /// returns false but keeps the handle.
        /// </summary>
        bool RefreshNetworkLicense()
        {
            if (myNetworkHandle != null)
            {
                try
                {
                    HWKBENTRY myEntry = wk.WkbOpen(myNetworkHandle,
                                            (uint)(EWKBEXMODETYPE.WKB_NO_CHECKS | EWKBEXMODETYPE.WKB_FAST_ACCESS | EWKBEXMODETYPE.WKBMODEEX_CASE_INSENSITIVE),
                                            null, briverixNetworkFirmCode,
                                            briverixUserCode);

                    if (myEntry != null)
                    {
                        wk.WkbClose(myEntry);

                        return true;
                    }

                    return false;
                }
                catch
                {
                    // Dropping the handle makes the next call go through ObtainNetworkLicense
                    // silently.
                    myNetworkHandle = null;

                    return false;
                }

            }
            else if (ObtainNetworkLicense(false) == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens a second floating license on the saved server with the saved product code and
        /// releases it straight away. Success shows the server still grants that product.
        /// </summary>
        bool CheckCMNetLicense()
        {
            CmAccess2 myAccess = new CmAccess2();

            myAccess.Servername = serverIPAddr;
            myAccess.Ctrl |= CodeMeter.CmAccess.Option.Floating;
            myAccess.FirmCode = briverixCMFirmCode;
            myAccess.ProductCode = contProductCode;
            myAccess.LicenseQuantity = 1;

            HCMSysEntry myEntry = cm.CmAccess2(CmAccessOption.Server, myAccess);

            if (myEntry != null)
            {
                cm.CmRelease(myEntry);

                return true;
            }

            // AccessDenied is treated as the license having expired.
            if (cm.CmGetLastErrorCode2() == ErrorCodes2.AccessDenied)
            {
                isExpired = true;
            }

            return false;
        }

        bool RefreshCMNetLicense()
        {
            if (myCMNetHandle != null)
            {
                // A communication query on the held handle tests whether the connection still
                // works. The check reads the last error code rather than the returned object.
                CmCommunication myComm = (CmCommunication)cm.CmGetInfo(myCMNetHandle, CmGetInfoOption.Communication);

                if (cm.CmGetLastErrorCode2() == ErrorCodes2.OK)
                {
                    bool result = CheckCMNetLicense();

                    if (!result)
                    {
                        // The failed handle is kept rather than released, and the next refresh
                        // tries to obtain a new license.
                        myCMNetHandleOld = myCMNetHandle;
                        myCMNetHandle = null;
                    }

                    return result;
                }
                else
                {
                    myCMNetHandleOld = myCMNetHandle;
                    myCMNetHandle = null;

                    return false;
                }
            }
            else
            {
                // Obtaining again also re-runs usage-period activation and refreshes the
                // timed-license fields.
                string obtain_result = ObtainCMNetLicense(false);

                if (obtain_result == null)
                {
                    // MultiUser works again....release the old license
                    if (myCMNetHandleOld != null)
                    {
                        cm.CmRelease(myCMNetHandleOld);

                        myCMNetHandleOld = null;
                    }

                    return true;
                }
            }
            
            return false;
        }

		void ReleaseNetworkLicense()
		{
            // Exceptions are swallowed so that the finalizer and the No answer in
            // LookForMultiUserKey never throw. Only one of the two handle kinds is released,
            // chosen by isCodeMeter.
            try
            {
                if (isCodeMeter)
                {
                    if (myCMNetHandle != null)
                    {
                        cm.CmRelease(myCMNetHandle);
                    }
                }
                else
                {
                    if (myNetworkHandle != null)
                    {
                        wk.WkbRelease(myNetworkHandle);
                    }
                }
                
            }
            catch
            {

            }
		}

        /// <summary>
        /// Runs every 4 minutes on a timer thread. Success disarms both failure timers and restores
        /// the full grace period, and failure arms them once.
        /// </summary>
        void PollKey(object stateInfo)
        {
            if (CheckForWibukeys())
            {
                keyFailedTimer.Change(-1, -1);
                warningPeriodTimer.Change(-1, -1);
                failedTimersRunning = false;
                gracePeriodLength = gracePeriodDefault;

                // The restored message appears only if the failure alert was shown during this
                // outage.
                if (keyFailedWarningIssued)
                {
                    keyFailedWarningIssued = false;

                    MessageBox.Show(MSGStrings.GetTranslation(MessageStrings.MessageID.WIBUKEY_PD_RESTORED_MSG),
                                    MSGStrings.GetTranslation(MessageStrings.MessageID.PROGRAM_FULL_NAME_TXT) + " " + new ProgramTypeConverter(theProgramType).ToString(),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                if (!failedTimersRunning)
                {
                    // The alert fires once after 40 minutes, and the countdown repeats every 24
                    // hours until the key returns or the grace period runs out.
                    keyFailedTimer.Change(keyFailedInterval, -1);
                    warningPeriodTimer.Change(warningPeriodInterval, warningPeriodInterval);
                    failedTimersRunning = true;
                }
            }
        }

        void LicenseExpired()
        {
            // All three timers stop first, so no further poll or warning can run after the switch
            // to demo.
            warningPeriodTimer.Change(-1, -1);
            keyPollTimer.Change(-1, -1);
            keyFailedTimer.Change(-1, -1);

            ChangeTypeAndCallDelegate(ProgramType.PlatinumDemo);

            MessageBox.Show(MSGStrings.GetTranslation(MessageStrings.MessageID.FILE_EXPIRED_TITLE),
                    "EASYLABEL",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }

        void KeyFailed(object stateInfo)
        {
            // A time-limited license gets no grace period, so a lost key ends it at once.
            if (isTimed)
            {
                LicenseExpired();
            }
            else
            {
                string programTitle = MSGStrings.GetTranslation(MessageStrings.MessageID.PROGRAM_FULL_NAME_TXT) + " " + new ProgramTypeConverter(theProgramType).ToString();
                // The singular word is used only when exactly one day remains. Worked example: 6
                // gives the plural word and 1 gives the singular.
                string displayWord = gracePeriodLength != 1 ? MSGStrings.GetTranslation(MessageStrings.MessageID.TIME_SPAN_DAYS) : MSGStrings.GetTranslation(MessageStrings.MessageID.TIME_SPAN_DAY);

                // Network and local failures use different translated texts. Each text receives
                // the title, the days left and the day word.
                string alertMessage = (theProtectionLocationType == ProtectionLocationType.Network) ? 
                            string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.WIBUKEY_PD_FAILURE_CORNET), programTitle, gracePeriodLength, displayWord) :
                            string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.WIBUKEY_PD_FAILURE_LOCAL), programTitle, gracePeriodLength, displayWord);

                MessageBox.Show(alertMessage, programTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // The alert timer disarms itself, so the alert is shown once per outage. The daily
                // countdown calls KeyFailed again to repeat it.
                keyFailedTimer.Change(-1, -1);

                keyFailedWarningIssued = true;
            }
        }

        void ShowPeriodicWarning(object stateInfo)
        {
            // Each daily tick uses up one day before the check below. Worked example: with the
            // default of 7, the seventh tick reaches 0.
            gracePeriodLength--;

            // A count that has already gone below zero would never equal 0 here.
            if (gracePeriodLength == 0)
            {
                warningPeriodTimer.Change(-1, -1);
                keyPollTimer.Change(-1, -1);
                keyFailedTimer.Change(-1, -1);

                endDialogTimer = new System.Threading.Timer(ChangeTypeAndCallDelegateStub);
                endDialogTimer.Change(10000, -1);

                string programTitle = MSGStrings.GetTranslation(MessageStrings.MessageID.PROGRAM_FULL_NAME_TXT) + " " + new ProgramTypeConverter(theProgramType).ToString();

                MessageBox.Show(string.Format(MSGStrings.GetTranslation(MessageStrings.MessageID.WIBUKEY_PD_FAILURE_FINAL), programTitle),
                                programTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);

                ChangeTypeAndCallDelegate(ProgramType.PlatinumDemo);
            }
            else
            {
                KeyFailed(stateInfo);
            }
        }

        void ChangeTypeAndCallDelegateStub(object stateInfo)
        {
            ChangeTypeAndCallDelegate(ProgramType.PlatinumDemo);
        }

        /// <summary>
        /// The field is set before the event is raised, so handlers that read TheProgramType see
        /// the new type. The null check covers the case with no subscribers.
        /// </summary>
        void ChangeTypeAndCallDelegate(ProgramType NewType)
        {
            theProgramType = NewType;

            if (OnProgramTypeChanged != null)
            {
                ProgramTypeChangedEventArgs theArgs = new ProgramTypeChangedEventArgs(NewType);

                OnProgramTypeChanged(this, theArgs);
            }
        }

        private string GetConfigFileName()
        {
            // The name is built from the all-users documents folder and the executing assembly's
            // file name plus ".config". Worked example: an assembly file named app.exe gives
            // "<all-users documents>\app.exe.config".
            return string.Format("{0}\\{1}.config", MachineFolders.AllUsersDocuments(), System.IO.Path.GetFileName(System.Reflection.Assembly.GetExecutingAssembly().Location));
        }

        private ProgramType GetExpectedProgramVersion()
        {
            try
            {
                ConfigSettings readFile = new ConfigSettings(GetConfigFileName());

                // Any text not listed below, including a null setting, which a string switch sends
                // to default, gives PlatinumDemo.
                switch (readFile.ReadSetting("ProgramType"))
                {
                    case "MULTI-USER":
                        return ProgramType.MultiUser;

                    case "PLATINUM":
                        return ProgramType.Platinum;

                    case "PROFESSIONAL":
                        return ProgramType.Professional;

                    case "TERMINAL SERVER":
                        return ProgramType.TerminalServer;

                    case "NET PRINT SERVER":
                        return ProgramType.NetPrintServer;

                    case "GOLD":
                        return ProgramType.Gold;

                    case "SILVER":
                        return ProgramType.Silver;

                    case "BRIVERIX START":
                        return ProgramType.BriverixStart;

                    case "LANVEREL START":
                        return ProgramType.LanverelStart;

                    case "LANVEREL START CAB ONLY":
                        return ProgramType.LanverelStartApolloOnly;

                    case "LANVEREL START DATAMAX ONLY":
                        return ProgramType.LanverelStartFargoOnly;

                    case "LANVEREL START TSC ONLY":
                        return ProgramType.LanverelStartTSCOnly;

                    case "GALLAREX START":
                        return ProgramType.GallarexStart;

                    case "PRINT ONLY":
                        return ProgramType.PrintOnly;

                    case "IXVATOR START":
                        return ProgramType.IxvatorStart;

                    case "PLATINUM DEMO":
                    default:
                        return ProgramType.PlatinumDemo;
                }
            }
            catch (Exception ex)
            {
                // A read failure is shown to the user and treated as PlatinumDemo, so this method
                // never throws.
                MessageBox.Show(ex.Message);
                return ProgramType.PlatinumDemo;
            }
        }

        private void SetExpectedProgramVersion(ProgramType NewProgramVersion)
        {
            string ProgramValue;

            // The inverse of GetExpectedProgramVersion. Types that have no text, such as Reseller,
            // BriverixSuper and Invalid, are stored as "PLATINUM DEMO".
            switch (NewProgramVersion)
            {
                case ProgramType.MultiUser:
                    ProgramValue = "MULTI-USER";

                    break;

                case ProgramType.Platinum:
                    ProgramValue = "PLATINUM";

                    break;

                case ProgramType.Professional:
                    ProgramValue = "PROFESSIONAL";

                    break;

                case ProgramType.TerminalServer:
                    ProgramValue = "TERMINAL SERVER";

                    break;

                case ProgramType.NetPrintServer:
                    ProgramValue = "NET PRINT SERVER";

                    break;

                case ProgramType.Gold:
                    ProgramValue = "GOLD";

                    break;

                case ProgramType.Silver:
                    ProgramValue = "SILVER";

                    break;

                case ProgramType.BriverixStart:
                    ProgramValue = "BRIVERIX START";

                    break;

                case ProgramType.LanverelStart:
                    ProgramValue = "LANVEREL START";

                    break;

                case ProgramType.LanverelStartApolloOnly:
                    ProgramValue = "LANVEREL START CAB ONLY";

                    break;

                case ProgramType.LanverelStartFargoOnly:
                    ProgramValue = "LANVEREL START DATAMAX ONLY";

                    break;

                case ProgramType.LanverelStartTSCOnly:
                    ProgramValue = "LANVEREL START TSC ONLY";

                    break;

                case ProgramType.GallarexStart:
                    ProgramValue = "GALLAREX START";

                    break;

                case ProgramType.PrintOnly:
                    ProgramValue = "PRINT ONLY";

                    break;

                case ProgramType.IxvatorStart:
                    ProgramValue = "IXVATOR START";

                    break;

                default:
                    ProgramValue = "PLATINUM DEMO";

                    break;
            }

            try
            {
                ConfigSettings readFile = new ConfigSettings(GetConfigFileName());

                readFile.WriteSetting("ProgramType", ProgramValue);
            }
            catch (Exception ex)
            {
                // Write failures are shown to the user but not raised, so the caller goes on with
                // the selected type in memory.
                MessageBox.Show(ex.Message);
            }
        }

        private ProgramType ProgramExecutesAs()
		{
			ResellerForm theForm;
			RunningOSVersion theOSinfo;
            // Reading the config file here picks up any edition stored earlier by
            // LookForMultiUserKey.
            ProgramType cfgVersion = GetExpectedProgramVersion();
			
			if ((theProgramType == ProgramType.BriverixSuper) || (theProgramType == ProgramType.Reseller))
			{
				// Only Reseller and BriverixSuper keys, and only when switching is allowed, get
				// the dialog. The chosen edition is saved and used from here on.
				if (allowSwitchToMultiuser)
				{
					theForm = new ResellerForm(theProgramType, cfgVersion);

					theForm.ShowDialog();

					SetExpectedProgramVersion(theForm.SelectedType);

					cfgVersion = theForm.SelectedType;
				}
			}

			theOSinfo = new RunningOSVersion();

			// A NetPrintServer key is honoured as such only in session 0. In any other session it
			// falls through to the checks below.
			if ((theProgramType == ProgramType.NetPrintServer) && ((theOSinfo.SessionID == 0)))
			{
				return ProgramType.NetPrintServer;
			}


			// In a remote terminal-services session, only TerminalServer keys and Reseller or
			// BriverixSuper keys, which use the config edition, run as something other than demo.
			if ((theOSinfo.TerminalServicesApplicationServer) && !(theOSinfo.RunningOnConsole))
			{
				switch (theProgramType)
				{
					case ProgramType.BriverixSuper:
					case ProgramType.Reseller:
						return cfgVersion;

					case ProgramType.TerminalServer:
						return ProgramType.TerminalServer;

					default:

						return ProgramType.PlatinumDemo;
				}
			}
			else
			{
				if ((theProgramType == ProgramType.BriverixSuper) || (theProgramType == ProgramType.Reseller))
				{
					return cfgVersion;
				}

				// Without a real key, config editions that need no key run as configured. Any
				// other edition becomes demo locally, or Invalid on the network, which the
				// constructor logs as an error before turning it into demo.
				if ((theProgramType == ProgramType.Invalid) || (theProgramType == ProgramType.PlatinumDemo))
				{
					switch (cfgVersion)
					{
                        case ProgramType.BriverixStart:
                        case ProgramType.GallarexStart:
                        case ProgramType.LanverelStart:
                        case ProgramType.PlatinumDemo:
                        case ProgramType.LanverelStartApolloOnly:
                        case ProgramType.LanverelStartFargoOnly:
                        case ProgramType.LanverelStartTSCOnly:
                        case ProgramType.IxvatorStart:
							return cfgVersion;

						default:
                            if (TheProtectionLocationType != ProtectionLocationType.Network)
                            {
                                return ProgramType.PlatinumDemo;
                            }
                            else
                            {
                                return ProgramType.Invalid;
                            }
					}
				}
				else
				{
					// Any other key type runs as exactly what the key says.
					return theProgramType;
				}
			}
		}

        private void SetProgramTypeAndPrinterCount(int newProgramType, int newPrinterCount, string newKeyServerName, bool ResetKeys, out ProgramType ProgramTypeToUse, ProgramType OldProgramType)
        {
            // Outside a reset read, a lower raw value is ignored. Worked example: with keyValue 5,
            // a key with 3 changes nothing.
            if (newProgramType < keyValue && !ResetKeys) // Use highest license only
            {
                ProgramTypeToUse = OldProgramType;

                return;
            }
            else if (newProgramType == keyValue && !ResetKeys)
            {
                if (printerCount < newPrinterCount)
                {
                    printerCount = newPrinterCount;
                    keyServerName = newKeyServerName;
                }

                ProgramTypeToUse = OldProgramType;

                return;
            }

            // A higher value, or any value during a reset read, replaces the type, raw value,
            // printer count, server name and version-error flag together. Worked example: 7 after
            // 5 replaces it.
            BriverixWibukeyDataConverter theDataConverter = new BriverixWibukeyDataConverter(newProgramType);

            ProgramTypeToUse = theDataConverter.ProgramType;
            keyValue = newProgramType;
            printerCount = newPrinterCount;
            keyServerName = newKeyServerName;
            keyVersionError = theDataConverter.KeyVersionError;
        }

        private bool KeyIsPresent()
        {
            try
            {
                // On the network the license is refreshed first, and a failed refresh ends the
                // check without listing boxes.
                if (theProtectionLocationType == ProtectionLocationType.Network)
                {
                    if (!RefreshNetworkLicense())
                    {
                        return false;
                    }
                }

                // ReadBoxes uses the current location, so a network check lists the server's
                // boxes.
                BoxInfo theBoxList = ReadBoxes(theProtectionLocationType, false);

                for (int i = 0; i < theBoxList.boxes.Length; i++)
                {
                    for (int j = 0; j < theBoxList.boxes[i].cEntry; j++)
                    {

                        // Entries without the data-valid flag, or with another firm code or user
                        // code, are skipped.
                        if ((theBoxList.boxes[i].awkbbxe[j].flCtrl & (uint)EWKBCTRLTYPE.WKB_ACCESS_DATA_VALID) != 0
                            && this.ThisIsABriverixKey(theBoxList.boxes[i].awkbbxe[j].ulFirmCode, theBoxList.boxes[i].awkbbxe[j].ulUserCode))
                        {
                            briverixKeyPresent = true;

                            BriverixWibukeyDataConverter theConverter = new BriverixWibukeyDataConverter((int)theBoxList.boxes[i].awkbbxe[j].ulDataHigh);

                            keyVersionError = theConverter.KeyVersionError;

                            // A key counts as present only when its decoded type equals the
                            // current type or is Reseller or BriverixSuper. A matching key of some
                            // other edition returns false.
                            if ((theConverter.ProgramType == theProgramType) ||
                                (theConverter.ProgramType == ProgramType.BriverixSuper) ||
                                (theConverter.ProgramType == ProgramType.Reseller))
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            catch (WibuKeyException ex)
            {
                if (theLog != null)
                {
                    theLog.WriteEntry(ex.Message);
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ReadWibukeys(bool ResetKeys, out ProgramType ProgramTypeToUse, ProgramType OldProgramType, bool ShowScanningDialog)
        {
            // Starting from the old type means a read that throws leaves the caller's type
            // unchanged.
            ProgramTypeToUse = OldProgramType;

            try
            {
                BoxInfo theBoxList = ReadBoxes(theProtectionLocationType, ShowScanningDialog);

                if (theBoxList.boxes.Length == 0 && ResetKeys) // No keys found: the best are to reset our license settings
                {
                    ProgramTypeToUse = ProgramType.Invalid;
                    printerCount = 0;
                }

                for (int i = 0; i < theBoxList.boxes.Length; i++)
                {
                    for (int j = 0; j < theBoxList.boxes[i].cEntry; j++)
                    {

                        if ((theBoxList.boxes[i].awkbbxe[j].flCtrl & (uint)EWKBCTRLTYPE.WKB_ACCESS_DATA_VALID) != 0
                            && this.ThisIsABriverixKey(theBoxList.boxes[i].awkbbxe[j].ulFirmCode, theBoxList.boxes[i].awkbbxe[j].ulUserCode))
                        {
                            if (ProgramTypeToUse == ProgramType.BriverixSuper || ProgramTypeToUse == ProgramType.Reseller)
                            {
                                continue; // Reseller or SuperKey prevails over other keys
                            }

                            briverixKeyPresent = true;

                            // The high data word is the raw type value, the low word is the
                            // printer count, and the box's server name goes along with them.
                            SetProgramTypeAndPrinterCount((int)theBoxList.boxes[i].awkbbxe[j].ulDataHigh,
                                                          (int)theBoxList.boxes[i].awkbbxe[j].ulDataLow,
                                                          theBoxList.servernames[i],
                                                          ResetKeys, out ProgramTypeToUse, OldProgramType);
                        }
                    }
                }
            }
            catch (WibuKeyException ex)
            {
                if (theLog != null)
                {
                    theLog.WriteEntry(ex.Message);
                }
            }
            catch (Exception)
            {
            }
        }

        private bool KeyCMIsPresent()
        {
            // Both are placeholders for the type out-parameters that a check without SetProgType
            // does not use.
            ProgramType dummy = ProgramType.Invalid;
            ProgramType dummy2 = ProgramType.Invalid;

            if (theProtectionLocationType == ProtectionLocationType.Network)
            {
                // On the network the floating license refresh replaces the container scan.
                return RefreshCMNetLicense();
            }
            else
            {
                // No flags: types are not set, and a container counts only if its decoded type
                // matches the current type or is Reseller or BriverixSuper.
                return ReadCMkeys(KeyCheckFlags.None, out dummy2, dummy);
            }
        }

        /// <summary>
        /// Reads the CodeMeter containers
        /// </summary>
        /// <returns>Returns TRUE if a license was found</returns>
        private bool ReadCMkeys(KeyCheckFlags keyCheck, out ProgramType ProgramTypeToUse, ProgramType OldProgramType)
        {
            HCMSysEntry myHandle = null;
            CmAccess2 myAccess;
            CmEntryData[] myEntryInfo;
            bool licenseFound;
            int newProgramType = 0;
            int newPrinterCount = 0;
            string newServerName;
            CmAccessOption OptionCode;

            bool resetKeys = (keyCheck & KeyCheckFlags.ResetKey) == KeyCheckFlags.ResetKey;
            bool showScanningDialog = (keyCheck & KeyCheckFlags.ShowDialog) == KeyCheckFlags.ShowDialog;

            bool briverixLicenseFound = false;

            ProgramTypeToUse = OldProgramType;

            // On the network the server address is recorded as the server name, and access goes
            // through the server.
            if (theProtectionLocationType == ProtectionLocationType.Network)
            {
                newServerName = serverIPAddr;
                OptionCode = CmAccessOption.Server;
            }
            else
            {
                newServerName = "";
                OptionCode = CmAccessOption.UseLocalKeyOnly;
            }

            // An empty list comes back when the subsystem cannot be opened, and that counts as no
            // containers.
            CmBoxInfo[] theBoxList = ReadCMBoxes(theProtectionLocationType, showScanningDialog);

            if (theBoxList.Length == 0 && resetKeys) // No keys found: the best are to reset our license settings
            {
                ProgramTypeToUse = ProgramType.Invalid;
                printerCount = 0;
            }

            // Each container is opened by its box mask and serial number with the first product
            // code that succeeds.
            for (int i = 0; i < theBoxList.Length; i++)
            {
                myAccess = new CmAccess2();

                myAccess.Ctrl = CmAccess.Option.LocalOnly;
                myAccess.FirmCode = briverixCMFirmCode;
                myAccess.BoxMask = theBoxList[i].BoxMask;
                myAccess.SerialNumber = theBoxList[i].SerialNumber;

                foreach (uint code in briverixCMProdCodeList)
                {
                    myAccess.ProductCode = code;

                    myHandle = cm.CmAccess2(OptionCode, myAccess);

                    if (myHandle != null)
                    {
                        break;
                    }

                    // AccessDenied means the container holds this product but the license is not
                    // usable. If no type has been found yet, its timed details are read by forced
                    // access and it is marked as expired CodeMeter. A later valid license resets
                    // isExpired.
                    if (cm.CmGetLastErrorCode2() == ErrorCodes2.AccessDenied)
                    {
                        if (ProgramTypeToUse == ProgramType.Invalid)
                        {
                            // Expired....
                            GetExpiredLicenseInfo(myAccess);

                            isCodeMeter = true;
                            isExpired = true;
                        }
                    }
                }
                
                if (myHandle == null)
                {
                    ErrorCodes2 error = cm.CmGetLastErrorCode2();

                    continue;
                }

                // The data entries of the opened license hold the type and printer count.
                myEntryInfo = (CmEntryData[])cm.CmGetInfo(myHandle, CmGetInfoOption.DataRefOutput);

                if (myEntryInfo.Length == 0)
                {
                    continue;
                }

                licenseFound = false;

                for (int j = 0; j < myEntryInfo.Length; j++)
                {
                    // The default bits are masked off before the entry kind is compared.
                    switch (CmConvert.ToGlobalEntryOption(myEntryInfo[j].Ctrl & CmConvert.Cast(~GlobalEntryOption.Default)))
                    {
                        case GlobalEntryOption.ContentDataMask:
                            // Only a 4-byte content entry carries license data, as two big-endian
                            // 16-bit values. Worked example: bytes {0, 5, 0, 10} give type 5 and
                            // 10 printers.
                            if (myEntryInfo[j].DataLen != 4)
                            {
                                continue;
                            }

                            licenseFound = true;
                            newProgramType = myEntryInfo[j].Data[0] * 256 + myEntryInfo[j].Data[1];
                            newPrinterCount = myEntryInfo[j].Data[2] * 256 + myEntryInfo[j].Data[3];

                            break;

                        case GlobalEntryOption.ReadAccessData:
                            string theName = System.Text.Encoding.Unicode.GetString(myEntryInfo[j].Data);      // Reserved
                            string reserved = theName.Substring(0, (int)myEntryInfo[j].DataLen);

                            break;
                    }
                }

                if (licenseFound)
                {
                    briverixKeyPresent = true;
                    isCodeMeter = true;

                    // With SetProgType, the path matches ReadWibukeys: once a Reseller or
                    // BriverixSuper type is set, later containers are skipped after their handle
                    // is released.
                    if ((keyCheck & KeyCheckFlags.SetProgType) == KeyCheckFlags.SetProgType)
                    {
                        if (ProgramTypeToUse == ProgramType.BriverixSuper || ProgramTypeToUse == ProgramType.Reseller)
                        {
                            // Reseller or SuperKey prevails over other keys

                            cm.CmRelease(myHandle);
                            continue;
                        }

                        SetProgramTypeAndPrinterCount(newProgramType, newPrinterCount, newServerName,
                            resetKeys, out ProgramTypeToUse, OldProgramType);

                        briverixLicenseFound = true;
                    }
                    else
                    {
                        // Without SetProgType, as in polling, nothing is stored. The decoded type
                        // must equal the current type or be Reseller or BriverixSuper.
                        BriverixWibukeyDataConverter theDataConverter = new BriverixWibukeyDataConverter(newProgramType);

                        keyVersionError = theDataConverter.KeyVersionError;

                        if ((theDataConverter.ProgramType == theProgramType) ||
                            (theDataConverter.ProgramType == ProgramType.BriverixSuper) ||
                            (theDataConverter.ProgramType == ProgramType.Reseller))
                        {
                            briverixLicenseFound = true;
                        }
                    }
                }

                // The saved option, box mask, serial number and product code let
                // ActivateUsagePeriod() reopen this container after the scan.
                if (briverixLicenseFound && isCodeMeter)
                {
                    // Save this away and refresh it when it becomes appropriate to recheck the software key
                    contAccOpt = OptionCode;
                    contBoxMask = myAccess.BoxMask;
                    contSerialNumber = myAccess.SerialNumber;
                    contProductCode = myAccess.ProductCode;
                    isCodeMeter = true;

                    isExpired = false;
                }

                // Each opened license handle is released before the next container is tried.
                cm.CmRelease(myHandle);
            }

            return briverixLicenseFound;
        }

        /// <summary>
        /// Not easy to give a definitive answer on whether or not this key is a Briverix key - if this fails, the app won't start, so
        /// safer to exclude keys we know are not Briverix's, if they might be...
        /// </summary>
        private bool ThisIsABriverixKey(uint firmCode, uint userCode)
        {
            // Network entries must carry the network firm code and local ones the local firm code,
            // and both need the same user code.
            if (theProtectionLocationType == ProtectionLocationType.Network)
            {
                return (firmCode == briverixNetworkFirmCode) && (userCode == briverixUserCode);
            }
            else
            {
                return (firmCode == briverixFirmCode) && (userCode == briverixUserCode);
            }
        }

        private BoxInfo ReadBoxes(ProtectionLocationType pt, bool ShowScanningDialog)
        {
            WibuKeyHelperFunctions myWibuKeyWrapper = new WibuKeyHelperFunctions();

            try
            {
                // An empty server name makes AccessSilent open local boxes. For Both, no case sets
                // a name, so Both also reads locally.
                string servername = "";
                WKBACCESS myAccess = new WKBACCESS();
                WKBSERIAL[] wkbSerialNrs;
                WKBBOXDATA[] wkbBoxes;
                string[] servernames;
                int currentBox, i;

                switch (pt)
                {
                    case ProtectionLocationType.Local:
                        servername = "";
                        break;

                    case ProtectionLocationType.Network:
                        servername = serverIPAddr;
                        break;

                    case ProtectionLocationType.Both:
                        break;
                }

                // Boxes from all ports share this one 255-slot array. Only servernames grows, by
                // 100 slots whenever it fills.
                wkbBoxes = new WKBBOXDATA[255];        // max for one port
                servernames = new string[100];
                currentBox = 0;

                HWKBSYSTEM mySys = myWibuKeyWrapper.AccessSilent(servername);

                string[] thePorts = wk.WkbEnumPorts(mySys, 0);

                for (i = 0; i < thePorts.Length; i++)
                {
                    wk.WkbListPort(mySys, 0, thePorts[i], out wkbSerialNrs);

                    for (int j = 0; j < wkbSerialNrs.Length; j++)
                    {
                        wk.WkbListBox(mySys, 0, thePorts[i], wkbSerialNrs[j], out wkbBoxes[currentBox]);
                        servernames[currentBox] = servername;

                        currentBox++;

                        if (currentBox == servernames.Length)
                        {
                            Array.Resize<string>(ref servernames, servernames.Length + 100); // prepare for next port if required
                        }
                    }
                }

                // The system handle is released before the result is built, so a failure in the
                // loop above skips the release.
                wk.WkbRelease(mySys);

                BoxInfo newBox = new BoxInfo();

                // Both arrays are trimmed to the number of boxes actually listed.
                newBox.boxes = new WKBBOXDATA[currentBox];
                Array.Copy(wkbBoxes, newBox.boxes, currentBox);

                newBox.servernames = new string[currentBox];
                Array.Copy(servernames, newBox.servernames, currentBox);

                return newBox;
            }
            catch (WibuKeyException wke)
            {
                // Errors are rethrown as plain exceptions carrying the error code and text.
                throw new Exception("WIBUKEY Exception: Failed with error " + wke.ErrCode.ToString()
                                  + ": \"" + wke.sErrorText + "\"");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private CmBoxInfo[] ReadCMBoxes(ProtectionLocationType pt, bool ShowScanningDialog)
        {
            HCMSysEntry myHandle = null;
            CmAccessOption theOption = CmAccessOption.UseLocalKeyOnly;
            string servername = "";

            CmBoxInfo[] returnCmBoxInfo = new CmBoxInfo[0];

            // Local uses local access only and Network uses the saved server. Both keeps the local
            // defaults set above.
            switch (pt)
            {
                case ProtectionLocationType.Local:
                    theOption = CmAccessOption.UseLocalKeyOnly;
                    servername = "";

                    break;

                case ProtectionLocationType.Network:
                    theOption = CmAccessOption.Server;
                    servername = serverIPAddr;

                    break;

                case ProtectionLocationType.Both:

                    break;
            }

            CmAccess2 newAccess = new CmAccess2();

            // Subsystem access is what lets CmGetBoxes list the containers.
            newAccess.Ctrl = CmAccess.Option.SubSystem;
            newAccess.Servername = servername;
            
            myHandle = cm.CmAccess2(theOption, newAccess);

            if (myHandle == null)
            {
                // Failing to open the subsystem gives an empty list rather than an error.
                return returnCmBoxInfo;
            }

            CmBoxInfo[] theCmBoxInfo = cm.CmGetBoxes(myHandle, CmGetBoxesOption.Local);

            cm.CmRelease(myHandle);

            return theCmBoxInfo;
        }

        private void CheckSpecialVersion(ProgramType cfgVersion)
        {
        }
        
        private bool GetTimedLicenseInfo(HCMSysEntry hcmse)
        {
            // All five timed-license fields are cleared first, so a failed query leaves them
            // cleared and returns false.
            isTimed = false;
            isActivated = false;
            isExpired = false;
            usagePeriod = new TimeSpan();
            startDate = new DateTime();

            CmBoxEntry2 myEntryInfo = (CmBoxEntry2)cm.CmGetInfo(hcmse, CmGetInfoOption.AccessInformation);

            if (myEntryInfo == null)
            {
                return false;
            }

            isTimed = false;

            // A lifetime above zero, counted in seconds, makes the license time-limited. Worked
            // example: 86400 gives a usage period of one day.
            if (myEntryInfo.UsagePeriodLifeTime > 0)
            {
                isTimed = true;
                usagePeriod = new TimeSpan(0, 0, (int)myEntryInfo.UsagePeriodLifeTime);
            }

            // A license that is not time-limited counts as a successful query with nothing to
            // activate.
            if (!isTimed)
            {
                return true;
            }

            isActivated = true;

            // A start time equal to the first day checked here is read as a period that has not
            // begun.
            if (myEntryInfo.UsagePeriodStartTime.Year == 2000 && myEntryInfo.UsagePeriodStartTime.Month == 1 && myEntryInfo.UsagePeriodStartTime.Day == 1)
            {
                isActivated = false;       //Not started
            }

            // The start time is taken as UTC.
            startDate = new DateTime((int)myEntryInfo.UsagePeriodStartTime.Year, (int)myEntryInfo.UsagePeriodStartTime.Month, (int)myEntryInfo.UsagePeriodStartTime.Day,
                                     (int)myEntryInfo.UsagePeriodStartTime.Hours, (int)myEntryInfo.UsagePeriodStartTime.Minutes, (int)myEntryInfo.UsagePeriodStartTime.Seconds, 0, DateTimeKind.Utc);     // Only valid if isActivated

            return true;
        }

        private bool GetExpiredLicenseInfo(CmAccess2 cmacc)
        {
            HCMSysEntry hcmse;

            // Adding Force to local-only access lets the denied license still be opened so its
            // timed details can be read. The caller's access object gets these flags.
            cmacc.Ctrl = CmAccess.Option.LocalOnly | CmAccess.Option.Force;
           
            hcmse = cm.CmAccess2(CmAccessOption.UseLocalKeyOnly, cmacc);

            if (hcmse == null)
            {
                return false;
            }

            // The handle is released whether or not the query succeeds.
            bool result = GetTimedLicenseInfo(hcmse);

            cm.CmRelease(hcmse);

            return result;
        }

        private bool ActivateUsagePeriod(HCMSysEntry hcmse)
        {
            const uint cspNumber = 0x1115D7F4;
            const uint protRow2Value = 0x20000000;

            // The encryption key comes from the UTF-8 bytes of the key string, without a
            // byte-order mark.
            byte[] key = new UTF8Encoding(false).GetBytes(briverixEncryptionKey);
            byte[] data = new byte[key.Length];

            Array.Copy(key, 0, data, 0, key.Length);

            CmCrypt2 myCrypt = new CmCrypt2();

            myCrypt.BaseCrypt.Ctrl = default(CmBaseCrypt.Option);
            myCrypt.BaseCrypt.EncryptionCode = cspNumber;
            myCrypt.BaseCrypt.EncryptionCodeOptions = protRow2Value;

            // A new random 16-byte init key is made for each activation request.
            byte[] initKey = new byte[16];

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(initKey);
            }
            myCrypt.InitKey = initKey;

            // CmCrypt2 is run with the ActivateUsagePeriod option on the given handle.
            bool result = cm.CmCrypt2(hcmse, CmCryptOption.ActivateUsagePeriod, myCrypt, key);
          
            // The timed-license fields are refreshed whatever the activation result, so they
            // reflect the container after the attempt.
            GetTimedLicenseInfo(hcmse);

            return result;
        }

        /// <summary>
        /// Reopens the container that ReadCMkeys saved in the cont* fields. It returns false when
        /// that container can no longer be opened.
        /// </summary>
        bool ActivateUsagePeriod()
        {
            CmAccess2 myAccess = new CmAccess2();

            myAccess.Ctrl = CmAccess.Option.LocalOnly;
            myAccess.FirmCode = briverixCMFirmCode;
            myAccess.ProductCode = contProductCode;
            myAccess.BoxMask = contBoxMask;
            myAccess.SerialNumber = contSerialNumber;

            HCMSysEntry myHandle = cm.CmAccess2(contAccOpt, myAccess);

            if (myHandle == null)
            {
                return false;
            }

            bool result = ActivateUsagePeriod(myHandle);

            // The handle is released after activation, whatever the result.
            cm.CmRelease(myHandle);

            return result;
        }
    }
}
