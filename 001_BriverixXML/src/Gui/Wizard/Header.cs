/*
 * A title bar control with a bold title at top left, an indented description below it and an image
 * docked 64 pixels wide on the right. The three properties pass straight through to the child
 * controls, and a Layout handler resizes the labels each time the control is laid out.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Briverix.XML.Gui.Wizard
{
	/// <summary>
	/// A page's title bar: title, description and an image on the right.
	/// </summary>
	public class Header : UserControl
	{
		private readonly Label titleLabel = new Label();
		private readonly Label descriptionLabel = new Label();
		private readonly PictureBox pictureBox = new PictureBox();

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		public string Description
		{
			get { return descriptionLabel.Text; }
			set { descriptionLabel.Text = value; }
		}

		public Image Image
		{
			get { return pictureBox.Image; }
			set { pictureBox.Image = value; }
		}

		public Header()
		{
			pictureBox.Dock = DockStyle.Right;
			pictureBox.Width = 64;
			pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			titleLabel.Location = new Point(8, 6);
			titleLabel.Size = new Size(400, 16);
			// The bold font is built from the control's Font at construction, and the label keeps
			// its own Font, so a later change of the header's Font does not reach the title.
			titleLabel.Font = new Font(Font, FontStyle.Bold);
			descriptionLabel.Location = new Point(24, 24);
			descriptionLabel.Size = new Size(400, 38);
			Controls.AddRange(new Control[] { titleLabel, descriptionLabel, pictureBox });
			// Both labels get the space between the description's left edge and the image, less 8
			// pixels. For example, a 500-wide header puts the image at 436, so the width is 436 -
			// 24 - 8 = 404. The title starts at 8, so it ends 16 pixels before the description
			// does.
			Layout += (sender, e) => titleLabel.Width = descriptionLabel.Width = pictureBox.Left - descriptionLabel.Left - 8;
		}
	}
}
