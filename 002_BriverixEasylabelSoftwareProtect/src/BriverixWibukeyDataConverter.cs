/*
 * Maps the program-type number read from a WibuKey entry to a ProgramType value and a display
 * string, and flags numbers that fall in a reserved range. The constructor decides everything
 * once, and the properties and ToString only return what it stored.
 */
namespace Briverix.Easylabel.SoftwareProtection
{
	using Briverix.Easylabel.CSharpLibrary;
	using static Briverix.Easylabel.Initialize.StartUp;
	using Briverix.Easylabel.Language;

	class BriverixWibukeyDataConverter
	{
		ProgramType programType;
		string programTypeString;
		bool keyVersionError;

		public BriverixWibukeyDataConverter(int keyProgramType)
		{
			int MAXVALUE = 50;
			keyVersionError = false;

			// MAXVALUE - 10 is 40, so inputs 2 through 39 become a demo key with the error flag
			// set. Inputs 0, 1, 40 and above, and negatives go to the switch instead.
			if (keyProgramType > 1 && keyProgramType < (MAXVALUE - 10))
			{
				programType = ProgramType.PlatinumDemo;
				programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_PLATINUMDEMO);
				keyVersionError = true;
			}
			else
			{
				// Only the last decimal digit counts here. For example, 45 gives 5, which is Gold,
				// and 40 gives 0, which is the super key. A negative input keeps its sign in C#,
				// so -3 stays -3 and reaches the default case.
				keyProgramType = keyProgramType % 10;
				switch(keyProgramType)
				{
					// This is the only case with a fixed, untranslated string.
					case 0:
						programType = ProgramType.BriverixSuper;
						programTypeString = "Briverix Super Key";
						break;
					case 1:
						programType = ProgramType.Reseller;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_RESELLER);
						break;
					case 2:
						programType = ProgramType.PrintOnly;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_PRINTONLY);
						break;
					case 3:
						programType = ProgramType.TerminalServer;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_TERMINALSERVER);
						break;
					case 4:
						programType = ProgramType.Silver;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_SILVER);
						break;
					case 5:
						programType = ProgramType.Gold;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_GOLD);
						break;
					case 6:
						programType = ProgramType.Platinum;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_PLATINUM);
						break;
					case 7:
						programType = ProgramType.MultiUser;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_MULTIUSER);
						break;
					case 8:
						programType = ProgramType.Professional;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_PROFESSIONAL);
						break;
					case 9:
						programType = ProgramType.NetPrintServer;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_NETPRINTSERVER);
						break;
					// Only negative inputs reach this case, and it gives a demo key without
					// setting the error flag.
					default:
						programType = ProgramType.PlatinumDemo;
						programTypeString = MSGStrings.GetTranslation(MessageStrings.MessageID.MID_PLATINUMDEMO);
						break;
				}
			}
		}

		public ProgramType ProgramType
		{
			get
			{
				return this.programType;
			}
		}

		public override string ToString()
		{
			return this.programTypeString;
		}

		/// <summary>
		/// This is true only after the constructor has taken the 2-to-39 branch.
		/// </summary>
		public bool KeyVersionError
		{
			get
			{
				return this.keyVersionError;
			}
		}
	}
}
