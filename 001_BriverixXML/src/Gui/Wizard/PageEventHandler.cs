/*
 * Declares the handler signature for page events, taking the sender and a PageEventArgs.
 */
using System.Windows.Forms;
using MultiLang.NET;


namespace Briverix.XML.Gui.Wizard
{
	public delegate void PageEventHandler(object sender, PageEventArgs e);
}
