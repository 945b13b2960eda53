using Microsoft.Win32;

namespace Briverix.Easylabel.CSharpLibrary
{
	public class EasylabelAppPath
	{
		/// <summary>
		/// Returns an empty string when the registry entry or its Path value is absent.
		/// </summary>
		public static string AppPath()
		{
			// The default covers a missing value; a missing key makes GetValue return null.
			return  (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\App Paths\easy.exe", "Path", "") ?? ""; 
		}
	}
}
