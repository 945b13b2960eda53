using System;
using Microsoft.Win32;

namespace Briverix.XML.Configuration
{
	/// <summary>
	/// Configuration parameters.
	/// </summary>
	public class EasylabelXMLConfiguration
	{
		private const string deleteXMLFilesKey = "Delete XML Files";
		private const string monitoredPathKey = "Monitored Path";
		private const string monitoredPortKey = "Monitored Port";
		private const string printersKey = "Printers";
		private const string timeoutKey = "Timeout";
		private const string isPortMonitoredKey = "Monitor Data From Port";
		private const string areFieldErrorsIgnoredKey = "Ignore Field Errors";

		/// <summary>
		/// Default is null.
		/// </summary>
		private RegistryKey theKey = null;

		/// <summary>
		/// Default is false.
		/// </summary>
		private bool isWritable = false;

		public bool XMLConfigurationExists
		{
			get
			{
				// True once a key has been opened or created.
				return theKey != null;
			}
		}

		/// <summary>
		/// Default is null (constructed from the EasylabelAppPath.AppPath()).
		/// </summary>
		private string dtdFileName;
		public string DTDFileName
		{
			get
			{
				return dtdFileName;
			}
		}

		/// <summary>
		/// Default is true.
		/// </summary>
		private bool deleteXMLFiles;
		public bool DeleteXMLFiles
		{
			get
			{
				return deleteXMLFiles;
			}
			set
			{
				deleteXMLFiles = value;
			}
		}

		/// <summary>
		/// Set to the common documents folder by default.
		/// </summary>
		private string monitoredPath;
		public string MonitoredPath
		{
			get
			{
				return monitoredPath;
			}
			set
			{
				monitoredPath = value;
			}
		}

		/// <summary>
		/// Set to the default printer port of 9100 by default.
		/// </summary>
		private int monitoredPort;
		public int MonitoredPort
		{
			get
			{
				return monitoredPort;
			}
			set
			{
				monitoredPort = value;
			}
		}

		/// <summary>
		/// Default is null.
		/// </summary>
		private string[] printers;
		public string[] Printers
		{
			get
			{
				return printers;
			}
			set
			{
				printers = value;
			}
		}

		/// <summary>
		/// Default is 600 seconds.
		/// </summary>
		private int timeout;
		public int Timeout
		{
			get
			{
				return timeout;
			}
			set
			{
				timeout = value;
			}
		}

		/// <summary>
		/// Default is false.
		/// </summary>
		private bool isPortMonitored;
		public bool IsPortMonitored
		{
			get
			{
				return isPortMonitored;
			}
			set
			{
				isPortMonitored = value;
			}
		}

		/// <summary>
		/// Default is true.
		/// </summary>
		private bool areFieldErrorsIgnored;
		public bool AreFieldErrorsIgnored
		{
			get
			{
				return areFieldErrorsIgnored;
			}
			set
			{
				areFieldErrorsIgnored = value;
			}
		}

		/// <summary>
		/// The defaut constructor.
		/// </summary>
		public EasylabelXMLConfiguration() : this(false) {}

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="MakeWritable">Whether the registry key is opened for writing.</param>
		public EasylabelXMLConfiguration(bool MakeWritable)
		{
			// First, attempt to open the existing registry key
			// in writable mode, depending upon the parameter.
			try
			{
				// When the key does not exist, OpenSubKey returns null rather than throwing. In
				// that case defaults are created through Read, not in this catch block.
				theKey = Registry.CurrentUser.OpenSubKey(
					@"Software\Briverix\XML Monitor", 
					isWritable = MakeWritable);
			}
			catch 
			{
				if (theKey == null)
				{
					// Write the default configuration.
					WriteDefaultConfiguration();
				}
			}

			// No separator is added here, so the file name is appended directly to whatever
			// AppPath() returns.
			dtdFileName = 
				Easylabel.CSharpLibrary.EasylabelAppPath.AppPath() + @"label.dtd";

			// Read runs after the open attempt, so the fields always come from the registry or
			// from the defaults.
			Read();
		}

