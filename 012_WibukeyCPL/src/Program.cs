using System;
using System.Windows.Forms;

namespace WibukeyCPL
{
    /// <summary>
    /// Main class
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and text rendering must be set before the form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LauncherForm myForm = new LauncherForm();
            myForm.ShowDialog();
        }
    }
}
