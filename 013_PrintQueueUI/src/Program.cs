using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace printQueueUI
{
    static class Program
    {
        [DllImport("USER32.DLL", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("USER32.DLL", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Application entry point.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Exits at once when an older copy is running, so only one copy shows a form.
            if (CheckForOther()) return;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new queueForm());
        }

        /// <summary>
        /// Returns true when another process of the same name started earlier; that one is brought
        /// to the front.
        /// </summary>
        private static bool CheckForOther()
        {
            Process current = Process.GetCurrentProcess();
            // Get a list of all processes that have the same name, oldest first:
            var others =
                (from p in Process.GetProcessesByName(current.ProcessName)
                 orderby p.StartTime
                 select p);

            // Only need to worry about the oldest one...
            Process oldest = others.First();

            if (oldest.Id != current.Id)
            {
                //pop the other version of the program to the foreground
                SetForegroundWindow(oldest.MainWindowHandle);
                // 9 is the Win32 SW_RESTORE command, which restores a minimized window.
                ShowWindow(oldest.MainWindowHandle, 9);
                return true;
            }

            return false;
        }
    }
}
