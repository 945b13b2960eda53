/*
 * Shows the license found by a WibuLicense scan and lets the user create or delete it. When first
 * shown, the form loads a key-version XML (downloaded, or taken from an embedded resource on
 * failure) and scans for keys. While a runtime is missing it may loop through Form_DownloadDriver;
 * after that, a one-second timer rescans and redraws when the result differs. showScanResult picks
 * a layout from license.highkey. For ordinary licenses it stores the installed EASYLABEL version
 * from the registry in the static versionInstalled and calls findUpgrade, which compares it with
 * XML rows to choose instructions.
 */
using Briverix.Easylabel.CSharpLibrary;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
    /// <summary>
    /// Form displaying license info and allowing the user to create or delete licenses.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// The license on display; every handler reads it, and the rescan timer replaces it with a
        /// fresh scan whenever that scan differs.
        /// </summary>
        private WibuLicense license;
        private System.ComponentModel.IContainer components = null;
        private RichTextBox richTextBoxInstructions;
        private Button buttonCreateLicense;
        private LicenseInfoControl licenseInfoControl;
        private Button buttonDeleteLicense;
        private System.Windows.Forms.Timer rescanTimer;
        public static bool showForm = true;
        /// <summary>
        /// Written by showScanResult from the registry just before findUpgrade splits it;
        /// "0.0.0.0000" means no matching installed product was found.
        /// </summary>
        public static String versionInstalled;
        /// <summary>
        /// Key-version XML text, filled once in Form1_Shown; readKeyXML parses it, so findUpgrade
        /// must not run before it is set.
        /// </summary>
        private String licenseXml;

        public Form1(WibuLicense license)
        {
            this.license = license;
            // The culture is set before any text is read from WibuKeyID_Strings below.
            WibuKeyID_Strings.setCulture(Thread.CurrentThread.CurrentUICulture.Name);
            
            // The message-box font enlarged by 4/3, so 9 points become 12, becomes the form font
            // before the controls are built; the instructions box is then given the same font
            // explicitly.
            Font = ScaleFont(SystemFonts.MessageBoxFont, 4.0f / 3.0f);
            InitializeComponent();

            richTextBoxInstructions.Font = this.Font;
            Text = WibuKeyID_Strings.easylabel_lic_tool;
            buttonCreateLicense.Text = WibuKeyID_Strings.create_license_file;
            buttonDeleteLicense.Text = WibuKeyID_Strings.delete_license;
        }

        /// <summary>
        /// Runs about once a second (interval 1000 ms) once Form1_Shown enables it; it scans into a
        /// new WibuLicense and redraws only when WibuLicense.Equals reports a difference, so an
        /// unchanged result leaves the display as it is.
        /// </summary>
        private void rescanTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the scan so a slow scan or an open message box cannot
            // let another tick start a second scan; it restarts only after a successful scan, so
            // after an exception periodic rescanning stops.
            rescanTimer.Enabled = false;            

            try
            {
                WibuLicense newLicense = new WibuLicense();
                newLicense.ScanForKeys();

                // If license has changed, automatically refresh screen.
                if (!newLicense.Equals(license))
                {
                    license = newLicense;
                    showScanResult();
                }

                rescanTimer.Enabled = true;
            }
            catch (Exception ex)
            {
                String errstr = "Error: Exception while scanning for license:\n" + ex.ToString();
                MessageBox.Show(this, errstr, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Order matters: the key XML must be loaded before Scan, because showScanResult can reach
        /// findUpgrade and readKeyXML, and the timer is enabled last so no tick arrives before
        /// that; the scanning message stays up while the download is awaited.
        /// </summary>
        private async void Form1_Shown(object sender, EventArgs e)
        {
            ShowScanning();
            licenseXml = await LoadKeyXMLAsync();
            Scan();
            rescanTimer.Enabled = true;
        }

        /// <summary>
        /// Clear all displayed information.
        /// </summary>
        public void Clear()
        {
            licenseInfoControl.Clear();
            richTextBoxInstructions.Clear();
            buttonDeleteLicense.Enabled = false;
            buttonCreateLicense.Enabled = false;
            UseWaitCursor = false;
        }

        /// <summary>
        /// Scans on the UI thread and closes the form on any scan exception. While highkey is -2 it
        /// shows Form_DownloadDriver for the WibuKey runtime if wibukey is -2, otherwise for
        /// CodeMeter if cmkey is -2, and rescans afterwards; the loop ends with a result display or
        /// with the form closed.
        /// </summary>
        private void Scan()
        {
            ShowScanning();

            // Scan for the license/API info.
            try
            {
                license.ScanForKeys();
            }
            catch (Exception ex)
            {
                String errstr = "Error: Exception while scanning for license:\n" + ex.ToString();
                MessageBox.Show(this, errstr, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            while (license.highkey == -2)
            {
                Form_DownloadDriver frmDriver = new Form_DownloadDriver();

                if (license.wibukey == -2)
                {
                    frmDriver.runTimeFile = "WkRuntime.exe";
                    frmDriver.ShowDialog();
                }
                else if (license.cmkey == -2)
                {
                    frmDriver.runTimeFile = "CodeMeterRuntime.exe";
                    frmDriver.ShowDialog();
                }

                // If neither wibukey nor cmkey is -2 no dialog is shown and showELkeyform stays
                // false, so the form closes here too.
                if (!frmDriver.showELkeyform)
                {
                    Close();
                    return;
                }
                else
                {
                    try
                    {
                        license.ScanForKeys();
                    }
                    catch (Exception ex)
                    {
                        String errstr = "Error: Exception while scanning for license:\n" + ex.ToString();
                        MessageBox.Show(this, errstr, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Close();
                        return;
                    }
                }
            }

            showScanResult();
        }

        /// <summary>
        /// Fills the info control from license values, then chooses upgrade instructions. The
        /// license's key row is found by rounding highkey down to a multiple of ten, and versions
        /// are compared by the number in their fourth dot-separated part.
        /// </summary>
        public void findUpgrade()
        {
            BriverixWibukeyDataConverter converter = new BriverixWibukeyDataConverter(license.highkey);
            licenseInfoControl.ProgramType = converter.ToString();
            // -1 is passed instead of numUsers for the program types listed in HasUnlimitedUsers.
            licenseInfoControl.UserCount = HasUnlimitedUsers(converter.ProgramType) ? -1 : license.numUsers;
            licenseInfoControl.Serial = license.wkSN;
            licenseInfoControl.ContainerType = ContainerType();

            if (SupportsNPSPrinters(converter.ProgramType))
            {
                // At least 3 printers are shown: numPrinters 1 shows 3, numPrinters 5 shows 5.
                licenseInfoControl.NPSPrinterCount = Math.Max(3, license.numPrinters);
            }

            if (SupportsXMLPrinters(converter.ProgramType))
            {
                licenseInfoControl.XMLPrinterCount = Math.Max(3, license.numPrinters);
            }

            DataSet dsKeys = new DataSet();
            // A fresh DataSet is filled on each call; readKeyXML returns the keyid of the last
            // row, and 0, which an empty table also yields, ends the method after the basic fields
            // are shown.
            int newestKeyId = readKeyXML(dsKeys);
            if (newestKeyId == 0)
            {
                return;
            }

            UpdateSupportedVersions(dsKeys);

            // Get largest version for this product
            DataRow[] foundRows = dsKeys.Tables[0].Select("keyid = " + newestKeyId);
            // Column 1 of a key row holds its version string.
            String largestVersion = foundRows[0][1].ToString();
            char[] delimiter = new char[] { '.' };
            String[] large_version = largestVersion.Split(delimiter);
            // Index 3 is the fourth dot-separated part; for "0.0.0.0000" it is "0000", which
            // converts to 0. A version with fewer than four parts or a non-numeric part throws
            // here.
            Int16 large_major_version_num = Convert.ToInt16(large_version[3]);
            // Determine version installed
            String[] local_version = versionInstalled.Split(delimiter);
            Int16 local_major_version_num = Convert.ToInt16(local_version[3]);

            int keyToCompare;
            // Example: highkey 63 rounds to 60; with newestKeyId 70, 60 < 70, so keyToCompare
            // becomes 70, the next row; with newestKeyId 60 it stays 60. Integer division
            // truncates, so highkey 0 or 1 rounds to 0.
            if ((license.highkey / 10) * 10 >= newestKeyId)
                keyToCompare = newestKeyId;
            else
                keyToCompare = ((license.highkey / 10) * 10) + 10;

            // Find support for license version
            String free_show_str = null;
            foundRows = dsKeys.Tables[0].Select("keyid = " + keyToCompare);
            if (foundRows.Length != 0)
            {
                free_show_str = foundRows[0][1].ToString();
            }
            else
            {
                // Without a row for keyToCompare, no instruction is added at all.
                return;
            }
            Int16 next_major_version_num = Convert.ToInt16(free_show_str.Split(delimiter)[3]);

            // is SUPERRESELLER
            if (license.highkey == 0 || license.highkey == 1)
            {
                if (local_major_version_num >= large_major_version_num)
                {
                    AddInstruction(WibuKeyID_Strings.your_easylabel_up_to_date);
                }
                AddInstruction(WibuKeyID_Strings.super_reseller_lic);
            }
            else if (license.highkey / 10 * 10 == newestKeyId)
            {
                if (local_major_version_num >= large_major_version_num)
                {
                    AddInstruction(WibuKeyID_Strings.your_easylabel_up_to_date);
                }
                else
                {
                    AddInstruction(String.Format(WibuKeyID_Strings.your_license_supports, largestVersion));
                }
                AddInstruction(WibuKeyID_Strings.to_upgrade_or_add_feat);
            }
            else
            {
                // Otherwise the installed version is compared with keyToCompare's version;
                // "0.0.0.0000" offers that version outright. Example: next 7 against local 6
                // offers free_show_str, local 8 against next 7 reports the license too old for the
                // installation, and equal numbers report up to date.
                if (versionInstalled == "0.0.0.0000")
                    AddInstruction(String.Format(WibuKeyID_Strings.your_license_supports, free_show_str));
                else if (next_major_version_num > local_major_version_num)
                    AddInstruction(String.Format(WibuKeyID_Strings.your_license_supports, free_show_str));
                else if (local_major_version_num > next_major_version_num)
                    AddInstruction(WibuKeyID_Strings.lic_old_for_install);
                else
                {
                    AddInstruction(WibuKeyID_Strings.your_easylabel_up_to_date);
                }
                AddInstruction(WibuKeyID_Strings.to_upgrade_or_add_feat);
            }
        }

        /// <summary>
        /// Walks the Windows Installer product entries under the LocalSystem user-data key. It
        /// returns the DisplayVersion of the first product whose InstallProperties has a
        /// URLInfoAbout with the expected host suffix and a DisplayName starting with "EASYLABEL ".
        /// It returns "0.0.0.0000" when the key is missing or no product matches.
        /// </summary>
        public static String readEASYLABELVersionFromRegistry()
        {
            RegistryKey localMachineReg = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Products");

            String regValue = "";
            bool boolurlinfoabout;
            bool booldisplayname;
            bool booldisplayversion;

            if (localMachineReg != null)
                foreach (String productKeyName in localMachineReg.GetSubKeyNames())
                {
                    // Flags are reset per product, so values seen for an earlier product cannot
                    // complete a match.
                    booldisplayname = false;
                    boolurlinfoabout = false;
                    booldisplayversion = false;

                    using (RegistryKey prodkey = localMachineReg.OpenSubKey(productKeyName))
                    {
                        RegistryKey propertiesKey = prodkey.OpenSubKey("installProperties");

                        if (propertiesKey != null)
                        {
                            foreach (String name in propertiesKey.GetValueNames())
                            {
                                if (name.Equals("URLInfoAbout"))
                                {
                                    // A mismatch breaks out of the value loop, leaving a flag
                                    // false so this product is skipped.
                                    if (!propertiesKey.GetValue(name).ToString().EndsWith("www.vendor.example"))
                                        break;
                                    else
                                        boolurlinfoabout = true;
                                }
                                else if (name.Equals("DisplayName"))
                                {
                                    if (!propertiesKey.GetValue(name).ToString().StartsWith("EASYLABEL "))
                                        break;
                                    else
                                        booldisplayname = true;
                                }
                                else if (name.Equals("DisplayVersion"))
                                {
                                    regValue = propertiesKey.GetValue(name).ToString();
                                    booldisplayversion = true;
                                }
                            }
                            // All three values must have been seen for this product; their order
                            // does not matter unless a mismatch ends the loop first.
                            if (boolurlinfoabout && booldisplayname && booldisplayversion)
                            {
                                return regValue;
                            }
                        }
                    }
                }
            return "0.0.0.0000";
        }

        private void richTextBoxInstructions_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Open a web browser to the specified link.
            System.Diagnostics.Process.Start(e.LinkText);
        }

        /// <summary>
        /// Fetches the key-version XML with a new HttpClient; it throws on a failed status, an
        /// unexpected media type, or text without "KeyIDs", and LoadKeyXMLAsync catches all of
        /// these.
        /// </summary>
        private static async Task<string> DownloadKeyXmlAsync()
        {
            var client = new HttpClient();
            HttpResponseMessage response = null;

            try
            {
                var headers = client.DefaultRequestHeaders;
                headers.Add("Accept-Language", " en-US, *");
                headers.Add("Accept", "application/xml, text/xml, */xml, */*");
                headers.Add("User-Agent", "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)");

                response = await client.GetAsync("http://www.product.example/wp-content/uploads/software/keyid.xml");

                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException(string.Format("Error {0}: {1}", response.StatusCode, response.ReasonPhrase));
                }

                string contentType = response.Content.Headers.ContentType.MediaType;
                // The accepted list is the Accept header value split on commas and trimmed; an
                // empty media type is let through.
                var validTypes = "application/xml, text/xml, */xml, */*".Split(',').Select(t => t.Trim()).ToArray();
                if (contentType != "" && !validTypes.Contains(contentType))
                {
                    throw new HttpRequestException("Content-Type was " + contentType + ". Expected one of " + string.Join(", ", validTypes));
                }

                string data = await response.Content.ReadAsStringAsync();
                // The search ignores case, and a match must begin at position 1 or later; a match
                // at position 0 counts as absent.
                if (data.IndexOf("KeyIDs", StringComparison.OrdinalIgnoreCase) < 1)
                {
                    throw new Exception("Invalid key xml");
                }

                return data;
            }
            finally
            {
                // Response and client are disposed on every path, including the throws above.
                response?.Dispose();
                client.Dispose();
            }
        }

        /// <summary>
        /// Any exception from the download switches to the KeyID_xml string from the assembly's
        /// resources, so a key table is available without the network.
        /// </summary>
        private static async Task<string> LoadKeyXMLAsync()
        {
            String keyXml;

            try
            {
                keyXml = await DownloadKeyXmlAsync();
            }
            catch
            {
                var resources = new System.Resources.ResourceManager("LicenseTool.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
                keyXml = resources.GetString("KeyID_xml");
            }

            return keyXml;
        }

        /// <summary>
        /// Parses licenseXml into ds and returns the first column of its last row as a keyid.
        /// lastRowValues is overwritten row by row, so only the last row survives; with no rows the
        /// first entry stays null, Convert.ToInt16 turns null into 0, and findUpgrade treats 0 as
        /// no data.
        /// </summary>
        public int readKeyXML(DataSet ds)
        {
            ds.ReadXml(new StringReader(licenseXml));
            String[] lastRowValues = new String[ds.Tables[0].Columns.Count];

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                foreach (DataColumn col in ds.Tables[0].Columns)
                {
                    lastRowValues[col.Ordinal] = row[col.Ordinal].ToString();
                }
            }

            return Convert.ToInt16(lastRowValues[0]);
        }

        /// <summary>
        /// Does nothing for highkey -4. Without a serial number, or for highkey -7, the user is
        /// asked to create a software license; otherwise CreateRTC runs. Either path redraws, and
        /// errors are shown without closing the form.
        /// </summary>
        private void button_RTC_Click(object sender, EventArgs e)
        {
            if (license.highkey == -4)
            {
                return;
            }

            try
            {
                if (license.wkSN.Length == 0 || license.highkey == -7)
                {
                    license.AskCreateSoftLicense();
                    showScanResult();
                    return;
                }

                license.CreateRTC();
                showScanResult();
            }
            catch (Exception ex)
            {
                String errstr = "Error: Exception while creating context file:\n" + ex.ToString();
                MessageBox.Show(this, errstr, WibuKeyID_Strings.easylabel_lic_tool, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clear leaves controls enabled and the cursor normal, so both are set again here for the
        /// scanning state.
        /// </summary>
        private void ShowScanning()
        {
            Clear();

            licenseInfoControl.Enabled = false;
            buttonCreateLicense.Enabled = false;
            buttonDeleteLicense.Enabled = false;

            AddInstruction(WibuKeyID_Strings.scanningforeasylabelkey);
            // Update repaints the message at once, because Scan then calls ScanForKeys on the UI
            // thread, which blocks painting.
            richTextBoxInstructions.Update();
            UseWaitCursor = true;
        }

        /// <summary>
        /// Redraws from the current license without rescanning, choosing a layout by highkey;
        /// values not listed fall to the last branch, which shows an ordinary license. The buttons
        /// each branch enables decide what the user can do next.
        /// </summary>
        private void showScanResult()
        {
            Clear();

            if (license.highkey == -5)   // WK found but contains no SW license.
            {
                licenseInfoControl.ProgramType = WibuKeyID_Strings.blank;
                licenseInfoControl.Serial = license.wkSN;
                licenseInfoControl.ContainerType = ContainerType();
                licenseInfoControl.Enabled = true;
                buttonCreateLicense.Enabled = true;
            }
            else if (license.highkey == -6)   // WK found but contains no license for EASYLABEL.
            {
                if (license.isKeyLess)
                {
                    licenseInfoControl.ProgramType = WibuKeyID_Strings.pending;
                    AddInstruction(WibuKeyID_Strings.pending_instruction);
                }
                else
                {
                    licenseInfoControl.ProgramType = WibuKeyID_Strings.nolicense;
                }

                licenseInfoControl.Serial = license.wkSN;
                licenseInfoControl.ContainerType = ContainerType();
                licenseInfoControl.Enabled = true;
                buttonCreateLicense.Enabled = true;
                buttonDeleteLicense.Enabled = license.isKeyLess;
            }
            else if (license.highkey == -3)
            {
                // With CodeMeter it stops after one message; otherwise only the multiple-key
                // message is added and no button is enabled.
                if (license.isCodeMeter)
                {
                    AddInstruction(WibuKeyID_Strings.two_lic_detected);
                    return;
                }
                AddInstruction(WibuKeyID_Strings.multiple_wk_detected);
            }
            else if (license.highkey == -1)
            {
                AddInstruction(WibuKeyID_Strings.physical_or_digital);
                buttonCreateLicense.Enabled = true;
            }
            else if (license.highkey == -7)
            {
                licenseInfoControl.ProgramType = WibuKeyID_Strings.license_invalidated;
                licenseInfoControl.Serial = license.wkSN;
                licenseInfoControl.ContainerType = ContainerType();
                licenseInfoControl.Enabled = true;
                buttonCreateLicense.Enabled = true;
                AddInstruction(WibuKeyID_Strings.invalid_license_instructions);
            }
            else
            {
                licenseInfoControl.Enabled = true;
                buttonCreateLicense.Enabled = true;
                buttonDeleteLicense.Enabled = license.isKeyLess;

                // versionInstalled has to be read before findUpgrade, which splits it.
                versionInstalled = readEASYLABELVersionFromRegistry();

                if (license.isTimed && !license.isExpired)
                {
                    ShowTimedLicenseInfo();
                }

                // findUpgrade sets ProgramType and ContainerType, so the expired suffixes below
                // must come after it.
                findUpgrade();

                if (license.isExpired)
                {
                    licenseInfoControl.ProgramType += " " + WibuKeyID_Strings.license_expired;
                    licenseInfoControl.ContainerType += " " + WibuKeyID_Strings.license_expired;
                    buttonCreateLicense.Enabled = true;
                    buttonDeleteLicense.Enabled = license.isKeyLess;

                    // The expired text replaces every instruction added above.
                    richTextBoxInstructions.Clear();
                    // The end shown is startDate plus usagePeriod, e.g. 30 days after the start
                    // for a 30-day period.
                    AddInstruction(String.Format(WibuKeyID_Strings.expired_license_instructions, license.usagePeriod.Days, license.startDate.ToString("f"), license.startDate.Add(license.usagePeriod).ToString("f")));
                }
            }
        }

        /// <summary>
        /// Keyless takes precedence over CodeMeter; everything else is shown as a WibuKey dongle.
        /// </summary>
        private String ContainerType()
        {
            return license.isKeyLess ? WibuKeyID_Strings.software_license
                : license.isCodeMeter ? WibuKeyID_Strings.cm_license_dongle
                : WibuKeyID_Strings.wk_license_dongle;
        }

        private static Font ScaleFont(Font font, float scale)
        {
            return new Font(font.FontFamily, font.Size * scale, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }

        /// <summary>
        /// Sets current and free-upgrade versions from the rows for the rounded key id and the next
        /// one. Example: highkey 63 queries keyid 60 or 70; sorted by keyid, the first version is
        /// current and the last is the free upgrade, and if only 60 exists both are the same. For
        /// highkey 0 or 1 only the row with the largest keyid is used and the current version is
        /// fixed at "5.0".
        /// </summary>
        private void UpdateSupportedVersions(DataSet dsKeys)
        {
            var currentKeyId = (license.highkey / 10) * 10;
            var upgradeKeyId = currentKeyId + 10;

            string queryStr = $"keyid = {currentKeyId} OR keyid = {upgradeKeyId}";

            if (license.highkey == 0 || license.highkey == 1)
            {
                queryStr = "keyid = MAX(keyid)";
            }

            var versions = dsKeys.Tables[0]
                .Select(queryStr)
                .OrderBy(row => Convert.ToInt32(row["keyid"]))
                .Select(row => Convert.ToString(row["version"]))
                .ToList();

            if (license.highkey == 0 || license.highkey == 1)
            {
                licenseInfoControl.CurrentVersion = "5.0";
                licenseInfoControl.FreeUpgradeVersion = versions.LastOrDefault() ?? "";
                licenseInfoControl.HasAdjacentVersions = false;
            }
            else
            {
                licenseInfoControl.CurrentVersion = versions.FirstOrDefault() ?? "";
                licenseInfoControl.FreeUpgradeVersion = versions.LastOrDefault() ?? "";
                // True for zero, one or two matching rows; more can appear only if keyids repeat.
                licenseInfoControl.HasAdjacentVersions = versions.Count <= 2;
            }
        }

        /// <summary>
        /// Separates entries with a blank line: adding "A" then "B" gives "A\n\nB", and the first
        /// entry on an empty box gets no leading break.
        /// </summary>
        private void AddInstruction(String str)
        {
            if (richTextBoxInstructions.Text.Length > 0)
            {
                richTextBoxInstructions.Text += "\n\n";
            }
            richTextBoxInstructions.Text += str;
        }

        /// <summary>
        /// The whole form is disabled while the confirmation dialog is open. On Yes, a
        /// DeleteReceipt is written before DeleteDigitalLicense runs, and its status becomes Done
        /// only if the deletion returns. After a confirmed attempt, the form is re-enabled and
        /// redrawn whether or not it failed.
        /// </summary>
        private void buttonDeleteLicense_Click(object sender, EventArgs e)
        {
            bool doDelete = false;
            Enabled = false;

            using (var dlg = new WibuKeyID.DeleteLicenseForm(license.wkSN))
            {
                doDelete = DialogResult.Yes == dlg.ShowDialog(this);
            }

            if (!doDelete)
            {
                Enabled = true;
                return;
            }
            
            UseWaitCursor = true;

            try
            {
                // ProgramType is taken from the displayed control, so it carries any expired
                // suffix; the dates use the round-trip "o" format.
                using (var receipt = new Licensing.DeleteReceipt(new Licensing.DeleteReceiptData
                {
                    ProgramType = licenseInfoControl.ProgramType,
                    Serial = license.wkSN,
                    LicenseId = license.highkey,
                    UserCount = license.numUsers,
                    PrinterCount = license.numPrinters,
                    StartDate = license.startDate.ToString("o"),
                    ExpireDate = license.startDate.Add(license.usagePeriod).ToString("o"),
                    ContextFile = license.GetCodeMeterContextBuffer()
                }))
                {
                    receipt.Write();
                    license.DeleteDigitalLicense();
                    receipt.UpdateStatus(WibuKeyID.LicenseReceiptStatus.Done);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Enabled = true;
            UseWaitCursor = false;

            showScanResult();
        }

        /// <summary>
        /// Program types whose display includes an NPS printer count.
        /// </summary>
        private static bool SupportsNPSPrinters(ProgramType programType)
        {
            var validProgramTypes = new[]
            {
                ProgramType.BriverixSuper,
                ProgramType.Reseller,
                ProgramType.NetPrintServer
            };

            return validProgramTypes.Contains(programType);
        }

        /// <summary>
        /// Program types whose display includes an XML printer count.
        /// </summary>
        private static bool SupportsXMLPrinters(ProgramType programType)
        {
            var validProgramTypes = new[]
            {
                ProgramType.Platinum,
                ProgramType.Professional,
                ProgramType.BriverixSuper,
                ProgramType.Reseller
            };
            return validProgramTypes.Contains(programType);
        }

        /// <summary>
        /// Program types shown with -1 instead of the user count.
        /// </summary>
        private static bool HasUnlimitedUsers(ProgramType programType)
        {
            var unlimitedProgramTypes = new[]
            {
                ProgramType.NetPrintServer,
                ProgramType.TerminalServer
            };
            return unlimitedProgramTypes.Contains(programType);
        }

        /// <summary>
        /// Called only for timed licenses that have not expired. Before activation it states the
        /// period in days; after activation it adds the start and end (start plus usagePeriod) in
        /// the "f" pattern, long date with short time.
        /// </summary>
        private void ShowTimedLicenseInfo()
        {
            if (!license.isActivated)
            {
                AddInstruction(String.Format(WibuKeyID_Strings.notact_license_instructions, license.usagePeriod.Days));
            }
            else
            {
                AddInstruction(String.Format(WibuKeyID_Strings.activated_license_instructions, license.usagePeriod.Days, license.startDate.ToString("f"), license.startDate.Add(license.usagePeriod).ToString("f")));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The rescan timer created here starts disabled and is turned on by Form1_Shown; the Tick,
        /// Click, LinkClicked and Shown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.richTextBoxInstructions = new System.Windows.Forms.RichTextBox();
            this.buttonCreateLicense = new System.Windows.Forms.Button();
            this.buttonDeleteLicense = new System.Windows.Forms.Button();
            this.rescanTimer = new System.Windows.Forms.Timer(this.components);
            this.licenseInfoControl = new Briverix.Easylabel.SoftwareProtection.WibuKey.LicenseInfoControl();
            this.SuspendLayout();
            // 
            // richTextBoxInstructions
            // 
            resources.ApplyResources(this.richTextBoxInstructions, "richTextBoxInstructions");
            this.richTextBoxInstructions.Name = "richTextBoxInstructions";
            this.richTextBoxInstructions.ReadOnly = true;
            this.richTextBoxInstructions.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBoxInstructions_LinkClicked);
            // 
            // buttonCreateLicense
            // 
            this.buttonCreateLicense.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCreateLicense.FlatAppearance.BorderColor = System.Drawing.Color.LightGreen;
            resources.ApplyResources(this.buttonCreateLicense, "buttonCreateLicense");
            this.buttonCreateLicense.Name = "buttonCreateLicense";
            this.buttonCreateLicense.UseVisualStyleBackColor = true;
            this.buttonCreateLicense.Click += new System.EventHandler(this.button_RTC_Click);
            // 
            // buttonDeleteLicense
            // 
            this.buttonDeleteLicense.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.buttonDeleteLicense, "buttonDeleteLicense");
            this.buttonDeleteLicense.Name = "buttonDeleteLicense";
            this.buttonDeleteLicense.UseVisualStyleBackColor = true;
            this.buttonDeleteLicense.Click += new System.EventHandler(this.buttonDeleteLicense_Click);
            // 
            // rescanTimer
            // 
            this.rescanTimer.Interval = 1000;
            this.rescanTimer.Tick += new System.EventHandler(this.rescanTimer_Tick);
            // 
            // licenseInfoControl
            // 
            this.licenseInfoControl.ContainerType = "WIBU License Dongle";
            this.licenseInfoControl.CurrentVersion = "6.3";
            this.licenseInfoControl.FreeUpgradeVersion = "6.4";
            resources.ApplyResources(this.licenseInfoControl, "licenseInfoControl");
            this.licenseInfoControl.Name = "licenseInfoControl";
            this.licenseInfoControl.NPSPrinterCount = 0;
            this.licenseInfoControl.ProgramType = "Platinum";
            this.licenseInfoControl.Serial = "XX-XXXXXXXX";
            this.licenseInfoControl.UserCount = 0;
            this.licenseInfoControl.XMLPrinterCount = 3;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.buttonDeleteLicense);
            this.Controls.Add(this.licenseInfoControl);
            this.Controls.Add(this.buttonCreateLicense);
            this.Controls.Add(this.richTextBoxInstructions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
