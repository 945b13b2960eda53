/*
 * Loads a table of UI message strings from a binary language file and returns them by numeric
 * message ID. Each constructor resolves a file name and passes it to ChangeLanguageFile. That
 * method adds a default extension, tries the given directory and then the application path, and
 * either loads the file or shows an error and asks the application to exit. LoadLanguageFile fills
 * Messages in file order, so a string's position in the list is its ID.
 */
namespace Briverix.Easylabel.Language
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    using Briverix.Easylabel.CSharpLibrary;
    public partial class MessageStrings
    {
        private ushort languageID = 0xffff;
        /// <summary>
        /// Set from the file's second 16-bit word and widened to uint.
        /// </summary>
        private uint codepage;
        private ArrayList Messages = new ArrayList(5775);
        private string languageFileName;

        public MessageStrings()
        {
            // Reads the machine-wide default profile's setting; without the key or the value the
            // language is English.
            object value = Microsoft.Win32.Registry.Users.OpenSubKey(@".DEFAULT\Software\Briverix\EASYLABEL")?.GetValue("Language") ?? "English";
            this.ChangeLanguageFile((string)value);
        }

        public MessageStrings(string LanguageFileName)
        {
            this.ChangeLanguageFile(LanguageFileName);
        }

        public MessageStrings(string LanguageFileName, string DirectoryToSearch)
        {
            this.ChangeLanguageFile(LanguageFileName, DirectoryToSearch);
        }

        public void ChangeLanguageFile(string NewLanguageFileName)
        {
            string directoryName;
            try
            {
                // If BaseDirectory is unavailable the directory is empty, so Path.Combine yields
                // the bare file name and File.Exists checks it against the current working
                // directory.
                directoryName = AppDomain.CurrentDomain.BaseDirectory ?? "";
            }
            catch
            {
                directoryName = string.Empty;
            }
            this.ChangeLanguageFile(NewLanguageFileName, directoryName);
        }

        public void ChangeLanguageFile(string NewLanguageFileName, string DirectoryToSearch)
        {
            // A name with no extension gets ".uni": "English" becomes "English.uni", while
            // "English.txt" is kept as it is.
            if (!System.IO.Path.HasExtension(NewLanguageFileName))
            {
                NewLanguageFileName = System.IO.Path.ChangeExtension(NewLanguageFileName, ".uni");
            }
            this.languageFileName = System.IO.Path.Combine(DirectoryToSearch, NewLanguageFileName);
            if (!System.IO.File.Exists(this.languageFileName))
            {
                this.languageFileName = System.IO.Path.Combine(EasylabelAppPath.AppPath(), NewLanguageFileName);
                if (!System.IO.File.Exists(this.languageFileName))
                {
                    // The second directory in the message is taken from the fallback path that was
                    // just tried.
                    MessageBox.Show(string.Format("The language file {0} was not found in either {1} or {2}", NewLanguageFileName, DirectoryToSearch, System.IO.Path.GetDirectoryName(this.languageFileName)), "Language File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.Exit();
                    return;
                }
            }
            this.LoadLanguageFile();
        }

        public string GetTranslation(MessageID ID)
        {
            // The ID is cast to a zero-based list index, so an ID at or beyond the number of
            // loaded messages makes the ArrayList indexer throw.
            return (string)this.Messages[(int)ID];
        }

        private void LoadLanguageFile()
        {
            BinaryReader reader = new BinaryReader(File.OpenRead(this.languageFileName));
            try
            {
                StringBuilder builder = new StringBuilder();
                this.Messages.Clear();
                // The first 16-bit word of the header is read and discarded.
                reader.ReadUInt16();
                this.codepage = reader.ReadUInt16();
                while (true)
                {
                    // BinaryReader reads little-endian, so the bytes 48 00 69 00 00 00 produce
                    // "Hi" followed by the terminator.
                    int codeUnit = reader.ReadUInt16();
                    if (codeUnit == 0)
                    {
                        this.Messages.Add(builder.ToString());
                        // Reading stops once 0x168F (5775) messages are stored, matching the list's
                        // initial capacity; a file with fewer entries throws EndOfStreamException at
                        // the next read, and the file is closed all the same.
                        if (this.Messages.Count == 0x168F)
                        {
                            break;
                        }
                        // Clearing the builder keeps one message's text from running into the
                        // next.
                        builder.Remove(0, builder.Length);
                    }
                    else
                    {
                        // Each nonzero unit is appended as a UTF-16 char, so the two halves of a
                        // surrogate pair are copied unchanged.
                        builder.Append((char)codeUnit);
                    }
                }
            }
            finally
            {
                // Closing the reader also closes the file stream it wraps, including when the read
                // throws.
                reader.Close();
            }
        }

        public uint CodePage
        {
            get
            {
                return this.codepage;
            }
        }

        public ushort LanguageID
        {
            get
            {
                return this.languageID;
            }
        }

        public string LanguageFileName
        {
            get
            {
                return this.languageFileName;
            }
        }
    }
}
