/*
 * The main window wires three actions. Create Report runs ErrorReport.CreateAsync without blocking
 * the UI, feeding its progress fractions to the bar. Crash Dumps first checks for write access to
 * the Windows Error Reporting LocalDumps key and only then opens FormCrashDumpPrograms. Create
 * MiniDump opens FormDumpProcess directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;

namespace EASYLABELReportingTool
{
    /// <summary>
    /// The main window: shows the instructions, creates the error report on the desktop with
    /// progress, and opens the crash dump settings and the process dump from Options.
    /// </summary>
    public class FormErrorReport : Form
    {
        private const string werLocalDumpsKey =
            @"Software\Microsoft\Windows\Windows Error Reporting\LocalDumps";

        private readonly ErrorReport errorReport;

        private IContainer components;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuItemOptions;
        private ToolStripMenuItem menuItemCrashDumps;
        private ToolStripMenuItem menuItemDumpProcess;
        private Label labelInstructions;
        private ProgressBar progressBar;
        private Button buttonCreateReport;

        public FormErrorReport(ErrorReport errorReport)
        {
            this.errorReport = errorReport;
            this.InitializeComponent();

            // This must follow InitializeComponent, since the label, button and menu item are
            // created there.
            labelInstructions.Text = Program.Strings.ErrorReportInstructions;
            buttonCreateReport.Text = Program.Strings.CreateReport;
            menuItemOptions.Text = Program.Strings.Options;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Fractions are scaled by the bar's Maximum, which is 100 by default: a report of 0.42
        /// sets Value to 42.
        /// </summary>
        private async void buttonCreateReport_Click(object sender, EventArgs e)
        {
            // Progress is created on the UI thread, so its reports update the bar there.
            var progress = new Progress<float>(p => progressBar.Value = (int)(p * progressBar.Maximum));
            // Disabling the button stops a second click from starting an overlapping report while
            // the first is awaited.
            buttonCreateReport.Enabled = false;
            this.UseWaitCursor = true;

            try
            {
                await this.errorReport.CreateAsync(progress: progress);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Program.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here skips the close, but finally still restores the cursor and the
                // button.
                return;
            }
            finally
            {
                this.UseWaitCursor = false;
                buttonCreateReport.Enabled = true;
            }

            // This is reached only on success, after finally has re-enabled the button.
            if (this.errorReport.CloseOnCreate)
            {
                this.Close();
            }
        }

        private void menuItemCrashDumps_Click(object sender, EventArgs e)
        {
            // The settings live in HKLM; a user who may not write there is told so before the
            // settings window opens.
            try
            {
                // CreateSubKey opens or creates the key for writing, and it throws without rights.
                // The handle is closed at once because the call only probes access.
                Registry.LocalMachine.CreateSubKey(werLocalDumpsKey)?.Close();
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
            {
                // Other exception types are not caught here and propagate.
                MessageBox.Show(this, Program.Strings.CannotChangeCrashDump, Program.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A form shown with ShowDialog isn't disposed when it closes, so the using block
            // releases it.
            using (Form form = new FormCrashDumpPrograms())
            {
                form.ShowDialog(this);
            }
        }

        private void menuItemDumpProcess_Click(object sender, EventArgs e)
        {
            using (Form form = new FormDumpProcess())
            {
                form.ShowDialog(this);
            }
        }

        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.menuItemOptions = new ToolStripMenuItem();
            this.menuItemCrashDumps = new ToolStripMenuItem();
            this.menuItemDumpProcess = new ToolStripMenuItem();
            this.labelInstructions = new Label();
            this.progressBar = new ProgressBar();
            this.buttonCreateReport = new Button();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();

            // menuStrip
            this.menuStrip.Items.Add(this.menuItemOptions);
            this.menuStrip.Name = "menuStrip";

            // menuItemOptions
            this.menuItemOptions.DropDownItems.AddRange(new ToolStripItem[] { this.menuItemCrashDumps, this.menuItemDumpProcess });
            this.menuItemOptions.Name = "menuItemOptions";

            // menuItemCrashDumps
            this.menuItemCrashDumps.Name = "menuItemCrashDumps";
            this.menuItemCrashDumps.Text = "Crash Dumps...";
            this.menuItemCrashDumps.Click += new EventHandler(this.menuItemCrashDumps_Click);

            // menuItemDumpProcess
            this.menuItemDumpProcess.Name = "menuItemDumpProcess";
            this.menuItemDumpProcess.Text = "Create MiniDump...";
            this.menuItemDumpProcess.Click += new EventHandler(this.menuItemDumpProcess_Click);

            // labelInstructions
            this.labelInstructions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelInstructions.Location = new Point(12, 36);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new Size(400, 110);

            // progressBar
            this.progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(12, 155);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(400, 23);

            // buttonCreateReport
            this.buttonCreateReport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCreateReport.Location = new Point(292, 187);
            this.buttonCreateReport.Name = "buttonCreateReport";
            this.buttonCreateReport.Size = new Size(120, 23);
            this.buttonCreateReport.TabIndex = 0;
            this.buttonCreateReport.UseVisualStyleBackColor = true;
            this.buttonCreateReport.Click += new EventHandler(this.buttonCreateReport_Click);

            // FormErrorReport
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(424, 222);
            this.Controls.Add(this.buttonCreateReport);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FormErrorReport";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "EASYLABEL Error Report";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
