/*
 * A small form offers two actions on a WibuKey dongle: opening the WibuKey control panel applet,
 * or writing a remote context file for the dongle to the user's desktop. The constructor starts
 * the Easylabel runtime and sets the translated captions and program icon. To create the file, the
 * click handler first calls ReadBoxes on local boxes. ReadBoxes scans every port of each host,
 * keeps boxes whose first entry carries one of two firm codes, and stores the first match's serial
 * number in the static wkSN. The handler then reads wkSN, so the scan must come first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using Briverix.Easylabel.SoftwareProtection.WibuKey;
using Briverix.Easylabel.Features;
using Briverix.Easylabel.Language;
using Briverix.Easylabel.Initialize;
using System.Windows.Forms.VisualStyles;
using System.Runtime;

namespace WibukeyCPL
{
    /// <summary>
    /// ReadBoxes fills both arrays to the same length, so index i of servernames is the host on
    /// which boxes[i] was found.
    /// </summary>
    public struct BoxInfo // we are created this struct for getting back a bunch of arrays  from a function
    {
        public WKBBOXDATA[] boxes;
        public string[] servernames;

    }
    // Enum in order to define the options for Protection location - if it is Local, Network, Both,
    // or something that is invalid
    public enum ProtectionLocationType
    {
        Local,
        Network,
        Both,
        /// <summary>
        /// ReadBoxes has no case for Invalid, so serverHosts stays the empty array and no host is
        /// scanned.
        /// </summary>
        Invalid
    }
    public partial class LauncherForm : Form
    {
        /// <summary>
        /// ReadBoxes writes this only for the first matching box of a scan and never clears it, so
        /// a value from an earlier scan stays in place.
        /// </summary>
        public static string wkSN = "";
        /// <summary>
        /// One shared instance serves the box scan in ReadBoxes, the GetRemoteContext2 call and the
        /// error text built for WibuKeyException.
        /// </summary>
        static API wk = new API();

        public LauncherForm()
        {
            InitializeComponent();
            StartUp.StartEasy();
            // The feature object is only used here to pick the icon for the program type.
            EasylabelFeatures feature = new EasylabelFeatures(false);
            this.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.GENERAL_EASYLABEL_KEY);
            this.Icon = Briverix.Easylabel.Features.ProgramIcon.GetProgramIcon(feature.TheEasylabelProgramType);
            displayKeySettingsButton.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.GENERAL_DISPLAY_KEY_SETTINGS);
            createRemoteContextFileButton.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.GENERAL_CREATE_REMOTE_CONTEXT_FILE);
            
        }
        /**********/
        /** EVENTS **/
        /**********/
        private void displayKeySettingsButton_Click(object sender, EventArgs e)
        {
            // Retrieving the location of program files
            string programFilesFolder;
            // On 64-bit Windows the 32-bit Program Files folder is used together with the 64-bit
            // file name, e.g. ProgramFilesX86\WibuKey\Bin\wibuke64.cpl; on 32-bit Windows it is
            // ProgramFiles\WibuKey\Bin\wibuke32.cpl.
            if (Environment.Is64BitOperatingSystem)
            {
                programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }

            string fileName = "wibuke32.cpl"; // 32 bit
            if (Environment.Is64BitOperatingSystem)
            {
                fileName = "wibuke64.cpl";
            }

            string fullPath = Path.Combine(programFilesFolder, @"WibuKey\Bin\", fileName);
            // The applet is opened through the shell and not waited for; if the file cannot be
            // started, Process.Start throws and Application.Exit is not reached.
            Process.Start(fullPath);

            Application.Exit();
        }

        private void createRemoteContextFileButton_Click(object sender, EventArgs e)
        {
            Briverix.Easylabel.Language.MessageStrings msgStr = new Briverix.Easylabel.Language.MessageStrings();

            // Reading what boxes are available locally
            BoxInfo info;

            bool showScanningDialog = false;
            
            // Only local boxes are scanned, with no scanning dialog; what the handler needs
            // afterwards is wkSN, which ReadBoxes sets.
            info = ReadBoxes(ProtectionLocationType.Local, showScanningDialog);

            // An empty serial means no box with an accepted firm code has been found in this or
            // any earlier scan.
            if (string.IsNullOrEmpty(wkSN))
            {
                // no dongle found, just show the error message,and then stop.
                MessageBox.Show(msgStr.GetTranslation(MessageStrings.MessageID.ERROR_MSG_NO_WIBU_DONGLE),
                    msgStr.GetTranslation(MessageStrings.MessageID.GENERAL_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            // For example, a serial of 1234 gives EASYLABEL_1234.rtc, written into the Desktop
            // folder under USERPROFILE.
            string remoteContextFileName = "EASYLABEL_" + wkSN + ".rtc";
            WKXRMT_CONTEXT wkxrmtContext = new WKXRMT_CONTEXT();
            wkxrmtContext.mpvDest = Environment.GetEnvironmentVariable("USERPROFILE") + @"\Desktop\" + remoteContextFileName;
            // The size field is set before marshaling, so it equals the size of the unmanaged
            // block the struct is copied into below.
            wkxrmtContext.mcbStructSize = Marshal.SizeOf(wkxrmtContext);
            wkxrmtContext.mcBox = 1;
            wkxrmtContext.mflCtrl = 0x10;
            wkxrmtContext.mfuEntries = -1;

            WKXTSTATUS wkxtStatus = new WKXTSTATUS();
            wkxtStatus.mcbStructSize = Marshal.SizeOf(wkxtStatus);
            
            // Both structs are copied into fresh unmanaged blocks, so there is no old content to
            // release; the blocks are freed right after the call returns.
            IntPtr wkxrmtContextPtr = Marshal.AllocHGlobal(Marshal.SizeOf(wkxrmtContext));
            Marshal.StructureToPtr(wkxrmtContext, wkxrmtContextPtr, false);

            IntPtr wkxtStatusPtr = Marshal.AllocHGlobal(Marshal.SizeOf(wkxtStatus));
            Marshal.StructureToPtr(wkxtStatus, wkxtStatusPtr, false);
            int created = wk.DllCaller.GetRemoteContext2(wkxrmtContextPtr, wkxtStatusPtr);
            Marshal.FreeHGlobal(wkxtStatusPtr);
            Marshal.FreeHGlobal(wkxrmtContextPtr);

            // Zero means no file was made: the runtime's error is shown instead.
            if (created == 0)
            {
                MessageBox.Show(new WibuKeyException((HWKBENTRY)0, (HWKBSYSTEM)0, wk).Message,
                    msgStr.GetTranslation(MessageStrings.MessageID.GENERAL_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The success message names only the file, not its full desktop path.
            MessageBox.Show(String.Format(
                    msgStr.GetTranslation(MessageStrings.MessageID.SUCCESS_MSG_REMOTE_CONTEXT_CREATED),
                    remoteContextFileName),
                    msgStr.GetTranslation(MessageStrings.MessageID.GENERAL_EASYLABEL_KEY), 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

            Application.Exit();
        }

        /***********/
        /** FUNCTIONS **/
        /***********/

        private static BoxInfo ReadBoxes(ProtectionLocationType pt, bool ShowScanningDialog)
        {
            WibuKeyHelperFunctions helperFunctions = new WibuKeyHelperFunctions();

            try
            {
                string[] serverHosts = new string[0];
                WKBSERIAL[] serialnumbers;
                WKBBOXDATA[] boxes = new WKBBOXDATA[255];   // we will get array ov boxes, each with a specific content,  set to 255 and can expand it if we need 
                int foundBoxes = 0;

                uint wkbEnumFlags = 0;
                // Flag 2 is added only when no scanning dialog is wanted; otherwise the flags stay
                // zero.
                if (!ShowScanningDialog)
                {
                    wkbEnumFlags |= 2;
                }
                switch (pt)
                {
                    case ProtectionLocationType.Local:
                        // Local scanning uses a single null host entry, so the loop below runs
                        // once with a null host name.
                        serverHosts = new string[1];
                        break;
                    case ProtectionLocationType.Network:
                        serverHosts = wk.WkbEnumServers(wkbEnumFlags);
                        break;
                    case ProtectionLocationType.Both:
                        serverHosts = wk.WkbEnumServers(wkbEnumFlags);

                        // We need to setup up serverHosts array
                        string[] enumeratedHosts = serverHosts;
                        // The enumerated servers are kept and one null entry is added at the end
                        // for the local machine, e.g. two servers give three entries.
                        serverHosts = new string[serverHosts.Length + 1];
                        enumeratedHosts.CopyTo(serverHosts, 0);

                        break;
                }
                // servername grows by 100 slots each time it fills up.
                string[] servername = new string[100];

                for (int i = 0; i < serverHosts.Length; i++)
                {
                    HWKBSYSTEM system = helperFunctions.AccessSilent(serverHosts[i]);
                    // The host is released even when listing its ports or boxes fails.
                    try
                    {
                        string[] ports = wk.WkbEnumPorts(system, 0);
                        for (int j = 0; j < ports.Length; j++)
                        {
                            wk.WkbListPort(system, 0, ports[j], out serialnumbers);
                            for (int k = 0; k < serialnumbers.Length; k++)
                            {
                                // The listing is written straight into boxes[foundBoxes]; since
                                // foundBoxes advances only on a match, a box that does not match
                                // is overwritten by the next listing.
                                wk.WkbListBox(system, 0, ports[j], serialnumbers[k], out boxes[foundBoxes]);
                                {
                                    // Only the firm code of the box's first entry is checked.
                                    if (boxes[foundBoxes].awkbbxe[0].ulFirmCode == 0x3D1A3 || boxes[foundBoxes].awkbbxe[0].ulFirmCode == 0x87D)
                                    {
                                        servername[foundBoxes] = serverHosts[i];
                                        foundBoxes++;   // we get access for cmb_keyfile_selection to these dongle's information
                                        if (foundBoxes == servername.Length)
                                        {
                                            Array.Resize(ref servername, servername.Length + 100); // we got more then 100 SW Dongle - very unusual, and in that case- array will be enlarged
                                        }
                                        // The serial number is the first matching dongle's.
                                        if (foundBoxes == 1)
                                            wkSN = serialnumbers[k].ToString();
                                        // This leaves the serial-number loop only; scanning goes
                                        // on with the next port of the same host.
                                        break; // one dongle of this port is enough
                                    }

                                }
                            }
                        }
                    }
                    finally
                    {
                        wk.WkbRelease(system);
                    }
                }

                BoxInfo retVal = new BoxInfo();
                // Only the first foundBoxes entries are copied out, so with no match both arrays
                // are empty.
                retVal.boxes = new WKBBOXDATA[foundBoxes];
                Array.Copy(boxes, retVal.boxes, foundBoxes);
                retVal.servernames = new string[foundBoxes];
                Array.Copy(servername, retVal.servernames, foundBoxes);
                return retVal;
            }
            catch (WibuKeyException wibuDllEx)
            {
                // The WibuKey error code and text are folded into the message of a plain
                // Exception.
                throw new Exception("EASYLABELKEY Exception: Failed with error " + wibuDllEx.ErrCode + ": \"" + wibuDllEx.sErrorText + "\"");
            }
            catch (Exception e)
            {
                // Other failures are rethrown as a plain Exception that keeps only the message.
                throw new Exception(e.Message);
            }
        }

    }
}
