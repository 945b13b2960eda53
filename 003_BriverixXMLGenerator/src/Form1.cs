/*
 * Runs a wizard that collects one or more label print jobs and writes them all into one XML file
 * through EasyXMLWriter. Each round goes from the format file page to the printer, variable data
 * and summary pages, and the XML filename page appears only in the first round. The page handlers
 * share form fields. The label info object, loaded with the chosen format, feeds the printer list
 * and the variable-field array, and that array backs both property grids through a property bag.
 * Leaving the "more formats" page stores the round's Format in the writer, then either clears the
 * inputs for another round or lets the finish page write the file.
 */
namespace Briverix.XML.Generator
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ThePropertyBag.Windows.Forms;

	public class Form1 : System.Windows.Forms.Form
	{
		private Briverix.XML.Gui.Wizard.Wizard wizard1;
		private Briverix.XML.Gui.Wizard.InfoPage infoPage2;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button openFormatButton;
		private Briverix.XML.Gui.Wizard.Header header1;
		private Briverix.XML.Gui.Wizard.InfoPage startInfoPage;
		private System.Windows.Forms.TextBox numberOfFormatsTextBox;
		private System.Windows.Forms.Label label5;
		private Briverix.XML.Gui.Wizard.Header header5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ListBox printerNameListBox;
		private System.ComponentModel.Container components = null;
		private Briverix.XML.Gui.Wizard.Header header6;
		private BriverixPropertyGrid whenPrintedPropertyGrid;
		private Briverix.XML.Gui.Wizard.Header header7;
		private Briverix.XML.Gui.Wizard.WizardPage summaryWizardPage;
		private Briverix.XML.Gui.Wizard.WizardPage whenPrintedwizardPage;
		private Briverix.XML.Gui.Wizard.WizardPage welcomeWizardPage;
		private Briverix.XML.Gui.Wizard.WizardPage finishWizardPage;
		private Briverix.XML.Gui.Wizard.InfoContainer finishContainer;
		private Briverix.XML.Gui.Wizard.WizardPage xmlFileNamePage;
		private Briverix.XML.Gui.Wizard.Header header8;
		private System.Windows.Forms.Button xmlFilenameButton;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.SaveFileDialog xmlSaveFileDialog;
		private System.Windows.Forms.GroupBox formatGroupBox;
		private System.Windows.Forms.PropertyGrid formatPropertyGrid;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label21;
		private Briverix.XML.Gui.Wizard.WizardPage moreFormatsWizardPage;
		private Briverix.XML.Gui.Wizard.Header header9;
		private Briverix.XML.Gui.Wizard.WizardPage formatFileWizardPage;
		private System.Windows.Forms.RadioButton finishedRadioButton;
		private System.Windows.Forms.RadioButton moreFormatsRadioButton;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label finishXMLFilenameLabel;
		private System.Windows.Forms.Label summaryFilenameLabel;
		private System.Windows.Forms.Label summaryNumberFormatsLabel;
		private System.Windows.Forms.Label summaryJobDescriptionLabel;
		/// <summary>
		/// True once a printer is picked in the list. It stops printerWizardPage_Enter from
		/// rebuilding the list and gates Next on that page, and it is cleared when the format file
		/// name changes or a new round starts.
		/// </summary>
		private bool printerNameHasBeenSelected;
		private System.Windows.Forms.TextBox batchSizeTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox jobDescriptionCheckBox;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox jobDescriptionTextBox;
		private System.Windows.Forms.TextBox formatFileNameTextBox;
		private System.Windows.Forms.Label summaryPrinterNameLabel;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label summaryBatchSizeLabel;
		private System.Windows.Forms.Label label4;
		private Briverix.XML.Gui.Wizard.WizardPage printerWizardPage;
		/// <summary>
		/// Created the first time the "more formats" page is left, using the XML filename from the
		/// first round, and kept across rounds so every format lands in the same file.
		/// </summary>
		private EasyXMLWriter myWriter;
		// The format this round handed to the writer, replaced if the page is left again.
		private Format addedFormat;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox xmlFileNameTextBox;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		/// <summary>
		/// True only during the first round. It sends the format page on to the XML filename page;
		/// in later rounds the format page goes straight to the printer page.
		/// </summary>
		private bool firstFormat = true;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// The info object is loaded with the selected format file and reports its printer model
		/// and fields; the printer object is walked through a 1-based PrinterIndex.
		/// </summary>
		private ELABELINFOLib.ELabelInfoClass eLabelInfo1;
		private ELABELOCXLib.ELabelPrinterClass eLabelPrinter1;
		/// <summary>
		/// One entry per prompted variable field of the current format, in field order. It is null
		/// until the variable data page builds it and again after the format changes, and both
		/// property grids read and write its entries by name.
		/// </summary>
		private WhenPrintedFields[] whenPrintedFields;
		/// <summary>
		/// Grid row to reselect after a too-long value is rejected; -1 means there is none.
		/// </summary>
		private int indexToReset = -1;

		public Form1()
		{
			InitializeComponent();
			eLabelInfo1 = new ELABELINFOLib.ELabelInfoClass();
			eLabelPrinter1 = new ELABELOCXLib.ELabelPrinterClass();
		}

		// Clean up any resources being used.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.wizard1 = new Briverix.XML.Gui.Wizard.Wizard();
			this.finishWizardPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.finishContainer = new Briverix.XML.Gui.Wizard.InfoContainer();
			this.label14 = new System.Windows.Forms.Label();
			this.finishXMLFilenameLabel = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.moreFormatsWizardPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.moreFormatsRadioButton = new System.Windows.Forms.RadioButton();
			this.finishedRadioButton = new System.Windows.Forms.RadioButton();
			this.header9 = new Briverix.XML.Gui.Wizard.Header();
			this.summaryWizardPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.summaryBatchSizeLabel = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.summaryJobDescriptionLabel = new System.Windows.Forms.Label();
			this.summaryNumberFormatsLabel = new System.Windows.Forms.Label();
			this.summaryPrinterNameLabel = new System.Windows.Forms.Label();
			this.summaryFilenameLabel = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.formatGroupBox = new System.Windows.Forms.GroupBox();
			this.formatPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.header7 = new Briverix.XML.Gui.Wizard.Header();
			this.whenPrintedwizardPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.whenPrintedPropertyGrid = new BriverixPropertyGrid();
			this.header6 = new Briverix.XML.Gui.Wizard.Header();
			this.printerWizardPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.printerNameListBox = new System.Windows.Forms.ListBox();
			this.label6 = new System.Windows.Forms.Label();
			this.header5 = new Briverix.XML.Gui.Wizard.Header();
			this.xmlFileNamePage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.xmlFileNameTextBox = new System.Windows.Forms.TextBox();
			this.xmlFilenameButton = new System.Windows.Forms.Button();
			this.label17 = new System.Windows.Forms.Label();
			this.header8 = new Briverix.XML.Gui.Wizard.Header();
			this.formatFileWizardPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.label3 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.formatFileNameTextBox = new System.Windows.Forms.TextBox();
			this.jobDescriptionCheckBox = new System.Windows.Forms.CheckBox();
			this.label22 = new System.Windows.Forms.Label();
			this.jobDescriptionTextBox = new System.Windows.Forms.TextBox();
			this.batchSizeTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numberOfFormatsTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.openFormatButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.header1 = new Briverix.XML.Gui.Wizard.Header();
			this.welcomeWizardPage = new Briverix.XML.Gui.Wizard.WizardPage();
			this.startInfoPage = new Briverix.XML.Gui.Wizard.InfoPage();
			this.infoPage2 = new Briverix.XML.Gui.Wizard.InfoPage();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.xmlSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.wizard1.SuspendLayout();
			this.finishWizardPage.SuspendLayout();
			this.finishContainer.SuspendLayout();
			this.moreFormatsWizardPage.SuspendLayout();
			this.summaryWizardPage.SuspendLayout();
			this.formatGroupBox.SuspendLayout();
			this.whenPrintedwizardPage.SuspendLayout();
			this.panel2.SuspendLayout();
			this.printerWizardPage.SuspendLayout();
			this.xmlFileNamePage.SuspendLayout();
			this.formatFileWizardPage.SuspendLayout();
			this.welcomeWizardPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// wizard1
			// 
			this.wizard1.Controls.Add(this.welcomeWizardPage);
			this.wizard1.Controls.Add(this.finishWizardPage);
			this.wizard1.Controls.Add(this.moreFormatsWizardPage);
			this.wizard1.Controls.Add(this.summaryWizardPage);
			this.wizard1.Controls.Add(this.whenPrintedwizardPage);
			this.wizard1.Controls.Add(this.printerWizardPage);
			this.wizard1.Controls.Add(this.xmlFileNamePage);
			this.wizard1.Controls.Add(this.formatFileWizardPage);
			this.wizard1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizard1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wizard1.Location = new System.Drawing.Point(0, 0);
			this.wizard1.Name = "wizard1";
			this.wizard1.Pages.AddRange(new Briverix.XML.Gui.Wizard.WizardPage[] {
																					  this.welcomeWizardPage,
																					  this.formatFileWizardPage,
																					  this.xmlFileNamePage,
																					  this.printerWizardPage,
																					  this.whenPrintedwizardPage,
																					  this.summaryWizardPage,
																					  this.moreFormatsWizardPage,
																					  this.finishWizardPage});
			this.wizard1.Size = new System.Drawing.Size(592, 438);
			this.wizard1.TabIndex = 0;
			// 
			// finishWizardPage
			// 
			this.finishWizardPage.Controls.Add(this.finishContainer);
			this.finishWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.finishWizardPage.IsFinishPage = true;
			this.finishWizardPage.Location = new System.Drawing.Point(0, 0);
			this.finishWizardPage.Name = "finishWizardPage";
			this.finishWizardPage.Size = new System.Drawing.Size(592, 390);
			this.finishWizardPage.TabIndex = 10;
			this.finishWizardPage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.finishWizardPage_CloseFromNext);
			// 
			// finishContainer
			// 
			this.finishContainer.BackColor = System.Drawing.Color.White;
			this.finishContainer.Controls.Add(this.label14);
			this.finishContainer.Controls.Add(this.finishXMLFilenameLabel);
			this.finishContainer.Controls.Add(this.label8);
			this.finishContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.finishContainer.Image = ((System.Drawing.Image)(resources.GetObject("finishContainer.Image")));
			this.finishContainer.Location = new System.Drawing.Point(0, 0);
			this.finishContainer.Name = "finishContainer";
			this.finishContainer.PageTitle = "Completing the EASYLABEL XML Generator Wizard";
			this.finishContainer.Size = new System.Drawing.Size(592, 390);
			this.finishContainer.TabIndex = 0;
			this.finishContainer.Enter += new System.EventHandler(this.finishContainer_Enter);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(176, 64);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(384, 32);
			this.label14.TabIndex = 21;
			this.label14.Text = "Click Finish to complete the Wizard and create the XML file. The file will be cre" +
				"ated in the listed directory.";
			// 
			// finishXMLFilenameLabel
			// 
			this.finishXMLFilenameLabel.Location = new System.Drawing.Point(184, 168);
			this.finishXMLFilenameLabel.Name = "finishXMLFilenameLabel";
			this.finishXMLFilenameLabel.Size = new System.Drawing.Size(392, 24);
			this.finishXMLFilenameLabel.TabIndex = 20;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(184, 144);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(152, 16);
			this.label8.TabIndex = 8;
			this.label8.Text = "EASYLABEL XML Filename:";
			// 
			// moreFormatsWizardPage
			// 
			this.moreFormatsWizardPage.Controls.Add(this.moreFormatsRadioButton);
			this.moreFormatsWizardPage.Controls.Add(this.finishedRadioButton);
			this.moreFormatsWizardPage.Controls.Add(this.header9);
			this.moreFormatsWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.moreFormatsWizardPage.IsFinishPage = false;
			this.moreFormatsWizardPage.Location = new System.Drawing.Point(0, 0);
			this.moreFormatsWizardPage.Name = "moreFormatsWizardPage";
			this.moreFormatsWizardPage.Size = new System.Drawing.Size(592, 390);
			this.moreFormatsWizardPage.TabIndex = 9;
			this.moreFormatsWizardPage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.moreFormatsWizardPage_CloseFromNext);
			this.moreFormatsWizardPage.ShowFromNext += new System.EventHandler(this.moreFormatsWizardPage_ShowFromNext);
			// 
			// moreFormatsRadioButton
			// 
			this.moreFormatsRadioButton.Location = new System.Drawing.Point(104, 200);
			this.moreFormatsRadioButton.Name = "moreFormatsRadioButton";
			this.moreFormatsRadioButton.Size = new System.Drawing.Size(288, 16);
			this.moreFormatsRadioButton.TabIndex = 7;
			this.moreFormatsRadioButton.Text = "Add more formats to the XML file.";
			// 
			// finishedRadioButton
			// 
			this.finishedRadioButton.Checked = true;
			this.finishedRadioButton.Location = new System.Drawing.Point(104, 152);
			this.finishedRadioButton.Name = "finishedRadioButton";
			this.finishedRadioButton.Size = new System.Drawing.Size(288, 24);
			this.finishedRadioButton.TabIndex = 6;
			this.finishedRadioButton.TabStop = true;
			this.finishedRadioButton.Text = "I am finished adding formats. Generate the XML file.";
			// 
			// header9
			// 
			this.header9.BackColor = System.Drawing.SystemColors.Control;
			this.header9.CausesValidation = false;
			this.header9.Description = "Specify if you would like to add more formats to the XML file or if you would lik" +
				"e to finish and create the XML file.";
			this.header9.Dock = System.Windows.Forms.DockStyle.Top;
			this.header9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.header9.Image = ((System.Drawing.Image)(resources.GetObject("header9.Image")));
			this.header9.Location = new System.Drawing.Point(0, 0);
			this.header9.Name = "header9";
			this.header9.Size = new System.Drawing.Size(592, 64);
			this.header9.TabIndex = 5;
			this.header9.Title = "Add additional Formats?";
			// 
			// summaryWizardPage
			// 
			this.summaryWizardPage.Controls.Add(this.summaryBatchSizeLabel);
			this.summaryWizardPage.Controls.Add(this.label4);
			this.summaryWizardPage.Controls.Add(this.summaryJobDescriptionLabel);
			this.summaryWizardPage.Controls.Add(this.summaryNumberFormatsLabel);
			this.summaryWizardPage.Controls.Add(this.summaryPrinterNameLabel);
			this.summaryWizardPage.Controls.Add(this.summaryFilenameLabel);
			this.summaryWizardPage.Controls.Add(this.label21);
			this.summaryWizardPage.Controls.Add(this.label20);
			this.summaryWizardPage.Controls.Add(this.label19);
			this.summaryWizardPage.Controls.Add(this.label16);
			this.summaryWizardPage.Controls.Add(this.formatGroupBox);
			this.summaryWizardPage.Controls.Add(this.header7);
			this.summaryWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summaryWizardPage.IsFinishPage = false;
			this.summaryWizardPage.Location = new System.Drawing.Point(0, 0);
			this.summaryWizardPage.Name = "summaryWizardPage";
			this.summaryWizardPage.Size = new System.Drawing.Size(592, 390);
			this.summaryWizardPage.TabIndex = 8;
			this.summaryWizardPage.ShowFromNext += new System.EventHandler(this.summaryWizardPage_ShowFromNext);
			// 
			// summaryBatchSizeLabel
			// 
			this.summaryBatchSizeLabel.Location = new System.Drawing.Point(112, 264);
			this.summaryBatchSizeLabel.Name = "summaryBatchSizeLabel";
			this.summaryBatchSizeLabel.Size = new System.Drawing.Size(120, 24);
			this.summaryBatchSizeLabel.TabIndex = 28;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 264);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.TabIndex = 27;
			this.label4.Text = "Batch Size:";
			// 
			// summaryJobDescriptionLabel
			// 
			this.summaryJobDescriptionLabel.Location = new System.Drawing.Point(104, 320);
			this.summaryJobDescriptionLabel.Name = "summaryJobDescriptionLabel";
			this.summaryJobDescriptionLabel.Size = new System.Drawing.Size(128, 24);
			this.summaryJobDescriptionLabel.TabIndex = 26;
			// 
			// summaryNumberFormatsLabel
			// 
			this.summaryNumberFormatsLabel.Location = new System.Drawing.Point(128, 192);
			this.summaryNumberFormatsLabel.Name = "summaryNumberFormatsLabel";
			this.summaryNumberFormatsLabel.Size = new System.Drawing.Size(104, 24);
			this.summaryNumberFormatsLabel.TabIndex = 25;
			// 
			// summaryPrinterNameLabel
			// 
			this.summaryPrinterNameLabel.Location = new System.Drawing.Point(128, 120);
			this.summaryPrinterNameLabel.Name = "summaryPrinterNameLabel";
			this.summaryPrinterNameLabel.Size = new System.Drawing.Size(104, 32);
			this.summaryPrinterNameLabel.TabIndex = 24;
			// 
			// summaryFilenameLabel
			// 
			this.summaryFilenameLabel.Location = new System.Drawing.Point(128, 72);
			this.summaryFilenameLabel.Name = "summaryFilenameLabel";
			this.summaryFilenameLabel.Size = new System.Drawing.Size(440, 24);
			this.summaryFilenameLabel.TabIndex = 23;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(16, 192);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(104, 24);
			this.label21.TabIndex = 21;
			this.label21.Text = "Number of Batches:";
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(16, 120);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(96, 16);
			this.label20.TabIndex = 14;
			this.label20.Text = "Printer Name:";
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(16, 320);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(88, 16);
			this.label19.TabIndex = 10;
			this.label19.Text = "Job Description:";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(16, 72);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(104, 16);
			this.label16.TabIndex = 8;
			this.label16.Text = "Format File Name:";
			// 
			// formatGroupBox
			// 
			this.formatGroupBox.Controls.Add(this.formatPropertyGrid);
			this.formatGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.formatGroupBox.Location = new System.Drawing.Point(288, 112);
			this.formatGroupBox.Name = "formatGroupBox";
			this.formatGroupBox.Size = new System.Drawing.Size(288, 272);
			this.formatGroupBox.TabIndex = 7;
			this.formatGroupBox.TabStop = false;
			this.formatGroupBox.Text = "Fields and Values";
			// 
			// formatPropertyGrid
			// 
			this.formatPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.formatPropertyGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.formatPropertyGrid.HelpVisible = false;
			this.formatPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.formatPropertyGrid.Location = new System.Drawing.Point(3, 17);
			this.formatPropertyGrid.Name = "formatPropertyGrid";
			this.formatPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.formatPropertyGrid.Size = new System.Drawing.Size(282, 252);
			this.formatPropertyGrid.TabIndex = 0;
			this.formatPropertyGrid.ToolbarVisible = false;
			// 
			// header7
			// 
			this.header7.BackColor = System.Drawing.SystemColors.Control;
			this.header7.CausesValidation = false;
			this.header7.Description = "Shows a summary of the options selected and values entered for this format file." +
				"";
			this.header7.Dock = System.Windows.Forms.DockStyle.Top;
			this.header7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.header7.Image = ((System.Drawing.Image)(resources.GetObject("header7.Image")));
			this.header7.Location = new System.Drawing.Point(0, 0);
			this.header7.Name = "header7";
			this.header7.Size = new System.Drawing.Size(592, 64);
			this.header7.TabIndex = 4;
			this.header7.Title = "Format Summary Page";
			// 
			// whenPrintedwizardPage
			// 
			this.whenPrintedwizardPage.Controls.Add(this.panel2);
			this.whenPrintedwizardPage.Controls.Add(this.whenPrintedPropertyGrid);
			this.whenPrintedwizardPage.Controls.Add(this.header6);
			this.whenPrintedwizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.whenPrintedwizardPage.IsFinishPage = false;
			this.whenPrintedwizardPage.Location = new System.Drawing.Point(0, 0);
			this.whenPrintedwizardPage.Name = "whenPrintedwizardPage";
			this.whenPrintedwizardPage.Size = new System.Drawing.Size(592, 390);
			this.whenPrintedwizardPage.TabIndex = 7;
			this.whenPrintedwizardPage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.whenPrintedwizardPage_CloseFromNext);
			this.whenPrintedwizardPage.CloseFromBack += new Briverix.XML.Gui.Wizard.PageEventHandler(this.whenPrintedwizardPage_CloseFromBack);
			this.whenPrintedwizardPage.ShowFromBack += new System.EventHandler(this.whenPrintedwizardPage_ShowFromBack);
			this.whenPrintedwizardPage.ShowFromNext += new System.EventHandler(this.whenPrintedwizardPage_ShowFromNext);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label13);
			this.panel2.Controls.Add(this.label12);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 64);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(592, 32);
			this.panel2.TabIndex = 5;
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label13.Location = new System.Drawing.Point(400, 8);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(72, 16);
			this.label13.TabIndex = 1;
			this.label13.Text = "Field Data";
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.Location = new System.Drawing.Point(112, 8);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(72, 16);
			this.label12.TabIndex = 0;
			this.label12.Text = "Field Name";
			// 
			// whenPrintedPropertyGrid
			// 
			this.whenPrintedPropertyGrid.HelpVisible = false;
			this.whenPrintedPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.whenPrintedPropertyGrid.Location = new System.Drawing.Point(0, 96);
			this.whenPrintedPropertyGrid.Name = "whenPrintedPropertyGrid";
			this.whenPrintedPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.whenPrintedPropertyGrid.Size = new System.Drawing.Size(592, 296);
			this.whenPrintedPropertyGrid.TabIndex = 6;
			this.whenPrintedPropertyGrid.ToolbarVisible = false;
			this.whenPrintedPropertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.whenPrintedPropertyGrid_SelectedGridItemChanged);
			// 
			// header6
			// 
			this.header6.BackColor = System.Drawing.SystemColors.Control;
			this.header6.CausesValidation = false;
			this.header6.Description = "Enter the data for the variable fields on the label.";
			this.header6.Dock = System.Windows.Forms.DockStyle.Top;
			this.header6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.header6.Image = ((System.Drawing.Image)(resources.GetObject("header6.Image")));
			this.header6.Location = new System.Drawing.Point(0, 0);
			this.header6.Name = "header6";
			this.header6.Size = new System.Drawing.Size(592, 64);
			this.header6.TabIndex = 3;
			this.header6.Title = "Variable Data";
			// 
			// printerWizardPage
			// 
			this.printerWizardPage.Controls.Add(this.printerNameListBox);
			this.printerWizardPage.Controls.Add(this.label6);
			this.printerWizardPage.Controls.Add(this.header5);
			this.printerWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.printerWizardPage.IsFinishPage = false;
			this.printerWizardPage.Location = new System.Drawing.Point(0, 0);
			this.printerWizardPage.Name = "printerWizardPage";
			this.printerWizardPage.Size = new System.Drawing.Size(592, 390);
			this.printerWizardPage.TabIndex = 6;
			this.printerWizardPage.Enter += new System.EventHandler(this.printerWizardPage_Enter);
			this.printerWizardPage.ShowFromNext += new System.EventHandler(this.printerWizardPage_ShowFromNext);
			// 
			// printerNameListBox
			// 
			this.printerNameListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.printerNameListBox.Location = new System.Drawing.Point(184, 176);
			this.printerNameListBox.Name = "printerNameListBox";
			this.printerNameListBox.Size = new System.Drawing.Size(240, 156);
			this.printerNameListBox.TabIndex = 8;
			this.printerNameListBox.SelectedIndexChanged += new System.EventHandler(this.printerNameListBox_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(104, 176);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.TabIndex = 7;
			this.label6.Text = "Printer Name:";
			// 
			// header5
			// 
			this.header5.BackColor = System.Drawing.SystemColors.Control;
			this.header5.CausesValidation = false;
			this.header5.Description = "From the printers listed below, select the printer you want to print the XML job" +
				".";
			this.header5.Dock = System.Windows.Forms.DockStyle.Top;
			this.header5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.header5.Image = ((System.Drawing.Image)(resources.GetObject("header5.Image")));
			this.header5.Location = new System.Drawing.Point(0, 0);
			this.header5.Name = "header5";
			this.header5.Size = new System.Drawing.Size(592, 64);
			this.header5.TabIndex = 2;
			this.header5.Title = "Printer";
			// 
			// xmlFileNamePage
			// 
			this.xmlFileNamePage.Controls.Add(this.xmlFileNameTextBox);
			this.xmlFileNamePage.Controls.Add(this.xmlFilenameButton);
			this.xmlFileNamePage.Controls.Add(this.label17);
			this.xmlFileNamePage.Controls.Add(this.header8);
			this.xmlFileNamePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xmlFileNamePage.IsFinishPage = false;
			this.xmlFileNamePage.Location = new System.Drawing.Point(0, 0);
			this.xmlFileNamePage.Name = "xmlFileNamePage";
			this.xmlFileNamePage.Size = new System.Drawing.Size(592, 390);
			this.xmlFileNamePage.TabIndex = 18;
			this.xmlFileNamePage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.xmlFileNamePage_CloseFromNext);
			this.xmlFileNamePage.ShowFromNext += new System.EventHandler(this.xmlFileNamePage_ShowFromNext);
			// 
			// xmlFileNameTextBox
			// 
			this.xmlFileNameTextBox.Location = new System.Drawing.Point(24, 120);
			this.xmlFileNameTextBox.Name = "xmlFileNameTextBox";
			this.xmlFileNameTextBox.Size = new System.Drawing.Size(448, 21);
			this.xmlFileNameTextBox.TabIndex = 8;
			// 
			// xmlFilenameButton
			// 
			this.xmlFilenameButton.Location = new System.Drawing.Point(480, 120);
			this.xmlFilenameButton.Name = "xmlFilenameButton";
			this.xmlFilenameButton.Size = new System.Drawing.Size(80, 24);
			this.xmlFilenameButton.TabIndex = 6;
			this.xmlFilenameButton.Text = "Browse";
			this.xmlFilenameButton.Click += new System.EventHandler(this.xmlFilenameButton_Click);
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(24, 88);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(80, 32);
			this.label17.TabIndex = 4;
			this.label17.Text = "EASYLABEL XML Filename:";
			// 
			// header8
			// 
			this.header8.BackColor = System.Drawing.SystemColors.Control;
			this.header8.CausesValidation = false;
			this.header8.Description = "Sets the filename for the generated XML file.";
			this.header8.Dock = System.Windows.Forms.DockStyle.Top;
			this.header8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.header8.Image = ((System.Drawing.Image)(resources.GetObject("header8.Image")));
			this.header8.Location = new System.Drawing.Point(0, 0);
			this.header8.Name = "header8";
			this.header8.Size = new System.Drawing.Size(592, 64);
			this.header8.TabIndex = 2;
			this.header8.Title = "EASYLABEL XML Filename";
			// 
			// formatFileWizardPage
			// 
			this.formatFileWizardPage.Controls.Add(this.label3);
			this.formatFileWizardPage.Controls.Add(this.label11);
			this.formatFileWizardPage.Controls.Add(this.formatFileNameTextBox);
			this.formatFileWizardPage.Controls.Add(this.jobDescriptionCheckBox);
			this.formatFileWizardPage.Controls.Add(this.label22);
			this.formatFileWizardPage.Controls.Add(this.jobDescriptionTextBox);
			this.formatFileWizardPage.Controls.Add(this.batchSizeTextBox);
			this.formatFileWizardPage.Controls.Add(this.label2);
			this.formatFileWizardPage.Controls.Add(this.numberOfFormatsTextBox);
			this.formatFileWizardPage.Controls.Add(this.label5);
			this.formatFileWizardPage.Controls.Add(this.openFormatButton);
			this.formatFileWizardPage.Controls.Add(this.label1);
			this.formatFileWizardPage.Controls.Add(this.header1);
			this.formatFileWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.formatFileWizardPage.IsFinishPage = false;
			this.formatFileWizardPage.Location = new System.Drawing.Point(0, 0);
			this.formatFileWizardPage.Name = "formatFileWizardPage";
			this.formatFileWizardPage.Size = new System.Drawing.Size(592, 390);
			this.formatFileWizardPage.TabIndex = 2;
			this.formatFileWizardPage.CloseFromNext += new Briverix.XML.Gui.Wizard.PageEventHandler(this.formatFileWizardPage_CloseFromNext);
			this.formatFileWizardPage.ShowFromNext += new System.EventHandler(this.formatFileWizardPage_ShowFromNext);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(184, 168);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(336, 16);
			this.label3.TabIndex = 14;
			this.label3.Text = "Number of times to increment format fields.";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(184, 200);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(336, 32);
			this.label11.TabIndex = 13;
			this.label11.Text = "Number of identical copies of each format.";
			// 
			// formatFileNameTextBox
			// 
			this.formatFileNameTextBox.Location = new System.Drawing.Point(24, 120);
			this.formatFileNameTextBox.Name = "formatFileNameTextBox";
			this.formatFileNameTextBox.Size = new System.Drawing.Size(456, 21);
			this.formatFileNameTextBox.TabIndex = 12;
			this.formatFileNameTextBox.TextChanged += new System.EventHandler(this.formatFileNameTextBox_TextChanged);
			// 
			// jobDescriptionCheckBox
			// 
			this.jobDescriptionCheckBox.Location = new System.Drawing.Point(24, 264);
			this.jobDescriptionCheckBox.Name = "jobDescriptionCheckBox";
			this.jobDescriptionCheckBox.Size = new System.Drawing.Size(136, 24);
			this.jobDescriptionCheckBox.TabIndex = 11;
			this.jobDescriptionCheckBox.Text = "Use a job description";
			this.jobDescriptionCheckBox.CheckedChanged += new System.EventHandler(this.jobDescriptionCheckBox_CheckedChanged);
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(24, 304);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(96, 24);
			this.label22.TabIndex = 10;
			this.label22.Text = "Job Description:";
			// 
			// jobDescriptionTextBox
			// 
			this.jobDescriptionTextBox.Enabled = false;
			this.jobDescriptionTextBox.Location = new System.Drawing.Point(136, 304);
			this.jobDescriptionTextBox.Multiline = true;
			this.jobDescriptionTextBox.Name = "jobDescriptionTextBox";
			this.jobDescriptionTextBox.Size = new System.Drawing.Size(312, 24);
			this.jobDescriptionTextBox.TabIndex = 9;
			// 
			// batchSizeTextBox
			// 
			this.batchSizeTextBox.Location = new System.Drawing.Point(136, 200);
			this.batchSizeTextBox.Name = "batchSizeTextBox";
			this.batchSizeTextBox.Size = new System.Drawing.Size(40, 21);
			this.batchSizeTextBox.TabIndex = 8;
			this.batchSizeTextBox.Text = "1";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 200);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 24);
			this.label2.TabIndex = 7;
			this.label2.Text = "Batch Size:";
			// 
			// numberOfFormatsTextBox
			// 
			this.numberOfFormatsTextBox.Location = new System.Drawing.Point(136, 168);
			this.numberOfFormatsTextBox.Name = "numberOfFormatsTextBox";
			this.numberOfFormatsTextBox.Size = new System.Drawing.Size(40, 21);
			this.numberOfFormatsTextBox.TabIndex = 6;
			this.numberOfFormatsTextBox.Text = "1";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 168);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(104, 24);
			this.label5.TabIndex = 5;
			this.label5.Text = "Number of Batches:";
			// 
			// openFormatButton
			// 
			this.openFormatButton.Location = new System.Drawing.Point(488, 120);
			this.openFormatButton.Name = "openFormatButton";
			this.openFormatButton.Size = new System.Drawing.Size(80, 24);
			this.openFormatButton.TabIndex = 3;
			this.openFormatButton.Text = "Browse";
			this.openFormatButton.Click += new System.EventHandler(this.openFormatButton_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "EASYLABEL Format File:";
			// 
			// header1
			// 
			this.header1.BackColor = System.Drawing.SystemColors.Control;
			this.header1.CausesValidation = false;
			this.header1.Description = "Select the EASYLABEL format file and then enter the number of Batches and Batch S" +
				"ize if applicable. You may also enter a Job Description if desired.";
			this.header1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.header1.Image = ((System.Drawing.Image)(resources.GetObject("header1.Image")));
			this.header1.Location = new System.Drawing.Point(0, 0);
			this.header1.Name = "header1";
			this.header1.Size = new System.Drawing.Size(592, 64);
			this.header1.TabIndex = 0;
			this.header1.Title = "EASYLABEL Format File";
			// 
			// welcomeWizardPage
			// 
			this.welcomeWizardPage.Controls.Add(this.startInfoPage);
			this.welcomeWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.welcomeWizardPage.IsFinishPage = false;
			this.welcomeWizardPage.Location = new System.Drawing.Point(0, 0);
			this.welcomeWizardPage.Name = "welcomeWizardPage";
			this.welcomeWizardPage.Size = new System.Drawing.Size(592, 390);
			this.welcomeWizardPage.TabIndex = 1;
			// 
			// startInfoPage
			// 
			this.startInfoPage.BackColor = System.Drawing.Color.White;
			this.startInfoPage.Image = ((System.Drawing.Image)(resources.GetObject("startInfoPage.Image")));
			this.startInfoPage.Location = new System.Drawing.Point(0, 0);
			this.startInfoPage.Name = "startInfoPage";
			this.startInfoPage.PageText = resources.GetString("startInfoPage.PageText");
			this.startInfoPage.PageTitle = "Welcome to the EASYLABEL XML Generator Wizard";
			this.startInfoPage.Size = new System.Drawing.Size(592, 432);
			this.startInfoPage.TabIndex = 0;
			// 
			// infoPage2
			// 
			this.infoPage2.BackColor = System.Drawing.Color.White;
			this.infoPage2.Image = ((System.Drawing.Image)(resources.GetObject("infoPage2.Image")));
			this.infoPage2.Location = new System.Drawing.Point(0, 0);
			this.infoPage2.Name = "infoPage2";
			this.infoPage2.PageText = "Summary:";
			this.infoPage2.PageTitle = "Completing the EASYLABEL XML Generator Wizard";
			this.infoPage2.Size = new System.Drawing.Size(592, 392);
			this.infoPage2.TabIndex = 0;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
			// 
			// xmlSaveFileDialog
			// 
			this.xmlSaveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.xmlSaveFileDialog_FileOk);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 438);
			this.Controls.Add(this.wizard1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.Text = "EASYLABEL XML Generator";
			this.wizard1.ResumeLayout(false);
			this.finishWizardPage.ResumeLayout(false);
			this.finishContainer.ResumeLayout(false);
			this.moreFormatsWizardPage.ResumeLayout(false);
			this.summaryWizardPage.ResumeLayout(false);
			this.formatGroupBox.ResumeLayout(false);
			this.whenPrintedwizardPage.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.printerWizardPage.ResumeLayout(false);
			this.xmlFileNamePage.ResumeLayout(false);
			this.xmlFileNamePage.PerformLayout();
			this.formatFileWizardPage.ResumeLayout(false);
			this.formatFileWizardPage.PerformLayout();
			this.welcomeWizardPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Initializes the EASYLABEL environment, then runs the wizard only if the feature set
		/// allows XML. Otherwise it shows a translated "not available" warning naming the program
		/// type and returns without opening the form.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Briverix.Easylabel.Initialize.StartUp.StartEasy();
			Briverix.Easylabel.Features.EasylabelFeatures TheFeatures = new Briverix.Easylabel.Features.EasylabelFeatures(true);
			if(!TheFeatures.AllowXML)
			{
				MessageBox.Show(String.Format(Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(Briverix.Easylabel.Language.MessageStrings.MessageID.NotAvailableIn), new Briverix.Easylabel.CSharpLibrary.ProgramTypeConverter(TheFeatures.TheEasylabelProgramType).ToString()),Briverix.Easylabel.Initialize.StartUp.MSGStrings.GetTranslation(Briverix.Easylabel.Language.MessageStrings.MessageID.Warning),MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			Application.Run(new Form1());
		}

		/// <summary>
		/// Next stays disabled until a file name is entered or picked. In a later round the "more
		/// formats" radio is still checked, so Back is disabled and the user cannot step into the
		/// previous round, whose inputs were cleared when this round began.
		/// </summary>
		private void formatFileWizardPage_ShowFromNext(object sender, System.EventArgs e)
		{
			if(formatFileNameTextBox.Text == "")
				wizard1.NextEnabled = false;

			if(moreFormatsRadioButton.Checked)
				wizard1.BackEnabled = false;
		}

		private void openFormatButton_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.Filter = "EASYLABEL format Files (*.fmt)|*.fmt|All files (*.*)|*.*";
			openFileDialog1.Title = "EASYLABEL Format File";
			openFileDialog1.ShowDialog();
		}

		/// <summary>
		/// Copies the picked path into the text box. When this changes the text it raises
		/// TextChanged, which resets the printer choice and the variable data.
		/// </summary>
		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			formatFileNameTextBox.Text = openFileDialog1.FileName;
			wizard1.NextEnabled = true;
		}

		private void formatFileNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit enables Next. Whether the file exists is checked only when leaving the
			// page. Another format may need other printers and fields, so both are chosen again.
			wizard1.NextEnabled = true;
			printerNameHasBeenSelected = false;
			whenPrintedFields = null;
			whenPrintedPropertyGrid.SelectedObject = null;
		}


		/// <summary>
		/// Unchecking empties the description, so the summary shows nothing and the Format receives
		/// null instead of stale text.
		/// </summary>
		private void jobDescriptionCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			jobDescriptionTextBox.Enabled = jobDescriptionCheckBox.Checked;
			if(jobDescriptionCheckBox.Checked == false)
				jobDescriptionTextBox.Text = "";
		}

		/// <summary>
		/// Validates the page in order: the file must exist, EASYLABEL must have a printer of the
		/// model the format names, and both counts must be whole numbers from 1 to 65535. Each
		/// failure shows a message and sets e.Page to this page, and the first failure skips the
		/// remaining checks. On success the next page is the XML filename page in the first round
		/// and the printer page after that.
		/// </summary>
		private void formatFileWizardPage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			if(System.IO.File.Exists(formatFileNameTextBox.Text) == false)
			{
				MessageBox.Show("The file: " + formatFileNameTextBox.Text + " was not found. Please select a valid format file.","File Not Found",MessageBoxButtons.OK,MessageBoxIcon.Error);
				e.Page = formatFileWizardPage;
				return;
			}
			// Later pages rely on this load: PrinterModel drives the printer list and the field
			// list drives the variable data page.
			eLabelInfo1.FormatName = formatFileNameTextBox.Text;

			bool PrinterFound = false;
			// Printer indices run from 1 to Count inclusive.
			for(short i=1;i <= eLabelPrinter1.Count;i++)
			{
				eLabelPrinter1.PrinterIndex = i;
				if(eLabelPrinter1.Model == eLabelInfo1.PrinterModel)
				{
					PrinterFound = true;
				}
			}
			if(PrinterFound == false)
			{
				MessageBox.Show("EASYLABEL does not have a printer that corresponds to the printer defined for the selected format: " + formatFileNameTextBox.Text + "\n" +
					"Please select a format that has a printer configured in EASYLABEL.","No Printer Configured",MessageBoxButtons.OK,MessageBoxIcon.Error);
				e.Page = formatFileWizardPage;
				return;
			}

			bool returnVal = CheckForValidNumericData(numberOfFormatsTextBox,"Incorrect Number of Formats",
				"The number of formats must be between 1 and 65535.",formatFileWizardPage,e);

			if(returnVal)
				returnVal = CheckForValidNumericData(batchSizeTextBox,"Incorrect Batch Size",
					"The batch size must be between 1 and 65535.",formatFileWizardPage,e);

			if(returnVal)
			{
				if(firstFormat)
					e.Page = xmlFileNamePage;
				else
					e.Page = printerWizardPage;
			}
		}

		/// <summary>
		/// Proposes a default XML path beside the format file when none is set yet; for example
		/// C:\labels\ship.fmt gives C:\labels\ship.xml. The backslash check avoids doubling it when
		/// the directory is a drive root such as C:\. The dialog's FileName is synced so
		/// CloseFromNext can tell whether the name was later typed by hand.
		/// </summary>
		private void xmlFileNamePage_ShowFromNext(object sender, System.EventArgs e)
		{
			if(xmlFileNameTextBox.Text == "")
			{
				xmlFileNameTextBox.Text = System.IO.Path.GetDirectoryName(formatFileNameTextBox.Text);
				if(!xmlFileNameTextBox.Text.EndsWith("\\")) 
					xmlFileNameTextBox.Text += "\\";
				xmlFileNameTextBox.Text += System.IO.Path.GetFileNameWithoutExtension(formatFileNameTextBox.Text) + ".xml";
			}

			xmlSaveFileDialog.FileName = xmlFileNameTextBox.Text;
		}

		/// <summary>
		/// If showing the dialog throws an exception whose message contains "is an invalid file
		/// name", the dialog is reopened with an empty name. Any other exception propagates.
		/// </summary>
		private void xmlFilenameButton_Click(object sender, System.EventArgs e)
		{
			xmlSaveFileDialog.Filter = "EASYLABEL XML Files (*.xml)|*.xml|All files (*.*)|*.*";
			xmlSaveFileDialog.Title = "EASYLABEL XML File";

			try
			{
				xmlSaveFileDialog.ShowDialog();
			}
			catch(Exception exp)
			{
				if(exp.Message.IndexOf("is an invalid file name") > 0)
				{
					xmlSaveFileDialog.FileName = "";
					xmlSaveFileDialog.ShowDialog();
				}
				else
					throw exp;
			}
		}

		private void xmlSaveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			xmlFileNameTextBox.Text = xmlSaveFileDialog.FileName;
			wizard1.NextEnabled = true;
		}

		/// <summary>
		/// An existing target must be writable, and the user must agree to overwrite it; in both
		/// cases no further checks run. A new name that differs from the dialog's FileName, meaning
		/// it was typed or edited after the page was shown, gets its directory created on request
		/// and is probed by creating and deleting an empty file. A name equal to the dialog's
		/// FileName skips these checks.
		/// </summary>
		private void xmlFileNamePage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			if(System.IO.File.Exists(xmlFileNameTextBox.Text))
			{
				if((System.IO.File.GetAttributes(xmlFileNameTextBox.Text) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
				{
					MessageBox.Show("The selected file: " + xmlFileNameTextBox.Text + " is read-only. Please select a different filename.","File is Read-Only",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Page = xmlFileNamePage;
					return;
				}
				if(MessageBox.Show("The selected file: " + xmlFileNameTextBox.Text + " exists. Do you wish to overwrite it?","File Exists",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.No)
				{
					e.Page = xmlFileNamePage;
				}
				return;
			}

			if(xmlSaveFileDialog.FileName != xmlFileNameTextBox.Text)
			{
				string PathName = System.IO.Path.GetDirectoryName(xmlFileNameTextBox.Text);

				if(System.IO.Directory.Exists(PathName) == false)
				{
					if(MessageBox.Show("The selected path: " + PathName + " was not found. Do you wish to create it?","Path Not Found",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
					{
						try
						{
							System.IO.Directory.CreateDirectory(PathName);
						}
						catch(Exception exp)
						{
							MessageBox.Show("The path: " + PathName + " could not be created. Error: " + exp.Message,"Path Cannot Be Created",MessageBoxButtons.OK,MessageBoxIcon.Error);
							e.Page = xmlFileNamePage;
							return;
						}
					}
					else
					{
						e.Page = xmlFileNamePage;
						return;
					}
				}

				try
				{
					// The probe file is closed before it is deleted. An exception from Create,
					// Close or Delete lands in the catch and keeps the user on this page.
					System.IO.FileStream fs = System.IO.File.Create(xmlFileNameTextBox.Text);
					fs.Close();
					System.IO.File.Delete(xmlFileNameTextBox.Text);
				}
				catch(Exception exp)
				{
					MessageBox.Show("The file: " + xmlFileNameTextBox.Text + " cannot be created. Please select a different file name. Error: " + exp.Message,"File Cannot Be Created",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Page = xmlFileNamePage;
				}
			}
		}

		private void printerWizardPage_Enter(object sender, System.EventArgs e)
		{
			// The list is rebuilt only until a printer is picked, so a later visit keeps the
			// choice. The flag is cleared whenever the format file changes.
			if(printerNameHasBeenSelected == false)
			{
				printerNameListBox.Items.Clear();
				for(short i=1;i <= eLabelPrinter1.Count;i++)
				{
					eLabelPrinter1.PrinterIndex = i;
					if(eLabelPrinter1.Model == eLabelInfo1.PrinterModel)
					{
						printerNameListBox.Items.Add(eLabelPrinter1.PrinterName);
					}
				}
			}
		}

		/// <summary>
		/// Next is enabled only after a printer has been chosen from this format's list.
		/// </summary>
		private void printerWizardPage_ShowFromNext(object sender, System.EventArgs e)
		{
			wizard1.NextEnabled = printerNameHasBeenSelected;
		}

		/// <summary>
		/// Any selection change records the choice. The summary and the Format later read the
		/// chosen name back from printerNameListBox.Text.
		/// </summary>
		private void printerNameListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			printerNameHasBeenSelected = true;
			wizard1.NextEnabled = true;
		}

		/// <summary>
		/// Leaving the variable data page in either direction calls ResetTheGrid, pairing with the
		/// SetTheGrid calls in both Show handlers.
		/// </summary>
		private void whenPrintedwizardPage_CloseFromBack(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			whenPrintedwizardPage.ResetTheGrid();
		}

		private void whenPrintedwizardPage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			whenPrintedwizardPage.ResetTheGrid();
		}

		private void whenPrintedwizardPage_ShowFromBack(object sender, System.EventArgs e)
		{
			whenPrintedwizardPage.SetTheGrid(ref whenPrintedPropertyGrid);
		}
		/// <summary>
		/// Builds the variable data grid when none is shown. A field counts if its Source is "W",
		/// or "M" with a non-empty first prompt line; fields W, M "Lot" and M "" give two entries.
		/// The second pass uses the same filter, so k stays within the array. If no field
		/// qualifies, the method returns with whenPrintedFields still null, so the summary grid is
		/// left alone and the Format gets no field data.
		/// </summary>
		private void whenPrintedwizardPage_ShowFromNext(object sender, System.EventArgs e)
		{
			int i;
			int numberVariableFields=0;

			whenPrintedwizardPage.SetTheGrid(ref whenPrintedPropertyGrid);
			whenPrintedPropertyGrid.HelpVisible = true;

			// A grid already set earlier in this round is kept together with its entered values.
			if(whenPrintedPropertyGrid.SelectedObject == null)
			{
				if(whenPrintedFields == null)
				{
					// get_Field is 1-based, running from 1 to FieldCount.
					for(i=1;i <= eLabelInfo1.FieldCount;i++)
					{
						if(eLabelInfo1.get_Field(i).Source == "W")
						{
							numberVariableFields++;
						}
						if(eLabelInfo1.get_Field(i).Source == "M")
						{
							if(eLabelInfo1.get_Field(i).PromptLine1 != "")
								numberVariableFields++;
						}
					}

					if(numberVariableFields == 0)
						return;

					whenPrintedFields = new WhenPrintedFields[numberVariableFields];
					for(i=0;i < numberVariableFields;i++)
					{
						whenPrintedFields[i] = new WhenPrintedFields();
					}

					short k = 0;
					for(i=1;i <= eLabelInfo1.FieldCount;i++)
					{
						if(eLabelInfo1.get_Field(i).Source == "W" || eLabelInfo1.get_Field(i).Source == "M")
						{
							string PromptString = eLabelInfo1.get_Field(i).PromptLine1;
							if(eLabelInfo1.get_Field(i).Source == "M" && PromptString == "")
								continue;

							// Extra prompt lines are joined with newlines into the description
							// shown in the grid's help area.
							if(eLabelInfo1.get_Field(i).PromptLine2 != "")
								PromptString = PromptString + "\n" + eLabelInfo1.get_Field(i).PromptLine2;
							if(eLabelInfo1.get_Field(i).PromptLine3 != "")
								PromptString = PromptString + "\n" + eLabelInfo1.get_Field(i).PromptLine3;
							
							whenPrintedFields[k].MaxLength = eLabelInfo1.get_Field(i).MaxFieldLength;

							// A MaxFieldLength of 0 or less is shown with no number and also turns
							// off the length check in whenPrintedBag_SetValue.
							if(whenPrintedFields[k].MaxLength > 0)
								whenPrintedFields[k].Description = "Max Field Length: " + eLabelInfo1.get_Field(i).MaxFieldLength.ToString() + "\nPrompt: " + PromptString;
							else
								whenPrintedFields[k].Description = "Max Field Length: " + "\nPrompt: " + PromptString;

							whenPrintedFields[k].Name = eLabelInfo1.get_Field(i).Name;
							k++;
						}
					}
				}

				// Values typed into this grid reach whenPrintedFields through the bag's SetValue
				// handler.
				whenPrintedPropertyGrid.SelectedObject = GetWhenPrintedPropertyBag(false);
				whenPrintedPropertyGrid.Select();
			}
		}
		/// <summary>
		/// Copies this round's inputs onto the summary labels and shows the variable values in a
		/// read-only grid built from the same array.
		/// </summary>
		private void summaryWizardPage_ShowFromNext(object sender, System.EventArgs e)
		{
			summaryFilenameLabel.Text = formatFileNameTextBox.Text;
			summaryNumberFormatsLabel.Text = numberOfFormatsTextBox.Text;

			if(batchSizeTextBox.Enabled)
				summaryBatchSizeLabel.Text = batchSizeTextBox.Text;

			if(jobDescriptionTextBox.Text != "")
				summaryJobDescriptionLabel.Text = jobDescriptionTextBox.Text;
			else
				summaryJobDescriptionLabel.Text = "";
			summaryPrinterNameLabel.Text = printerNameListBox.Text;

			if(whenPrintedFields != null)
				formatPropertyGrid.SelectedObject = GetWhenPrintedPropertyBag(true);
		}

		/// <summary>
		/// Commits the current round to the writer. addedFormat is removed before the new Format is
		/// added, so passing this page again in the same round replaces its entry instead of adding
		/// a second one. Choosing "more formats" clears all inputs, sends the wizard back to the
		/// format page and sets addedFormat to null, so the next round cannot remove this round's
		/// entry.
		/// </summary>
		private void moreFormatsWizardPage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			if(myWriter == null)
				myWriter = new EasyXMLWriter(xmlFileNameTextBox.Text);

			Format TheFormat = new Format();
			// Counts are stored as the validated text, not as numbers.
			TheFormat.FormatCount = numberOfFormatsTextBox.Text;
			TheFormat.BatchSize = batchSizeTextBox.Text;
			TheFormat.FormatName = formatFileNameTextBox.Text;
			TheFormat.JobDescription = jobDescriptionCheckBox.Checked ? jobDescriptionTextBox.Text : null;
			TheFormat.PrinterName = printerNameListBox.Text;
			TheFormat.TheWhenPrintedFields = whenPrintedFields;

			// Coming back from the finish page and leaving again replaces this round's format.
			myWriter.RemoveFormat(addedFormat);
			myWriter.AddFormat(addedFormat = TheFormat);

			if(moreFormatsRadioButton.Checked)
			{
				numberOfFormatsTextBox.Text = "1";
				batchSizeTextBox.Text = "1";
				// Clearing the name fires TextChanged, which enables Next;
				// formatFileWizardPage_ShowFromNext disables it again when the page is shown.
				formatFileNameTextBox.Text = "";
				// Unchecking fires CheckedChanged, which disables and empties the description box.
				jobDescriptionCheckBox.Checked = false;
				jobDescriptionTextBox.Text = "";
				whenPrintedFields = null;
				whenPrintedPropertyGrid.SelectedObject = null;
				printerNameHasBeenSelected = false;
				formatPropertyGrid.SelectedObject = null;
				e.Page = formatFileWizardPage;
				firstFormat = false;
				addedFormat = null;
			}
		}

		/// <summary>
		/// Each visit starts with "finished" selected, so adding another round takes an explicit
		/// choice.
		/// </summary>
		private void moreFormatsWizardPage_ShowFromNext(object sender, System.EventArgs e)
		{
			finishedRadioButton.Checked = true;
		}

		private void finishContainer_Enter(object sender, System.EventArgs e)
		{
			finishXMLFilenameLabel.Text = xmlFileNameTextBox.Text;
		}

		/// <summary>
		/// Writes every Format collected in the writer. myWriter is created when the "more formats"
		/// page, which precedes this page, is left.
		/// </summary>
		private void finishWizardPage_CloseFromNext(object sender, Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			myWriter.WriteXMLFile();
		}

		/// <summary>
		/// Wraps whenPrintedFields in a property bag with one string property per field, named
		/// after the field and described by its prompt text. ReadOnly marks every property
		/// read-only for the summary grid. No values are placed in the bag; GetValue and SetValue
		/// look them up by name on each access.
		/// </summary>
		private ThePropertyBag.Windows.Forms.PropertyBag GetWhenPrintedPropertyBag(bool ReadOnly)
		{
			ThePropertyBag.Windows.Forms.PropertyBag pb = new ThePropertyBag.Windows.Forms.PropertyBag();
			pb.GetValue += new ThePropertyBag.Windows.Forms.PropertySpecEventHandler(this.whenPrintedBag_GetValue);
			pb.SetValue += new ThePropertyBag.Windows.Forms.PropertySpecEventHandler(this.whenPrintedBag_SetValue);

			for(int i=0;i < whenPrintedFields.Length;i++)
			{
				PropertySpec TheProp = new PropertySpec(whenPrintedFields[i].Name, typeof(string),null, whenPrintedFields[i].Description);
				if(ReadOnly)
					TheProp.Attributes = new Attribute[]{ReadOnlyAttribute.Yes};
				pb.Properties.Add(TheProp);
			}

			return pb;
		}

		private void whenPrintedBag_GetValue(object sender, ThePropertyBag.Windows.Forms.PropertySpecEventArgs e)
		{
			for(int i=0;i < whenPrintedFields.Length;i++)
			{
				if(e.Property.Name == whenPrintedFields[i].Name)
				{
					e.Value = whenPrintedFields[i].Data;
				}
			}
		}

		/// <summary>
		/// A value longer than a positive MaxLength is refused. A message is shown, the stored data
		/// keeps its old value, and indexToReset records the row so the grid can reselect it.
		/// </summary>
		private void whenPrintedBag_SetValue(object sender, ThePropertyBag.Windows.Forms.PropertySpecEventArgs e)
		{
			for(int i=0;i < whenPrintedFields.Length;i++)
			{
				if(e.Property.Name == whenPrintedFields[i].Name)
				{
					string TheData = (string)e.Value;
					if(whenPrintedFields[i].MaxLength > 0 && TheData.Length > whenPrintedFields[i].MaxLength)
					{
						MessageBox.Show("You entered a value that is too long for the field. Please reenter your value.","Length Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						indexToReset = i;
						return;
					}
					whenPrintedFields[i].Data = TheData;
					break;
				}
			}
		}

		/// <summary>
		/// When a length error is pending, selects the offending row among its sibling grid items
		/// and clears the marker, so the user lands back on the field to reenter it.
		/// </summary>
		private void whenPrintedPropertyGrid_SelectedGridItemChanged(object sender, System.Windows.Forms.SelectedGridItemChangedEventArgs e)
		{
			if(indexToReset != -1)
			{
				whenPrintedPropertyGrid.SelectedGridItem.Parent.GridItems[indexToReset].Select();
				indexToReset = -1;
			}
		}

		/// <summary>
		/// Accepts 1 to 65535. ToUInt16 throws OverflowException for "70000" or "-1" and
		/// FormatException for "abc" or an empty box, and zero is turned into a FormatException so
		/// it takes the same path. On failure the message is shown, e.Page is set to nextPage and
		/// false is returned.
		/// </summary>
		private bool CheckForValidNumericData(TextBox textBoxToCheck,string MessageBoxTitle,string MessageBoxText,Briverix.XML.Gui.Wizard.WizardPage nextPage,Briverix.XML.Gui.Wizard.PageEventArgs e)
		{
			try
			{
				System.UInt16 TestNumber = System.Convert.ToUInt16(textBoxToCheck.Text);
				if(TestNumber == 0)
					throw new FormatException("Input string was not in a correct format.");
				return true;
			}
			catch(Exception exp)
			{
				// Only conversion failures, recognized by type whatever language their messages are
				// in, are turned into a prompt. Any other exception is rethrown.
				if(exp is FormatException || exp is OverflowException)
				{
					MessageBox.Show(MessageBoxText,MessageBoxTitle);
					e.Page = nextPage;
				}
				else
					throw exp;
			}
			return false;
		}
	}
}
