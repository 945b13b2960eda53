/*
 * Stores the details of a deleted license as an encrypted receipt file. DeleteReceiptData is
 * serialized to XML and zipped together with the raw context bytes, and the zip is passed to the
 * LicenseReceipt base, which encrypts it to a .EasyRcpt file named after the serial. Reading
 * reverses the steps: the base decrypts into a temporary stream, the header type is checked, and
 * the XML entry is deserialized back into Data. The default path is on the desktop; the backup
 * path is in the shared documents folder, or else in the user's documents.
 */
namespace Briverix.Easylabel.Licensing
{
    using Briverix.Easylabel.Utils;
    using System;
    using System.Linq;
    using System.IO;
    using System.IO.Compression;
    using System.Xml.Serialization;
    using System.Security.Cryptography;
    using System.Resources;
    using WibuKeyID;


    /// <summary>
    /// Public settable properties and the implicit parameterless constructor are what XmlSerializer
    /// needs here; a value a caller never sets is written to the XML with its "" or -1 default.
    /// </summary>
    public class DeleteReceiptData
    {
        public string Time { get; set; } = "";

        public string ProgramType { get; set; } = "";

        public string Serial { get; set; } = "";

        public int LicenseId { get; set; } = -1;

        public int UserCount { get; set; } = -1;

        public int PrinterCount { get; set; } = -1;

        public string StartDate { get; set; } = "";

        public string ExpireDate { get; set; } = "";


        public string MachineName { get; set; } = "";

        public string OsVersion { get; set; } = "";

        public string UserName { get; set; } = "";

        /// <summary>
        /// Save writes this as its own zip entry, so the empty default produces a zero-length entry
        /// rather than a null reference.
        /// </summary>
        public byte[] ContextFile { get; set; } = new byte[0];

    }

    internal class DeleteReceipt : LicenseReceipt, IDisposable
    {

        public DeleteReceiptData Data { get; set; } = new DeleteReceiptData();

        public string DefaultPath { get => GetDefaultReceiptPath(); }

        public string BackupPath { get => GetBackupReceiptPath(); }

        /// <summary>
        /// Only Done reads as true; assigning false always sets Pending, so any other status read
        /// through this property also shows as false.
        /// </summary>
        public bool Done
        {
            get => Status == LicenseReceiptStatus.Done;
            set => Status = value
                ? LicenseReceiptStatus.Done
                : LicenseReceiptStatus.Pending;
        }

        /// <summary>
        /// Type and Status start as Delete and Pending, and the path constructor then replaces both
        /// with the values stored in the file.
        /// </summary>
        public DeleteReceipt()
        {
            Type = LicenseReceiptType.Delete;
            Status = LicenseReceiptStatus.Pending;
        }

        public DeleteReceipt(string path) : this() { Load(path); }

        public DeleteReceipt(DeleteReceiptData data) : this() { Data = data; }

        /// <summary>
        /// Writes the pending receipt to the desktop; an existing receipt of the same serial is kept.
        /// </summary>
        public void Write() => Save(DefaultPath);

        /// <summary>
        /// Unlike Write, this passes overwrite true, so the receipt already at the default path is
        /// replaced and the new status persists.
        /// </summary>
        public void UpdateStatus(LicenseReceiptStatus status)
        {
            Status = status;
            Save(DefaultPath, true);
        }

        /// <summary>
        /// Nothing is held open between writes.
        /// </summary>
        public void Dispose() { }

        override public void Load(string path)
        {
            // The temporary stream deletes its file when disposed, so the decrypted payload exists
            // only inside this using block.
            using (Stream content = CreateTempFileStream())
            {
                Load(path, content);

                // Load(path, content) leaves the position after the copied payload, so it is
                // rewound for the zip reader to start at the beginning.
                content.Position = 0;

                // The header type is checked before the zip is opened, so a file holding another
                // receipt type is rejected before its payload is parsed.
                if (Type != LicenseReceiptType.Delete)
                {
                    throw new Exception("The receipt file was not a delete receipt");
                }

                // leaveOpen true keeps the temp stream alive past the archive, so the outer using
                // remains responsible for disposing it.
                using (ZipArchive archive = new ZipArchive(content, ZipArchiveMode.Read, true))
                using (Stream receiptEntry = archive.GetEntry("receipt.xml").Open())
                {
                    XmlSerializer receiptSerializer = new XmlSerializer(Data.GetType());
                    Data = (DeleteReceiptData)receiptSerializer.Deserialize(receiptEntry);
                }
            }
        }

        override public void Save(string path, bool overwrite = false)
        {
            using (Stream content = CreateTempFileStream())
            {
                // The archive must be disposed before rewinding, because disposing it writes the
                // zip's central directory; leaveOpen keeps content usable for the encryption step.
                using (ZipArchive archive = new ZipArchive(content, ZipArchiveMode.Create, true))
                {
                    using (Stream receiptEntry = archive.CreateEntry("receipt.xml").Open())
                    {
                        XmlSerializer receiptSerializer = new XmlSerializer(Data.GetType());
                        receiptSerializer.Serialize(receiptEntry, Data);
                    }

                    using (Stream contextFileEntry = archive.CreateEntry(GetContextFilename()).Open())
                    {
                        contextFileEntry.Write(Data.ContextFile, 0, Data.ContextFile.Length);
                    }
                }

                content.Position = 0;

                Save(path, content, overwrite);
            }
        }

        /// <summary>
        /// The name follows the serial, so Serial "1234" gives EASYLABEL_1234.WibuCmRaC inside the
        /// zip and EASYLABEL_1234.EasyRcpt as the receipt file name.
        /// </summary>
        private string GetContextFilename() => $"EASYLABEL_{Data.Serial}.WibuCmRaC";

        private string GetDefaultFilename() => $"EASYLABEL_{Data.Serial}.EasyRcpt";

        /// <summary>
        /// GetFolderPath returns an empty string when the folder does not exist on this system, and
        /// null is returned then so callers can try another folder.
        /// </summary>
        private string GetReceiptPath(Environment.SpecialFolder folder)
        {
            string filename = GetDefaultFilename();
            string dirname = Environment.GetFolderPath(folder);

            if ("" == dirname)
            {
                return null;
            }

            return Path.Combine(dirname, filename);
        }

        /// <summary>
        /// The query is lazy, so FirstOrDefault stops at the first folder that gives a path:
        /// Personal is only looked up if CommonDocuments gives nothing, and null is returned if
        /// neither does.
        /// </summary>
        private string GetBackupReceiptPath()
        {
            var paths = from folder in new[] {
                Environment.SpecialFolder.CommonDocuments,
                Environment.SpecialFolder.Personal
            }
                        select GetReceiptPath(folder);

            return paths.FirstOrDefault(p => p != null);
        }

        /// <summary>
        /// Unlike the backup path, a missing desktop folder throws here instead of yielding null.
        /// </summary>
        private string GetDefaultReceiptPath()
        {
            return GetReceiptPath(Environment.SpecialFolder.Desktop) ?? throw new Exception("Could not build default delete receipt path.");
        }

    }
}
