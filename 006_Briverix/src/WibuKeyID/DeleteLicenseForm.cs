/*
 * A confirmation dialog built entirely in code, with no designer file. The constructor lays out a
 * bold warning, an explanation, a prompt and a text box over a Delete and Cancel button pair. It
 * wires the text box so Delete tracks whether the input matches the serial it was given. Callers
 * read the outcome from ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Briverix.Easylabel.SoftwareProtection.WibuKey;

namespace WibuKeyID
{
	/// <summary>
	/// Confirms the deletion of a digital licence: Delete (DialogResult.Yes) is enabled only once the
	/// licence's serial number has been typed in.
	/// </summary>
	internal class DeleteLicenseForm : Form
	{
		private TextBox textBoxSerial;
		private Button buttonDelete;

		public DeleteLicenseForm(string serial)
		{
			Text = WibuKeyID_Strings.delete_license;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(440, 250);

			Label labelWarning = new Label { Text = WibuKeyID_Strings.warning_loss_please_read, Location = new Point(12, 12), Size = new Size(416, 36) };
			labelWarning.Font = new Font(Font, FontStyle.Bold);
			Label labelText = new Label { Text = WibuKeyID_Strings.you_are_attempting_to_delete, Location = new Point(12, 52), Size = new Size(416, 100) };
			Label labelSerial = new Label { Text = WibuKeyID_Strings.please_enter_serial, Location = new Point(12, 156), Size = new Size(416, 20) };
			textBoxSerial = new TextBox { Name = "textBoxSerial", Location = new Point(12, 178), Size = new Size(416, 20) };
			// The lambda reads buttonDelete only when the text changes, which happens after the
			// next line has assigned it. The match is exact and case-sensitive after trimming the
			// input: for "A1-23", " A1-23 " enables Delete but "a1-23" does not.
			textBoxSerial.TextChanged += (sender, e) => buttonDelete.Enabled = textBoxSerial.Text.Trim() == serial;
			// Starting disabled means an untouched dialog cannot return Yes.
			buttonDelete = new Button { Name = "buttonDelete", Text = WibuKeyID_Strings.delete, DialogResult = DialogResult.Yes, Enabled = false, Location = new Point(272, 212), Size = new Size(75, 26) };
			Button buttonCancel = new Button { Name = "buttonCancel", Text = WibuKeyID_Strings.cancel, DialogResult = DialogResult.Cancel, Location = new Point(353, 212), Size = new Size(75, 26) };
			// Escape clicks Cancel; there is no AcceptButton, so Enter never deletes.
			CancelButton = buttonCancel;
			Controls.AddRange(new Control[] { labelWarning, labelText, labelSerial, textBoxSerial, buttonDelete, buttonCancel });
		}
	}
}
