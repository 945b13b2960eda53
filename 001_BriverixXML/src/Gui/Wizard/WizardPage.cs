using System;
using System.Windows.Forms;

namespace Briverix.XML.Gui.Wizard
{
	/// <summary>
	/// The page a page event moves to; a handler sets it to its own page to stay there.
	/// </summary>
	public class PageEventArgs : EventArgs
	{
		public WizardPage Page { get; set; }

		public PageEventArgs(WizardPage page)
		{
			Page = page;
		}
	}

	/// <summary>
	/// One step of a Wizard.
	/// </summary>
	public class WizardPage : UserControl
	{
		/// <summary>
		/// On a finish page Next reads Finish and closes the wizard's form.
		/// </summary>
		public bool IsFinishPage { get; set; }

		public event PageEventHandler CloseFromNext;
		public event PageEventHandler CloseFromBack;
		public event EventHandler ShowFromNext;
		public event EventHandler ShowFromBack;

		internal void OnCloseFromNext(PageEventArgs e) => CloseFromNext?.Invoke(this, e);
		internal void OnCloseFromBack(PageEventArgs e) => CloseFromBack?.Invoke(this, e);
		internal void OnShowFromNext(EventArgs e) => ShowFromNext?.Invoke(this, e);
		internal void OnShowFromBack(EventArgs e) => ShowFromBack?.Invoke(this, e);

		/// <summary>
		/// The property grid being edited on this page takes the focus.
		/// </summary>
		public void SetTheGrid(ref BriverixPropertyGrid grid)
		{
			grid.Select();
		}

		/// <summary>
		/// The page holds nothing of the grid between showings, so there is nothing to release.
		/// </summary>
		public void ResetTheGrid()
		{
		}
	}
}
