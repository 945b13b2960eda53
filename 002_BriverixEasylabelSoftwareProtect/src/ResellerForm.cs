/*
 * A fixed dialog that lists the editions of one table, each displayed through
 * ProgramTypeConverter, and keeps the chosen edition in a field that SelectedType returns. The
 * constructor picks the starting edition, fills the list and then wires the change handler.
 */
namespace Briverix.Easylabel.SoftwareProtection
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Briverix.Easylabel.CSharpLibrary;

    /// <summary>
    /// Lets a reseller or super key choose which edition runs. It offers the editions that the
    /// configuration file can name, with the configured one selected; closing the window keeps
    /// the selection.
    /// </summary>
    public class ResellerForm : Form
    {
        /// <summary>
        /// This order is both the display order and the index map: list item i is editions[i], so
        /// the list's selected index translates straight back through this array.
        /// </summary>
        private static readonly ProgramType[] editions =
        {
            ProgramType.MultiUser, ProgramType.Platinum, ProgramType.Professional, ProgramType.TerminalServer,
            ProgramType.NetPrintServer, ProgramType.Gold, ProgramType.Silver, ProgramType.BriverixStart,
            ProgramType.LanverelStart, ProgramType.LanverelStartApolloOnly, ProgramType.LanverelStartFargoOnly,
            ProgramType.LanverelStartTSCOnly, ProgramType.GallarexStart, ProgramType.PrintOnly, ProgramType.IxvatorStart,
            ProgramType.PlatinumDemo
        };

        private readonly ListBox editionList = new ListBox();
        private readonly Button okButton = new Button();
        private ProgramType selectedType;

        public ResellerForm(ProgramType current, ProgramType configured)
        {
            // A configured edition outside the table falls back to PlatinumDemo, which is in the
            // table, so the later IndexOf cannot give -1. For example, Invalid (0) or Reseller
            // starts at PlatinumDemo, index 15.
            this.selectedType = Array.IndexOf(editions, configured) >= 0 ? configured : ProgramType.PlatinumDemo;

            // The caption names the running edition, which need not be in the table.
            // ProgramTypeConverter reads StartUp.MSGStrings, so StartUp.StartEasy must have run
            // before this form is built.
            this.Text = new ProgramTypeConverter(current).ToString();
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = this.MinimizeBox = false;
            this.ClientSize = new Size(260, 300);

            this.editionList.Name = "editionList";
            this.editionList.SetBounds(12, 12, 236, 240);
            foreach (ProgramType edition in editions)
            {
                this.editionList.Items.Add(new ProgramTypeConverter(edition));
            }
            this.editionList.SelectedIndex = Array.IndexOf(editions, this.selectedType);
            // The handler is attached after the initial index is set, so the starting edition
            // comes from the constructor only. Index 1, for example, selects Platinum.
            this.editionList.SelectedIndexChanged += (sender, e) => this.selectedType = editions[this.editionList.SelectedIndex];

            this.okButton.Name = "okButton";
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.SetBounds(173, 264, 75, 23);

            this.AcceptButton = this.okButton;
            this.Controls.Add(this.editionList);
            this.Controls.Add(this.okButton);
        }

        /// <summary>
        /// Read after the dialog closes. It still holds the starting edition if the user never
        /// changed the selection.
        /// </summary>
        public ProgramType SelectedType
        {
            get { return this.selectedType; }
        }
    }
}
