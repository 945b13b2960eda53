/*
 * Turns the edition reported by a software-protection object into feature permissions, limits and
 * option sets for the rest of the application. The constructor runs a start-up initializer and
 * creates the protection object. It subscribes to that object's program-type change event,
 * optionally starts polling, then takes a first snapshot of the program type, program name and
 * boolean flags. Most boolean properties return fields that FillInBooleanProperties computes from
 * the cached type, while license attributes, usage period, expiry date, key version error and
 * printer counts read the protection object on each access. Enum-valued properties switch on the
 * cached type and return flag combinations of languages, field sources and printer drivers. When
 * the protection object reports a new type, the snapshot is rebuilt and OnFeaturesChanged is
 * raised so callers can re-read.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Briverix.Easylabel.CSharpLibrary;
using Briverix.Easylabel.SoftwareProtection;

namespace Briverix.Easylabel.Features
{
    /// <summary>
    /// Holds one snapshot of the current program type and the values derived from it. The snapshot
    /// is rebuilt only in the constructor and in the program-type change handler, so reads between
    /// those two points see values that agree with each other. Constructing an instance has side
    /// effects: it runs the start-up initializer, creates a protection object and may start
    /// polling.
    /// </summary>
    public class EasylabelFeatures
    {
        // Class members - fundamental
        private ProgramType theEasylabelProgramType;
        /// <summary>
        /// Log handed in by the four-argument constructor and passed on to the protection object.
        /// It may be null, because the three shorter constructors pass null. This class never
        /// writes to it directly.
        /// </summary>
        private System.Diagnostics.EventLog theLog;
        /// <summary>
        /// Protection object created and owned by this instance. It supplies the program type,
        /// license flags, printer count, start date, usage period and key version state. Its change
        /// event is the only route by which the cached fields here are refreshed after
        /// construction.
        /// </summary>
        private EasylabelSoftwareProtection theSoftwareProtection;

        // Class members - query results
        private string programName;
        /// <summary>
        /// These booleans are all assigned together by FillInBooleanProperties, and each matching
        /// public property returns its field unchanged. To change which editions get a feature,
        /// edit the corresponding expression in that method, not the property. Any field it does
        /// not assign keeps the default false.
        /// </summary>
        private bool barcodeAuxiliaryCharactersFeature;
        private bool barcodeDataInvalidateFeature;
        private bool twoDimensionalBarcodesFeature;
        private bool multisourceBarcodesFeature;
        private bool barcodeWizardFeature;
        private bool barcodeSourceLimitFeature;
        private bool commandFileProcessingFeature;
        private bool commandFileDestinationFilesAllowedFeature;
        private bool dataInputValidateFeature;
        private bool databaseSupportFeature;
        private bool databaseCrossReferenceCheckFeature;
        private bool dateAndTimeOffsetFeature;
        private bool printFormatDefinitionFeature;
        private bool cancelFormatEditWithoutSaveFeature;
        private bool incrementingFieldsFeature;
        private bool createOrUseJobListFeature;
        private bool fieldLockingFeature;
        private bool memoryCardDownloadFeature;
        private bool pageHeaderSourceLimitFeature;
        private bool pictureFieldSourceLimitFeature;
        private bool printToFileFeature;
        private bool windowsPrintersFeature;
        private bool replaceFilesFeature;
        private bool reportGenerationFeature;
        private bool rfidTagsFeature;
        private bool rfidDataInvalidateFeature;
        private bool savePrintQueueFeature;
        private bool searchPathsFeature;
        private bool serialFilesFeature;
        private bool demoTextOverlayFeature;
        private bool switchBoxesFeature;
        private bool executeUnderTerminalServerFeature;
        private bool demoModeUnderTerminalServerFeature;
        private bool multisourceTextFieldFeature;
        private bool paragraphSourceLimitFeature;
        private bool textAuxiliaryCharactersFeature;
        private bool textFieldFillFeature;
        private bool paragraphFieldsFeature;
        private bool slantedOrCurvedTextFeature;
        private bool textFieldSourceOfPrintedDateOrTimeFeature;
        private bool textCustomFormattingOnlyFeature;
        private bool userLoggingFeature;
        private bool userProceduresFeature;
        private bool formatIsPrintableByPrintOnlyVersion;
        private bool mirrorImagePrinting;
        private bool allowBlanks;
        private bool validationOptions;
        private bool externalFileSource;
        private bool fieldIncrementDecrement;
        private bool allowActiveXFeature;
        private bool allowLogReader;
        private bool allowXML;
        /// <summary>
        /// Unlike the other flags, this one also depends on the reseller and super-key state of the
        /// protection object, as captured when FillInBooleanProperties last ran.
        /// </summary>
        private bool allowNetPrintServer;
        private bool formatHistory;
        private bool fileDeleteLogging;
        private bool printImageLogging;
        private bool databaseLogging;
        private bool formatChangeReason;
        private bool verifyUserBeforeSave;
        private bool duplicateSerialNumber;
        private bool allowLabelcom;
        private bool allowChangingFixedFieldsWhenPrinting;
        /// <summary>
        /// Exposed through the AllowVoiceCode property rather than a property named after the
        /// field.
        /// </summary>
        private bool voiceCode;
        /// <summary>
        /// Exposed through the AllowHistoryLogging property.
        /// </summary>
        private bool historyLogging;
        private bool isSystemWaveBuild;
        private bool allergenHighlightingFeature;

        //
        // Event for when anything changes
        //
        public delegate void FeaturesChangedEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only after a program-type change, and only once the cached program type, program
        /// name and flags have been recomputed. Handlers can therefore read the new values straight
        /// away. The sender and arguments passed on are those the protection object raised.
        /// </summary>
        public event FeaturesChangedEventHandler OnFeaturesChanged;

        #region Public Properties

        /// <summary>
        /// TheEasylabelProgramType attribute
        /// </summary>
        public ProgramType TheEasylabelProgramType
        {
            get
            {
                // Returns the snapshot, not a live value. It can differ from the protection
                // object's current type until the change event has been handled.
                return theEasylabelProgramType;
            }
        }

        /// <summary>
        /// LicenseAttributes attribute
        /// </summary>
        public LicenseAttributes LicenseAttributes
        {
            get
            {
                // Built as a flags combination starting from None, with each independent check
                // ORing in its own bit, so several bits can be set at once. For example, an
                // activated, timed reseller key yields Reseller | Timed | Activated. If no check
                // passes, None is returned.
                LicenseAttributes returnValue;

                returnValue = Features.LicenseAttributes.None;

                if (theSoftwareProtection.ResellerVersion)
                    returnValue |= Features.LicenseAttributes.Reseller;

                if (theSoftwareProtection.BriverixSuperKey)
                    returnValue |= Features.LicenseAttributes.Super;

                // The Demo bit is taken from the cached program type. The other five bits are read
                // live from the protection object on every access.
                if (theEasylabelProgramType == ProgramType.Demo)
                    returnValue |= Features.LicenseAttributes.Demo;

                if (theSoftwareProtection.Timed)
                    returnValue |= Features.LicenseAttributes.Timed;

                if (theSoftwareProtection.Activated)
                    returnValue |= Features.LicenseAttributes.Activated;

                if (theSoftwareProtection.Expired)
                    returnValue |= Features.LicenseAttributes.Expired;

                return returnValue;
            }
        }

        /// <summary>
        /// UsagePeriod attribute
        /// </summary>
        public TimeSpan UsagePeriod
        {
            get
            {
                // Passed straight through on every access. It is never cached, so it can change
                // without the change event firing.
                return theSoftwareProtection.UsagePeriod;
            }
        }

        /// <summary>
        /// ExpireDate attribute
        /// </summary>
        public DateTime ExpireDate
        {
            get
            {
                // The expiry is the start date converted to local time and then extended by the
                // usage period. DateTime.ToLocalTime leaves a value of kind Local unchanged and
                // treats an Unspecified value as UTC. Example: a UTC start at 00:00 with a 30-day
                // period, read in a UTC+1 zone, gives 01:00 local time thirty days later.
                DateTime localTime = theSoftwareProtection.StartDate;
                localTime = localTime.ToLocalTime();
                // DateTime.Add returns a new value and throws ArgumentOutOfRangeException if the
                // result would pass DateTime.MaxValue.
                return localTime.Add(theSoftwareProtection.UsagePeriod);
            }
        }

        /// <summary>
        /// BarcodeAuxiliaryCharacters attribute
        /// </summary>
        public bool BarcodeAuxiliaryCharacters
        {
            get
            {
                return barcodeAuxiliaryCharactersFeature;
            }
        }

        /// <summary>
        /// BarcodeDataInvalidate attribute
        /// </summary>
        public bool BarcodeDataInvalidate
        {
            get
            {
                // True only for the Demo program type.
                return barcodeDataInvalidateFeature;
            }
        }

        /// <summary>
        /// TwoDimensionalBarcodes attribute
        /// </summary>
        public bool TwoDimensionalBarcodes
        {
            get
            {
                // Same edition list as the barcode auxiliary characters, multisource barcodes and
                // barcode wizard flags: the P8000, P8000e, P8400, P850, Demo and three
                // MarkUsIndirect types.
                return twoDimensionalBarcodesFeature;
            }
        }

        /// <summary>
        /// MultisourceBarcodes attribute
        /// </summary>
        public bool MultisourceBarcodes
        {
            get
            {
                return multisourceBarcodesFeature;
            }
        }

        /// <summary>
        /// BarcodeWizard attribute
        /// </summary>
        public bool BarcodeWizard
        {
            get
            {
                return barcodeWizardFeature;
            }
        }

        /// <summary>
        /// BarcodeSourceLimit attribute
        /// </summary>
        public bool BarcodeSourceLimit
        {
            get
            {
                // True for exactly the eight restricted types that NumberofFieldsIsLimited caps at
                // 25 fields. The page header, picture field and text custom formatting flags use
                // the same list.
                return barcodeSourceLimitFeature;
            }
        }

        /// <summary>
        /// CommandFileProcessing attribute
        /// </summary>
        public bool CommandFileProcessing
        {
            get
            {
                // Unlike most neighbouring lists, MarkUsIndirectPrintOnly is not included here.
                return commandFileProcessingFeature;
            }
        }

        /// <summary>
        /// CommandFileDestinationFilesAllowed attribute
        /// </summary>
        public bool CommandFileDestinationFilesAllowed
        {
            get
            {
                // Assigned with an inequality, so it is true for every program type except Demo,
                // including types no other flag names.
                return commandFileDestinationFilesAllowedFeature;
            }
        }

        /// <summary>
        /// DataInputValidate attribute
        /// </summary>
        public bool DataInputValidate
        {
            get
            {
                return dataInputValidateFeature;
            }
        }

        /// <summary>
        /// DatabaseSupport attribute
        /// </summary>
        public bool DatabaseSupport
        {
            get
            {
                return databaseSupportFeature;
            }
        }

        /// <summary>
        /// DatabaseCrossReferenceCheck attribute
        /// </summary>
        public bool DatabaseCrossReferenceCheck
        {
            get
            {
                return databaseCrossReferenceCheckFeature;
            }
        }

        /// <summary>
        /// DateAndTimeOffset attribute
        /// </summary>
        public bool DateAndTimeOffset
        {
            get
            {
                return dateAndTimeOffsetFeature;
            }
        }

        /// <summary>
        /// PrintFormatDefinition attribute
        /// </summary>
        public bool PrintFormatDefinition
        {
            get
            {
                return printFormatDefinitionFeature;
            }
        }

        /// <summary>
        /// CancelFormatEditWithoutSave attribute
        /// </summary>
        public bool CancelFormatEditWithoutSave
        {
            get
            {
                // Assigned with an inequality, so it is false only for P8000 and true for every
                // other type.
                return cancelFormatEditWithoutSaveFeature;
            }
        }

        /// <summary>
        /// IncrementingFields attribute
        /// </summary>
        public bool IncrementingFields
        {
            get
            {
                return incrementingFieldsFeature;
            }
        }

        /// <summary>
        /// CreateOrUseJobList attribute
        /// </summary>
        public bool CreateOrUseJobList
        {
            get
            {
                return createOrUseJobListFeature;
            }
        }

        /// <summary>
        /// FieldLocking attribute
        /// </summary>
        public bool FieldLocking
        {
            get
            {
                // Set unconditionally, so it is true for every edition.
                return fieldLockingFeature;
            }
        }

        /// <summary>
        /// MemoryCardDownload attribute
        /// </summary>
        public bool MemoryCardDownload
        {
            get
            {
                // Demo is not included, but P8500e is, which differs from most neighbouring lists.
                return memoryCardDownloadFeature;
            }
        }

        /// <summary>
        /// PageHeaderSourceLimit attribute
        /// </summary>
        public bool PageHeaderSourceLimit
        {
            get
            {
                return pageHeaderSourceLimitFeature;
            }
        }

        /// <summary>
        /// PictureFieldSourceLimit attribute
        /// </summary>
        public bool PictureFieldSourceLimit
        {
            get
            {
                return pictureFieldSourceLimitFeature;
            }
        }

        /// <summary>
        /// PrintToFile attribute
        /// </summary>
        public bool PrintToFile
        {
            get
            {
                // Neither Demo nor P8500e is included.
                return printToFileFeature;
            }
        }

        /// <summary>
        /// WindowsPrinters attribute
        /// </summary>
        public bool WindowsPrinters
        {
            get
            {
                return windowsPrintersFeature;
            }
        }

        /// <summary>
        /// ReplaceFiles attribute
        /// </summary>
        public bool ReplaceFiles
        {
            get
            {
                return replaceFilesFeature;
            }
        }

        /// <summary>
        /// ReportGeneration attribute
        /// </summary>
        public bool ReportGeneration
        {
            get
            {
                return reportGenerationFeature;
            }
        }

        /// <summary>
        /// RFIDTags attribute
        /// </summary>
        public bool RFIDTags
        {
            get
            {
                // P8400 and MarkUsIndirectPrintOnly are both left out, unlike most full-edition
                // lists.
                return rfidTagsFeature;
            }
        }

        /// <summary>
        /// RFIDDataInvalidate attribute
        /// </summary>
        public bool RFIDDataInvalidate
        {
            get
            {
                // True only for the Demo program type.
                return rfidDataInvalidateFeature;
            }
        }

        /// <summary>
        /// SavePrintQueue attribute
        /// </summary>
        public bool SavePrintQueue
        {
            get
            {
                return savePrintQueueFeature;
            }
        }

        /// <summary>
        /// SearchPaths attribute
        /// </summary>
        public bool SearchPaths
        {
            get
            {
                return searchPathsFeature;
            }
        }

        /// <summary>
        /// SerialFiles attribute
        /// </summary>
        public bool SerialFiles
        {
            get
            {
                return serialFilesFeature;
            }
        }

        /// <summary>
        /// DemoTextOverlay attribute
        /// </summary>
        public bool DemoTextOverlay
        {
            get
            {
                // True only for the Demo program type.
                return demoTextOverlayFeature;
            }
        }

        /// <summary>
        /// SwitchBoxes attribute
        /// </summary>
        public bool SwitchBoxes
        {
            get
            {
                return switchBoxesFeature;
            }
        }

        /// <summary>
        /// ExecuteUnderTerminalServer attribute
        /// </summary>
        public bool ExecuteUnderTerminalServer
        {
            get
            {
                // Limited to five types: P8000e, P8400, P850, MarkUsIndirectInstoreOnly and Demo;
                // P8000 is not among them.
                return executeUnderTerminalServerFeature;
            }
        }

        /// <summary>
        /// DemoModeUnderTerminalServer attribute
        /// </summary>
        public bool DemoModeUnderTerminalServer
        {
            get
            {
                // Same list as the terminal-server flag minus MarkUsIndirectInstoreOnly.
                return demoModeUnderTerminalServerFeature;
            }
        }

        /// <summary>
        /// MultisourceTextField attribute
        /// </summary>
        public bool MultisourceTextField
        {
            get
            {
                return multisourceTextFieldFeature;
            }
        }

        /// <summary>
        /// ParagraphSourceLimit attribute
        /// </summary>
        public bool ParagraphSourceLimit
        {
            get
            {
                // True only for P8500e.
                return paragraphSourceLimitFeature;
            }
        }

        /// <summary>
        /// TextAuxiliaryCharacters attribute
        /// </summary>
        public bool TextAuxiliaryCharacters
        {
            get
            {
                return textAuxiliaryCharactersFeature;
            }
        }

        /// <summary>
        /// TextFieldFill attribute
        /// </summary>
        public bool TextFieldFill
        {
            get
            {
                return textFieldFillFeature;
            }
        }

        /// <summary>
        /// ParagraphFields attribute
        /// </summary>
        public bool ParagraphFields
        {
            get
            {
                return paragraphFieldsFeature;
            }
        }

        /// <summary>
        /// SlantedOrCurvedText attribute
        /// </summary>
        public bool SlantedOrCurvedText
        {
            get
            {
                return slantedOrCurvedTextFeature;
            }
        }

        /// <summary>
        /// TextFieldSourceOfPrintedDateOrTime attribute
        /// </summary>
        public bool TextFieldSourceOfPrintedDateOrTime
        {
            get
            {
                return textFieldSourceOfPrintedDateOrTimeFeature;
            }
        }

        /// <summary>
        /// TextCustomFormattingOnly attribute
        /// </summary>
        public bool TextCustomFormattingOnly
        {
            get
            {
                // Uses the eight-type restricted list shared with the source-limit flags.
                return textCustomFormattingOnlyFeature;
            }
        }

        /// <summary>
        /// UserLogging attribute
        /// </summary>
        public bool UserLogging
        {
            get
            {
                return userLoggingFeature;
            }
        }

        /// <summary>
        /// UserProcedures attribute
        /// </summary>
        public bool UserProcedures
        {
            get
            {
                return userProceduresFeature;
            }
        }

        /// <summary>
        /// FormatIsPrintableByPrintOnlyVersion attribute
        /// </summary>
        public bool FormatIsPrintableByPrintOnlyVersion
        {
            get
            {
                // Demo and MarkUsIndirectPrintOnly are both excluded here.
                return formatIsPrintableByPrintOnlyVersion;
            }
        }

        /// <summary>
        /// MirrorImagePrinting attribute
        /// </summary>
        public bool MirrorImagePrinting
        {
            get
            {
                return mirrorImagePrinting;
            }
        }

        /// <summary>
        /// AllowBlanks attribute
        /// </summary>
        public bool AllowBlanks
        {
            get
            {
                return allowBlanks;
            }
        }

        /// <summary>
        /// ValidationOptions attribute
        /// </summary>
        public bool ValidationOptions
        {
            get
            {
                return validationOptions;
            }
        }

        /// <summary>
        /// ExternalFileSource attribute
        /// </summary>
        public bool ExternalFileSource
        {
            get
            {
                return externalFileSource;
            }
        }

        /// <summary>
        /// FieldIncrementDecrement attribute
        /// </summary>
        public bool FieldIncrementDecrement
        {
            get
            {
                return fieldIncrementDecrement;
            }
        }

        /// <summary>
        /// AllowActiveX attribute
        /// </summary>
        public bool AllowActiveX
        {
            get
            {
                return allowActiveXFeature;
            }
        }

        /// <summary>
        /// AllowLogReader attribute
        /// </summary>
        public bool AllowLogReader
        {
            get
            {
                return allowLogReader;
            }
        }

        /// <summary>
        /// AllowXML attribute
        /// </summary>
        public bool AllowXML
        {
            get
            {
                // Only P8000e, P8400 and Demo get this. XMLPrinterCount is computed separately and
                // still returns a number when this is false.
                return allowXML;
            }
        }

        /// <summary>
        /// XMLPrinterCount attribute
        /// </summary>
        public int XMLPrinterCount
        {
            get
            {
                // The count is chosen in order. Demo always gets 1, whatever the key holds.
                // Otherwise a nonzero printer count from the protection object is returned as is.
                // Zero falls back to 3. Example: a P8000 key with count 0 returns 3; with count 5
                // it returns 5.
                if (theEasylabelProgramType == ProgramType.Demo)
                    return 1;

                if (theSoftwareProtection.PrinterCount != 0)
                    return theSoftwareProtection.PrinterCount;

                return 3;
            }
        }

        /// <summary>
        /// AllowNetPrintServer attribute
        /// </summary>
        public bool AllowNetPrintServer
        {
            get
            {
                // Reflects reseller and super-key state only as of the last snapshot. A change in
                // those key flags without a program-type change is not seen here until the change
                // event fires.
                return allowNetPrintServer;
            }
        }

        /// <summary>
        /// NetPrintServerPrinterCount attribute
        /// </summary>
        public int NetPrintServerPrinterCount
        {
            get
            {
                // Computed exactly like XMLPrinterCount, so the two limits always match. Changing
                // one without the other would break that.
                if (theEasylabelProgramType == ProgramType.Demo)
                    return 1;

                if (theSoftwareProtection.PrinterCount != 0)
                    return theSoftwareProtection.PrinterCount;

                return 3;
            }
        }

        /// <summary>
        /// FormatHistory attribute
        /// </summary>
        public bool FormatHistory
        {
            get
            {
                return formatHistory;
            }
        }

        /// <summary>
        /// FileDeleteLogging attribute
        /// </summary>
        public bool FileDeleteLogging
        {
            get
            {
                return fileDeleteLogging;
            }
        }

        /// <summary>
        /// PrintImageLogging attribute
        /// </summary>
        public bool PrintImageLogging
        {
            get
            {
                return printImageLogging;
            }
        }

        /// <summary>
        /// DatabaseLogging attribute
        /// </summary>
        public bool DatabaseLogging
        {
            get
            {
                return databaseLogging;
            }
        }

        /// <summary>
        /// FormatChangeReason attribute
        /// </summary>
        public bool FormatChangeReason
        {
            get
            {
                return formatChangeReason;
            }
        }

        /// <summary>
        /// VerifyUserBeforeSave attribute
        /// </summary>
        public bool VerifyUserBeforeSave
        {
            get
            {
                return verifyUserBeforeSave;
            }
        }

        /// <summary>
        /// DuplicateSerialNumber attribute
        /// </summary>
        public bool DuplicateSerialNumber
        {
            get
            {
                return duplicateSerialNumber;
            }
        }

        /// <summary>
        /// AllowLabelcom attribute
        /// </summary>
        public bool AllowLabelcom
        {
            get
            {
                return allowLabelcom;
            }
        }

        /// <summary>
        /// AllowVoiceCode attribute
        /// </summary>
        public bool AllowVoiceCode
        {
            get
            {
                // Reads the voiceCode field that FillInBooleanProperties sets for seven types;
                // P8400 is not among them.
                return voiceCode;
            }
        }

        /// <summary>
        /// AllowHistoryLogging attribute
        /// </summary>
        public bool AllowHistoryLogging
        {
            get
            {
                // Reads the historyLogging field, which is set for only four types: P8000, P8000e,
                // P850 and MarkUsIndirectInstoreOnly.
                return historyLogging;
            }
        }

        /// <summary>
        /// AllowChangingFixedFieldsWhenPrinting attribute
        /// </summary>
        public bool AllowChangingFixedFieldsWhenPrinting
        {
            get
            {
                // Assigned with an inequality, so it is false only for MarkUsIndirect.
                return allowChangingFixedFieldsWhenPrinting;
            }
        }

        /// <summary>
        /// ProgramName attribute
        /// </summary>
        public string ProgramName
        {
            get
            {
                // Rebuilt together with the program type in SetChangeableClassProperties, so it
                // follows edition changes.
                return programName;
            }
        }

        /// <summary>
        /// VersionNumber attribute
        /// </summary>
        public string VersionNumber
        {
            get
            {
                // Reports the version of the assembly that contains this class, since
                // GetExecutingAssembly is used, not the entry assembly. It is formatted as a
                // dotted string such as 1.2.3.4.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// KeyVersionError attribute
        /// </summary>
        public bool KeyVersionError
        {
            get
            {
                // Read live from the protection object on every access, not part of the cached
                // snapshot.
                return theSoftwareProtection.KeyVersionError;
            }
        }

        /// <summary>
        /// SystemWaveBuild attribute
        /// </summary>
        public bool SystemWaveBuild
        {
            get
            {
                return this.isSystemWaveBuild;
            }
        }

        /// <summary>
        /// AllergenHighlighting attribute
        /// </summary>
        public bool AllergenHighlighting
        {
            get
            {
                return this.allergenHighlightingFeature;
            }
        }

        /// <summary>
        /// DefaultUserInterfaceLanguage attribute
        /// </summary>
        public UserInterfaceLanguageType DefaultUserInterfaceLanguage
        {
            get
            {

                // Four types map to Dutch, P8400M maps to German, and every other type, Demo
                // included, falls through to English. The chosen language is always contained in
                // the set AvailableLanguages returns for the same type, with or without a super
                // key. A change to either switch must keep that true.
                switch (this.theEasylabelProgramType)
                {
                    case ProgramType.Label1:
                    case ProgramType.Label1Partner:
                    case ProgramType.Label1WebPrinting:
                    case ProgramType.P85000M:
                        {
                            return UserInterfaceLanguageType.Dutch;
                        }
                    case ProgramType.P8400M:
                        {
                            return UserInterfaceLanguageType.German;
                        }
                    default:
                        {
                            return UserInterfaceLanguageType.English;
                        }
                }

            }
        }

        /// <summary>
        /// AvailableLanguages attribute
        /// </summary>
        public UserInterfaceLanguageType AvailableLanguages
        {
            get
            {
                // The super-key check comes before the edition switch, so it overrides every
                // edition restriction. It returns the full fourteen-language set, Chinese
                // included. The result is a flags combination; callers test membership with a
                // bitwise AND or HasFlag.
                if (theSoftwareProtection.BriverixSuperKey)
                    return (UserInterfaceLanguageType.Dutch | UserInterfaceLanguageType.English |
                        UserInterfaceLanguageType.French | UserInterfaceLanguageType.German |
                        UserInterfaceLanguageType.Czech | UserInterfaceLanguageType.Italian | UserInterfaceLanguageType.Spanish
                        | UserInterfaceLanguageType.Portuguese | UserInterfaceLanguageType.Slovenian
                        | UserInterfaceLanguageType.Polish | UserInterfaceLanguageType.Swedish | UserInterfaceLanguageType.Russian
                        | UserInterfaceLanguageType.Slovak | UserInterfaceLanguageType.Chinese);

                switch (theEasylabelProgramType)
                {
                    // These four restricted types get Dutch only, which matches their Dutch
                    // default.
                    case ProgramType.Label1:
                    case ProgramType.Label1Partner:
                    case ProgramType.P85000M:
                    case ProgramType.Label1WebPrinting:
                        {
                            return (UserInterfaceLanguageType.Dutch);
                        }

                    case ProgramType.P8500:
                    case ProgramType.PrintMaster85:
                        {
                            // P8500 and PrintMaster85 get thirteen languages: the full set without
                            // Chinese.
                            return (UserInterfaceLanguageType.Dutch | UserInterfaceLanguageType.English |
                                UserInterfaceLanguageType.French | UserInterfaceLanguageType.German | UserInterfaceLanguageType.Italian |
                                UserInterfaceLanguageType.Spanish | UserInterfaceLanguageType.Portuguese | UserInterfaceLanguageType.Czech |
                                UserInterfaceLanguageType.Slovenian | UserInterfaceLanguageType.Polish | UserInterfaceLanguageType.Swedish |
                                UserInterfaceLanguageType.Russian | UserInterfaceLanguageType.Slovak);
                        }

                    case ProgramType.P8400M:
                        {
                            // P8400M is limited to German and Czech, and its default is German.
                            return (UserInterfaceLanguageType.German | UserInterfaceLanguageType.Czech);
                        }

                    default:
                        {
                            // Every other type, Demo included, gets the same fourteen flags as the
                            // super-key branch, just listed in a different order.
                            return (UserInterfaceLanguageType.Dutch | UserInterfaceLanguageType.English |
                                UserInterfaceLanguageType.French | UserInterfaceLanguageType.German | UserInterfaceLanguageType.Italian |
                                UserInterfaceLanguageType.Spanish | UserInterfaceLanguageType.Portuguese | UserInterfaceLanguageType.Czech |
                                UserInterfaceLanguageType.Slovenian | UserInterfaceLanguageType.Polish | UserInterfaceLanguageType.Swedish |
                                UserInterfaceLanguageType.Russian | UserInterfaceLanguageType.Slovak | UserInterfaceLanguageType.Chinese);
                        }
                }
            }
        }

        /// <summary>
        /// CompanyContactInformation attribute
        /// </summary>
        public CompanyContactInformationType CompanyContactInformation
        {
            get
            {
                // Only P8400M shows the other contact information; every other edition, including
                // Demo, shows Briverix.
                if (theEasylabelProgramType == ProgramType.P8400M)
                    return CompanyContactInformationType.ShowElrofen;

                return CompanyContactInformationType.ShowBriverix;
            }
        }

        /// <summary>
        /// FieldSources attribute
        /// </summary>
        public FieldSourceType FieldSources
        {
            get
            {
                // There are three tiers. The eight restricted types get five basic sources.
                // MarkUsIndirectPrintOnly gets thirteen sources, adding RFID, AOI, date, time,
                // counter and calculated sources. Every other type, Demo included, gets those
                // thirteen plus Lookup.
                switch (theEasylabelProgramType)
                {
                    case ProgramType.Label1:
                    case ProgramType.P8500:
                    case ProgramType.P8400M:
                    case ProgramType.P85000M:
                    case ProgramType.P8500e:
                    case ProgramType.Label1Partner:
                    case ProgramType.Label1WebPrinting:
                    case ProgramType.PrintMaster85:
                        {
                            return ((FieldSourceType.User | FieldSourceType.Database | FieldSourceType.ExternalProgram | FieldSourceType.Serial |
                                FieldSourceType.Fixed));
                        }

                    case ProgramType.MarkUsIndirectPrintOnly:
                        {
                            return ((FieldSourceType.User | FieldSourceType.Database | FieldSourceType.ExternalProgram | FieldSourceType.Serial |
                                FieldSourceType.RFID | FieldSourceType.AOI | FieldSourceType.RFIDSingleSourceOnly |
                                FieldSourceType.BarcodeSourceOnly | FieldSourceType.Fixed | FieldSourceType.Date |
                                FieldSourceType.Time | FieldSourceType.Counter | FieldSourceType.Calculated));
                        }

                    default:
                        {
                            return ((FieldSourceType.User | FieldSourceType.Database | FieldSourceType.ExternalProgram | FieldSourceType.Serial |
                                FieldSourceType.RFID | FieldSourceType.AOI | FieldSourceType.RFIDSingleSourceOnly |
                                FieldSourceType.BarcodeSourceOnly | FieldSourceType.Fixed | FieldSourceType.Date |
                                FieldSourceType.Time | FieldSourceType.Counter | FieldSourceType.Calculated | FieldSourceType.Lookup));
                        }
                }
            }
        }

        /// <summary>
        /// AvailablePrinterDrivers attribute
        /// </summary>
        public PrinterDriversType AvailablePrinterDrivers
        {
            get
            {
                // Most restricted types get exactly one driver flag, and P8500 and P8400M share
                // one. P85000M gets the union of the three single drivers assigned to Label1,
                // Label1WebPrinting and Label1Partner. P8500e is not listed, so it falls to the
                // default with all nineteen flags, as do Demo and the full editions.
                switch (theEasylabelProgramType)
                {
                    case ProgramType.Label1:
                        {
                            return (PrinterDriversType.HPLaserJet4000Series);
                        }

                    case ProgramType.P8500:
                    case ProgramType.P8400M:
                        {
                            return (PrinterDriversType.NIIMBOTB21);
                        }

                    case ProgramType.Label1WebPrinting:
                        {
                            return (PrinterDriversType.ZebraStripe);
                        }

                    case ProgramType.Label1Partner:
                        {
                            return (PrinterDriversType.Zebra500XiIiIII);
                        }

                    case ProgramType.PrintMaster85:
                        {
                            return (PrinterDriversType.Zebra96XiIiIIIIV);
                        }

                    case ProgramType.P85000M:
                        {
                            return (PrinterDriversType.HPLaserJet4000Series | PrinterDriversType.ZebraStripe |
                                PrinterDriversType.Zebra500XiIiIII);
                        }

                    default:
                        {
                            // Most any printer types are allowed in this case
                            return (PrinterDriversType.HPLaserJet4000Series | PrinterDriversType.NIIMBOTB21 |
                                PrinterDriversType.ZebraStripe | PrinterDriversType.Zebra500XiIiIII |
                                PrinterDriversType.Zebra96XiIiIIIIV | PrinterDriversType.MarkUsIndirect |
                                PrinterDriversType.MarkUsSpectrum | PrinterDriversType.Datamax085EM |
                                PrinterDriversType.Loftware | PrinterDriversType.CabA4 |
                                PrinterDriversType.SatoMBSeries | PrinterDriversType.Intermec2400 |
                                PrinterDriversType.OkiMicroLine | PrinterDriversType.MonarchXM |
                                PrinterDriversType.AvantGarde | PrinterDriversType.NelsonCX400 |
                                PrinterDriversType.DTSeries | PrinterDriversType.HP | PrinterDriversType.W320);
                        }
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// EasylabelFeatures constructor
        /// </summary>
        public EasylabelFeatures(Boolean AllowSwitchingToMultiUser)
            : this(AllowSwitchingToMultiUser, false, null, true)
        {

        }

        /// <summary>
        /// EasylabelFeatures constructor
        /// </summary>
        public EasylabelFeatures(Boolean AllowSwitchingToMultiUser, Boolean EnablePolling)
            : this(AllowSwitchingToMultiUser, EnablePolling, null, true)
        {

        }

        /// <summary>
        /// EasylabelFeatures constructor
        /// </summary>
        public EasylabelFeatures(Boolean AllowSwitchingToMultiUser, Boolean EnablePolling, Boolean showWindow)
            : this(AllowSwitchingToMultiUser, EnablePolling, null, showWindow)
        {

        }

        /// <summary>
        /// EasylabelFeatures constructor
        /// </summary>
        public EasylabelFeatures(Boolean AllowSwitchingToMultiUser, Boolean EnablePolling, EventLog theLogToUse, Boolean showWindow)
        {
            // to be sure software protection is ready
            Briverix.Easylabel.Initialize.StartUp.StartEasy();

            // Stored before the protection object is built, because it is passed into that
            // object's constructor.
            this.theLog = theLogToUse;

            // The shorter overloads forward fixed values here. They pass a null log, and the one-
            // and two-argument forms pass true for showWindow. The one-argument form also turns
            // polling off.
            this.theSoftwareProtection = new EasylabelSoftwareProtection(AllowSwitchingToMultiUser, this.theLog, showWindow);

            // The handler is attached before polling starts, so a program-type change raised once
            // polling runs is routed to the handler.
            this.theSoftwareProtection.OnProgramTypeChanged += new EasylabelSoftwareProtection.ProgramTypeChangedEventHandler(this.theSoftwareProtection_OnProgramTypeChanged);

            // Polling starts only on request. Without it, the snapshot taken below stays as it is
            // unless the protection object raises its change event by itself.
            if (EnablePolling)
                this.theSoftwareProtection.StartPolling();

            // The first snapshot must be the last step. Before it runs, the program type is the
            // enum's default value, every boolean flag is false and the program name is null.
            SetChangeableClassProperties();
        }

        /// <summary>
        /// CommandFileRecordsAreLimited method 
        /// </summary>
        /// <param name="maxRecords">the maximum # of records allowed</param>
        public Boolean CommandFileRecordsAreLimited(ref int maxRecords)
        {
            // The limit methods share one pattern. The return value says whether a limit applies,
            // and the ref argument is written only when it does, so on false the caller's value is
            // left unchanged. Here only Demo is limited, to 3.
            if (theEasylabelProgramType == ProgramType.Demo)
            {
                maxRecords = 3;		// # of command files functionalty is limited to processing batches 3 times	
                return true;
            }
            return false;   // no, # of command files functionalty is not limited	
        }

        /// <summary>
        /// NumberofBatchesIsLimited method 
        /// </summary>
        /// <param name="maxBatches">the maximum # of batches allowed</param>
        public Boolean NumberofBatchesIsLimited(ref int maxBatches)
        {
            // Demo is tested first, so a Demo reseller key gets 3, not 10. A non-Demo reseller key
            // gets 10, and anything else is unlimited, leaving maxBatches as passed in.
            if (theEasylabelProgramType == ProgramType.Demo)
            {
                maxBatches = 3;     // # of batches functionalty is limited to processing batches 3 times	
                return true;
            }
            // Read live from the protection object, unlike the cached program type used above.
            if (theSoftwareProtection.ResellerVersion)
            {
                maxBatches = 10;     // # of batches functionalty is limited to processing batches 10 times	
                return true;
            }
            return false;   // no, # of batches functionalty is not limited	
        }

        /// <summary>
        /// NumberofFieldsIsLimited method 
        /// </summary>
        /// <param name="maxFields">the maximum # of fields allowed</param>
        public Boolean NumberofFieldsIsLimited(ref int maxFields)
        {
            // Only the eight restricted types are capped, at 25 fields. Demo and the full editions
            // return false, and protection flags play no part in this check.
            if (theEasylabelProgramType == ProgramType.P8400M || theEasylabelProgramType == ProgramType.P85000M ||
                theEasylabelProgramType == ProgramType.P8500 || theEasylabelProgramType == ProgramType.P8500e ||
                theEasylabelProgramType == ProgramType.PrintMaster85 || theEasylabelProgramType == ProgramType.Label1 ||
                theEasylabelProgramType == ProgramType.Label1Partner || theEasylabelProgramType == ProgramType.Label1WebPrinting)
            {
                maxFields = 25;     // Field limit is enforced for these product types
                return true;
            }
            return false;   // no, # of fields is not limited   
        }

        /// <summary>
        /// NumberofLabelsPrintedIsLimited method 
        /// </summary>
        /// <param name="maxLabelsPrinted">the maximum # of labels printed allowed</param>
        public Boolean NumberofLabelsPrintedIsLimited(ref int maxLabelsPrinted)
        {
            // Only Demo is limited, to a single label. Every other type returns false and leaves
            // maxLabelsPrinted untouched.
            if (theEasylabelProgramType == ProgramType.Demo)
            {
                maxLabelsPrinted = 1;       // # of labels printed is limited
                return true;
            }
            return false;   // no, # of labels printed is not limited 
        }
        #endregion

        #region Private Members - Fill in the permitted features

        /// <summary>
        /// FillInBooleanProperties method - fill in the boolean features
        /// </summary>
        private void FillInBooleanProperties()
        {
            // Each flag depends only on the cached program type, except allowNetPrintServer, which
            // also reads two protection flags. The method can therefore be rerun at any time, but
            // only after theEasylabelProgramType is updated. Any type not named in an equality
            // list gets false, and any type not named in an inequality gets true.
            this.barcodeAuxiliaryCharactersFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            // True for Demo alone.
            this.barcodeDataInvalidateFeature = (theEasylabelProgramType == ProgramType.Demo);

            this.twoDimensionalBarcodesFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.multisourceBarcodesFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.barcodeWizardFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            // The same eight types that NumberofFieldsIsLimited caps. The page header, picture
            // field and text custom formatting flags use this list too.
            this.barcodeSourceLimitFeature = (theEasylabelProgramType == ProgramType.Label1 || theEasylabelProgramType == ProgramType.P8500e ||
                theEasylabelProgramType == ProgramType.PrintMaster85 || theEasylabelProgramType == ProgramType.P85000M ||
                theEasylabelProgramType == ProgramType.P8400M || theEasylabelProgramType == ProgramType.Label1Partner ||
                theEasylabelProgramType == ProgramType.P8500 || theEasylabelProgramType == ProgramType.Label1WebPrinting);

            // MarkUsIndirectPrintOnly is missing here, while the neighbouring barcode and
            // data-input lists include it.
            this.commandFileProcessingFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // An inequality, so every type except Demo is allowed.
            this.commandFileDestinationFilesAllowedFeature = (theEasylabelProgramType != ProgramType.Demo);

            this.dataInputValidateFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.databaseSupportFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            // Unlike the database support list above, MarkUsIndirectPrintOnly is excluded.
            this.databaseCrossReferenceCheckFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.dateAndTimeOffsetFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.printFormatDefinitionFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // An inequality: false only for P8000.
            this.cancelFormatEditWithoutSaveFeature = (theEasylabelProgramType != ProgramType.P8000);

            // The standard full-edition list plus P8500e.
            this.incrementingFieldsFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly || theEasylabelProgramType == ProgramType.P8500e);

            this.createOrUseJobListFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // Unconditional, so it is true for every program type.
            this.fieldLockingFeature = true;

            // Demo is excluded, and P8500e is added.
            this.memoryCardDownloadFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly
                || theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly
                || theEasylabelProgramType == ProgramType.P8500e);

            this.pageHeaderSourceLimitFeature = (theEasylabelProgramType == ProgramType.Label1 || theEasylabelProgramType == ProgramType.P8500e ||
                theEasylabelProgramType == ProgramType.PrintMaster85 || theEasylabelProgramType == ProgramType.P85000M || theEasylabelProgramType == ProgramType.P8400M ||
                theEasylabelProgramType == ProgramType.Label1Partner || theEasylabelProgramType == ProgramType.P8500 || theEasylabelProgramType == ProgramType.Label1WebPrinting);

            this.pictureFieldSourceLimitFeature = (theEasylabelProgramType == ProgramType.Label1 || theEasylabelProgramType == ProgramType.P8500e ||
                theEasylabelProgramType == ProgramType.PrintMaster85 || theEasylabelProgramType == ProgramType.P85000M || theEasylabelProgramType == ProgramType.P8400M ||
                theEasylabelProgramType == ProgramType.Label1Partner || theEasylabelProgramType == ProgramType.P8500 || theEasylabelProgramType == ProgramType.Label1WebPrinting);

            // Both Demo and P8500e are excluded.
            this.printToFileFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly
                || theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.windowsPrintersFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly || theEasylabelProgramType == ProgramType.P8500e);

            this.replaceFilesFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirect ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly || theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly
                || theEasylabelProgramType == ProgramType.P8500e);

            this.reportGenerationFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // P8400 and MarkUsIndirectPrintOnly are excluded.
            this.rfidTagsFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.rfidDataInvalidateFeature = (theEasylabelProgramType == ProgramType.Demo);

            this.savePrintQueueFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.searchPathsFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.serialFilesFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.demoTextOverlayFeature = (theEasylabelProgramType == ProgramType.Demo);

            this.switchBoxesFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // Five types only; P8000, MarkUsIndirect and MarkUsIndirectPrintOnly are not allowed.
            this.executeUnderTerminalServerFeature = (theEasylabelProgramType == ProgramType.P8000e || theEasylabelProgramType == ProgramType.P8400 ||
                theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly || theEasylabelProgramType == ProgramType.Demo);

            // The same list as above without MarkUsIndirectInstoreOnly.
            this.demoModeUnderTerminalServerFeature = (theEasylabelProgramType == ProgramType.P8000e || theEasylabelProgramType == ProgramType.P8400 ||
                theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo);

            this.multisourceTextFieldFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            // The only flag set for P8500e alone.
            this.paragraphSourceLimitFeature = (theEasylabelProgramType == ProgramType.P8500e);

            this.textAuxiliaryCharactersFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.textFieldFillFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirect ||
                theEasylabelProgramType == ProgramType.Demo || theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.paragraphFieldsFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly || theEasylabelProgramType == ProgramType.P8500e);

            this.slantedOrCurvedTextFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.textFieldSourceOfPrintedDateOrTimeFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.textCustomFormattingOnlyFeature = (theEasylabelProgramType == ProgramType.Label1 || theEasylabelProgramType == ProgramType.P8500e ||
                theEasylabelProgramType == ProgramType.PrintMaster85 || theEasylabelProgramType == ProgramType.P85000M || theEasylabelProgramType == ProgramType.P8400M ||
                theEasylabelProgramType == ProgramType.Label1Partner || theEasylabelProgramType == ProgramType.P8500 || theEasylabelProgramType == ProgramType.Label1WebPrinting);

            this.userLoggingFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.userProceduresFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // Demo and MarkUsIndirectPrintOnly are excluded.
            this.formatIsPrintableByPrintOnlyVersion = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.mirrorImagePrinting = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.allowBlanks = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.validationOptions = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.externalFileSource = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.fieldIncrementDecrement = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly || theEasylabelProgramType == ProgramType.P8500e);

            this.allowActiveXFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.P8000e || theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.allowLogReader = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // Three types only; the printer count for this feature is computed separately.
            this.allowXML = (theEasylabelProgramType == ProgramType.P8000e || theEasylabelProgramType == ProgramType.P8400 ||
                theEasylabelProgramType == ProgramType.Demo);

            this.formatHistory = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.fileDeleteLogging = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.printImageLogging = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.databaseLogging = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.formatChangeReason = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.verifyUserBeforeSave = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            this.duplicateSerialNumber = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            this.allowLabelcom = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // An inequality: every type except MarkUsIndirect is allowed.
            this.allowChangingFixedFieldsWhenPrinting = (theEasylabelProgramType != ProgramType.MarkUsIndirect);

            // Also true for any type whose key is a reseller or super key. Those flags are read
            // only at this moment, so later changes to them are not picked up until the next
            // refresh.
            this.allowNetPrintServer = (theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.Demo || theSoftwareProtection.ResellerVersion || theSoftwareProtection.BriverixSuperKey);

            // P8400 is excluded, while Demo and MarkUsIndirectPrintOnly are included.
            this.voiceCode = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
              theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly || theEasylabelProgramType == ProgramType.MarkUsIndirect ||
              theEasylabelProgramType == ProgramType.Demo || theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly);

            // Four types only. The AllowHistoryLogging property returns this.
            this.historyLogging = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
              theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly);

            // The standard full-edition list including Demo and MarkUsIndirectPrintOnly, but not
            // P8500e.
            this.allergenHighlightingFeature = (theEasylabelProgramType == ProgramType.P8000 || theEasylabelProgramType == ProgramType.P8000e ||
                theEasylabelProgramType == ProgramType.P8400 || theEasylabelProgramType == ProgramType.MarkUsIndirectInstoreOnly ||
                theEasylabelProgramType == ProgramType.P850 || theEasylabelProgramType == ProgramType.MarkUsIndirect || theEasylabelProgramType == ProgramType.Demo ||
                theEasylabelProgramType == ProgramType.MarkUsIndirectPrintOnly
                );
        }

        /// <summary>
        /// theSoftwareProtection_OnProgramTypeChanged method - event handler when Program Type changes
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Microsoft EventArgs object</param>
        private void theSoftwareProtection_OnProgramTypeChanged(object sender, ProgramTypeChangedEventArgs e)
        {
            // The refresh runs before notification, so subscribers reading properties inside their
            // handler already see the new edition's values.
            SetChangeableClassProperties();

            // An event with no subscribers is null, so calling it without this check would throw a
            // NullReferenceException.
            if (this.OnFeaturesChanged != null)
            {
                // Notify caller
                this.OnFeaturesChanged(sender, e);
            }
        }

        /// <summary>
        /// SetChangeableClassProperties method - handle properties that can change
        /// </summary>
        private void SetChangeableClassProperties()
        {
            // The type must be copied first, because the program name and every flag below are
            // computed from this cached value.
            this.theEasylabelProgramType = this.theSoftwareProtection.TheProgramType;

            // Built from a translated prefix, a single space, then the text that the
            // ProgramTypeConverter object yields through string concatenation for the new type.
            this.programName = Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(Briverix.Easylabel.Language.MessageStrings.MessageID.programNameIDSet0Str3) + " " +
                new ProgramTypeConverter(this.theEasylabelProgramType);

            // Runs last, after the type has been cached, because each expression in it reads
            // theEasylabelProgramType.
            FillInBooleanProperties();      // fill in the boolean properties
        }
        #endregion
    }
}
