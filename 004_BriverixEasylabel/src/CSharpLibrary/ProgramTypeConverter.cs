/*
 * Turns a ProgramType into display text, for example for list items (ListBox shows an item's
 * ToString) and window captions. A converter keeps its edition and a MessageStrings for its whole
 * life, and each ToString call looks the translation up again.
 */
namespace Briverix.Easylabel.CSharpLibrary
{
    using Briverix.Easylabel.Initialize;
    using Briverix.Easylabel.Language;

    /// <summary>
    /// Gives an edition's display name: the language file's text for the editions that have one,
    /// otherwise the edition's own name.
    /// </summary>
    public class ProgramTypeConverter
    {
        private readonly ProgramType programType;
        private readonly MessageStrings messageStrings;

        /// <summary>
        /// Uses StartUp's strings, so StartUp.StartEasy must have run.
        /// </summary>
        public ProgramTypeConverter(ProgramType programType)
            : this(programType, StartUp.MSGStrings)
        {
        }

        /// <summary>
        /// ToString touches the strings only for translated editions, so untranslated ones still
        /// give their name whatever strings are passed here.
        /// </summary>
        public ProgramTypeConverter(ProgramType programType, MessageStrings messageStrings)
        {
            this.programType = programType;
            this.messageStrings = messageStrings;
        }

        public override string ToString()
        {
            switch (this.programType)
            {
                // The super key's name is fixed text and is the same in every language.
                case ProgramType.BriverixSuper:
                    return "Briverix Super Key";
                case ProgramType.Reseller:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_RESELLER);
                case ProgramType.PrintOnly:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_PRINTONLY);
                case ProgramType.TerminalServer:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_TERMINALSERVER);
                case ProgramType.Silver:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_SILVER);
                case ProgramType.Gold:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_GOLD);
                case ProgramType.Platinum:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_PLATINUM);
                case ProgramType.PlatinumDemo:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_PLATINUMDEMO);
                case ProgramType.MultiUser:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_MULTIUSER);
                case ProgramType.Professional:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_PROFESSIONAL);
                // Both server editions map to one message, so they show the same name.
                case ProgramType.NetPrintServer:
                case ProgramType.EasylabelNetPrintServer:
                    return this.messageStrings.GetTranslation(MessageStrings.MessageID.MID_NETPRINTSERVER);
                // Every other edition, Invalid included, shows its enum identifier, for example
                // "LanverelStartTSCOnly". A value outside the enum, such as (ProgramType)99, shows
                // as "99".
                default:
                    return this.programType.ToString();
            }
        }
    }

    public class ProgramTypeChangedEventArgs : System.EventArgs
    {
        public ProgramTypeChangedEventArgs(ProgramType programType)
        {
        }
    }
}
