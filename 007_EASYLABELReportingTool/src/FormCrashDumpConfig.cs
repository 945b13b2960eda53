/*
 * The constructor loads a CrashDumpConfig for the named program and fills the controls from it.
 * Custom flags are copied into the config as soon as the flags control reports a change. Folder,
 * count and type are copied only in buttonOK_Click, which is also the only place Write is called,
 * so Cancel persists nothing. The flags group is enabled only while Custom is the selected type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EASYLABELReportingTool
{
    /// <summary>
    /// Edits one program's crash dump settings: read from the registry when opened, written back
    /// on OK.
    /// </summary>
    public class FormCrashDumpConfig : Form
    {
        private readonly CrashDumpConfig config;

        private IContainer components;
        private Label labelFolder;
        private TextBox textBoxFolder;
        private Label labelCount;
        private NumericUpDown numericUpDownCount;
        private Label labelType;
        private ComboBox comboBoxType;
        private GroupBox groupBoxCustomFlags;
        private ControlMiniDumpType controlMiniDumpType;
        private Button buttonOK;
        private Button buttonCancel;

        public FormCrashDumpConfig(string appName)
        {
            this.InitializeComponent();

            this.config = new CrashDumpConfig(appName);
            // Read must run before the controls are filled so they show the stored values.
            this.config.Read();

            this.Text = appName;
            textBoxFolder.Text = this.config.DumpFolder;
            numericUpDownCount.Value = this.config.DumpCount;
            // DataSource must be set first, because SelectedItem can only select an item that is
            // already in the list.
            comboBoxType.DataSource = Enum.GetValues(typeof(CrashDumpType));
            comboBoxType.SelectedItem = this.config.DumpType;
            controlMiniDumpType.Type = this.config.CustomFlags;
            // Attached after Type is assigned, so any change event raised while loading doesn't
            // reach the config.
            controlMiniDumpType.TypeChange += this.controlMiniDumpType_TypeChange;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void controlMiniDumpType_TypeChange(object sender, MiniDumpTypeChangeEventArgs e)
        {
            // This only updates the in-memory config; it is persisted solely by Write on OK.
            this.config.CustomFlags = e.NewValue;
        }

        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The flags apply only to a custom dump.
            groupBoxCustomFlags.Enabled = comboBoxType.SelectedItem is CrashDumpType.Custom;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.config.DumpFolder = textBoxFolder.Text.Trim();
            // The cast can't overflow: the control's Maximum is int.MaxValue and its default
            // Minimum is 0.
            this.config.DumpCount = (uint)numericUpDownCount.Value;
            this.config.DumpType = (CrashDumpType)comboBoxType.SelectedItem;
            // Every OK turns dumps on, whatever the earlier state was.
            this.config.Enabled = true;
            this.config.Write();

            // Setting DialogResult closes the modal form, and ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labelFolder = new Label();
            this.textBoxFolder = new TextBox();
            this.labelCount = new Label();
            this.numericUpDownCount = new NumericUpDown();
            this.labelType = new Label();
            this.comboBoxType = new ComboBox();
            this.groupBoxCustomFlags = new GroupBox();
            this.controlMiniDumpType = new ControlMiniDumpType();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            ((ISupportInitialize)this.numericUpDownCount).BeginInit();
            this.groupBoxCustomFlags.SuspendLayout();
            this.SuspendLayout();

            // labelFolder
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new Point(12, 15);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Text = "Dump Folder";

            // textBoxFolder
            this.textBoxFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxFolder.Location = new Point(100, 12);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new Size(312, 20);
            this.textBoxFolder.TabIndex = 0;

            // labelCount
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new Point(12, 41);
            this.labelCount.Name = "labelCount";
            this.labelCount.Text = "Dump Count";

            // numericUpDownCount
            this.numericUpDownCount.Location = new Point(100, 38);
            this.numericUpDownCount.Maximum = new decimal(int.MaxValue);
            this.numericUpDownCount.Name = "numericUpDownCount";
            this.numericUpDownCount.Size = new Size(80, 20);
            this.numericUpDownCount.TabIndex = 1;

            // labelType
            this.labelType.AutoSize = true;
            this.labelType.Location = new Point(12, 67);
            this.labelType.Name = "labelType";
            this.labelType.Text = "Dump Type";

            // comboBoxType
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxType.Location = new Point(100, 64);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new Size(120, 21);
            this.comboBoxType.TabIndex = 2;
            this.comboBoxType.SelectedIndexChanged += new EventHandler(this.comboBoxType_SelectedIndexChanged);

            // groupBoxCustomFlags
            this.groupBoxCustomFlags.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxCustomFlags.Controls.Add(this.controlMiniDumpType);
            this.groupBoxCustomFlags.Location = new Point(12, 91);
            this.groupBoxCustomFlags.Name = "groupBoxCustomFlags";
            this.groupBoxCustomFlags.Size = new Size(400, 200);
            this.groupBoxCustomFlags.TabIndex = 3;
            this.groupBoxCustomFlags.TabStop = false;
            this.groupBoxCustomFlags.Text = "Custom Dump Flags";

            // controlMiniDumpType
            this.controlMiniDumpType.Dock = DockStyle.Fill;
            this.controlMiniDumpType.Name = "controlMiniDumpType";

            // buttonOK
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(256, 299);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);

            // buttonCancel
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(337, 299);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;

            // FormCrashDumpConfig
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(424, 334);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxCustomFlags);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.numericUpDownCount);
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.textBoxFolder);
            this.Controls.Add(this.labelFolder);
            this.Name = "FormCrashDumpConfig";
            this.StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)this.numericUpDownCount).EndInit();
            this.groupBoxCustomFlags.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
