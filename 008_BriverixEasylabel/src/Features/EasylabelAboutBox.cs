using System;
using System.Windows.Forms;
using Briverix.Easylabel.CSharpLibrary;
using Briverix.Easylabel.Language;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Drawing.Imaging;

namespace Briverix.Easylabel.Features
{
    public class ProgramIcon
    {
		public static System.Drawing.Icon 
		GetProgramIcon(Briverix.Easylabel.CSharpLibrary.ProgramType EasylabelProgramType)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			String resourceName = null;

			String[] strings = assembly.GetManifestResourceNames();

			// Manifest resource names carry a namespace prefix, so a substring match is used and
			// the first name containing el5.ico wins. With no match, resourceName stays null and
			// GetManifestResourceStream throws ArgumentNullException.
			foreach(String s in strings)
			{
				if (s.Contains("el5.ico"))
				{
					resourceName = s;
					break;
				}
			}

            return new Icon(assembly.GetManifestResourceStream(resourceName));
		}
    }

    public class SplashScreen
    {
        /// <summary>
        /// Returns a new Bitmap that the caller owns. The embedded PNG, its stream and every
        /// drawing object are released before returning.
        /// </summary>
        public Bitmap
        GetSplashScreen(Briverix.Easylabel.CSharpLibrary.ProgramType EasylabelProgramType, String VersionLabel, int XMLPrinterCount, int NetPrintServerPrinterCount)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Select the proper splash screen:
            String resourceName = null;
            String tailName = null;

            // Maps the program type to a resource-name ending. Each ending includes its dots and
            // extension so that, for example, .easyplat.PNG does not match the demo image's name.
            // A type not listed leaves tailName null, and the Contains call below then throws
            // ArgumentNullException.
            switch (EasylabelProgramType)
            {
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPro:
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPrint:
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPProService:
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntu:
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuTerm:
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuMult:
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelCloud:
                    {
                        tailName = ".easystart.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelGold:
                    {
                        tailName = ".easygold.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelMult:
                    {
                        tailName = ".easymult.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelNetPrintServer:
                    {
                        tailName = ".easynetprintserver.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlatinum:
                    {
                        tailName = ".easyplat.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlatinumPro:
                    {
                        // Unlike the other endings this one is lowercase. Contains compares
                        // ordinally and case-sensitively, so the embedded resource name must be
                        // lowercase too.
                        tailName = ".easypro.png";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlatinumDemo:
                    {
                        tailName = ".easyplatdemo.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelTerm:
                    {
                        tailName = ".easyterm.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelSilver:
                    {
                        tailName = ".easysilv.PNG";
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPrint:
                    {
                        tailName = ".easyprint.PNG";
                        break;
                    }
            }

            String[] strings = assembly.GetManifestResourceNames();

            // The first name containing the ending is taken, so resource order matters only if two
            // names share an ending.
            foreach (String s in strings)
            {
                if (s.Contains(tailName))
                {
                    resourceName = s;
                    break;
                }
            }

            // Get the image:
            System.IO.Stream imageStream = assembly.GetManifestResourceStream(resourceName);
            // Image.FromStream needs its stream to stay open for the image's whole life, which is
            // why imageStream is disposed only after image.
            System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream);

            // Draws directly on the loaded image; the pixels are copied into returnImage
            // afterwards.
            Graphics graphics = Graphics.FromImage(image);

            SolidBrush brush = new SolidBrush(System.Drawing.Color.Black);
            RectangleF rectangleF = new RectangleF(2, 297, 498, 20);
            Font font = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Pixel); // more breathing room because of XMLPrinterCount line.
            StringFormat stringFormat = new StringFormat();

            // Centering on both axes puts each string in the middle of the band, horizontally and
            // vertically.
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            graphics.DrawString(VersionLabel, font, brush, rectangleF, stringFormat);

            rectangleF.Y = 320;

            // Only EasylabelPlatinum, EasylabelPlatinumDemo and EasylabelNetPrintServer draw a
            // second line; for every other type the band at 320 stays empty.
            switch (EasylabelProgramType)
            {
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlatinum:
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlatinumDemo:
                    {
                        String Text = String.Format("XML Printers: {0}", XMLPrinterCount);
                        graphics.DrawString(Text, font, brush, rectangleF, stringFormat);
                        break;
                    }
                case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelNetPrintServer:
                    {
                        String Text = String.Format("Net Print Server Printers: {0}", NetPrintServerPrinterCount);
                        graphics.DrawString(Text, font, brush, rectangleF, stringFormat);
                        break;
                    }
            }

            // The bold font is disposed before the variable is reused, because only the font the
            // variable holds last is disposed at the end.
            font.Dispose();
            font = new Font("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel);
            rectangleF.Y = 343;
            graphics.DrawString("Copyright © 1993-2026 Briverix Systems, Inc.", font, brush, rectangleF, stringFormat);

            // new Bitmap(image) copies the pixels, so the returned bitmap stays valid after image
            // and its stream are disposed below.
            Bitmap returnImage = new Bitmap(image);

            // The copy needs none of what it was drawn with.
            stringFormat.Dispose();
            font.Dispose();
            brush.Dispose();
            graphics.Dispose();
            image.Dispose();
            imageStream.Dispose();

            return (returnImage);
        }
    }

    /// <summary>
    /// Most texts the designer sets in InitializeComponent are placeholders that FillInData
    /// replaces after construction.
    /// </summary>
    public class EasylabelAboutBox : System.Windows.Forms.Form
	{
		/// <summary>
		/// Kept for the setters, which use it to choose the title's product name and the company
		/// defaults.
		/// </summary>
		private Briverix.Easylabel.CSharpLibrary.ProgramType theProgramType;
		/// <summary>
		/// Created in the constructor before FillInData. Every setter translates through it, so it
		/// must exist before they run.
		/// </summary>
		private Briverix.Easylabel.Language.MessageStrings MSGStrings;

		/// <summary>
		/// Dealer overrides read from dlrinfo.xml. Null means no override, in which case the
		/// setters fall back to the program-type default.
		/// </summary>
		private String companyLabel;
		private String websiteAddress;
		private String emailAddress;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox programPictureBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label companyAddressLabel;
		private System.Windows.Forms.LinkLabel companyInternetSiteLabel;
		private System.Windows.Forms.LinkLabel companyEmailAddressLabel;
		private System.Windows.Forms.Label copyrightWarningLabel;
		private System.Windows.Forms.RichTextBox licenseRichTextBox;

		/// <summary>
		/// InitializeComponent must run first because every later step writes to the controls it
		/// creates. MSGStrings has to be built before FillInData, whose setters all call
		/// GetTranslation.
		/// </summary>
		public
		EasylabelAboutBox(Briverix.Easylabel.CSharpLibrary.ProgramType TheProgramType,
						String UnicodeLanguageFile,
						String VersionLabel,
						int XMLPrinterCount,
						int NetPrintServerPrinterCount)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set after InitializeComponent, so it takes effect when the form is first shown.
			this.StartPosition = FormStartPosition.CenterScreen;

			theProgramType = TheProgramType;

            SplashScreen splashScreen = new SplashScreen();
            // The picture box, docked at the top and 501 pixels wide, shows the composed splash
            // image.
            this.programPictureBox.Image = splashScreen.GetSplashScreen(TheProgramType, VersionLabel, XMLPrinterCount, NetPrintServerPrinterCount);
            
            // Replaces the icon the designer loaded from the form's resources.
            this.Icon = ProgramIcon.GetProgramIcon(TheProgramType);

            //
			// Get the correct translation file for this user:
			//
			MSGStrings = new Briverix.Easylabel.Language.MessageStrings(UnicodeLanguageFile);

            ReadDlrinfoDotXML();
            FillInData();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Child components are released only on explicit disposal, not on the finalizer path.
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EasylabelAboutBox));
            this.programPictureBox = new System.Windows.Forms.PictureBox();
            this.okButton = new System.Windows.Forms.Button();
            this.companyAddressLabel = new System.Windows.Forms.Label();
            this.companyInternetSiteLabel = new System.Windows.Forms.LinkLabel();
            this.companyEmailAddressLabel = new System.Windows.Forms.LinkLabel();
            this.copyrightWarningLabel = new System.Windows.Forms.Label();
            this.licenseRichTextBox = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.programPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // programPictureBox
            // 
            this.programPictureBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.programPictureBox.Location = new System.Drawing.Point(0, 0);
            this.programPictureBox.Name = "programPictureBox";
            this.programPictureBox.Size = new System.Drawing.Size(501, 373);
            this.programPictureBox.TabIndex = 0;
            this.programPictureBox.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(206, 624);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(89, 25);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // companyAddressLabel
            // 
            this.companyAddressLabel.AutoSize = true;
            this.companyAddressLabel.Location = new System.Drawing.Point(42, 393);
            this.companyAddressLabel.Name = "companyAddressLabel";
            this.companyAddressLabel.Size = new System.Drawing.Size(0, 13);
            this.companyAddressLabel.TabIndex = 2;
            // 
            // companyInternetSiteLabel
            // 
            this.companyInternetSiteLabel.AutoSize = true;
            this.companyInternetSiteLabel.Location = new System.Drawing.Point(279, 393);
            this.companyInternetSiteLabel.Name = "companyInternetSiteLabel";
            this.companyInternetSiteLabel.Size = new System.Drawing.Size(7, 13);
            this.companyInternetSiteLabel.TabIndex = 3;
            this.companyInternetSiteLabel.TabStop = true;
            this.companyInternetSiteLabel.Text = "\r\n";
            this.companyInternetSiteLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.companyInternetSiteLabel_LinkClicked);
            // 
            // companyEmailAddressLabel
            // 
            this.companyEmailAddressLabel.AutoSize = true;
            this.companyEmailAddressLabel.Location = new System.Drawing.Point(279, 418);
            this.companyEmailAddressLabel.Name = "companyEmailAddressLabel";
            this.companyEmailAddressLabel.Size = new System.Drawing.Size(0, 13);
            this.companyEmailAddressLabel.TabIndex = 4;
            this.companyEmailAddressLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.companyEmailAddressLabel_LinkClicked);
            // 
            // copyrightWarningLabel
            // 
            this.copyrightWarningLabel.Location = new System.Drawing.Point(82, 580);
            this.copyrightWarningLabel.Name = "copyrightWarningLabel";
            this.copyrightWarningLabel.Size = new System.Drawing.Size(331, 26);
            this.copyrightWarningLabel.TabIndex = 6;
            this.copyrightWarningLabel.Text = "Warning: Any un-authorized duplication or distribution of this software\r\nis a vio" +
    "lation of international copyright law.";
            this.copyrightWarningLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // licenseRichTextBox
            // 
            this.licenseRichTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.licenseRichTextBox.Location = new System.Drawing.Point(48, 469);
            this.licenseRichTextBox.Name = "licenseRichTextBox";
            this.licenseRichTextBox.ReadOnly = true;
            this.licenseRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.licenseRichTextBox.Size = new System.Drawing.Size(408, 100);
            this.licenseRichTextBox.TabIndex = 5;
            this.licenseRichTextBox.Text = "Portions of this product were created using LEADTOOLS\n© 1991-2000, LEAD Technologi" +
    "es, Inc.  ALL RIGHTS RESERVED";
            this.licenseRichTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.licenseRichTextBox_LinkClicked);
            // 
            // EasylabelAboutBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 661);
            this.Controls.Add(this.licenseRichTextBox);
            this.Controls.Add(this.copyrightWarningLabel);
            this.Controls.Add(this.companyEmailAddressLabel);
            this.Controls.Add(this.companyInternetSiteLabel);
            this.Controls.Add(this.companyAddressLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.programPictureBox);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EasylabelAboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.programPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        private void okButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Joins two translated strings and the product name that ProgramTypeConverter renders for
        /// theProgramType, separated by single spaces.
        /// </summary>
        void SetTitleBar()
        {
            this.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.clmi_about) + " " + MSGStrings.GetTranslation(MessageStrings.MessageID.access_program_cmp) + " " + new Briverix.Easylabel.CSharpLibrary.ProgramTypeConverter(theProgramType, MSGStrings).ToString();
        }

        /// <summary>
        /// A dealer label always wins. Otherwise EasylabelFPrint and EasylabelCloud get their own
        /// translations, EasylabelFPProService and the three EasylabelPlusUbuntu types keep the
        /// designer's empty text, and any other type (e.g. EasylabelGold) gets ea_ds_saddr.
        /// </summary>
        void SetCompanyLabel()
        {
            if (companyLabel != null)
            {
                this.companyAddressLabel.Text = companyLabel;
            }
            else
            {
                switch (theProgramType)
                {
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPrint:
                        {
                            this.companyAddressLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_gaddr);
                            break;
                        }
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelCloud:
                        {
                            this.companyAddressLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_paddr);
                            break;
                        }
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPProService:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntu:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuTerm:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuMult:
                        {
                            break;
                        }
                    default:
                        {
                            this.companyAddressLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_saddr);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Follows the same precedence as SetCompanyLabel. For the four types that break out, the
        /// link keeps the designer text, a bare line break, so no link text is visible.
        /// </summary>
        void SetCompanyWebsiteAddress()
        {
            if (websiteAddress != null)
            {
                this.companyInternetSiteLabel.Text = websiteAddress;
            }
            else
            {
                switch (theProgramType)
                {
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPrint:
                        {
                            this.companyInternetSiteLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_guri);
                            break;
                        }
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelCloud:
                        {
                            this.companyInternetSiteLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_puri);
                            break;
                        }
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPProService:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntu:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuTerm:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuMult:
                        {
                            break;
                        }
                    default:
                        {
                            this.companyInternetSiteLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_suri);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Follows the same precedence again. For the four types that break out, the label stays
        /// empty, so there is nothing to click.
        /// </summary>
        void SetCompanyEmailAddress()
        {
            if (emailAddress != null)
            {
                this.companyEmailAddressLabel.Text = emailAddress;
            }
            else
            {
                switch (theProgramType)
                {
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPrint:
                        {
                            this.companyEmailAddressLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_gea);
                            break;
                        }
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelCloud:
                        {
                            this.companyEmailAddressLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_pea);
                            break;
                        }
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelFPProService:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntu:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuTerm:
                    case Briverix.Easylabel.CSharpLibrary.ProgramType.EasylabelPlusUbuntuMult:
                        {
                            break;
                        }
                    default:
                        {
                            this.companyEmailAddressLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_sea);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Replaces the designer's license text with two translated paragraphs. Assigning Lines
        /// joins the three entries with line breaks, and the empty middle entry leaves a blank line
        /// between them.
        /// </summary>
        void SetLicenseText()
        {
            this.licenseRichTextBox.Lines = new String[3] {
                MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_lt_1),
                "",
                MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_lt_4)
            };
        }

        void SetCopyrightWarningLabel()
        {
            this.copyrightWarningLabel.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.ea_ds_cw);
        }

        /// <summary>
        /// The button shows the util_new translation in place of the designer's OK.
        /// </summary>
        void SetOKButtonText()
        {
            this.okButton.Text = MSGStrings.GetTranslation(MessageStrings.MessageID.util_new);
        }

        /// <summary>
        /// Each setter overwrites a different control's text, so their order among themselves does
        /// not matter. As a group they depend on MSGStrings and on the dlrinfo overrides already
        /// being set.
        /// </summary>
        void FillInData()
        {
			SetTitleBar();
			SetCompanyLabel();
			SetCompanyWebsiteAddress();
            SetCompanyEmailAddress();

            SetLicenseText();
            SetCopyrightWarningLabel();

            SetOKButtonText();         
        }

        /// <summary>
        /// Starts the label's current text as a process, so a web address opens in whatever the
        /// system associates with it. A Win32Exception, such as when no handler exists, is shown in
        /// a message box; other exceptions propagate.
        /// </summary>
        private void companyInternetSiteLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(((LinkLabel)sender).Text);
            }
            catch (System.ComponentModel.Win32Exception we)
            {
                MessageBox.Show(we.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }        
        }

        /// <summary>
        /// Prefixes mailto: so the system's mail handler opens with the label text as the
        /// recipient. Failures are reported the same way as for the website link.
        /// </summary>
        private void companyEmailAddressLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("mailto:"+((LinkLabel)sender).Text);
            }
            catch (System.ComponentModel.Win32Exception we)
            {
                MessageBox.Show(we.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Looks for dlrinfo.xml in the all-users application data folder. When the file is absent,
        /// all three overrides stay null and the program-type defaults apply.
        /// </summary>
        void ReadDlrinfoDotXML()
        {
            String configFile = Briverix.Easylabel.CSharpLibrary.MachineFolders.AllUsersApplicationData() + @"\dlrinfo.xml";

            if (System.IO.File.Exists(configFile) == true)
            {
                Briverix.Easylabel.CSharpLibrary.ConfigSettings configSettings = new ConfigSettings(configFile);

                this.companyLabel = configSettings.ReadSetting("CompanyLabel");
                this.websiteAddress = configSettings.ReadSetting("WebsiteAddress");
                this.emailAddress = configSettings.ReadSetting("EmailAddress");
            }
        }

        private void licenseRichTextBox_LinkClicked(Object sender, LinkClickedEventArgs e)
        {
            // LinkText is the link the rich text box detected in the license text. As for the other
            // links, Win32Exception covers the case where nothing can open it.
            try
            {
                System.Diagnostics.Process.Start(e.LinkText);
            }
            catch (System.ComponentModel.Win32Exception we)
            {
                MessageBox.Show(we.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
