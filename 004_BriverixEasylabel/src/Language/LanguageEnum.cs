using System;
using System.Resources;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Briverix.Easylabel.Language
{
	/// <summary>
	/// Builds three parallel arrays on construction; entry i of Languages, LanguageModuleNameList
	/// and LanguageIconList describe the same .uni file.
	/// </summary>
	public class LanguageEnum
	{
		#region enum constants
		/// <summary>
		/// Files whose trailing version text differs from this exact string are skipped.
		/// </summary>
		private const string VERSIONSTRING = "7.0.0";
		private const string LANGUAGEFILESUFFIX = ".uni";
		#endregion enum constants

		#region private attributes
		private string[] m_Languages;
		private string[] m_LanguageModuleNameList;
		private Icon[] m_LanguageIconList;
		#endregion private attributes

		#region constructors
		public LanguageEnum()
		{
			EnumLanguageFile();
		}

		#endregion

		#region properties
		/// <summary>
		/// List of Language DisplayNames e.g. Deutsch, English
		/// </summary>
		public string[] Languages
		{
			get { return m_Languages; }
		}

		/// <summary>
		/// List of corresponding .uni-Modulenames e.g. German, English
		/// </summary>
		public string[] LanguageModuleNameList
		{
			get { return m_LanguageModuleNameList; }
		}

		/// <summary>
		/// List of corresponding flag icons, loaded from the embedded resources named after the language modules
		/// </summary>
		public Icon[] LanguageIconList
		{
			get { return m_LanguageIconList; }
		}
		#endregion properties

		#region private members
		/// <summary>
		/// Scans the program dir for all vaild language-files (.uni) and fills the language lists including the flag icons 
		/// </summary>
		private void EnumLanguageFile()
		{
			string[] sFileList ;
			string sTemp;
			int nResult;
			int i = 0;
			try
			{
				// Searches the program's folder, whatever the working directory.
				sFileList = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.uni");

				//count of valid lng-files
				foreach (string sFile in sFileList)
				{
					// UInt16.MaxValue marks a rejected file; a first pass counts matches so the
					// arrays can be sized exactly.
					if( (nResult = checkLanguage(sFile)) != UInt16.MaxValue)
					{
						i++;
					}
				}
				// With no valid file the arrays stay null, so the properties return null rather
				// than empty arrays.
				if (i>0)
				{
					m_Languages = new string[i];
					m_LanguageIconList = new Icon[i];
					m_LanguageModuleNameList = new string[i];
				}
		
				// add real filenames
				i = 0;
				foreach (string sFile in sFileList)
				{
					// Each file is read again here, so the second pass must accept the same files
					// as the first or the index overruns the arrays.
					if( (nResult = checkLanguage(sFile)) != UInt16.MaxValue)
					{
						CultureInfo cInfo = new CultureInfo(nResult);
						m_Languages[i] = cInfo.DisplayName ;
						int pos = sFile.LastIndexOf('\\');
						if (pos!=-1)
						{
							sTemp = sFile.Substring(pos+1);

						}
						else
						{
							sTemp = sFile;
						}
						sTemp = sTemp.Remove(sTemp.Length - LANGUAGEFILESUFFIX.Length);
						// The flag icon is an embedded resource named after the module, e.g.
						// "German.uni" needs "German.ico"; a missing one aborts the remaining
						// entries.
						m_LanguageIconList[i] = new Icon( this.GetType(),sTemp + ".ico");
						m_LanguageModuleNameList[i++] = sTemp;
					}
				}			
			}
			catch(Exception ex2)
			{
				MessageBox.Show(ex2.Message);
			}
		}
		
		/// <summary>
		/// Returns the Language Identifier (LCID-Code)
		/// </summary>
		/// <param name="langFile"></param>
		/// <returns>LCID of the language file</returns>
		private int getLanguageID(string langFile)
		{
			BinaryReader br = null;
			string sLCID=null;
			int nReturn;

			try 
			{
				/* Datei öffnen */
				br = new BinaryReader(File.OpenRead(langFile));

				// Every second char from offset 3 is taken as a hex digit, four in all, giving the
				// LCID.
				br.BaseStream.Position=3;
				char[] lcidChars=br.ReadChars( 8 );
				for(int i=1;i<8;i+=2)
				{
					sLCID+=lcidChars[i].ToString();
				}
				nReturn = Convert.ToInt32(sLCID,16);

				
				/* Datei schließen */
				br.Close();

			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message);
				nReturn = UInt16.MaxValue;
			}
			finally
			{
				if (br != null)
					br.Close();
			}
			return nReturn;
		}

		/// <summary>
		/// Returns the END String of the language file, that contains the minimum Version for
		/// EasyLabel to load the file
		/// </summary>
		/// <param name="langFile"></param>
		/// <returns></returns>
		private string getLanguageFileVersion(string langFile)
		{
			BinaryReader br = null;
			string sVersion=null;

			try 
			{
				/* Datei öffnen */
				br = new BinaryReader(File.OpenRead(langFile));

				/* Nach 0800 suchen, 0800 kennzeichnet das Ende des Dateinamens im UNI-File */
				long i = br.BaseStream.Length-4;
				if(i < 0)
				{
					return null;
				}
				br.BaseStream.Position=i;
				// Steps backwards two bytes at a time until a zero char is found; the text after
				// it is the version.
				while(br.ReadChar() != 0)
				{
					br.BaseStream.Position = i;
					i -=2;
				}

				/* ausgeben der Versions-Daten */
				int laenge = (int) (br.BaseStream.Length - i - 6);
				char[] ausgabe = br.ReadChars(laenge);
				
				// Odd positions only are kept, dropping the interleaved bytes.
				for(int j=1;j<laenge;j+=2)
				{
					sVersion+=ausgabe[j].ToString();
				}

				/* Datei schließen */
				br.Close();

			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message);
				sVersion = "0.0.0";
			}
			finally
			{
				if (br != null)
					br.Close();
			}
			return sVersion;
		}

		/// <summary>
		/// Checks a .uni file for validity against minimum version
		/// </summary>
		/// <param name="langFile"></param>
		/// <returns></returns>
		private int checkLanguage(string langFile)
		{
			int nResult;
			try 
			{
				/* check version of the langfiles to avoid trouble with older ones */
				if(getLanguageFileVersion(langFile) != VERSIONSTRING)
				{
					return UInt16.MaxValue;
				}

				nResult = getLanguageID(langFile);
			}
			catch (Exception ex)
			{
				ex.GetBaseException();
				return UInt16.MaxValue;
			}
			return nResult;
		}
		#endregion private members
	}
	
}
