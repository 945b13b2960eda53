using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EASYLABELReportingTool
{
	partial class FormDumpProcess
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.dataGridViewProcesses = new System.Windows.Forms.DataGridView();
			this.buttonCreate = new System.Windows.Forms.Button();
			this.buttonDone = new System.Windows.Forms.Button();
			this.groupBoxProcess = new System.Windows.Forms.GroupBox();
			this.checkBoxELOnly = new System.Windows.Forms.CheckBox();
			this.buttonRefreshProc = new System.Windows.Forms.Button();
			this.groupBoxDumpType = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelInstructions = new System.Windows.Forms.Label();
			this.controlMiniDumpType = new EASYLABELReportingTool.ControlMiniDumpType();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewProcesses)).BeginInit();
			this.groupBoxProcess.SuspendLayout();
			this.groupBoxDumpType.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridViewProcesses
			// 
			this.dataGridViewProcesses.AllowUserToAddRows = false;
			this.dataGridViewProcesses.AllowUserToDeleteRows = false;
			this.dataGridViewProcesses.AllowUserToOrderColumns = true;
			this.dataGridViewProcesses.AllowUserToResizeRows = false;
			this.dataGridViewProcesses.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right;
			this.dataGridViewProcesses.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewProcesses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewProcesses.Location = new System.Drawing.Point(6, 19);
			this.dataGridViewProcesses.MultiSelect = false;
			this.dataGridViewProcesses.Name = "dataGridViewProcesses";
			this.dataGridViewProcesses.ReadOnly = true;
			this.dataGridViewProcesses.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewProcesses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewProcesses.Size = new System.Drawing.Size(815, 199);
			this.dataGridViewProcesses.TabIndex = 2;
			this.dataGridViewProcesses.SelectionChanged += new System.EventHandler(this.dataGridViewProcesses_SelectionChanged);
			// 
			// buttonCreate
			// 
			this.buttonCreate.Anchor = ((AnchorStyles.Bottom 
            | AnchorStyles.Right));
			this.buttonCreate.Enabled = false;
			this.buttonCreate.Location = new System.Drawing.Point(770, 510);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.Size = new System.Drawing.Size(75, 23);
			this.buttonCreate.TabIndex = 3;
			this.buttonCreate.Text = "Create";
			this.buttonCreate.UseVisualStyleBackColor = true;
			this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
			// 
			// buttonDone
			// 
			this.buttonDone.Anchor = ((AnchorStyles.Bottom 
            | AnchorStyles.Right));
			this.buttonDone.Location = new System.Drawing.Point(689, 510);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(75, 23);
			this.buttonDone.TabIndex = 4;
			this.buttonDone.Text = "Done";
			this.buttonDone.UseVisualStyleBackColor = true;
			this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
			// 
			// groupBoxProcess
			// 
			this.groupBoxProcess.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right;
			this.groupBoxProcess.Controls.Add(this.checkBoxELOnly);
			this.groupBoxProcess.Controls.Add(this.buttonRefreshProc);
			this.groupBoxProcess.Controls.Add(this.dataGridViewProcesses);
			this.groupBoxProcess.Location = new System.Drawing.Point(3, 22);
			this.groupBoxProcess.Name = "groupBoxProcess";
			this.groupBoxProcess.Size = new System.Drawing.Size(827, 253);
			this.groupBoxProcess.TabIndex = 6;
			this.groupBoxProcess.TabStop = false;
			this.groupBoxProcess.Text = "Process";
			// 
			// checkBoxELOnly
			// 
			this.checkBoxELOnly.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
			this.checkBoxELOnly.AutoSize = true;
			this.checkBoxELOnly.Checked = true;
			this.checkBoxELOnly.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxELOnly.Location = new System.Drawing.Point(6, 228);
			this.checkBoxELOnly.Name = "checkBoxELOnly";
			this.checkBoxELOnly.Size = new System.Drawing.Size(193, 17);
			this.checkBoxELOnly.TabIndex = 4;
			this.checkBoxELOnly.Text = "Only Show EASYLABEL Processes";
			this.checkBoxELOnly.UseVisualStyleBackColor = true;
			this.checkBoxELOnly.CheckedChanged += new System.EventHandler(this.checkBoxELOnly_CheckedChanged);
			// 
			// buttonRefreshProc
			// 
			this.buttonRefreshProc.Anchor = ((AnchorStyles.Bottom 
            | AnchorStyles.Right));
			this.buttonRefreshProc.Location = new System.Drawing.Point(746, 224);
			this.buttonRefreshProc.Name = "buttonRefreshProc";
			this.buttonRefreshProc.Size = new System.Drawing.Size(75, 23);
			this.buttonRefreshProc.TabIndex = 3;
			this.buttonRefreshProc.Text = "Refresh";
			this.buttonRefreshProc.UseVisualStyleBackColor = true;
			this.buttonRefreshProc.Click += new System.EventHandler(this.buttonRefreshProc_Click);
			// 
			// groupBoxDumpType
			// 
			this.groupBoxDumpType.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right;
			this.groupBoxDumpType.Controls.Add(this.controlMiniDumpType);
			this.groupBoxDumpType.Location = new System.Drawing.Point(3, 321);
			this.groupBoxDumpType.Name = "groupBoxDumpType";
			this.groupBoxDumpType.Size = new System.Drawing.Size(827, 168);
			this.groupBoxDumpType.TabIndex = 7;
			this.groupBoxDumpType.TabStop = false;
			this.groupBoxDumpType.Text = "MiniDump Type";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.labelInstructions, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.groupBoxProcess, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.groupBoxDumpType, 0, 3);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(833, 492);
			this.tableLayoutPanel1.TabIndex = 8;
			// 
			// labelInstructions
			// 
			this.labelInstructions.AutoSize = true;
			this.labelInstructions.Location = new System.Drawing.Point(3, 3);
			this.labelInstructions.Margin = new System.Windows.Forms.Padding(3);
			this.labelInstructions.Name = "labelInstructions";
			this.labelInstructions.Size = new System.Drawing.Size(762, 13);
			this.labelInstructions.TabIndex = 9;
			this.labelInstructions.Text = "Create a MiniDump (.dmp) file for a process. Choose a process from the Process gr" +
    "oup, configure the dump type from the MiniDump Type group and click create.";
			// 
			// controlMiniDumpType
			// 
			this.controlMiniDumpType.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right;
			this.controlMiniDumpType.Location = new System.Drawing.Point(6, 19);
			this.controlMiniDumpType.Name = "controlMiniDumpType";
			this.controlMiniDumpType.Size = new System.Drawing.Size(815, 143);
			this.controlMiniDumpType.TabIndex = 5;
			this.controlMiniDumpType.Type = MiniDumpType.Normal;
			// 
			// FormDumpProcess
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(857, 545);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.buttonCreate);
			this.Name = "FormDumpProcess";
			this.Text = "Create MiniDump";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDumpProcess_FormClosed);
			this.Load += new System.EventHandler(this.FormDumpProcess_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewProcesses)).EndInit();
			this.groupBoxProcess.ResumeLayout(false);
			this.groupBoxProcess.PerformLayout();
			this.groupBoxDumpType.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
		private SaveFileDialog saveFileDialog;
		private DataGridView dataGridViewProcesses;
		private Button buttonCreate;
		private Button buttonDone;
		private ControlMiniDumpType controlMiniDumpType;
		private GroupBox groupBoxProcess;
		private GroupBox groupBoxDumpType;
		private TableLayoutPanel tableLayoutPanel1;
		private Label labelInstructions;
		private Button buttonRefreshProc;
		private CheckBox checkBoxELOnly;
	}
}
