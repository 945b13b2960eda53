namespace Briverix.XML
{
	/// <summary>
	/// The property grid a wizard page edits (WizardPage.SetTheGrid).
	/// </summary>
	public class BriverixPropertyGrid : System.Windows.Forms.PropertyGrid
	{
	}
}
