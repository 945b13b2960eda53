/*
 * Declares a handler signature taking the sender and a plain EventArgs.
 */
using System;
using System.Windows.Forms;


namespace Briverix.XML.MonitorSetup
{
	public delegate void SetupFinishedEventHandler(object sender, System.EventArgs e);
}
