using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Briverix.XML.Gui.Wizard
{
	/// <summary>
	/// Steps through its pages with Back, Next (Finish on a finish page) and Cancel. Next raises the
	/// page's CloseFromNext with the following page as the target; a handler may set another target,
	/// or the page itself to stay. Finish raises CloseFromNext of the finish page and closes the form.
	/// </summary>
	public class Wizard : UserControl
	{
		private readonly Panel buttonPanel = new Panel();
		private readonly Button backButton = new Button();
		private readonly Button nextButton = new Button();
		private readonly Button cancelButton = new Button();
		private WizardPage currentPage;

		public List<WizardPage> Pages { get; } = new List<WizardPage>();

		public bool NextEnabled
		{
			get { return nextButton.Enabled; }
			set { nextButton.Enabled = value; }
		}

		public bool BackEnabled
		{
			get { return backButton.Enabled; }
			set { backButton.Enabled = value; }
		}

		public Wizard()
		{
			backButton.Name = "backButton";
			backButton.Text = "< Back";
			backButton.Click += (sender, e) => Back();
			nextButton.Name = "nextButton";
			nextButton.Text = "Next >";
			nextButton.Click += (sender, e) => Next();
			cancelButton.Name = "cancelButton";
			cancelButton.Text = "Cancel";
			cancelButton.Click += (sender, e) => FindForm()?.Close();
			foreach (Button button in new[] { backButton, nextButton, cancelButton })
			{
				button.Size = new Size(75, 23);
				buttonPanel.Controls.Add(button);
			}
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Height = 48;
			buttonPanel.Layout += (sender, e) => LayoutButtons();
			Controls.Add(buttonPanel);
		}

		private void LayoutButtons()
		{
			cancelButton.Location = new Point(buttonPanel.Width - 12 - cancelButton.Width, 12);
			nextButton.Location = new Point(cancelButton.Left - 12 - nextButton.Width, 12);
			backButton.Location = new Point(nextButton.Left - backButton.Width, 12);
		}

		/// <summary>
		/// Pages fill the space above the button bar, so the bar is docked first.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control != buttonPanel)
			{
				e.Control.Visible = false;
				buttonPanel.SendToBack();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (Pages.Count > 0)
				Activate(Pages[0]);
		}

		private void Activate(WizardPage page)
		{
			if (currentPage != null)
				currentPage.Visible = false;
			currentPage = page;
			NextEnabled = true;
			BackEnabled = Pages.IndexOf(page) > 0;
			nextButton.Text = page.IsFinishPage ? "Finish" : "Next >";
			page.Visible = true;
			// Focus goes into the page, so that its Enter handlers fill it.
			page.Select();
			if (!page.ContainsFocus)
				page.SelectNextControl(null, true, true, true, true);
		}

		private void Next()
		{
			int index = Pages.IndexOf(currentPage);
			PageEventArgs e = new PageEventArgs(currentPage.IsFinishPage || index + 1 >= Pages.Count ? null : Pages[index + 1]);
			currentPage.OnCloseFromNext(e);
			if (e.Page == currentPage)
				return;
			if (e.Page == null)
			{
				FindForm()?.Close();
				return;
			}
			Activate(e.Page);
			e.Page.OnShowFromNext(EventArgs.Empty);
		}

		private void Back()
		{
			int index = Pages.IndexOf(currentPage);
			if (index <= 0)
				return;
			PageEventArgs e = new PageEventArgs(Pages[index - 1]);
			currentPage.OnCloseFromBack(e);
			if (e.Page == currentPage)
				return;
			Activate(e.Page);
			e.Page.OnShowFromBack(EventArgs.Empty);
		}
	}
}
