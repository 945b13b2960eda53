using System.Windows.Forms;
using Briverix.Easylabel.CSharpLibrary;
using Briverix.Easylabel.Features;
using Briverix.Easylabel.Initialize;

namespace printQueueUI
{
	/// <summary>
	/// Help > About: the suite's about box for the print server's edition, in the language the
	/// program runs in.
	/// </summary>
	public class AboutBox : EasylabelAboutBox
	{
		public AboutBox()
			: this(new EasylabelFeatures(false))
		{
		}

		/// <summary>
		/// The printer counts are the ones the program's features allow.
		/// </summary>
		private AboutBox(EasylabelFeatures features)
			: base(ProgramType.EasylabelNetPrintServer, StartUp.MSGStrings.LanguageFileName, Application.ProductVersion, features.XMLPrinterCount, features.NetPrintServerPrinterCount)
		{
		}
	}
}
