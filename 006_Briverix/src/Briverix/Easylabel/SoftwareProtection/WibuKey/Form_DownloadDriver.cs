/*
 * Downloads a runtime installer from a fixed base address into the user's TEMP folder, shows
 * progress, and on success offers to start it. The caller sets runTimeFile before showing the
 * dialog: Load displays the name, and the button builds the URL and target path from it. After
 * launching the installer the user is asked whether it was installed, and only a Yes sets
 * showELkeyform, which Form1.Scan reads once ShowDialog returns. Closing the form cancels a
 * running download.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey
{
    public class Form_DownloadDriver : Form
    {
        private string userTemp;
        private WebClient webClient = new WebClient();
        private string downloadPath;
        private static string baseURI = @"https://www.product.example/wp-content/uploads/software/";
        /// <summary>
        /// File name appended to both baseURI and the TEMP folder; must be set before the form
        /// loads.
        /// </summary>
        public string runTimeFile;
        /// <summary>
        /// Stays false unless the user confirms that the driver was installed.
        /// </summary>
        public bool showELkeyform;
        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar1;
        private Button button_DownloadDriver;
        private TextBox textBox1;
        private TextBox textBox_DownloadProgress;

        public Form_DownloadDriver()
        {
            InitializeComponent();

            textBox_DownloadProgress.Text = WibuKeyID_Strings.download_progress;
            textBox1.Text = WibuKeyID_Strings.drivernotinstalled;
            Text = WibuKeyID_Strings.download_easylabel_lic_driver;
            button_DownloadDriver.Text = WibuKeyID_Strings.download_driver;

            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
        }

        private void Form_DownloadDriver_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cancelling makes Completed fire with Cancelled set, and Completed then does nothing.
            if (webClient.IsBusy)
            {
                webClient.CancelAsync();
            }
        }

        private void button_DownloadDriver_Click(object sender, EventArgs e)
        {
            // The folder comes from the user-level TEMP variable rather than the process
            // environment; the file keeps runTimeFile as its name.
            userTemp = Environment.GetEnvironmentVariable("TEMP", System.EnvironmentVariableTarget.User);
            string fileName = baseURI + runTimeFile;
            downloadPath = userTemp + @"\" + runTimeFile;

            webClient.Headers.Set(HttpRequestHeader.Accept, "application/octet-stream, */*");
            webClient.Headers.Set(HttpRequestHeader.UserAgent, "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)");

            try
            {
                // The download starts and returns at once; the button is disabled only if starting
                // did not throw, so a failed start can be retried.
                webClient.DownloadFileAsync(new Uri(fileName), downloadPath);
                button_DownloadDriver.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, WibuKeyID_Strings.easylabel_lic_tool);
            }
        }

        private void ProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, matching the bar's default range.
            progressBar1.Value = e.ProgressPercentage;
            textBox_DownloadProgress.Text = String.Format(WibuKeyID_Strings.download_complete, e.ProgressPercentage.ToString() + "%");
        }

        private void Completed(Object sender, AsyncCompletedEventArgs e)
        {
            // A download cancelled by closing the form carries an error too; it is not reported.
            if (e.Error != null && !e.Cancelled)
            {
                MessageBox.Show(e.Error.Message, WibuKeyID_Strings.easylabel_lic_tool);
                // Re-enabling the button allows another attempt after a failed download.
                button_DownloadDriver.Enabled = true;
                return;
            }

            if (e.Cancelled)
            {
                // Cancellation comes only from closing the form, so nothing is left to do.
                return;
            }

            if (MessageBox.Show(String.Format(WibuKeyID_Strings.download_complete_ok_to_install, downloadPath), WibuKeyID_Strings.download_driver,
                MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // Process.Start returns without waiting for the installer, so the next question
                // appears while it may still be running.
                System.Diagnostics.Process.Start(downloadPath);

                if (DialogResult.Yes == MessageBox.Show(WibuKeyID_Strings.wasdriverinstalled, WibuKeyID_Strings.driver_installation, MessageBoxButtons.YesNo))
                {
                    showELkeyform = true;
                }
            }

            // The form closes whether or not the user ran or confirmed the installer.
            Close();
        }

        private void Form_DownloadDriver_Load(object sender, EventArgs e)
        {
            // runTimeFile is read here, so it must be set before ShowDialog.
            textBox1.Text += "\r\n>>>  " + runTimeFile + "  <<<";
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
            if (disposing)
            {
                // The WebClient belongs to this form and is disposed with it.
                webClient.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button_DownloadDriver = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox_DownloadProgress = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(113, 112);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(248, 25);
            this.progressBar1.TabIndex = 0;
            // 
            // button_DownloadDriver
            // 
            this.button_DownloadDriver.Location = new System.Drawing.Point(173, 168);
            this.button_DownloadDriver.Name = "button_DownloadDriver";
            this.button_DownloadDriver.Size = new System.Drawing.Size(132, 28);
            this.button_DownloadDriver.TabIndex = 1;
            this.button_DownloadDriver.Text = "Download";
            this.button_DownloadDriver.UseVisualStyleBackColor = true;
            this.button_DownloadDriver.Click += new System.EventHandler(this.button_DownloadDriver_Click);
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(59, 12);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(359, 74);
            this.textBox1.TabIndex = 7;
            this.textBox1.Text = "EASYLABEL license driver is not installed on this computer, click the button below to download and install the driver";
            // 
            // textBox_DownloadProgress
            // 
            this.textBox_DownloadProgress.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_DownloadProgress.Location = new System.Drawing.Point(113, 86);
            this.textBox_DownloadProgress.Name = "textBox_DownloadProgress";
            this.textBox_DownloadProgress.ReadOnly = true;
            this.textBox_DownloadProgress.Size = new System.Drawing.Size(248, 13);
            this.textBox_DownloadProgress.TabIndex = 8;
            this.textBox_DownloadProgress.Text = "Download Progress";
            this.textBox_DownloadProgress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Form_DownloadDriver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(482, 246);
            this.Controls.Add(this.textBox_DownloadProgress);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button_DownloadDriver);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "Form_DownloadDriver";
            this.Text = "Download EASYLABEL license driver";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_DownloadDriver_FormClosed);
            this.Load += new System.EventHandler(this.Form_DownloadDriver_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
