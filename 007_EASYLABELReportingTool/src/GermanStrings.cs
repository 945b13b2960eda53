/*
 * Supplies the German text for the user-interface strings by overriding each UIStrings property
 * with a fixed literal, so choosing this subclass switches all these labels together.
 */
using System;

namespace EASYLABELReportingTool
{
	class GermanStrings : UIStrings
	{
		public override string Error
		{
			get
			{
				return "Fehler";
			}
		}
		public override string CannotChangeCrashDump
		{
			get
			{
				return "Die Crash-Dump-Option kann nicht geändert werden";
			}
		}
		public override string Options
		{
			get
			{
				return "Optionen";
			}
		}
		public override string ErrorReportInstructions
		{
			get
			{
				// Two Environment.NewLine values place a blank line between the two paragraphs,
				// using the platform's line ending.
				return "Der EASYLABEL-Fehlerbericht generiert eine ZIP-Datei mit Informationen zu Ihrem Computer und EASYLABEL." + Environment.NewLine + Environment.NewLine + "Diese Datei enthält auch Kopien der EASYLABEL-Konfigurationsdateien, Protokolldateien und das aktuell geöffnete Etikett.";
			}
		}
		public override string CreateReport
		{
			get
			{
				return "Datei erstellen";
			}
		}
	}
}
