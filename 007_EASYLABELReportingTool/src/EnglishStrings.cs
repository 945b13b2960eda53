/*
 * Supplies the English text for the user-interface strings by overriding each UIStrings property
 * with a fixed literal, so choosing this subclass switches all these labels together.
 */
using System;

namespace EASYLABELReportingTool
{
	class EnglishStrings : UIStrings
	{
		public override string Error
		{
			get
			{
				return "Error";
			}
		}

		public override string CannotChangeCrashDump
		{
			get
			{
				return "Cannot change the crash dump option.";
			}
		}

		public override string Options
		{
			get
			{
				return "Options";
			}
		}

		public override string ErrorReportInstructions
		{
			get
			{
				// Two Environment.NewLine values leave a blank line between the two paragraphs,
				// using the platform's line ending.
				return "The EASYLABEL Error Report generates a compressed ZIP file containing information about your computer and the EASYLABEL application." + Environment.NewLine + Environment.NewLine + "This file also contains copies of the EASYLABEL configuration files, log files, and the currently open label format file.";
			}
		}

		public override string CreateReport
		{
			get
			{
				return "Create Report";
			}
		}
	}
}
