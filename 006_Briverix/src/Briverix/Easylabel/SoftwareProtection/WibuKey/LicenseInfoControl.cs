/*
 * A WinForms user control that shows license details in a two-column table, with captions in
 * column 0 and values in column 1 across rows 0 to 6. Most properties read and write the value
 * label text directly, so those labels are the only store, and the counts are parsed back from
 * their text. The two version properties keep major.minor strings in fields, and every
 * version-related setter rebuilds one shared label. The constructor builds the controls, bolds the
 * value column, localizes the captions and then clears the values. The bold font is rebuilt
 * whenever the parent changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Briverix.Easylabel.SoftwareProtection.WibuKey {
	public class LicenseInfoControl : UserControl {

		private bool hasAdjacentVersions = false;
		// The bold font of the value labels, made anew by each InitFonts.
		private Font valueFont;

		private IContainer components;

		private GroupBox groupBoxLicenseInfo;
		private TableLayoutPanel tableLayoutPanelLicenseInfo;
		private Label labelSoftware;
		private Label labelVersion;
		private Label labelUsers;
		private Label labelSerialType;
		private Label labelSerial;
		private Label labelSoftwareValue;
		private Label labelVersionValue;
		private Label labelUsersValue;
		private Label labelSerialTypeValue;
		private Label labelSerialValue;
		private Label labelXML;
		private Label labelXMLValue;
		private Label labelNPS;
		private Label labelNPSValue;

		public string ProgramType {
			get { return labelSoftwareValue.Text; }
			set { labelSoftwareValue.Text = value; }
		}

		/// <summary>
		/// Both version fields must start non-null, because UpdateVersionLabel reads the Length of
		/// each field whenever either setter runs.
		/// </summary>
		private string currentVersion = "";
		public string CurrentVersion {
			get { return currentVersion; }
			set {
				currentVersion = GetMajorMinorVersion(value);
				UpdateVersionLabel();
			}
		}

		private string upgradeVersion = "";
		public string FreeUpgradeVersion {
			get { return upgradeVersion; }
			set {
				upgradeVersion = GetMajorMinorVersion(value);
				UpdateVersionLabel();
			}
		}

		public bool HasAdjacentVersions {
			get { return hasAdjacentVersions; }
			set {
				hasAdjacentVersions = value;
				UpdateVersionLabel();
			}
		}

		/// <summary>
		/// Negative means "Unlimited" and reads back as -1. Zero shows a blank cell, which
		/// TryParseInt turns back into 0. For example, 5 is shown as "5" and reads back as 5.
		/// </summary>
		public int UserCount {
			get {
				if (labelUsersValue.Text == "Unlimited") { return -1; }
				return TryParseInt(labelUsersValue.Text) ?? 0;
			}
			set { labelUsersValue.Text = value < 0 ? "Unlimited" : value == 0 ? "" : value.ToString(); }
		}

		/// <summary>
		/// Counts of zero or less are shown blank and read back as 0, so a negative value comes
		/// back as 0.
		/// </summary>
		public int XMLPrinterCount {
			get { return TryParseInt(labelXMLValue.Text) ?? 0; }
			set { labelXMLValue.Text = value > 0 ? value.ToString() : ""; }
		}

		public int NPSPrinterCount {
			get { return TryParseInt(labelNPSValue.Text) ?? 0; }
			set { labelNPSValue.Text = value > 0 ? value.ToString() : ""; }
		}

		public string ContainerType {
			get { return labelSerialTypeValue.Text; }
			set { labelSerialTypeValue.Text = value; }
		}

		public string Serial {
			get { return labelSerialValue.Text; }
			set { labelSerialValue.Text = value; }
		}

		public LicenseInfoControl() {
			InitializeComponent();
			InitFonts();
			ApplyTranslations();

			// Runs after the captions are set and replaces the designer's sample values, such as
			// "Platinum" and "6.3 and 6.4", with the no-license state.
			Clear();
		}

		public void Clear() {
			ProgramType = WibuKeyID_Strings.nolicense;
			CurrentVersion = "";
			FreeUpgradeVersion = "";
			UserCount = 0;
			XMLPrinterCount = 0;
			NPSPrinterCount = 0;
			ContainerType = "";
			Serial = "";
		}

		private void InitFonts() {
			// Derived from the control's current Font, which can come from the parent, so
			// rerunning this on ParentChanged picks up the new parent's font.
			Font boldFont = new Font(Font, FontStyle.Bold);
			// Only column 1 (the value labels) turns bold; empty cells return null and are
			// skipped. They share one bold font, and the one of the previous call is released.
			for (int i = 0; i < tableLayoutPanelLicenseInfo.RowCount; i++) {
				Control control = tableLayoutPanelLicenseInfo.GetControlFromPosition(1, i);
				if (control != null) { control.Font = boldFont; }
			}
			valueFont?.Dispose();
			valueFont = boldFont;
		}

		private void ApplyTranslations() {
			this.Text = WibuKeyID_Strings.license_information;
			groupBoxLicenseInfo.Text = WibuKeyID_Strings.license_information;
			labelSoftware.Text = WibuKeyID_Strings.software_label;
			labelVersion.Text = WibuKeyID_Strings.versions_label;
			labelUsers.Text = WibuKeyID_Strings.users_label;
			labelXML.Text = WibuKeyID_Strings.xml_label;
			labelNPS.Text = WibuKeyID_Strings.nps_label;
			labelSerialType.Text = WibuKeyID_Strings.type_label;
			labelSerial.Text = WibuKeyID_Strings.serial_label;
		}

		private static string GetMajorMinorVersion(string version) {
			return string.Join(".", version.Split('.').Take(2));
		}

		private void UpdateVersionLabel() {
			// With "6.3" and "6.4", adjacent versions use the localized format and others give
			// "6.3 - 6.4". Equal versions, or an empty one, show only the current version.
			if (currentVersion.Length > 0 && upgradeVersion.Length > 0 && currentVersion != upgradeVersion) {
				if (hasAdjacentVersions) {
					labelVersionValue.Text = string.Format(WibuKeyID_Strings.version_and_upgrade_version, currentVersion, upgradeVersion);
				} else {
					labelVersionValue.Text = currentVersion + " - " + upgradeVersion;
				}
			} else {
				labelVersionValue.Text = currentVersion;
			}
		}

		private void LicenseInfoControl_ParentChanged(object sender, EventArgs e) {
			InitFonts();
		}

		/// <summary>
		/// Returns null for blank or non-numeric text, so callers can map the "no value" case with
		/// ??.
		/// </summary>
		private int? TryParseInt(string value) {
			int result;
			if (!int.TryParse(value, out result)) { return null; }
			return result;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) { components.Dispose(); }
			base.Dispose(disposing);
		}

		/// <summary>
		/// Row and column indexes matter, because InitFonts bolds by position in column 1.
		/// </summary>
		private void InitializeComponent() {
			this.groupBoxLicenseInfo = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanelLicenseInfo = new System.Windows.Forms.TableLayoutPanel();
			this.labelSoftware = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelUsers = new System.Windows.Forms.Label();
			this.labelSerialType = new System.Windows.Forms.Label();
			this.labelSerial = new System.Windows.Forms.Label();
			this.labelSoftwareValue = new System.Windows.Forms.Label();
			this.labelVersionValue = new System.Windows.Forms.Label();
			this.labelUsersValue = new System.Windows.Forms.Label();
			this.labelSerialTypeValue = new System.Windows.Forms.Label();
			this.labelSerialValue = new System.Windows.Forms.Label();
			this.labelXML = new System.Windows.Forms.Label();
			this.labelXMLValue = new System.Windows.Forms.Label();
			this.labelNPS = new System.Windows.Forms.Label();
			this.labelNPSValue = new System.Windows.Forms.Label();
			this.groupBoxLicenseInfo.SuspendLayout();
			this.tableLayoutPanelLicenseInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxLicenseInfo
			// 
			this.groupBoxLicenseInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxLicenseInfo.Controls.Add(this.tableLayoutPanelLicenseInfo);
			this.groupBoxLicenseInfo.ForeColor = System.Drawing.SystemColors.Highlight;
			this.groupBoxLicenseInfo.Location = new System.Drawing.Point(3, 3);
			this.groupBoxLicenseInfo.Name = "groupBoxLicenseInfo";
			this.groupBoxLicenseInfo.Size = new System.Drawing.Size(249, 187);
			this.groupBoxLicenseInfo.TabIndex = 0;
			this.groupBoxLicenseInfo.TabStop = false;
			this.groupBoxLicenseInfo.Text = "License Information";
			// 
			// tableLayoutPanelLicenseInfo
			// 
			this.tableLayoutPanelLicenseInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanelLicenseInfo.ColumnCount = 2;
			this.tableLayoutPanelLicenseInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelLicenseInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelSoftware, 0, 0);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelVersion, 0, 1);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelUsers, 0, 2);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelSerialType, 0, 5);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelSerial, 0, 6);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelSoftwareValue, 1, 0);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelVersionValue, 1, 1);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelUsersValue, 1, 2);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelSerialTypeValue, 1, 5);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelSerialValue, 1, 6);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelXML, 0, 3);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelXMLValue, 1, 3);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelNPS, 0, 4);
			this.tableLayoutPanelLicenseInfo.Controls.Add(this.labelNPSValue, 1, 4);
			this.tableLayoutPanelLicenseInfo.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tableLayoutPanelLicenseInfo.Location = new System.Drawing.Point(6, 19);
			this.tableLayoutPanelLicenseInfo.Name = "tableLayoutPanelLicenseInfo";
			this.tableLayoutPanelLicenseInfo.RowCount = 7;
			this.tableLayoutPanelLicenseInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelLicenseInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelLicenseInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelLicenseInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelLicenseInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelLicenseInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelLicenseInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelLicenseInfo.Size = new System.Drawing.Size(237, 162);
			this.tableLayoutPanelLicenseInfo.TabIndex = 1;
			// 
			// labelSoftware
			// 
			this.labelSoftware.AutoSize = true;
			this.labelSoftware.Location = new System.Drawing.Point(5, 5);
			this.labelSoftware.Margin = new System.Windows.Forms.Padding(5);
			this.labelSoftware.Name = "labelSoftware";
			this.labelSoftware.Size = new System.Drawing.Size(52, 13);
			this.labelSoftware.TabIndex = 0;
			this.labelSoftware.Text = "Software:";
			// 
			// labelVersion
			// 
			this.labelVersion.AutoSize = true;
			this.labelVersion.Location = new System.Drawing.Point(5, 28);
			this.labelVersion.Margin = new System.Windows.Forms.Padding(5);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(50, 13);
			this.labelVersion.TabIndex = 1;
			this.labelVersion.Text = "Versions:";
			// 
			// labelUsers
			// 
			this.labelUsers.AutoSize = true;
			this.labelUsers.Location = new System.Drawing.Point(5, 51);
			this.labelUsers.Margin = new System.Windows.Forms.Padding(5);
			this.labelUsers.Name = "labelUsers";
			this.labelUsers.Size = new System.Drawing.Size(37, 13);
			this.labelUsers.TabIndex = 2;
			this.labelUsers.Text = "Users:";
			// 
			// labelSerialType
			// 
			this.labelSerialType.AutoSize = true;
			this.labelSerialType.Location = new System.Drawing.Point(5, 120);
			this.labelSerialType.Margin = new System.Windows.Forms.Padding(5);
			this.labelSerialType.Name = "labelSerialType";
			this.labelSerialType.Size = new System.Drawing.Size(34, 13);
			this.labelSerialType.TabIndex = 3;
			this.labelSerialType.Text = "Type:";
			// 
			// labelSerial
			// 
			this.labelSerial.AutoSize = true;
			this.labelSerial.Location = new System.Drawing.Point(5, 143);
			this.labelSerial.Margin = new System.Windows.Forms.Padding(5);
			this.labelSerial.Name = "labelSerial";
			this.labelSerial.Size = new System.Drawing.Size(36, 13);
			this.labelSerial.TabIndex = 4;
			this.labelSerial.Text = "Serial:";
			// 
			// labelSoftwareValue
			// 
			this.labelSoftwareValue.AutoSize = true;
			this.labelSoftwareValue.Location = new System.Drawing.Point(67, 5);
			this.labelSoftwareValue.Margin = new System.Windows.Forms.Padding(5);
			this.labelSoftwareValue.Name = "labelSoftwareValue";
			this.labelSoftwareValue.Size = new System.Drawing.Size(47, 13);
			this.labelSoftwareValue.TabIndex = 5;
			this.labelSoftwareValue.Text = "Platinum";
			// 
			// labelVersionValue
			// 
			this.labelVersionValue.AutoSize = true;
			this.labelVersionValue.Location = new System.Drawing.Point(67, 28);
			this.labelVersionValue.Margin = new System.Windows.Forms.Padding(5);
			this.labelVersionValue.Name = "labelVersionValue";
			this.labelVersionValue.Size = new System.Drawing.Size(61, 13);
			this.labelVersionValue.TabIndex = 6;
			this.labelVersionValue.Text = "6.3 and 6.4";
			// 
			// labelUsersValue
			// 
			this.labelUsersValue.AutoSize = true;
			this.labelUsersValue.Location = new System.Drawing.Point(67, 51);
			this.labelUsersValue.Margin = new System.Windows.Forms.Padding(5);
			this.labelUsersValue.Name = "labelUsersValue";
			this.labelUsersValue.Size = new System.Drawing.Size(13, 13);
			this.labelUsersValue.TabIndex = 7;
			this.labelUsersValue.Text = "1";
			// 
			// labelSerialTypeValue
			// 
			this.labelSerialTypeValue.AutoSize = true;
			this.labelSerialTypeValue.Location = new System.Drawing.Point(67, 120);
			this.labelSerialTypeValue.Margin = new System.Windows.Forms.Padding(5);
			this.labelSerialTypeValue.Name = "labelSerialTypeValue";
			this.labelSerialTypeValue.Size = new System.Drawing.Size(113, 13);
			this.labelSerialTypeValue.TabIndex = 8;
			this.labelSerialTypeValue.Text = "WIBU License Dongle";
			// 
			// labelSerialValue
			// 
			this.labelSerialValue.AutoSize = true;
			this.labelSerialValue.Location = new System.Drawing.Point(67, 143);
			this.labelSerialValue.Margin = new System.Windows.Forms.Padding(5);
			this.labelSerialValue.Name = "labelSerialValue";
			this.labelSerialValue.Size = new System.Drawing.Size(80, 13);
			this.labelSerialValue.TabIndex = 9;
			this.labelSerialValue.Text = "XX-XXXXXXXX";
			// 
			// labelXML
			// 
			this.labelXML.AutoSize = true;
			this.labelXML.Location = new System.Drawing.Point(5, 74);
			this.labelXML.Margin = new System.Windows.Forms.Padding(5);
			this.labelXML.Name = "labelXML";
			this.labelXML.Size = new System.Drawing.Size(32, 13);
			this.labelXML.TabIndex = 10;
			this.labelXML.Text = "XML:";
			// 
			// labelXMLValue
			// 
			this.labelXMLValue.AutoSize = true;
			this.labelXMLValue.Location = new System.Drawing.Point(67, 74);
			this.labelXMLValue.Margin = new System.Windows.Forms.Padding(5);
			this.labelXMLValue.Name = "labelXMLValue";
			this.labelXMLValue.Size = new System.Drawing.Size(13, 13);
			this.labelXMLValue.TabIndex = 11;
			this.labelXMLValue.Text = "3";
			// 
			// labelNPS
			// 
			this.labelNPS.AutoSize = true;
			this.labelNPS.Location = new System.Drawing.Point(5, 97);
			this.labelNPS.Margin = new System.Windows.Forms.Padding(5);
			this.labelNPS.Name = "labelNPS";
			this.labelNPS.Size = new System.Drawing.Size(32, 13);
			this.labelNPS.TabIndex = 12;
			this.labelNPS.Text = "NPS:";
			// 
			// labelNPSValue
			// 
			this.labelNPSValue.AutoSize = true;
			this.labelNPSValue.Location = new System.Drawing.Point(67, 97);
			this.labelNPSValue.Margin = new System.Windows.Forms.Padding(5);
			this.labelNPSValue.Name = "labelNPSValue";
			this.labelNPSValue.Size = new System.Drawing.Size(13, 13);
			this.labelNPSValue.TabIndex = 13;
			this.labelNPSValue.Text = "0";
			// 
			// LicenseInfoControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.groupBoxLicenseInfo);
			this.Name = "LicenseInfoControl";
			this.Size = new System.Drawing.Size(255, 193);
			this.ParentChanged += new System.EventHandler(this.LicenseInfoControl_ParentChanged);
			this.groupBoxLicenseInfo.ResumeLayout(false);
			this.tableLayoutPanelLicenseInfo.ResumeLayout(false);
			this.tableLayoutPanelLicenseInfo.PerformLayout();
			this.ResumeLayout(false);

		}

	}

}
