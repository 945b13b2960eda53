using System.Drawing;
using System.Windows.Forms;

namespace Briverix.XML.Gui.Wizard
{
	/// <summary>
	/// A welcome or closing page: an image down the left side and a large title; child controls go at
	/// x 176 and beyond.
	/// </summary>
	public class InfoContainer : UserControl
	{
		private readonly PictureBox pictureBox = new PictureBox();
		private readonly Label titleLabel = new Label();

		public string PageTitle
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		public Image Image
		{
			get { return pictureBox.Image; }
			set { pictureBox.Image = value; }
		}

		public InfoContainer()
		{
			pictureBox.Dock = DockStyle.Left;
			pictureBox.Width = 164;
			pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			titleLabel.Location = new Point(176, 16);
			titleLabel.Size = new Size(300, 48);
			titleLabel.Font = new Font(Font.FontFamily, 12, FontStyle.Bold);
			Controls.AddRange(new Control[] { pictureBox, titleLabel });
			Layout += (sender, e) => titleLabel.Width = Width - titleLabel.Left - 16;
		}
	}

	/// <summary>
	/// An InfoContainer with a text under the title.
	/// </summary>
	public class InfoPage : InfoContainer
	{
		private readonly Label textLabel = new Label();

		public string PageText
		{
			get { return textLabel.Text; }
			set { textLabel.Text = value; }
		}

		public InfoPage()
		{
			textLabel.Location = new Point(176, 72);
			textLabel.Size = new Size(300, 200);
			Controls.Add(textLabel);
			Layout += (sender, e) => textLabel.Size = new Size(Width - textLabel.Left - 16, Height - textLabel.Top - 16);
		}
	}
}