		/// <summary>
		/// The destructor.
		/// </summary>
		~EasylabelXMLConfiguration()
		{
			// Releases the registry handle when the object is collected.
			if (theKey != null)
			{
				theKey.Close();
			}
		}

		/// <summary>
		/// Reads the values from the XML registry key.  If there is no registry key then it writes
		/// the default values to the registry instead.
		/// </summary>
		public void Read()
		{
			if (theKey != null)
			{
				// Flags are stored as DWORD 1 or 0, so only a stored 1 reads as true. The first
				// five casts expect their values to be present. The last two default to 0 when
				// absent, so they read as false.
				deleteXMLFiles = 1 == (int)theKey.GetValue(deleteXMLFilesKey);
				monitoredPath = (string)theKey.GetValue(monitoredPathKey);
				monitoredPort = (int)theKey.GetValue(monitoredPortKey);
				printers = (string[])theKey.GetValue(printersKey);
				timeout = (int)theKey.GetValue(timeoutKey);
				// A value of 0 here is a plain "monitor the folder" setting, not a missing one.
				isPortMonitored = 1 == (int)theKey.GetValue(isPortMonitoredKey, 0);
				areFieldErrorsIgnored = 1 == (int)theKey.GetValue(areFieldErrorsIgnoredKey, 0);
			}
			else
			{
				// Do this if the theKey is somehow not setup properly.
				// This should not happen, but if it does then simply
				// write the defaults to the registry and read.
				WriteDefaultConfiguration();
				// The second call reads back the values just written, so the fields end up holding
				// what the registry holds. If the key could not be created, the defaults stay.
				if (theKey != null)
					Read();
			}
		}

		/// <summary>
		/// The writes values to the XML registry key.
		/// </summary>
		public void Write()
		{
			// Nothing is saved unless the caller asked for a writable key when constructing this
			// object, or the defaults of a new key are being saved.
			if (theKey != null && isWritable)
			{
				// Lock any other threads from writing at this same time.
				lock(this)
				{
					// Booleans are saved as 1 or 0 to match the comparisons in Read.
					theKey.SetValue(deleteXMLFilesKey,			deleteXMLFiles == true ? 1 : 0);
					theKey.SetValue(monitoredPathKey,			monitoredPath);
					theKey.SetValue(monitoredPortKey,			monitoredPort);
					// The string array is stored as a multi-string value and is cast back to
					// string[] in Read.
					theKey.SetValue(printersKey,				printers);
					theKey.SetValue(timeoutKey,					timeout);
					theKey.SetValue(isPortMonitoredKey,			isPortMonitored == true ? 1 : 0);
					theKey.SetValue(areFieldErrorsIgnoredKey,	areFieldErrorsIgnored == true ? 1 : 0);
				}
			}
		}

		/// <summary>
		/// Sets the default configuration values and writes them to a newly
		/// created registry key.
		/// </summary>
		private void WriteDefaultConfiguration()
		{
			deleteXMLFiles = true;

			// The shared documents folder, the same for all users.
			monitoredPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

			// The printer port.
			monitoredPort = 9100;

			// The Easylabel printer name.
			printers = new string[] { "" };
			// In seconds.
			timeout = 600;

			isPortMonitored = false;
			areFieldErrorsIgnored = true;

			// Attempt to open the new registry key and write the configuration.
			try
			{
				// CreateSubKey opens the key if it already exists, so this does not wipe other
				// values under it.
				theKey = Registry.CurrentUser.CreateSubKey(
					@"Software\Briverix\XML Monitor");

				// Now write the configuration. The new key is writable, so the defaults are saved
				// even for a read-only configuration, which stays read-only afterwards.
				bool wasWritable = isWritable;
				isWritable = true;
				Write();
				isWritable = wasWritable;
			}
			catch (Exception)
			{
			}
		}
	}
}
