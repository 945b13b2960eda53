using System;
using System.Windows.Forms;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey {
    static class Program {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main () {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// The licence object is created here and handed to the main window, which is the only
			// place it is used.
			Application.Run(new Form1(new WibuLicense()));

		}

	}

}
