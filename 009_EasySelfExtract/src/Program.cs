/*
 * Runs the installer: it loads UI strings, opens the archive embedded in its own executable and
 * shows a splash. On a worker thread it then unpacks the archive, finds installed database engines
 * in both registry views and asks before a bitness change. Next it uninstalls those engines and
 * older product builds, then runs the index items in install order. Each removal starts msiexec or
 * cmd and waits for it to exit. The worker closes the splash when done, which ends the message
 * loop in Main.
 */
using EasySelfExtract.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EasySelfExtract {
    internal static class Program {
        private static UIStrings strings;
        public static UIStrings Strings {
            get => strings;
        }

        private static void UninstallOldEasy() {
            // Only this process's default registry view is searched here, while
            // FindInstalledDbEngine reads both views.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\uninstall" );
            if ( regKey == null ) {
                return;
            }

            // Loop through uninstall keys
            foreach ( var sub in regKey.GetSubKeyNames() ) {
                RegistryKey entryKey = regKey.OpenSubKey( sub );

                // if RegistryKey is NOT null
                if ( entryKey != null ) {
                    string displayName = entryKey.GetValue( "DisplayName" ) as string;
                    string uninstallstring = entryKey.GetValue( "UninstallString" ) as string;

                    // A match needs both values, the product name in the display name, and none of
                    // the excluded name or the bitness suffixes.
                    if ( displayName != null && uninstallstring != null && displayName.Contains( "EASYLABEL" ) && !displayName.Contains( "Net Print Server" )  &&
                         ! displayName.EndsWith("(32-bit)", StringComparison.OrdinalIgnoreCase) &&
                         ! displayName.EndsWith("(64-bit)", StringComparison.OrdinalIgnoreCase) ) {
                        // The text after the last dot is the build number, e.g. "EASYLABEL
                        // 7.0.1950" gives 1950. A name without one, a non-numeric tail or one
                        // above 32767 is no old version and stays.
                        int j = displayName.LastIndexOf( '.' );
                        if ( short.TryParse( displayName.Substring( j + 1, displayName.Length - j - 1 ), out short build ) && build <= 1958 ) {
                            ProcessStartInfo psi;
                            // For an msiexec string such as MsiExec.exe /I{GUID}, only the text
                            // from the first brace is kept, giving msiexec.exe /X {GUID} /qb; any
                            // other command runs whole through cmd /C.
                            int i = uninstallstring.IndexOf( '{' );
                            string uninstallstr = i >= 0 ? uninstallstring.Substring( i ) : uninstallstring;

                            if ( uninstallstring.ToLower().StartsWith( "msiexec.exe" ) ) {
                                psi = new ProcessStartInfo( "msiexec.exe", " /X " + uninstallstr + " /qb" );
                            } else {
                                psi = new ProcessStartInfo( "cmd", "/C \"" + uninstallstring + "\"" );
                            }

                            Process commandwindow = new Process();
                            psi.UseShellExecute = false;
                            commandwindow.StartInfo = psi;
                            commandwindow.Start();
                            // Each uninstall finishes before the search goes on, so removals never
                            // overlap.
                            commandwindow.WaitForExit();
                        }
                    }
                    entryKey.Close();
                }
            }
            regKey.Close();
        }

        /// <summary>
        /// Appends one record per uninstall entry whose display name starts with the engine name
        /// and whose uninstall string is an msiexec call containing a brace, tagged with the given
        /// bits; entries lacking either value are skipped.
        /// </summary>
        private static void CheckUninstallSubkey( RegistryKey regKey, List<RegAccessDbEngine> regList, int bits ) {
            RegistryKey uninstallKey = regKey.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\uninstall" );
            if ( uninstallKey == null ) {
                return;
            }

            // Loop through uninstall keys
            foreach ( var subKeyName in uninstallKey.GetSubKeyNames() ) {
                RegistryKey entryKey = uninstallKey.OpenSubKey( subKeyName );

                // if RegistryKey is NOT null
                if ( entryKey != null ) {
                    string displayName = entryKey.GetValue( "DisplayName" ) as string;
                    // A missing version is stored as an empty string.
                    string displayVersion = entryKey.GetValue( "DisplayVersion" ) as string ?? "";
                    if ( displayName != null && displayName.StartsWith( "Microsoft Access database engine", StringComparison.OrdinalIgnoreCase ) ) {
                        string uninstallstring = entryKey.GetValue( "UninstallString" ) as string;
                        if ( uninstallstring != null && uninstallstring.StartsWith( "msiexec", StringComparison.OrdinalIgnoreCase ) && uninstallstring.IndexOf( '{' ) != -1 ) {
                            int i = uninstallstring.IndexOf( '{' );
                            // From MsiExec.exe /X{GUID} this keeps {GUID}, the product code later
                            // passed to msiexec /X.
                            string uninstallstr = uninstallstring.Substring( i );
                            RegAccessDbEngine regDb = new RegAccessDbEngine();
                            regDb.bits = bits;
                            regDb.guid = uninstallstr;
                            regDb.name = displayName;
                            regDb.version = displayVersion;
                            regList.Add( regDb );
                        }
                    }
                    entryKey.Close();
                }
            }
            uninstallKey.Close();
        }

        private static List<RegAccessDbEngine> FindInstalledDbEngine() {
            List<RegAccessDbEngine> regAccDb = new List<RegAccessDbEngine>();
            // The 32-bit view is read first, so 32-bit records precede 64-bit ones in the list.
            RegistryKey regKey = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry32 );
            if ( regKey != null ) {
                CheckUninstallSubkey( regKey, regAccDb, 32 );
                regKey.Close();
            }
            RegistryKey regKey64 = RegistryKey.OpenBaseKey( RegistryHive.LocalMachine, RegistryView.Registry64 );
            if ( regKey64 != null ) {
                CheckUninstallSubkey( regKey64, regAccDb, 64 );
                regKey64.Close();
            }
            return regAccDb;
        }

        /// <summary>
        /// Returns false only when the user answers No to the bitness prompt; an empty list, or no
        /// engine of the other bitness, gives true with no prompt. Example: arch 64-bit with a
        /// 32-bit record sets foundArch to 32-bit and asks about replacing it with the 64-bit
        /// version. With both bitnesses installed and arch 32-bit, the second test wins and the
        /// prompt names 64-bit.
        /// </summary>
        private static bool CheckAccessDbEngine( List<RegAccessDbEngine> regAccDb, string arch ) {
            if ( regAccDb.Count == 0 ) {
                return true;
            }

            bool found32 = false;
            bool found64 = false;
            foreach ( RegAccessDbEngine regDb in regAccDb ) {
                if ( regDb.bits == 32 ) { found32 = true; }
                if ( regDb.bits == 64 ) { found64 = true; }
            }

            string foundArch = "";
            if ( found32 && arch.Equals( "64-bit" ) ) {
                foundArch = "32-bit";
            }
            if ( found64 && arch.Equals( "32-bit" ) ) {
                foundArch = "64-bit";
            }
            if ( foundArch.Length > 0 && MessageBox.Show( string.Format( strings.AskDBEngineUpgrade, foundArch, arch ), strings.EASYInstaller, MessageBoxButtons.YesNo ) == DialogResult.No ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes every engine in the list, of either bitness, one at a time with a basic-UI
        /// msiexec uninstall, waiting for each.
        /// </summary>
        private static void UninstallAccessDbEngine( List<RegAccessDbEngine> regAccDb ) {
            foreach ( RegAccessDbEngine regDb in regAccDb ) {
                ProcessStartInfo psi = new ProcessStartInfo( "msiexec.exe", " /X " + regDb.guid + " /qb" );
                Process commandwindow = new Process();
                psi.UseShellExecute = false;
                commandwindow.StartInfo = psi;
                commandwindow.Start();
                commandwindow.WaitForExit();
            }
        }

        /// <summary>
        /// Rebuilds a command line, quoting the value after the first = of each argument. Example:
        /// INSTALLDIR=C:\My Dir and /qn give INSTALLDIR="C:\My Dir" /qn followed by a space.
        /// Arguments without = pass unchanged; an empty array gives an empty string.
        /// </summary>
        static string ReQuoteArgList( string[] argList ) {
            string result = "";
            foreach ( string s in argList ) {
                string s2 = s;
                if ( s2.Contains( "=" ) ) {
                    s2 = s2.Insert( s2.IndexOf( "=" ) + 1, "\"" );
                    s2 = s2 + "\"";
                }
                result += s2 + " ";
            }
            return result;
        }

        /// <summary>
        /// Runs each index item in ascending InstallOrder, waiting for one to exit before starting
        /// the next; OrderBy is stable, so equal orders keep index order. The process current
        /// directory points at the extraction folder meanwhile and is restored in finally, even if
        /// a start throws.
        /// </summary>
        static void RunExtractedItems(Extractor extractor, string[] args) {
            SelfExtractIndex index = extractor.Index;

            string prevCurDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory( extractor.ExtractDir );
            try {
                foreach ( var item in index.Items.OrderBy( i => i.InstallOrder ) ) {
                    if ( item.Name == "EASYLABELMsi" ) {
                        // This program's arguments are appended only to the MSI item matched by
                        // name, and the change is written into the shared index item.
                        string passedArgs = ReQuoteArgList( args );
                        item.CommandArgs = item.CommandArgs + " " + passedArgs;
                    }

                    using ( Process p = new Process() ) {
                        p.StartInfo.FileName = item.Command;
                        p.StartInfo.Arguments = item.CommandArgs;
                        // Shell execute lets Command name any file the shell can open, not only an
                        // executable.
                        p.StartInfo.UseShellExecute = true;
                        p.StartInfo.WorkingDirectory = extractor.ExtractDir;

                        p.Start();
                        p.WaitForExit();

                        if ( p.ExitCode != 0 ) {
                            // A nonzero exit code is shown with the item name as caption, and the
                            // next item still runs.
                            MessageBox.Show( string.Format( "Error Code = {0}", p.ExitCode ), item.Name );
                        }
                    }
                }
            } finally {
                Directory.SetCurrentDirectory( prevCurDir );
            }
        }

        /// <summary>
        /// The image is read straight from the archive, so it can be shown before extraction. A
        /// copy is returned, since an image read from a stream needs the stream as long as it is
        /// drawn.
        /// </summary>
        static Image ExtractSplashImage( Extractor extractor ) {
            string splashImageRelPath = extractor.Index.SplashImage;
            using ( Stream imageStream = extractor.OpenItem( splashImageRelPath ) )
            using ( Image image = Image.FromStream( imageStream ) ) {
                return new Bitmap( image );
            }
        }

        /// <summary>
        /// The archive is unpacked before the registry checks, engines are removed only if the user
        /// has not declined, and old builds go before the new items run. Declining returns with
        /// files extracted and nothing installed.
        /// </summary>
        static void ExtractAndInstall( Extractor extractor, string[] args ) {
            extractor.Extract();

            List<RegAccessDbEngine> regAccDb = FindInstalledDbEngine();
            if (!CheckAccessDbEngine( regAccDb, extractor.Index.Arch ) ) {
                return;
            }

            UninstallAccessDbEngine( regAccDb );
            UninstallOldEasy();

            RunExtractedItems( extractor, args );
        }

        static async Task Main(string[] args) {
            // Strings are loaded before the worker starts, since the engine prompt reads them from
            // that thread.
            strings = UIStrings.Create();
            Application.EnableVisualStyles();

            using (var extractor = new Extractor()) {
                var splashForm = new SplashScreenForm(ExtractSplashImage(extractor));
                // The window's handle exists from here, so a close posted by the worker waits for
                // the message loop even when the work ends before the loop starts.
                IntPtr splashHandle = splashForm.Handle;

                // Install work runs off the UI thread so the splash keeps painting.
                // Closing the splash in finally ends the loop even if a step throws, and the
                // await below rethrows it.
                var installTask = Task.Run(() => {
                    try {
                        ExtractAndInstall(extractor, args);
                    } finally {
                        splashForm.BeginInvoke(new Action(splashForm.Close));
                    }
                });

                // Blocks until the splash closes. The extractor stays open until the worker has
                // finished.
                Application.Run(splashForm);
                await installTask;
            }
        }
    }
}
