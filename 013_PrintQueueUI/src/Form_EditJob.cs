/*
 * Shows a dialog for editing the settings of one print job held in a jobParameter, and writes the
 * edited values back into it. The full constructor translates labels and tooltips, lists the
 * printers that fit the job, then loads each value into its control and disables any field whose
 * m_Active flag is false. The primary printer list drives the rest: picking a printer rebuilds the
 * two alternate lists, picking print-to-file enables the output path, and choosing a first
 * alternate enables the second. Printer options are "number-name" strings, and getPrinterIndex
 * turns them back into numbers. OK validates the numeric fields and the path, then stores enabled
 * fields as active and disabled ones as inactive.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Briverix.Easylabel.Initialize;
using Briverix.Easylabel.Language;

namespace printQueueUI
{
	/// <summary>
	/// Summary description for Form_EditJob.
	/// </summary>
	public class Form_EditJob : System.Windows.Forms.Form
	{
        /// <summary>
        /// Holds the job being edited. OK writes the results here, and the caller can read them
        /// after DialogResult.OK.
        /// </summary>
        public jobParameter m_jobPara;
        /// <summary>
        /// Mirrors the primary printer combo's items in the same order, with the print-to-file
        /// option last. Its Count therefore equals the number of listed printers plus one.
        /// </summary>
        private System.Collections.Generic.List<string> m_printerOptionList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// The "N-" prefix makes getPrinterIndex return -1 for this option. Field initializers run
        /// before the constructor body, so StartUp.MSGStrings must already be usable when the form
        /// is created.
        /// </summary>
        private string m_nonePrinterOption = "N-" + StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NONE);
        /// <summary>
        /// The combos store this exact string instance, so the reference comparisons against it in
        /// the event handlers match the stored item.
        /// </summary>
        private string m_printToFileOption = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_PTO_FILE);

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label_FMTName;
        private System.Windows.Forms.TextBox textBox_FMTName;
        private System.Windows.Forms.Label label_DESC;
        private System.Windows.Forms.TextBox textBox_Desc;
        private System.Windows.Forms.Label label_BatchSize;
        private System.Windows.Forms.Label label_NumofBatches;
        private System.Windows.Forms.TextBox textBox_BatchSize;
        private System.Windows.Forms.TextBox textBox_NumBatch;
        private System.Windows.Forms.Label label_Printer;
        private System.Windows.Forms.Label label_OutputFile;
        private System.Windows.Forms.ComboBox comboBox_Printer;
        private System.Windows.Forms.Label label_AlternatePrt1;
        private System.Windows.Forms.ComboBox comboBox_AlternatePrt1;
        private System.Windows.Forms.ComboBox comboBox_AlternatePrt2;
        private System.Windows.Forms.Label label_AlternatePrt2;
        private System.Windows.Forms.TextBox textBox_OutPutFile;
        private System.Windows.Forms.Button button_Path;
        private System.Windows.Forms.Label label_StartPos;
        private System.Windows.Forms.TextBox textBox_StartPos;
        private System.Windows.Forms.Label label_HoldJob;
        private System.Windows.Forms.ComboBox comboBox_HoldJob;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.OpenFileDialog openFileDialog_PrintFile;
        private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Creates a blank jobParameter and skips translation, printer listing and control loading.
		/// Labels keep their designer texts and the combo boxes stay empty.
		/// </summary>
		public Form_EditJob()
		{
			InitializeComponent();
            
            m_jobPara = new jobParameter();        
        }

        /// <summary>
        /// The calls after InitializeComponent must keep this order. setPrinterOptionList selects
        /// the primary printer, which initControl needs when it builds the alternate lists.
        /// initControl also runs after the SelectedIndexChanged handler that the first selection
        /// fires, so the m_Active flags decide the final enabled state.
        /// </summary>
        public Form_EditJob(jobParameter jobPara, PrinterInfo[] printerList)
        {
            InitializeComponent();

            m_jobPara = jobPara;

            setControlLanguage();
            setControlTooltip();
            setPrinterOptionList(printerList);
            initControl();
        }

        private void setControlLanguage()
        {
            label_AlternatePrt1.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_ALTERNATE_PRT);
            label_AlternatePrt2.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_ALTERNATE_PRT);
            label_BatchSize.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_BATCH_SIZE);
            label_DESC.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_DESC);
            label_FMTName.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_FORM_NAME);
            label_HoldJob.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_HOLD_JOB);
            label_NumofBatches.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NUM_OF_BATCH);
            label_OutputFile.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_OUTPUT_FILE);
            label_Printer.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_PRINTER);
            label_StartPos.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_STARTING_POSITION);
            
            this.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_EDIT_JOB);
            this.button_Cancel.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_CANCELButton);
            this.button_OK.Text = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_OKButton);
        }

        private void setControlTooltip()
        {
            toolTip1.SetToolTip(this.textBox_BatchSize, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_BATCH_SIZE_TIP));
            toolTip1.SetToolTip(this.textBox_Desc, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_DESC_TIP));
            toolTip1.SetToolTip(this.textBox_NumBatch, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NUM_OF_BATCH_TIP));
            toolTip1.SetToolTip(this.textBox_OutPutFile, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_OUTPUT_FILE_TIP));
            toolTip1.SetToolTip(this.textBox_StartPos, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_STARTING_POSITION_TIP));
            toolTip1.SetToolTip(this.comboBox_AlternatePrt1, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_ALTERNATE_PRT_TIP));
            toolTip1.SetToolTip(this.comboBox_AlternatePrt2, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_ALTERNATE_PRT_TIP));
            toolTip1.SetToolTip(this.comboBox_HoldJob, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_HOLD_JOB_TIP));
            toolTip1.SetToolTip(this.comboBox_Printer, StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_PRINTER_TIP));
        }

        /// <summary>
        /// Adds each printer that passes the filter as "n-name", where n is the printer's 1-based
        /// position in printerList. For example, the third entry of printerList named Zebra becomes
        /// "3-Zebra", even if the first two entries were skipped.
        /// </summary>
        private void setPrinterOptionList(PrinterInfo[] printerList)
        {
            // These are single-byte codes compared against the first byte of the printer's driver
            // field and against the configured family state.
            byte PT_INACTIVE = (byte)'P';
            byte DRV_LINUX = (byte)'B';
            // Counts every printer, listed or not, so the number in an option always matches the
            // position that the job's printer fields refer to.
            int printerNum = 1;
            // This sentinel cannot clash with a real option, because every printer option carries
            // a number prefix and a dash.
            string primarySelection = "NONE";

            foreach (PrinterInfo printer in printerList)
            {
                // A printer is kept only if fileout[0] is not 1. It must also either have driver
                // 'B' while the family state is not 'P', or have a driver equal to the family
                // state with a matching model code or driver 'P'.
                if (printer.fileout[0] != 1 &&
                    ((m_jobPara.m_configedPrtFamily.m_State != PT_INACTIVE && printer.driver[0] == DRV_LINUX) ||
                    (m_jobPara.m_configedPrtFamily.m_State == printer.driver[0] && 
                    (printer.modelCode[0] == m_jobPara.m_configedPrtModel.m_State || printer.driver[0] == PT_INACTIVE))))
                {
                    // The name bytes are decoded as UTF-16 (Encoding.Unicode).
                    string printerOption = printerNum + "-" + System.Text.Encoding.Unicode.GetString(printer.name);
                    m_printerOptionList.Add(printerOption);
                    this.comboBox_Printer.Items.Add(printerOption);
                    if (printerNum == m_jobPara.m_primaryPrinter.m_State)
                        primarySelection = printerOption;
                }

                // This step runs for skipped printers too, keeping the numbering tied to positions
                // in the array.
                printerNum++;
            }

            // Print-to-file is always the last option in the list.
            this.comboBox_Printer.Items.Add(m_printToFileOption);
            m_printerOptionList.Add(m_printToFileOption);
            // When no listed printer matches the job's primary printer number, or when the list
            // holds no printers at all, print-to-file is selected instead.
            if (primarySelection == "NONE")
            {                
                primarySelection = m_printToFileOption;
                this.textBox_OutPutFile.Enabled = true;
            }
            // Setting SelectedItem fires comboBox_Printer_SelectedIndexChanged. That handler
            // enables or disables the output path and, when enough options exist, builds the
            // alternate lists.
            this.comboBox_Printer.SelectedItem = primarySelection;           
        }

        /// <summary>
        /// Copies the job values into the controls. A false m_Active flag disables the matching
        /// control, and OK later treats a disabled control as inactive.
        /// </summary>
        private void initControl()
        {
            this.textBox_BatchSize.Text = m_jobPara.m_batchSize.m_State.ToString();
            if(!m_jobPara.m_batchSize.m_Active)
                this.textBox_BatchSize.Enabled = false;

            this.textBox_Desc.Text = m_jobPara.m_jobDescription.m_Status;

            this.textBox_FMTName.Text = m_jobPara.m_formatName.m_Status;

            this.textBox_NumBatch.Text = m_jobPara.m_numOfBatches.m_State.ToString();
            if (!m_jobPara.m_numOfBatches.m_Active)
                this.textBox_NumBatch.Enabled = false;

            // A disabled output file box and path button here override the enabling done by the
            // printer selection handler, which ran earlier.
            if (m_jobPara.m_printOutFile.m_Active)
                this.textBox_OutPutFile.Text = m_jobPara.m_printOutFile.m_Status;
            else
            {
                this.textBox_OutPutFile.Enabled = false;
                this.button_Path.Enabled = false;
            }

            if (m_jobPara.m_startPosition.m_Active)
                this.textBox_StartPos.Text = m_jobPara.m_startPosition.m_State.ToString();
            else
                this.textBox_StartPos.Enabled = false;

            // Only an active hold flag fills the combo. State 1 selects Y and any other value
            // selects N.
            if (m_jobPara.m_holdJob.m_Active)
            {
                this.comboBox_HoldJob.Items.Add(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_Y));
                this.comboBox_HoldJob.Items.Add(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_N));

                if(m_jobPara.m_holdJob.m_State == 1)
                    this.comboBox_HoldJob.SelectedItem = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_Y);
                else
                    this.comboBox_HoldJob.SelectedItem = StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_N);
            }
            else
                this.comboBox_HoldJob.Enabled = false;


            // Alternate 1 must be chosen before alternate 2 is built, because
            // buildAlternatePrint2List leaves out alternate 1's current selection.
            buildAlternatePrint1List();
            // Picks the item whose number equals the stored alternate. The none option maps to -1,
            // and when nothing matches, the none option chosen by the build stays selected.
            foreach (string tmpOption in this.comboBox_AlternatePrt1.Items)
            {
                if (getPrinterIndex(tmpOption) == m_jobPara.m_alternateprinter1.m_State)
                    this.comboBox_AlternatePrt1.SelectedItem = tmpOption;
            }
            if (!m_jobPara.m_alternateprinter1.m_Active)
                this.comboBox_AlternatePrt1.Enabled = false;

            buildAlternatePrint2List();
            foreach (string tmpOption in this.comboBox_AlternatePrt2.Items)
            {
                if (getPrinterIndex(tmpOption) == m_jobPara.m_alternateprinter2.m_State)
                    this.comboBox_AlternatePrt2.SelectedItem = tmpOption;
            }
            if (!m_jobPara.m_alternateprinter2.m_Active)
                this.comboBox_AlternatePrt2.Enabled = false;
        }

        /// <summary>
        /// Reads the text before the first dash. Text with no dash gives -1, "N" gives -1, and a
        /// prefix of exactly "F " gives the job's print file number. Anything else is parsed as an
        /// integer, so "3-Zebra" gives 3, while a non-numeric prefix would make Convert.ToInt32
        /// throw.
        /// </summary>
        private int getPrinterIndex(string printerOption)
        {
            int index = printerOption.IndexOf('-');
            if (index == -1)
                return -1;
            string prefix = printerOption.Substring(0, index);
            if (prefix == "F ")
                return m_jobPara.m_printFileNumber.m_State;
            if (prefix == "N")
                return -1;
            return Convert.ToInt32(prefix);
        }
        
		/// <summary>
		/// Closes without touching m_jobPara. The button's DialogResult is Cancel, so the caller
		/// sees Cancel.
		/// </summary>
		private void button_Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

        /// <summary>
        /// Only the OK result of the file dialog replaces the path text.
        /// </summary>
        private void button_Path_Click(object sender, System.EventArgs e)
        {
            if (this.openFileDialog_PrintFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.textBox_OutPutFile.Text = this.openFileDialog_PrintFile.FileName;
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch: every printer except the primary selection and
        /// print-to-file, followed by the none option. The selection is then reset to none, so any
        /// earlier alternate choice is lost. This needs a selected primary printer, because
        /// SelectedItem.ToString() is called on it.
        /// </summary>
        private void buildAlternatePrint1List()
        {
            this.comboBox_AlternatePrt1.Items.Clear();

            foreach (string tmpPrinter in m_printerOptionList)
            {
                if (tmpPrinter != this.comboBox_Printer.SelectedItem.ToString() && tmpPrinter != m_printToFileOption)
                    this.comboBox_AlternatePrt1.Items.Add(tmpPrinter);
            }
            this.comboBox_AlternatePrt1.Items.Add(m_nonePrinterOption);
            this.comboBox_AlternatePrt1.SelectedItem = m_nonePrinterOption;
        }

        /// <summary>
        /// Works like buildAlternatePrint1List but also leaves out alternate 1's current selection,
        /// so all three choices stay distinct. Both the primary and alternate 1 must already have a
        /// selection.
        /// </summary>
        private void buildAlternatePrint2List()
        {
            this.comboBox_AlternatePrt2.Items.Clear();

            foreach (string tmpPrinter in m_printerOptionList)
            {
                if (tmpPrinter != this.comboBox_Printer.SelectedItem.ToString() &&
                    tmpPrinter != this.comboBox_AlternatePrt1.SelectedItem.ToString() &&
                    tmpPrinter != m_printToFileOption)
                    this.comboBox_AlternatePrt2.Items.Add(tmpPrinter);
            }
            this.comboBox_AlternatePrt2.Items.Add(m_nonePrinterOption);
            this.comboBox_AlternatePrt2.SelectedItem = m_nonePrinterOption;
        }

        /// <summary>
        /// SelectedItem is an object, so == compares references. It matches because the combo holds
        /// the very instance stored in m_printToFileOption.
        /// </summary>
        private void comboBox_Printer_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.comboBox_Printer.SelectedItem == m_printToFileOption)
            {
                this.textBox_OutPutFile.Enabled = true;
                this.button_Path.Enabled = true;
                // Output goes to a file, so both alternates are disabled, and OK then stores them
                // as inactive.
                this.comboBox_AlternatePrt1.Enabled = this.comboBox_AlternatePrt2.Enabled = false;
            }
            else
            {
                this.textBox_OutPutFile.Enabled = false;
                this.button_Path.Enabled = false;
                // The option list includes print-to-file, so a Count of 3 or more means at least
                // two printers: one primary and one alternate. A Count of 4 or more means a second
                // alternate is also possible.
                if (m_printerOptionList.Count >= 3)
                {
                    if(!this.comboBox_AlternatePrt1.Enabled)
                        this.comboBox_AlternatePrt1.SelectedItem = m_nonePrinterOption;
                    this.comboBox_AlternatePrt1.Enabled = true;
                    // The rebuild leaves out the new primary printer and resets alternate 1 to the
                    // none option.
                    buildAlternatePrint1List();
                    if (this.comboBox_AlternatePrt1.SelectedItem == this.comboBox_Printer.SelectedItem)
                        this.comboBox_AlternatePrt1.SelectedItem = m_nonePrinterOption;
                }                
                if (m_printerOptionList.Count >= 4)
                {
                    if (!this.comboBox_AlternatePrt2.Enabled)
                        this.comboBox_AlternatePrt2.SelectedItem = m_nonePrinterOption;
                    this.comboBox_AlternatePrt2.Enabled = true;
                    // The rebuild runs after alternate 1's rebuild, so it leaves out alternate 1's
                    // choice, which is now the none option.
                    buildAlternatePrint2List();
                    if (this.comboBox_AlternatePrt2.SelectedItem == this.comboBox_Printer.SelectedItem)
                        this.comboBox_AlternatePrt2.SelectedItem = m_nonePrinterOption;
                }
            }
        }

        /// <summary>
        /// This handler reacts to SelectionChangeCommitted, which is raised only by user choices,
        /// so the programmatic selections in the build methods do not trigger it.
        /// </summary>
        private void comboBox_AlternatePrt1_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Alternate 2 is offered only when alternate 1 names a printer and at least three
            // printers are listed (Count of 4 or more with print-to-file). Otherwise alternate 2
            // is disabled and saved as inactive.
            if (this.comboBox_AlternatePrt1.SelectedItem != m_nonePrinterOption && m_printerOptionList.Count >= 4)
            {
                if (!this.comboBox_AlternatePrt2.Enabled)
                    this.comboBox_AlternatePrt2.SelectedItem = m_nonePrinterOption;
                this.comboBox_AlternatePrt2.Enabled = true;
                buildAlternatePrint2List();
                if (this.comboBox_AlternatePrt2.SelectedItem == this.comboBox_Printer.SelectedItem || this.comboBox_AlternatePrt2.SelectedItem == this.comboBox_AlternatePrt1.SelectedItem)
                    this.comboBox_AlternatePrt2.SelectedItem = m_nonePrinterOption;
            }
            else
            {
                this.comboBox_AlternatePrt2.Enabled = false;
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, which has already shown
        /// a message and focused the field. Nothing is written to m_jobPara unless every check
        /// passes.
        /// </summary>
        private void button_OK_Click(object sender, System.EventArgs e)
        {
            if (!validateBatchSize())
                return;
            if (!validateNumOfBatches())
                return;
            if (!validatePrintFilePath())
                return;
            if (!validateStartPos())
                return;
            
            if(this.textBox_BatchSize.Enabled)
            {
                m_jobPara.m_batchSize.m_Active = true;
                // Safe to convert here because the checks above let only a number through.
                m_jobPara.m_batchSize.m_State = Convert.ToInt32(this.textBox_BatchSize.Text);
            }
            else
                m_jobPara.m_batchSize.m_Active = false;

            // Description and format name are always stored as active. The format name box is
            // read-only, so its loaded value is written back unchanged.
            m_jobPara.m_jobDescription.m_Active = true;
            m_jobPara.m_jobDescription.m_Status = this.textBox_Desc.Text;
            m_jobPara.m_formatName.m_Active = true;
            m_jobPara.m_formatName.m_Status = this.textBox_FMTName.Text;

            if (this.textBox_NumBatch.Enabled)
            {
                m_jobPara.m_numOfBatches.m_Active = true;
                // validateNumOfBatches has already parsed this text when the box is enabled, so
                // this conversion receives only a number.
                m_jobPara.m_numOfBatches.m_State = Convert.ToInt32(this.textBox_NumBatch.Text);
            }
            else
                m_jobPara.m_numOfBatches.m_Active = false;

            // Whether the path is saved depends on the box's enabled state, which the printer
            // selection set. The path is only checked for an existing folder, not for an existing
            // file.
            if (this.textBox_OutPutFile.Enabled)
            {
                m_jobPara.m_printOutFile.m_Active = true;
                m_jobPara.m_printOutFile.m_Status = this.textBox_OutPutFile.Text;
            }
            else
                m_jobPara.m_printOutFile.m_Active = false;

            if (this.textBox_StartPos.Enabled)
            {
                m_jobPara.m_startPosition.m_Active = true;
                // validateStartPos has already parsed this text when the box is enabled.
                m_jobPara.m_startPosition.m_State = Convert.ToInt32(this.textBox_StartPos.Text);
            }
            else
                m_jobPara.m_startPosition.m_Active = false;
           
            // An alternate becomes active only when its combo is enabled and a real printer is
            // chosen. That printer's list number is stored.
            if(this.comboBox_AlternatePrt1.Enabled)
            {
                if (this.comboBox_AlternatePrt1.SelectedItem != m_nonePrinterOption)
                {
                    m_jobPara.m_alternateprinter1.m_Active = true;
                    m_jobPara.m_alternateprinter1.m_State = getPrinterIndex((string)this.comboBox_AlternatePrt1.SelectedItem);
                }
                else
                    m_jobPara.m_alternateprinter1.m_Active = false;
            }
            else
                m_jobPara.m_alternateprinter1.m_Active = false;

            if(this.comboBox_AlternatePrt2.Enabled)
            {
                if (this.comboBox_AlternatePrt2.SelectedItem != m_nonePrinterOption)
                {
                    m_jobPara.m_alternateprinter2.m_Active = true;
                    m_jobPara.m_alternateprinter2.m_State = getPrinterIndex((string)this.comboBox_AlternatePrt2.SelectedItem);
                }
                else
                    m_jobPara.m_alternateprinter2.m_Active = false;
            }
            else
                m_jobPara.m_alternateprinter2.m_Active = false;
                                   
            // As for the other fields, a disabled choice stays inactive.
            m_jobPara.m_holdJob.m_Active = this.comboBox_HoldJob.Enabled;
            // With an inactive hold flag the combo has no items and SelectedItem is null, so the
            // state becomes 0.
            if (this.comboBox_HoldJob.SelectedItem == StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_Y))
                m_jobPara.m_holdJob.m_State = 1;
            else
                m_jobPara.m_holdJob.m_State = 0;

            // The primary printer is always stored as active. Print-to-file is stored as the job's
            // print file number, the same number getPrinterIndex returns for an "F " prefix.
            m_jobPara.m_primaryPrinter.m_Active = true;
            if (this.comboBox_Printer.SelectedItem == StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_PTO_FILE))
                m_jobPara.m_primaryPrinter.m_State = m_jobPara.m_printFileNumber.m_State;
            else
                m_jobPara.m_primaryPrinter.m_State = getPrinterIndex((string)this.comboBox_Printer.SelectedItem);
         
            // DialogResult.OK tells the caller that m_jobPara now holds the edited values.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Disabled fields pass without checks. An empty box, or one that holds no number, is
        /// reported as not defined.
        /// </summary>
        private bool validateBatchSize()
        {
            // When the number fails to parse or falls out of range, the translated message has
            // "%s" replaced by the field's label, and focus returns to the box.
            if (!this.textBox_BatchSize.Enabled)
                return true;

            // Empty text, or text that is no number (pasted text passes the key filter), is not
            // defined.
            int value;
            if (!int.TryParse(this.textBox_BatchSize.Text, out value))
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NOT_DEF).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_BATCH_SIZE)));
                this.textBox_BatchSize.Focus();
                return false;
            }

            // m_Minimal is always enforced. The upper bound applies only when m_Maximal is
            // positive, so a maximum of 0 means no limit: with a maximum of 0, 99999999 passes,
            // while with a maximum of 500, 501 fails.
            if (value < m_jobPara.m_batchSize.m_Minimal)
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_TOO_SMALL).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_BATCH_SIZE)));
                this.textBox_BatchSize.Focus();
                return false;
            }
            if (m_jobPara.m_batchSize.m_Maximal > 0 && value > m_jobPara.m_batchSize.m_Maximal)
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_TOO_BIG).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_BATCH_SIZE)));
                this.textBox_BatchSize.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same rules as validateBatchSize, using the m_numOfBatches limits: a
        /// non-positive m_Maximal means no upper limit.
        /// </summary>
        private bool validateNumOfBatches()
        {
            if (!this.textBox_NumBatch.Enabled)
                return true;

            // Empty text, or text that is no number (pasted text passes the key filter), is not
            // defined.
            int value;
            if (!int.TryParse(this.textBox_NumBatch.Text, out value))
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NOT_DEF).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NUM_OF_BATCH)));
                this.textBox_NumBatch.Focus();
                return false;
            }

            if (value < m_jobPara.m_numOfBatches.m_Minimal)
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_TOO_SMALL).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NUM_OF_BATCH)));
                this.textBox_NumBatch.Focus();
                return false;
            }
            if (m_jobPara.m_numOfBatches.m_Maximal > 0 && value > m_jobPara.m_numOfBatches.m_Maximal)
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_TOO_BIG).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NUM_OF_BATCH)));
                this.textBox_NumBatch.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the batch checks, this one always applies m_Maximal. A maximum of 0 therefore
        /// rejects every value above 0.
        /// </summary>
        private bool validateStartPos()
        {
            if (!this.textBox_StartPos.Enabled)
                return true;

            // Empty text, or text that is no number (pasted text passes the key filter), is not
            // defined.
            int value;
            if (!int.TryParse(this.textBox_StartPos.Text, out value))
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_NOT_DEF).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_STARTING_POSITION)));
                this.textBox_StartPos.Focus();
                return false;
            }

            if (value < m_jobPara.m_startPosition.m_Minimal)
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_TOO_SMALL).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_STARTING_POSITION)));
                this.textBox_StartPos.Focus();
                return false;
            }
            if (value > m_jobPara.m_startPosition.m_Maximal)
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_TOO_BIG).Replace("%s", StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MSG_STARTING_POSITION)));
                this.textBox_StartPos.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks only that the folder part of the path exists. For example, "C:\out\job.prn"
        /// checks "C:\out". Text without a backslash is checked as a folder in full, and an empty
        /// box fails because Directory.Exists returns false for an empty string.
        /// </summary>
        private bool validatePrintFilePath()
        {
            if (!this.textBox_OutPutFile.Enabled)
                return true;

            int index = this.textBox_OutPutFile.Text.LastIndexOf('\\');
            string folderPath;
            if (index != -1)
                folderPath = this.textBox_OutPutFile.Text.Substring(0, index);
            else
                folderPath = this.textBox_OutPutFile.Text;

            if (!System.IO.Directory.Exists(folderPath))
            {
                MessageBox.Show(StartUp.MSGStrings.GetTranslation(MessageStrings.MessageID.MG_BAD_PATH).Replace("%s", this.textBox_OutPutFile.Text));
                this.textBox_OutPutFile.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drops any typed character that is neither a digit nor a control character, so Backspace
        /// and key combinations such as Ctrl+V still pass. Together with MaxLength 8, typed values
        /// stay within int range.
        /// </summary>
        private void textBox_BatchSize_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        /// <summary>
        /// Applies the same digit filter to the number of batches box.
        /// </summary>
        private void textBox_NumBatch_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;	
        }

        /// <summary>
        /// Applies the same digit filter to the starting position box.
        /// </summary>
        private void textBox_StartPos_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;	
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the container also disposes the tooltip, which was created with it.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_EditJob));
            this.label_FMTName = new System.Windows.Forms.Label();
            this.textBox_FMTName = new System.Windows.Forms.TextBox();
            this.label_DESC = new System.Windows.Forms.Label();
            this.textBox_Desc = new System.Windows.Forms.TextBox();
            this.label_BatchSize = new System.Windows.Forms.Label();
            this.label_NumofBatches = new System.Windows.Forms.Label();
            this.textBox_BatchSize = new System.Windows.Forms.TextBox();
            this.textBox_NumBatch = new System.Windows.Forms.TextBox();
            this.label_Printer = new System.Windows.Forms.Label();
            this.label_OutputFile = new System.Windows.Forms.Label();
            this.comboBox_Printer = new System.Windows.Forms.ComboBox();
            this.label_AlternatePrt1 = new System.Windows.Forms.Label();
            this.comboBox_AlternatePrt1 = new System.Windows.Forms.ComboBox();
            this.comboBox_AlternatePrt2 = new System.Windows.Forms.ComboBox();
            this.label_AlternatePrt2 = new System.Windows.Forms.Label();
            this.textBox_OutPutFile = new System.Windows.Forms.TextBox();
            this.button_Path = new System.Windows.Forms.Button();
            this.label_StartPos = new System.Windows.Forms.Label();
            this.textBox_StartPos = new System.Windows.Forms.TextBox();
            this.label_HoldJob = new System.Windows.Forms.Label();
            this.comboBox_HoldJob = new System.Windows.Forms.ComboBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.openFileDialog_PrintFile = new System.Windows.Forms.OpenFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label_FMTName
            // 
            this.label_FMTName.AutoSize = true;
            this.label_FMTName.Location = new System.Drawing.Point(29, 26);
            this.label_FMTName.Name = "label_FMTName";
            this.label_FMTName.Size = new System.Drawing.Size(70, 13);
            this.label_FMTName.TabIndex = 0;
            this.label_FMTName.Text = "Format Name";
            // 
            // textBox_FMTName
            // 
            this.textBox_FMTName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_FMTName.Location = new System.Drawing.Point(164, 19);
            this.textBox_FMTName.Name = "textBox_FMTName";
            this.textBox_FMTName.ReadOnly = true;
            this.textBox_FMTName.Size = new System.Drawing.Size(295, 20);
            this.textBox_FMTName.TabIndex = 1;
            // 
            // label_DESC
            // 
            this.label_DESC.AutoSize = true;
            this.label_DESC.Location = new System.Drawing.Point(29, 59);
            this.label_DESC.Name = "label_DESC";
            this.label_DESC.Size = new System.Drawing.Size(60, 13);
            this.label_DESC.TabIndex = 2;
            this.label_DESC.Text = "Description";
            // 
            // textBox_Desc
            // 
            this.textBox_Desc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Desc.Location = new System.Drawing.Point(164, 52);
            this.textBox_Desc.Name = "textBox_Desc";
            this.textBox_Desc.Size = new System.Drawing.Size(295, 20);
            this.textBox_Desc.TabIndex = 3;
            // 
            // label_BatchSize
            // 
            this.label_BatchSize.AutoSize = true;
            this.label_BatchSize.Location = new System.Drawing.Point(29, 92);
            this.label_BatchSize.Name = "label_BatchSize";
            this.label_BatchSize.Size = new System.Drawing.Size(58, 13);
            this.label_BatchSize.TabIndex = 4;
            this.label_BatchSize.Text = "Batch Size";
            // 
            // label_NumofBatches
            // 
            this.label_NumofBatches.AutoSize = true;
            this.label_NumofBatches.Location = new System.Drawing.Point(29, 125);
            this.label_NumofBatches.Name = "label_NumofBatches";
            this.label_NumofBatches.Size = new System.Drawing.Size(98, 13);
            this.label_NumofBatches.TabIndex = 5;
            this.label_NumofBatches.Text = "Number of Batches";
            // 
            // textBox_BatchSize
            // 
            this.textBox_BatchSize.Location = new System.Drawing.Point(164, 85);
            this.textBox_BatchSize.MaxLength = 8;
            this.textBox_BatchSize.Name = "textBox_BatchSize";
            this.textBox_BatchSize.Size = new System.Drawing.Size(75, 20);
            this.textBox_BatchSize.TabIndex = 6;
            this.textBox_BatchSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_BatchSize_KeyPress);
            // 
            // textBox_NumBatch
            // 
            this.textBox_NumBatch.Location = new System.Drawing.Point(164, 118);
            this.textBox_NumBatch.MaxLength = 8;
            this.textBox_NumBatch.Name = "textBox_NumBatch";
            this.textBox_NumBatch.Size = new System.Drawing.Size(75, 20);
            this.textBox_NumBatch.TabIndex = 7;
            this.textBox_NumBatch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_NumBatch_KeyPress);
            // 
            // label_Printer
            // 
            this.label_Printer.AutoSize = true;
            this.label_Printer.Location = new System.Drawing.Point(29, 163);
            this.label_Printer.Name = "label_Printer";
            this.label_Printer.Size = new System.Drawing.Size(37, 13);
            this.label_Printer.TabIndex = 9;
            this.label_Printer.Text = "Printer";
            // 
            // label_OutputFile
            // 
            this.label_OutputFile.AutoSize = true;
            this.label_OutputFile.Location = new System.Drawing.Point(29, 196);
            this.label_OutputFile.Name = "label_OutputFile";
            this.label_OutputFile.Size = new System.Drawing.Size(58, 13);
            this.label_OutputFile.TabIndex = 10;
            this.label_OutputFile.Text = "Output File";
            // 
            // comboBox_Printer
            // 
            this.comboBox_Printer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_Printer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Printer.FormattingEnabled = true;
            this.comboBox_Printer.Location = new System.Drawing.Point(164, 157);
            this.comboBox_Printer.Name = "comboBox_Printer";
            this.comboBox_Printer.Size = new System.Drawing.Size(295, 21);
            this.comboBox_Printer.TabIndex = 12;
            this.comboBox_Printer.SelectedIndexChanged += new System.EventHandler(this.comboBox_Printer_SelectedIndexChanged);
            // 
            // label_AlternatePrt1
            // 
            this.label_AlternatePrt1.AutoSize = true;
            this.label_AlternatePrt1.Location = new System.Drawing.Point(29, 229);
            this.label_AlternatePrt1.Name = "label_AlternatePrt1";
            this.label_AlternatePrt1.Size = new System.Drawing.Size(82, 13);
            this.label_AlternatePrt1.TabIndex = 13;
            this.label_AlternatePrt1.Text = "Alternate Printer";
            // 
            // comboBox_AlternatePrt1
            // 
            this.comboBox_AlternatePrt1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_AlternatePrt1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_AlternatePrt1.FormattingEnabled = true;
            this.comboBox_AlternatePrt1.Location = new System.Drawing.Point(164, 224);
            this.comboBox_AlternatePrt1.Name = "comboBox_AlternatePrt1";
            this.comboBox_AlternatePrt1.Size = new System.Drawing.Size(295, 21);
            this.comboBox_AlternatePrt1.TabIndex = 14;
            this.comboBox_AlternatePrt1.SelectionChangeCommitted += new System.EventHandler(this.comboBox_AlternatePrt1_SelectionChangeCommitted);
            // 
            // comboBox_AlternatePrt2
            // 
            this.comboBox_AlternatePrt2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_AlternatePrt2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_AlternatePrt2.FormattingEnabled = true;
            this.comboBox_AlternatePrt2.Location = new System.Drawing.Point(164, 258);
            this.comboBox_AlternatePrt2.Name = "comboBox_AlternatePrt2";
            this.comboBox_AlternatePrt2.Size = new System.Drawing.Size(295, 21);
            this.comboBox_AlternatePrt2.TabIndex = 15;
            // 
            // label_AlternatePrt2
            // 
            this.label_AlternatePrt2.AutoSize = true;
            this.label_AlternatePrt2.Location = new System.Drawing.Point(29, 262);
            this.label_AlternatePrt2.Name = "label_AlternatePrt2";
            this.label_AlternatePrt2.Size = new System.Drawing.Size(82, 13);
            this.label_AlternatePrt2.TabIndex = 16;
            this.label_AlternatePrt2.Text = "Alternate Printer";
            // 
            // textBox_OutPutFile
            // 
            this.textBox_OutPutFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_OutPutFile.Location = new System.Drawing.Point(164, 191);
            this.textBox_OutPutFile.Name = "textBox_OutPutFile";
            this.textBox_OutPutFile.Size = new System.Drawing.Size(295, 20);
            this.textBox_OutPutFile.TabIndex = 17;
            // 
            // button_Path
            // 
            this.button_Path.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Path.Location = new System.Drawing.Point(467, 191);
            this.button_Path.Name = "button_Path";
            this.button_Path.Size = new System.Drawing.Size(26, 23);
            this.button_Path.TabIndex = 18;
            this.button_Path.Text = "...";
            this.button_Path.UseVisualStyleBackColor = true;
            this.button_Path.Click += new System.EventHandler(this.button_Path_Click);
            // 
            // label_StartPos
            // 
            this.label_StartPos.AutoSize = true;
            this.label_StartPos.Location = new System.Drawing.Point(274, 91);
            this.label_StartPos.Name = "label_StartPos";
            this.label_StartPos.Size = new System.Drawing.Size(83, 13);
            this.label_StartPos.TabIndex = 21;
            this.label_StartPos.Text = "Starting Position";
            // 
            // textBox_StartPos
            // 
            this.textBox_StartPos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_StartPos.Location = new System.Drawing.Point(384, 84);
            this.textBox_StartPos.MaxLength = 8;
            this.textBox_StartPos.Name = "textBox_StartPos";
            this.textBox_StartPos.Size = new System.Drawing.Size(75, 20);
            this.textBox_StartPos.TabIndex = 22;
            this.textBox_StartPos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_StartPos_KeyPress);
            // 
            // label_HoldJob
            // 
            this.label_HoldJob.AutoSize = true;
            this.label_HoldJob.Location = new System.Drawing.Point(274, 124);
            this.label_HoldJob.Name = "label_HoldJob";
            this.label_HoldJob.Size = new System.Drawing.Size(49, 13);
            this.label_HoldJob.TabIndex = 25;
            this.label_HoldJob.Text = "Hold Job";
            // 
            // comboBox_HoldJob
            // 
            this.comboBox_HoldJob.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_HoldJob.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_HoldJob.FormattingEnabled = true;
            this.comboBox_HoldJob.Location = new System.Drawing.Point(384, 118);
            this.comboBox_HoldJob.Name = "comboBox_HoldJob";
            this.comboBox_HoldJob.Size = new System.Drawing.Size(75, 21);
            this.comboBox_HoldJob.TabIndex = 26;
            // 
            // button_OK
            // 
            this.button_OK.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_OK.Location = new System.Drawing.Point(101, 319);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 27;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(318, 319);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 28;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // openFileDialog_PrintFile
            // 
            this.openFileDialog_PrintFile.FileName = "Print File";
            // 
            // Form_EditJob
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(512, 378);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.comboBox_HoldJob);
            this.Controls.Add(this.label_HoldJob);
            this.Controls.Add(this.textBox_StartPos);
            this.Controls.Add(this.label_StartPos);
            this.Controls.Add(this.button_Path);
            this.Controls.Add(this.textBox_OutPutFile);
            this.Controls.Add(this.label_AlternatePrt2);
            this.Controls.Add(this.comboBox_AlternatePrt2);
            this.Controls.Add(this.comboBox_AlternatePrt1);
            this.Controls.Add(this.label_AlternatePrt1);
            this.Controls.Add(this.comboBox_Printer);
            this.Controls.Add(this.label_OutputFile);
            this.Controls.Add(this.label_Printer);
            this.Controls.Add(this.textBox_NumBatch);
            this.Controls.Add(this.textBox_BatchSize);
            this.Controls.Add(this.label_NumofBatches);
            this.Controls.Add(this.label_BatchSize);
            this.Controls.Add(this.textBox_Desc);
            this.Controls.Add(this.label_DESC);
            this.Controls.Add(this.textBox_FMTName);
            this.Controls.Add(this.label_FMTName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form_EditJob";
            this.Text = "Edit Job";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
