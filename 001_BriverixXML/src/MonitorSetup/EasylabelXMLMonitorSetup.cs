/*
 * A Windows Forms wizard that collects settings for the EASYLABEL XML Monitor and saves them. The
 * settings are the printers to use, the folder to watch, whether to delete processed XML files,
 * whether to ignore field name errors, and an optional TCP port with a timeout. The pages run
 * intro, printers, other options, summary and finish. Page events fill the printer list, validate
 * input when Next is pressed, and copy the choices onto read-only summary controls. On Finish the
 * summary printer list and the option controls are written to an EasylabelXMLConfiguration,
 * label.dtd is copied into the monitored folder, and SetupFinished is raised.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Briverix.XML.Gui.Wizard;
using Briverix.Easylabel.Features;
using Briverix.XML.Configuration;
using Briverix.Easylabel.CSharpLibrary;


namespace Briverix.XML.MonitorSetup
{
	/// <summary>
	/// Summary description for EasylabelXMLMonitorSetup.
	/// </summary>
	public class EasylabelXMLMonitorSetup : System.Windows.Forms.Form
	{
		private Briverix.XML.Gui.Wizard.Wizard wizard1;
		private Briverix.XML.Gui.Wizard.InfoPage infoPage1;
		private Briverix.XML.Gui.Wizard.WizardPage finishPage;
		private Briverix.XML.Gui.Wizard.WizardPage introPage;
		private Briverix.XML.Gui.Wizard.WizardPage printersPage;
		private Briverix.XML.Gui.Wizard.WizardPage otherOptionsPage;
		private Briverix.XML.Gui.Wizard.Header header2;
		private Briverix.XML.Gui.Wizard.Header printerPageHeader;
		private System.Windows.Forms.ListBox printerNameListBox;
		private System.Windows.Forms.TextBox monitoredPathTextBox;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.CheckBox deleteXMLFilesCheckBox;
		private System.Windows.Forms.TextBox portTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox portTimeoutTextBox;
		private System.Windows.Forms.Button pathButton;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private Briverix.XML.Gui.Wizard.WizardPage summaryPage;
		private Briverix.XML.Gui.Wizard.Header header1;
		private System.Windows.Forms.ListBox summaryPrintersListBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox summaryPortTimeoutTextBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox summaryPortTextBox;
		private System.Windows.Forms.CheckBox summaryDeleteXMLFilesCheckBox;
		private System.Windows.Forms.TextBox summaryPathTextBox;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private Briverix.XML.Gui.Wizard.InfoContainer infoContainer1;
		private System.Windows.Forms.Label finishLabel;
		private System.Windows.Forms.Label printersLabel;
		/// <summary>
		/// Recreated every time the printers page is entered, so the printer list reflects the
		/// printers present at that moment.
		/// </summary>
		private ELABELOCXLib.ELabelPrinterClass axELabelPrinter1;
		/// <summary>
		/// Printer names to preselect when the printers page is entered. It starts as the
		/// constructor's array and is replaced by the actual selection each time the user leaves
		/// that page with Next.
		/// </summary>
		private string[] selectedPrinters;
		private System.Windows.Forms.CheckBox MonitorPortCheckbox;
		private System.Windows.Forms.CheckBox ignoreFieldErrorsCheckBox;
		private System.Windows.Forms.CheckBox summaryIgnoreFieldErrorsCheckbox;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Supplies XMLPrinterCount, the maximum number of printers the user may select.
		/// </summary>
		private EasylabelFeatures myFeatures;
		private System.ComponentModel.Container components;
		
		/// <summary>
		/// Defaults are: delete files on, empty path, port 9100, timeout 600 ms, port monitoring
		/// off and field errors ignored. The single empty printer name matches nothing, because
		/// empty printer names are never listed.
		/// </summary>
		public EasylabelXMLMonitorSetup(EasylabelFeatures Features) : this(Features, true, "", 9100, 600, new string[] {""}, false, true)
		{
		}

        /// <summary>
        /// Only set here and read on the finish page, so Back is always enabled there.
        /// </summary>
        private bool showBackButtonOnFinish = true;
		/// <summary>
		/// InitializeComponent must run first because it creates the controls assigned below, and
		/// these values then override the designer defaults. The port boxes and their labels start
		/// enabled only when the port is monitored, matching MonitorPortCheckbox_CheckedChanged.
		/// </summary>
		public EasylabelXMLMonitorSetup(EasylabelFeatures Features, bool DeleteXMLFiles, string MonitoredPath, int MonitoredPort, int Timeout, string[] Printers, bool IsPortMonitored, bool AreFieldErrorsIgnored)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Copy the features sent over.
			myFeatures = Features;

			// Setup the initial values.
			deleteXMLFilesCheckBox.Checked = DeleteXMLFiles;
			ignoreFieldErrorsCheckBox.Checked = AreFieldErrorsIgnored;
			monitoredPathTextBox.Text = MonitoredPath;
			portTextBox.Text = MonitoredPort.ToString();
			portTimeoutTextBox.Text = Timeout.ToString();
			selectedPrinters = Printers;
			MonitorPortCheckbox.Checked = IsPortMonitored;
			portTextBox.Enabled = IsPortMonitored;
			portTimeoutTextBox.Enabled = IsPortMonitored;
			label1.Enabled = IsPortMonitored;
			label2.Enabled = IsPortMonitored;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EasylabelXMLMonitorSetup));
			this.wizard1 = new Briverix.XML.Gui.Wizard.Wizard();
			this.summaryPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.label6 = new System.Windows.Forms.Label();
			this.summaryIgnoreFieldErrorsCheckbox = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this.summaryPathTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.summaryPortTimeoutTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.summaryPortTextBox = new System.Windows.Forms.TextBox();
			this.summaryDeleteXMLFilesCheckBox = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.summaryPrintersListBox = new System.Windows.Forms.ListBox();
			this.header1 = new Briverix.XML.Gui.Wizard.Header();
			this.otherOptionsPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.ignoreFieldErrorsCheckBox = new System.Windows.Forms.CheckBox();
			this.MonitorPortCheckbox = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.portTimeoutTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.portTextBox = new System.Windows.Forms.TextBox();
			this.deleteXMLFilesCheckBox = new System.Windows.Forms.CheckBox();
			this.monitoredPathTextBox = new System.Windows.Forms.TextBox();
			this.pathButton = new System.Windows.Forms.Button();
			this.label17 = new System.Windows.Forms.Label();
			this.header2 = new Briverix.XML.Gui.Wizard.Header();
			this.printersPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.printerNameListBox = new System.Windows.Forms.ListBox();
			this.printersLabel = new System.Windows.Forms.Label();
			this.printerPageHeader = new Briverix.XML.Gui.Wizard.Header();
			this.introPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.infoPage1 = new Briverix.XML.Gui.Wizard.InfoPage();
			this.finishPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.infoContainer1 = new Briverix.XML.Gui.Wizard.InfoContainer();
			this.finishLabel = new System.Windows.Forms.Label();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.wizard1.SuspendLayout();
			this.summaryPage.SuspendLayout();
			this.otherOptionsPage.SuspendLayout();
			this.printersPage.SuspendLayout();
			this.introPage.SuspendLayout();
			this.finishPage.SuspendLayout();
			this.infoContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizard1
			// 
			this.wizard1.Controls.Add(this.introPage);
			this.wizard1.Controls.Add(this.finishPage);
			this.wizard1.Controls.Add(this.summaryPage);
			this.wizard1.Controls.Add(this.otherOptionsPage);
			this.wizard1.Controls.Add(this.printersPage);
			this.wizard1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizard1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wizard1.Location = new System.Drawing.Point(0, 0);
			this.wizard1.Name = "wizard1";
			this.wizard1.Pages.AddRange(new Briverix.XML.Gui.Wizard.WizardPage[] {
																				  this.introPage,
																				  this.printersPage,
																				  this.otherOptionsPage,
																				  this.summaryPage,
																				  this.finishPage});
			this.wizard1.Size = new System.Drawing.Size(520, 358);
			this.wizard1.TabIndex = 0;
			// 
			// summaryPage
			// 
			this.summaryPage.Controls.Add(this.label6);
			this.summaryPage.Controls.Add(this.summaryIgnoreFieldErrorsCheckbox);
			this.summaryPage.Controls.Add(this.label8);
			this.summaryPage.Controls.Add(this.summaryPathTextBox);
			this.summaryPage.Controls.Add(this.label7);
			this.summaryPage.Controls.Add(this.label4);
			this.summaryPage.Controls.Add(this.summaryPortTimeoutTextBox);
			this.summaryPage.Controls.Add(this.label5);
			this.summaryPage.Controls.Add(this.summaryPortTextBox);
			this.summaryPage.Controls.Add(this.summaryDeleteXMLFilesCheckBox);
			this.summaryPage.Controls.Add(this.label3);
			this.summaryPage.Controls.Add(this.summaryPrintersListBox);
			this.summaryPage.Controls.Add(this.header1);
			this.summaryPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summaryPage.IsFinishPage = false;
			this.summaryPage.Location = new System.Drawing.Point(0, 0);
			this.summaryPage.Name = "summaryPage";
			this.summaryPage.Size = new System.Drawing.Size(520, 310);
			this.summaryPage.TabIndex = 5;
			this.summaryPage.Enter += new System.EventHandler(this.summaryPage_Enter);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(296, 184);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(176, 24);
			this.label6.TabIndex = 26;
			this.label6.Text = "Ignore Field Name Errors";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// summaryIgnoreFieldErrorsCheckbox
			// 
			this.summaryIgnoreFieldErrorsCheckbox.Checked = true;
			this.summaryIgnoreFieldErrorsCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.summaryIgnoreFieldErrorsCheckbox.Enabled = false;
			this.summaryIgnoreFieldErrorsCheckbox.Location = new System.Drawing.Point(280, 184);
			this.summaryIgnoreFieldErrorsCheckbox.Name = "summaryIgnoreFieldErrorsCheckbox";
			this.summaryIgnoreFieldErrorsCheckbox.Size = new System.Drawing.Size(16, 24);
			this.summaryIgnoreFieldErrorsCheckbox.TabIndex = 25;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(296, 152);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(176, 24);
			this.label8.TabIndex = 24;
			this.label8.Text = "Delete XML Files After Processing";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// summaryPathTextBox
			// 
			this.summaryPathTextBox.Location = new System.Drawing.Point(16, 256);
			this.summaryPathTextBox.Name = "summaryPathTextBox";
			this.summaryPathTextBox.ReadOnly = true;
			this.summaryPathTextBox.Size = new System.Drawing.Size(448, 21);
			this.summaryPathTextBox.TabIndex = 23;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 232);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 16);
			this.label7.TabIndex = 22;
			this.label7.Text = "Monitored Path:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(264, 112);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(160, 24);
			this.label4.TabIndex = 21;
			this.label4.Text = "Monitored Port Timeout (ms):";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// summaryPortTimeoutTextBox
			// 
			this.summaryPortTimeoutTextBox.Location = new System.Drawing.Point(432, 112);
			this.summaryPortTimeoutTextBox.Name = "summaryPortTimeoutTextBox";
			this.summaryPortTimeoutTextBox.ReadOnly = true;
			this.summaryPortTimeoutTextBox.Size = new System.Drawing.Size(40, 21);
			this.summaryPortTimeoutTextBox.TabIndex = 20;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(336, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 24);
			this.label5.TabIndex = 19;
			this.label5.Text = "Monitored Port:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// summaryPortTextBox
			// 
			this.summaryPortTextBox.Location = new System.Drawing.Point(432, 80);
			this.summaryPortTextBox.Name = "summaryPortTextBox";
			this.summaryPortTextBox.ReadOnly = true;
			this.summaryPortTextBox.Size = new System.Drawing.Size(40, 21);
			this.summaryPortTextBox.TabIndex = 18;
			// 
			// summaryDeleteXMLFilesCheckBox
			// 
			this.summaryDeleteXMLFilesCheckBox.Checked = true;
			this.summaryDeleteXMLFilesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.summaryDeleteXMLFilesCheckBox.Enabled = false;
			this.summaryDeleteXMLFilesCheckBox.Location = new System.Drawing.Point(280, 152);
			this.summaryDeleteXMLFilesCheckBox.Name = "summaryDeleteXMLFilesCheckBox";
			this.summaryDeleteXMLFilesCheckBox.Size = new System.Drawing.Size(16, 24);
			this.summaryDeleteXMLFilesCheckBox.TabIndex = 17;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(-32, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.TabIndex = 10;
			this.label3.Text = "Printers:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// summaryPrintersListBox
			// 
			this.summaryPrintersListBox.BackColor = System.Drawing.SystemColors.Control;
			this.summaryPrintersListBox.Location = new System.Drawing.Point(10, 90);
			this.summaryPrintersListBox.Name = "summaryPrintersListBox";
			this.summaryPrintersListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.summaryPrintersListBox.Size = new System.Drawing.Size(260, 140);
			this.summaryPrintersListBox.TabIndex = 1;
			// 
			// header1
			// 
			this.header1.BackColor = System.Drawing.SystemColors.Control;
			this.header1.CausesValidation = false;
			this.header1.Description = "Shows a summary of the printers and options selected for the EASYLABEL XML Monitor" +
				".";
			this.header1.Dock = System.Windows.Forms.DockStyle.Top;
			this.header1.Image = ((System.Drawing.Image)(resources.GetObject("header1.Image")));
			this.header1.Location = new System.Drawing.Point(0, 0);
			this.header1.Name = "header1";
			this.header1.Size = new System.Drawing.Size(520, 64);
			this.header1.TabIndex = 0;
			this.header1.Title = "EASYLABEL XML Monitor Setup Summary Page";
			// 
			// otherOptionsPage
			// 
			this.otherOptionsPage.Controls.Add(this.ignoreFieldErrorsCheckBox);
			this.otherOptionsPage.Controls.Add(this.MonitorPortCheckbox);
			this.otherOptionsPage.Controls.Add(this.label2);
			this.otherOptionsPage.Controls.Add(this.portTimeoutTextBox);
			this.otherOptionsPage.Controls.Add(this.label1);
			this.otherOptionsPage.Controls.Add(this.portTextBox);
			this.otherOptionsPage.Controls.Add(this.deleteXMLFilesCheckBox);
			this.otherOptionsPage.Controls.Add(this.monitoredPathTextBox);
			this.otherOptionsPage.Controls.Add(this.pathButton);
			this.otherOptionsPage.Controls.Add(this.label17);
			this.otherOptionsPage.Controls.Add(this.header2);
			this.otherOptionsPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.otherOptionsPage.IsFinishPage = false;
			this.otherOptionsPage.Location = new System.Drawing.Point(0, 0);
			this.otherOptionsPage.Name = "otherOptionsPage";
			this.otherOptionsPage.Size = new System.Drawing.Size(520, 310);
			this.otherOptionsPage.TabIndex = 4;
			this.otherOptionsPage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.otherOptionsPage_CloseFromNext);
			this.otherOptionsPage.ShowFromNext += new System.EventHandler(this.otherOptionsPage_ShowFromNext);
			// 
			// ignoreFieldErrorsCheckBox
			// 
			this.ignoreFieldErrorsCheckBox.Checked = true;
			this.ignoreFieldErrorsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ignoreFieldErrorsCheckBox.Location = new System.Drawing.Point(120, 264);
			this.ignoreFieldErrorsCheckBox.Name = "ignoreFieldErrorsCheckBox";
			this.ignoreFieldErrorsCheckBox.Size = new System.Drawing.Size(224, 24);
			this.ignoreFieldErrorsCheckBox.TabIndex = 19;
			this.ignoreFieldErrorsCheckBox.Text = "Ignore Field Name Errors";
			// 
			// MonitorPortCheckbox
			// 
			this.MonitorPortCheckbox.Location = new System.Drawing.Point(16, 136);
			this.MonitorPortCheckbox.Name = "MonitorPortCheckbox";
			this.MonitorPortCheckbox.Size = new System.Drawing.Size(136, 24);
			this.MonitorPortCheckbox.TabIndex = 18;
			this.MonitorPortCheckbox.Text = "Monitor TCP/IP Port";
			this.MonitorPortCheckbox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.MonitorPortCheckbox.CheckedChanged += new System.EventHandler(this.MonitorPortCheckbox_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(32, 200);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 24);
			this.label2.TabIndex = 16;
			this.label2.Text = "Monitored Port Timeout (ms):";
			// 
			// portTimeoutTextBox
			// 
			this.portTimeoutTextBox.Location = new System.Drawing.Point(208, 200);
			this.portTimeoutTextBox.Name = "portTimeoutTextBox";
			this.portTimeoutTextBox.Size = new System.Drawing.Size(40, 21);
			this.portTimeoutTextBox.TabIndex = 15;
			this.portTimeoutTextBox.Text = "600";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(32, 168);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 24);
			this.label1.TabIndex = 14;
			this.label1.Text = "Monitored Port:";
			// 
			// portTextBox
			// 
			this.portTextBox.Location = new System.Drawing.Point(208, 168);
			this.portTextBox.Name = "portTextBox";
			this.portTextBox.Size = new System.Drawing.Size(40, 21);
			this.portTextBox.TabIndex = 13;
			this.portTextBox.Text = "9100";
			// 
			// deleteXMLFilesCheckBox
			// 
			this.deleteXMLFilesCheckBox.Checked = true;
			this.deleteXMLFilesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.deleteXMLFilesCheckBox.Location = new System.Drawing.Point(120, 240);
			this.deleteXMLFilesCheckBox.Name = "deleteXMLFilesCheckBox";
			this.deleteXMLFilesCheckBox.Size = new System.Drawing.Size(224, 24);
			this.deleteXMLFilesCheckBox.TabIndex = 12;
			this.deleteXMLFilesCheckBox.Text = "Delete XML Files After Processing";
			// 
			// monitoredPathTextBox
			// 
			this.monitoredPathTextBox.Location = new System.Drawing.Point(16, 96);
			this.monitoredPathTextBox.Name = "monitoredPathTextBox";
			this.monitoredPathTextBox.Size = new System.Drawing.Size(392, 21);
			this.monitoredPathTextBox.TabIndex = 11;
			this.monitoredPathTextBox.TextChanged += new System.EventHandler(this.monitoredPathTextBox_TextChanged);
			// 
			// pathButton
			// 
			this.pathButton.Location = new System.Drawing.Point(424, 96);
			this.pathButton.Name = "pathButton";
			this.pathButton.Size = new System.Drawing.Size(80, 24);
			this.pathButton.TabIndex = 10;
			this.pathButton.Text = "Browse";
			this.pathButton.Click += new System.EventHandler(this.pathButton_Click);
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(16, 72);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(120, 16);
			this.label17.TabIndex = 9;
			this.label17.Text = "Monitored Path:";
			// 
			// header2
			// 
			this.header2.BackColor = System.Drawing.SystemColors.Control;
			this.header2.CausesValidation = false;
			this.header2.Description = "Enter or Browse to the path where you would like the software to continuously che" +
				"ck for the existence of XML files. You can also specify a port number for the so" +
				"ftware to monitor.";
			this.header2.Dock = System.Windows.Forms.DockStyle.Top;
			this.header2.Image = ((System.Drawing.Image)(resources.GetObject("header2.Image")));
			this.header2.Location = new System.Drawing.Point(0, 0);
			this.header2.Name = "header2";
			this.header2.Size = new System.Drawing.Size(520, 64);
			this.header2.TabIndex = 0;
			this.header2.Title = "Other Options";
			// 
			// printersPage
			// 
			this.printersPage.Controls.Add(this.printerNameListBox);
			this.printersPage.Controls.Add(this.printersLabel);
			this.printersPage.Controls.Add(this.printerPageHeader);
			this.printersPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.printersPage.IsFinishPage = false;
			this.printersPage.Location = new System.Drawing.Point(0, 0);
			this.printersPage.Name = "printersPage";
			this.printersPage.Size = new System.Drawing.Size(520, 310);
			this.printersPage.TabIndex = 3;
			this.printersPage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.printersPage_CloseFromNext);
			this.printersPage.Enter += new System.EventHandler(this.printersPage_Enter);
			// 
			// printerNameListBox
			// 
			this.printerNameListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.printerNameListBox.Location = new System.Drawing.Point(115, 90);
			this.printerNameListBox.Name = "printerNameListBox";
			this.printerNameListBox.ScrollAlwaysVisible = true;
			this.printerNameListBox.HorizontalScrollbar = true;
			this.printerNameListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.printerNameListBox.Size = new System.Drawing.Size(300, 156);
			this.printerNameListBox.TabIndex = 10;
			// 
			// printersLabel
			// 
			this.printersLabel.Location = new System.Drawing.Point(72, 72);
			this.printersLabel.Name = "printersLabel";
			this.printersLabel.Size = new System.Drawing.Size(88, 16);
			this.printersLabel.TabIndex = 9;
			this.printersLabel.Text = "Printers:";
			this.printersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// printerPageHeader
			// 
			this.printerPageHeader.BackColor = System.Drawing.SystemColors.Control;
			this.printerPageHeader.CausesValidation = false;
			this.printerPageHeader.Description = "Select up to <x> printers from the list below for XML printing support.";
			this.printerPageHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.printerPageHeader.Image = ((System.Drawing.Image)(resources.GetObject("printerPageHeader.Image")));
			this.printerPageHeader.Location = new System.Drawing.Point(0, 0);
			this.printerPageHeader.Name = "printerPageHeader";
			this.printerPageHeader.Size = new System.Drawing.Size(520, 64);
			this.printerPageHeader.TabIndex = 0;
			this.printerPageHeader.Title = "Printers";
			// 
			// introPage
			// 
			this.introPage.Controls.Add(this.infoPage1);
			this.introPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.introPage.IsFinishPage = false;
			this.introPage.Location = new System.Drawing.Point(0, 0);
			this.introPage.Name = "introPage";
			this.introPage.Size = new System.Drawing.Size(520, 310);
			this.introPage.TabIndex = 1;
			// 
			// infoPage1
			// 
			this.infoPage1.BackColor = System.Drawing.Color.White;
			this.infoPage1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.infoPage1.Image = ((System.Drawing.Image)(resources.GetObject("infoPage1.Image")));
			this.infoPage1.Location = new System.Drawing.Point(0, 0);
			this.infoPage1.Name = "infoPage1";
			this.infoPage1.PageText = "This wizard allows you to configure the EASYLABEL XML Monitor.";
			this.infoPage1.PageTitle = "Welcome to the EASYLABEL XML Monitor Setup Wizard";
			this.infoPage1.Size = new System.Drawing.Size(520, 310);
			this.infoPage1.TabIndex = 0;
			// 
			// finishPage
			// 
			this.finishPage.Controls.Add(this.infoContainer1);
			this.finishPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.finishPage.IsFinishPage = true;
			this.finishPage.Location = new System.Drawing.Point(0, 0);
			this.finishPage.Name = "finishPage";
			this.finishPage.Size = new System.Drawing.Size(520, 310);
			this.finishPage.TabIndex = 2;
			this.finishPage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.finishPage_CloseFromNext);
			this.finishPage.ShowFromNext += new System.EventHandler(this.finishPage_ShowFromNext);
			// 
			// infoContainer1
			// 
			this.infoContainer1.BackColor = System.Drawing.Color.White;
			this.infoContainer1.Controls.Add(this.finishLabel);
			this.infoContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.infoContainer1.Image = ((System.Drawing.Image)(resources.GetObject("infoContainer1.Image")));
			this.infoContainer1.Location = new System.Drawing.Point(0, 0);
			this.infoContainer1.Name = "infoContainer1";
			this.infoContainer1.PageTitle = "Completing the EASYLABEL XML Monitor Setup Wizard";
			this.infoContainer1.Size = new System.Drawing.Size(520, 310);
			this.infoContainer1.TabIndex = 0;
			// 
			// finishLabel
			// 
			this.finishLabel.Location = new System.Drawing.Point(184, 80);
			this.finishLabel.Name = "finishLabel";
			this.finishLabel.Size = new System.Drawing.Size(288, 48);
			this.finishLabel.TabIndex = 8;
			this.finishLabel.Text = "Click Finish to set the EASYLABEL XML Monitor options.";
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Select the path to monitor for EASYLABEL XML files.";
			// 
			// EasylabelXMLMonitorSetup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 358);
			this.Controls.Add(this.wizard1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "EasylabelXMLMonitorSetup";
			this.Text = "EASYLABEL XML Monitor Setup";
			this.wizard1.ResumeLayout(false);
			this.summaryPage.ResumeLayout(false);
			this.summaryPage.PerformLayout();
			this.otherOptionsPage.ResumeLayout(false);
			this.otherOptionsPage.PerformLayout();
			this.printersPage.ResumeLayout(false);
			this.introPage.ResumeLayout(false);
			this.finishPage.ResumeLayout(false);
			this.infoContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		// A printer or number of printers has been selected.
		private void printersPage_Enter(object sender, System.EventArgs e)
		{
			// Rewritten on every entry, replacing the designer's placeholder text with the real
			// limit.
			printerPageHeader.Description = "Select up to " + myFeatures.XMLPrinterCount.ToString() + " printers from the list below for EASYLABEL XML support.";
			printerNameListBox.Items.Clear();

			// Create an ELABEL printer object.
			axELabelPrinter1 = new ELABELOCXLib.ELabelPrinterClass();

			// Visits indexes 1 through Count, setting PrinterIndex before reading PrinterName.
			// Entries with an empty name are skipped.
			for (short i=1; i<=axELabelPrinter1.Count; i++)
			{
				axELabelPrinter1.PrinterIndex = i;
				if (axELabelPrinter1.PrinterName != "")
				{
					printerNameListBox.Items.Add(axELabelPrinter1.PrinterName);
				}
			}

			// Reselects each listed name found in selectedPrinters, using exact string equality.
			// For example, with selectedPrinters {"A","C"} and list A, B, C, items 0 and 2 are
			// selected; break stops after the first match.
			for (short i=0; i<printerNameListBox.Items.Count; i++)
				for (short j=0; j<selectedPrinters.Length; j++)
					if (selectedPrinters[j] == printerNameListBox.Items[i].ToString())
					{
						printerNameListBox.SetSelected(i, true);
						break;
					}
		}


		// Printers have been selected.
		private void printersPage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			// Selecting exactly XMLPrinterCount printers is allowed, and so is selecting none.
			// With a limit of 2, choosing 3 shows the error and keeps the user on this page.
			if (printerNameListBox.SelectedItems.Count > myFeatures.XMLPrinterCount)
			{
				System.Windows.Forms.MessageBox.Show("You have selected more printers than what is allowed. Please select up to " + myFeatures.XMLPrinterCount.ToString() + " printers from the list.", "Too Many Printers Selected", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				// Return to the current page.
				e.Page = printersPage;
			}
			else
			{
				// Transfer the selected printers to a string array.
				string[] tempString = new string[printerNameListBox.SelectedItems.Count];
				// Saving the selection lets printersPage_Enter restore it if the user comes back
				// to this page.
				for(short i=0; i<printerNameListBox.SelectedItems.Count; i++)
				{
					tempString[i] = printerNameListBox.SelectedItems[i].ToString();
				}
				selectedPrinters = tempString;
			}
		}

		// The Other Options page is being shown from options from the previous page.
		private void otherOptionsPage_ShowFromNext(object sender, System.EventArgs e)
		{
			// If a path needs to be set, disable the Next button.
			if (monitoredPathTextBox.Text == "")
			{
				// Next stays disabled until a path is typed or browsed. Both
				// monitoredPathTextBox_TextChanged and pathButton_Click enable it again.
				wizard1.NextEnabled = false;
			}
		}

		// The pathButton has been pressed. Show the browse dialog box.
		private void pathButton_Click(object sender, System.EventArgs e)
		{
			if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				monitoredPathTextBox.Text = folderBrowserDialog1.SelectedPath;
			if (monitoredPathTextBox.Text != "")
			{
				wizard1.NextEnabled = true;
			}
		}

		// The text of the monitoredPathTextBox has been changed.
		private void monitoredPathTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Enables Next on any change, even when the box is cleared. An empty path is then
			// rejected by the Directory.Exists check when leaving the page.
			wizard1.NextEnabled = true;
		}

		// The user is leaving the other options page.
		private void otherOptionsPage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			// The path is checked first, and returning here skips the numeric checks, so only one
			// message appears.
			if (!System.IO.Directory.Exists(monitoredPathTextBox.Text))
			{
				System.Windows.Forms.MessageBox.Show("The path: " + monitoredPathTextBox.Text + " was not found. Please select a valid path.", "Path Not Found", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				// Stay on the current page.
				e.Page = otherOptionsPage;
				return;
			}

			// Port and timeout are validated even when port monitoring is off. The timeout is
			// checked only if the port passed, so at most one error is shown.
			if (CheckForValidNumericData(portTextBox, "Incorrect Port Number", "The port number must be between 1 and 65535.", otherOptionsPage, e))
				CheckForValidNumericData(portTimeoutTextBox, "Incorrect Port Timeout", "The port timeout must be between 1 and 65535.", otherOptionsPage, e);
		}

		//The port checkbox has been pressed
		private void MonitorPortCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{
			portTextBox.Enabled = MonitorPortCheckbox.Checked;
			portTimeoutTextBox.Enabled = MonitorPortCheckbox.Checked;
			label1.Enabled = MonitorPortCheckbox.Checked;
			label2.Enabled = MonitorPortCheckbox.Checked;
		}
		
		/// <summary>
		/// Returns true only for text that parses to 1 through 65535. On a format or range failure
		/// it shows the message, sets e.Page to keep the user on nextPage, and returns false.
		/// </summary>
		private bool CheckForValidNumericData(System.Windows.Forms.TextBox textBoxToCheck, string MessageBoxTitle, string MessageBoxText, WizardPage nextPage, PageEventArgs e)
		{
			try
			{
				// Will throw an exception if invalid.
				// Non-digit or empty text throws a format error, and negative values or values
				// above 65535 throw an overflow, so a true result means 1 to 65535.
				ushort testValue = Convert.ToUInt16(textBoxToCheck.Text);
				// Zero passes the ushort conversion, so it is thrown as a FormatException to reach
				// the same message path as other bad input.
				if (testValue == 0)
					throw(new System.FormatException("Input string was not in a correct format."));
				else
					return true;
			}
			catch(Exception ex)
			{
				// Only format and range failures show the message and keep the user on the page.
				// They are recognized by type, whatever language the messages are in, and any other
				// exception is rethrown.
				if (ex is FormatException || ex is OverflowException)
				{
					System.Windows.Forms.MessageBox.Show(MessageBoxText, MessageBoxTitle);
					// Stay on the current page.
					e.Page = nextPage;
				}
				else
					throw ex;
			}
			// Reached only after a format or range failure has been reported.
			return false;
		}

		// The Summary Page is about to be shown. Setup all the controls.
		private void summaryPage_Enter(object sender, System.EventArgs e)
		{
			// Rebuilt on every entry, so going back and changing printers is reflected. This list
			// is what finishPage_CloseFromNext saves.
			summaryPrintersListBox.Items.Clear();
			for(short i=0; i<printerNameListBox.SelectedItems.Count; i++)
				summaryPrintersListBox.Items.Add(printerNameListBox.SelectedItems[i]);

			//if there are port settings, show them on the summary
			if (MonitorPortCheckbox.Checked)
			{
				summaryPortTextBox.Show();
				summaryPortTimeoutTextBox.Show();
				label4.Show();
				label5.Show();
				// When port monitoring is off, these controls are hidden but keep any earlier
				// text.
				summaryPortTextBox.Text = portTextBox.Text;
				summaryPortTimeoutTextBox.Text = portTimeoutTextBox.Text;
			}
			else
			{
				summaryPortTextBox.Hide();
				summaryPortTimeoutTextBox.Hide();
				label4.Hide();
				label5.Hide();
			}

			summaryDeleteXMLFilesCheckBox.Checked = deleteXMLFilesCheckBox.Checked;
			summaryIgnoreFieldErrorsCheckbox.Checked = ignoreFieldErrorsCheckBox.Checked;
			summaryPathTextBox.Text = monitoredPathTextBox.Text;
		}

		private void finishPage_ShowFromNext(object sender, System.EventArgs e)
		{
			// Enable the back button if it was disabled from the welcome page.
			wizard1.BackEnabled = showBackButtonOnFinish;
		}

		// The Finish button has been clicked on the last page.
		private void finishPage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			// Port and timeout are saved even when the port is not monitored. The other options
			// page lets Next through only when both are 1 to 65535.
			EasylabelXMLConfiguration configuration = new EasylabelXMLConfiguration(true);
			configuration.DeleteXMLFiles = deleteXMLFilesCheckBox.Checked;
			configuration.MonitoredPath = monitoredPathTextBox.Text;
			configuration.MonitoredPort = Convert.ToInt32(portTextBox.Text);
			configuration.Timeout = Convert.ToInt32(portTimeoutTextBox.Text);
			configuration.IsPortMonitored = MonitorPortCheckbox.Checked;
			configuration.AreFieldErrorsIgnored = ignoreFieldErrorsCheckBox.Checked;

			// Printers come from the summary list, which mirrors the printer selection as it was
			// when the summary page was last entered.
			string[] tempString = new string[summaryPrintersListBox.Items.Count];
			for (short i=0; i<summaryPrintersListBox.Items.Count; i++)
			{
				tempString[i] = summaryPrintersListBox.Items[i].ToString();
			}

			configuration.Printers = tempString;
			configuration.Write();

			string sMonitoredPath = configuration.MonitoredPath;
			// A trailing backslash makes the folder comparable with the application path and ready
			// to join with a file name, so C:\Data becomes C:\Data\.
			if (!sMonitoredPath.EndsWith(@"\"))
				sMonitoredPath += @"\";

			string sSourcePath = EasylabelAppPath.AppPath();
			// The comparison ignores case, so C:\App\ and c:\app\ are treated as the same folder
			// and no copy is made.
			if (sSourcePath.ToUpper() != sMonitoredPath.ToUpper())
			{
				string sDestinationFileName = sMonitoredPath+"label.dtd";

				// A copy left by an earlier run is read-only, and File.Copy cannot overwrite a
				// read-only file, so its attributes are reset first.
				if(System.IO.File.Exists(sDestinationFileName))
				{
					System.IO.File.SetAttributes(sDestinationFileName, System.IO.FileAttributes.Normal);
				}
				System.IO.File.Copy(sSourcePath+"label.dtd", sDestinationFileName, true);
				// The copied DTD is left read-only.
				System.IO.File.SetAttributes(sDestinationFileName, System.IO.FileAttributes.ReadOnly);
			}

			// Send an event through if anyone wants to know.
			OnSetupFinished(new EventArgs());
		}

		public event SetupFinishedEventHandler SetupFinished;

		/// <summary>
		/// SetupFinished is null when no handler is attached, so the check prevents a null
		/// reference.
		/// </summary>
		protected virtual void OnSetupFinished(EventArgs e)
		{
			if(SetupFinished != null)
			{
				SetupFinished(this, e);
			}
		}

	}
}
