/*
 * Turns the program-type number read from a Wibu key into a ProgramType value and a matching
 * display string. The constructor keeps only the last decimal digit of the number and maps it
 * through a switch. It stores both results in fields that nothing in the class changes afterwards.
 * ProgramType and ToString then return those stored values.
 */
using Briverix.Easylabel.CSharpLibrary;
using System.Linq;
using System.Windows.Forms;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
    class BriverixWibukeyDataConverter
    {
        /// <summary>
        /// Set together with programTypeString in the same switch case, so the enum value and the
        /// display text always describe the same license type.
        /// </summary>
        private ProgramType programType;
        private string programTypeString;
        private bool keyVersionError;

        /// <summary>
        /// Instantiates and populates the class from the given program type as
        /// read from the Wibu Key.
        /// </summary>
        /// <param name="keyProgramType">
        /// The value read from the Wibu key that indicates which type of software license has
        /// been issued.
        /// </param>
        public BriverixWibukeyDataConverter(int keyProgramType) {
            keyVersionError = false;
            // only the last digit selects the program type
            keyProgramType %= 10;

            // The digits 0 to 9 each have their own case. For example, a key value of 25 leaves 5
            // after the modulo and becomes Gold. A key value of 10 leaves 0 and becomes
            // BriverixSuper.
            switch (keyProgramType) {
                case 0:
                    programType = ProgramType.BriverixSuper;
                    programTypeString = WibuKeyID_Strings.tharosuperkey;
                    break;
                case 1:
                    programType = ProgramType.Reseller;
                    programTypeString = WibuKeyID_Strings.resellerkey;
                    break;
                case 2:
                    programType = ProgramType.PrintOnly;
                    programTypeString = WibuKeyID_Strings.printonlykey;
                    break;
                case 3:
                    programType = ProgramType.TerminalServer;
                    programTypeString = WibuKeyID_Strings.terminalkey;
                    break;
                case 4:
                    programType = ProgramType.Silver;
                    programTypeString = WibuKeyID_Strings.silverkey;
                    break;
                case 5:
                    programType = ProgramType.Gold;
                    programTypeString = WibuKeyID_Strings.goldkey;
                    break;
                case 6:
                    programType = ProgramType.Platinum;
                    programTypeString = WibuKeyID_Strings.platinumkey;
                    break;
                case 7:
                    programType = ProgramType.MultiUser;
                    programTypeString = WibuKeyID_Strings.multiuserkey;
                    break;
                case 8:
                    programType = ProgramType.Professional;
                    programTypeString = WibuKeyID_Strings.professionalkey;
                    break;
                case 9:
                    programType = ProgramType.NetPrintServer;
                    programTypeString = WibuKeyID_Strings.netprintserverkey;
                    break;
                // Reached only for negative key values, because C# % keeps the sign of the
                // dividend. For example, -13 % 10 is -3, which falls here as PlatinumDemo.
                default:
                    programType = ProgramType.PlatinumDemo;
                    programTypeString = WibuKeyID_Strings.platinumdemokey;
                    break;
            }
        }

        public ProgramType ProgramType{
            get { return programType; }
        }

        /// <summary>
        /// Returns the WibuKeyID_Strings text chosen in the constructor rather than the enum name.
        /// </summary>
        public override string ToString(){
            return programTypeString;
        }

        public bool KeyVersionError{
            get { return keyVersionError; }
        }
    }
}
