/*
 * Dialog that lists the applications with crash dump settings and lets the user add, remove or
 * edit them. The names are read from the registry once, when the form is created, into a
 * BindingList bound to the list box, so adds and removes show at once. Each add or remove writes
 * straight to the registry through CrashDumpConfig. Edit passes the selected name to
 * FormCrashDumpConfig.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EASYLABELReportingTool
{
    public class FormCrashDumpPrograms : Form
    {
        private IContainer components;
        private GroupBox groupBoxAdd;
        private Button buttonAdd;
        private Button buttonBrowse;
        private TextBox textBoxAddItem;
        private ListBox listBoxExisting;
        private GroupBox groupBox2;
        private Button buttonRemove;
        private Button buttonEdit;
        private OpenFileDialog openFileDialogAddItem;

        /// <summary>
        /// Filled by the field initializer, so it already holds the registry names when the
        /// constructor binds it.
        /// </summary>
        private BindingList<string> fileNames = new BindingList<string>(
            CrashDumpConfig.GetConfiguredAppNames().ToList());

        public FormCrashDumpPrograms()
        {
            this.InitializeComponent();
            listBoxExisting.DataSource = this.fileNames;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            var dlgResult = openFileDialogAddItem.ShowDialog();
            if (dlgResult != DialogResult.OK)
            {
                return;
            }

            textBoxAddItem.Text = openFileDialogAddItem.FileName;
        }

        private void textBoxAddItem_TextChanged(object sender, EventArgs e)
        {
            // Any character, even a space, enables Add; buttonAdd_Click then drops text that trims
            // to nothing.
            buttonAdd.Enabled = textBoxAddItem.Text.Count() > 0;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            var fileName = textBoxAddItem.Text;
            fileName = fileName.Trim();
            // Only the file name is kept; for example, " C:\Tools\app.exe " becomes "app.exe".
            fileName = Path.GetFileName(fileName);

            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // already exists
            if (this.fileNames.Contains(fileName, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            this.fileNames.Add(fileName);

            // add config
            var config = new CrashDumpConfig(fileName)
            {
                Enabled = true,
            };
            // The new entry is written with the constructor defaults: the CrashDumps folder, 10
            // dumps and the Mini type.
            config.Write();
            buttonEdit.Enabled = buttonRemove.Enabled = true;
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            var appName = (string)listBoxExisting.SelectedItem;
            // With Enabled false, Write deletes the application's key and its exclusion entry;
            // Remove is only enabled while an item is selected.
            new CrashDumpConfig(appName)
            {
                Enabled = false,
            }.Write();

            this.fileNames.Remove(appName);
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            using (Form form = new FormCrashDumpConfig((string)listBoxExisting.SelectedItem))
            {
                form.ShowDialog(this);
            }
        }

        private void listBoxExisting_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxExisting.SelectedIndex == -1)
            {
                buttonEdit.Enabled = buttonRemove.Enabled = false;
                return;
            }

            buttonEdit.Enabled = buttonRemove.Enabled = true;
        }

        private void InitializeComponent()
        {
            this.groupBoxAdd = new GroupBox();
            this.buttonAdd = new Button();
            this.buttonBrowse = new Button();
            this.textBoxAddItem = new TextBox();
            this.listBoxExisting = new ListBox();
            this.groupBox2 = new GroupBox();
            this.buttonRemove = new Button();
            this.buttonEdit = new Button();
            this.openFileDialogAddItem = new OpenFileDialog();
            this.groupBoxAdd.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();

            // groupBoxAdd
            this.groupBoxAdd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxAdd.Controls.Add(this.buttonAdd);
            this.groupBoxAdd.Controls.Add(this.buttonBrowse);
            this.groupBoxAdd.Controls.Add(this.textBoxAddItem);
            this.groupBoxAdd.Location = new Point(12, 12);
            this.groupBoxAdd.Name = "groupBoxAdd";
            this.groupBoxAdd.Size = new Size(400, 59);
            this.groupBoxAdd.TabIndex = 0;
            this.groupBoxAdd.TabStop = false;
            this.groupBoxAdd.Text = "Add Items";

            // buttonAdd
            this.buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonAdd.Enabled = false;
            this.buttonAdd.Location = new Point(319, 18);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(75, 23);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);

            // buttonBrowse
            this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonBrowse.Location = new Point(211, 18);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(75, 23);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "Browse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);

            // textBoxAddItem
            this.textBoxAddItem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxAddItem.Location = new Point(7, 20);
            this.textBoxAddItem.Name = "textBoxAddItem";
            this.textBoxAddItem.Size = new Size(198, 20);
            this.textBoxAddItem.TabIndex = 0;
            this.textBoxAddItem.TextChanged += new EventHandler(this.textBoxAddItem_TextChanged);

            // listBoxExisting
            this.listBoxExisting.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listBoxExisting.FormattingEnabled = true;
            this.listBoxExisting.Location = new Point(6, 19);
            this.listBoxExisting.Name = "listBoxExisting";
            this.listBoxExisting.Size = new Size(306, 225);
            this.listBoxExisting.TabIndex = 1;
            this.listBoxExisting.SelectedIndexChanged += new EventHandler(this.listBoxExisting_SelectedIndexChanged);

            // groupBox2
            this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.buttonRemove);
            this.groupBox2.Controls.Add(this.buttonEdit);
            this.groupBox2.Controls.Add(this.listBoxExisting);
            this.groupBox2.Location = new Point(12, 77);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(400, 265);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Existing Items";

            // buttonRemove
            this.buttonRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new Point(318, 48);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(75, 23);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);

            // buttonEdit
            this.buttonEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonEdit.Enabled = false;
            this.buttonEdit.Location = new Point(318, 19);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new Size(75, 23);
            this.buttonEdit.TabIndex = 2;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);

            // openFileDialogAddItem
            this.openFileDialogAddItem.CheckFileExists = false;
            this.openFileDialogAddItem.CheckPathExists = false;
            this.openFileDialogAddItem.Filter = "Exe files|*.exe";

            // FormCrashDumpPrograms
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(424, 354);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBoxAdd);
            this.Name = "FormCrashDumpPrograms";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FormCrashDumpPrograms";
            this.groupBoxAdd.ResumeLayout(false);
            this.groupBoxAdd.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
