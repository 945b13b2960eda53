/*
 * Reads the command-line options into an ErrorReport, picks the UI text from the current UI
 * culture, and then runs the report form with that ErrorReport. Options take effect in the order
 * given while the lazy parse runs, so an invalid option throws from inside the loop. "-h" prints
 * help and exits before the window opens. UIStrings chooses a string set by full culture name,
 * then by language, then falls back to English.
 */
namespace EASYLABELReportingTool
{
	using Briverix.CommandLine;
	using EASYLABELReportingTool.Properties;
	using System;
	using System.Collections;
	using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Forms;
	
    internal static class Program
    {
		/// <summary>
		/// This is null until Main has finished parsing options, so reading it earlier gives no
		/// strings.
		/// </summary>
		public static UIStrings Strings { get { return strings; } }
		public static string[] ELExeNames { get { return easylabelExeNames; } }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] cmdLineArgs)
        {
			// Parse the command line
			var errorReport = new ErrorReport();
            // Parse yields lazily, so arguments before a bad token are already applied when its
            // exception escapes Main.
            foreach (var arg in CommandLine.Parse(cmdLineArgs, GetParameters()))
			{
				switch (arg.Param.Name)
				{
					// Returning here skips the remaining tokens, so anything after -h is neither
					// applied nor validated.
					case "-h":
						Console.Out.WriteLine(CommandLine.GetHelpMessage(GetParameters()));
						return;

					case "-OtherFile":
						errorReport.OtherFiles.Add(arg.Value);
						break;

					case "-CloseOnCreate":
						errorReport.CloseOnCreate = true;
						break;

					case "-Culture":
						// An unknown culture name makes the CultureInfo constructor throw
						// CultureNotFoundException.
						Thread.CurrentThread.CurrentUICulture = new CultureInfo(arg.Value);
						break;
				}
			}

			// This must run after the loop so that a -Culture option has already changed the
			// thread's UI culture.
			strings = UIStrings.Create();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormErrorReport(errorReport));
        }

        static IEnumerable<Parameter> GetParameters()
		{
			yield return new Parameter("-h", "Show the help message", false);
			yield return new Parameter("-OtherFile", "Pathname of file to include ex. -OtherFile \"C:\\folder\\format_file.fmt\"", true);
			yield return new Parameter("-CloseOnCreate", "Close the reporting tool when the dump is created", false);
			yield return new Parameter("-Culture", "The culture to use for the program. Use system culture if not specified", true);
		}

		static UIStrings strings;

		// Names of all EASYLABEL processes
		static readonly string[] easylabelExeNames = new[]
		{
			"databaseview", "easy", "EASYLABEL Key ID", "EASYLABEL-License-Tool", "EASYLABEL XML Generator",
			"EASYLABEL XML Monitor", "labelcom", "labelcomold", "logreader", "PrintHistoryConsole", "PrintQueueUI",
			"tsipreng", "WibukeyCPL", "EASYLABELReportingTool"
		};
    }

	internal abstract class UIStrings
	{
		public abstract string Error { get; }
		public abstract string CannotChangeCrashDump { get; }
		public abstract string Options { get; }
		public abstract string ErrorReportInstructions { get; }
		public abstract string CreateReport { get; }

		public static UIStrings Create(CultureInfo culture)
		{
			// For example, fr-CA finds no full-name match, falls back to fr and gets French, while
			// es-ES matches neither and gets English.
			return Create(culture.Name) ?? Create(culture.TwoLetterISOLanguageName) ?? new EnglishStrings();
		}

		public static UIStrings Create()
		{
			return Create(Thread.CurrentThread.CurrentUICulture);
		}

		private static UIStrings Create(string cultureName)
		{
			switch (cultureName)
			{
				case "en":
				case "en-US":
					return new EnglishStrings();

				case "fr":
				case "fr-FR":
					return new FrenchStrings();

				case "de":
				case "de-DE":
					return new GermanStrings();

				default:
					return null;
			}
		}
	}
}

namespace EASYLABELReportingTool.Properties {
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
		
		/// <summary>
		/// Synchronized wraps the instance so its settings can be accessed from several threads.
		/// </summary>
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
		
		public static Settings Default {
			get {
				return defaultInstance;
			}
		}
	}
}
