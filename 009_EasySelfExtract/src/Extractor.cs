/*
 * Opens the running executable as a zip archive, reads its index.xml into the index model, and on
 * request unpacks every entry into a folder under the temp path. The archive stays open until
 * Dispose, so OpenItem works both before and after Extract.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Xml.Serialization;

namespace EasySelfExtract {
    class Extractor : IDisposable {
        private readonly string thisExe;
        private readonly string extractDir;
        private readonly ZipArchive zipArchive;
        private readonly SelfExtractIndex index;

        public string ExtractDir { get { return extractDir; } }
        public SelfExtractIndex Index { get { return index; } }

        public Extractor() {
            thisExe = Assembly.GetExecutingAssembly().Location;
            // For a program named setup.exe the folder is the temp path plus setup.
            extractDir = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(thisExe));
            var thisExeStream = File.Open(thisExe, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            zipArchive = new ZipArchive(thisExeStream, ZipArchiveMode.Read, false);

            using (Stream stream = OpenItem("index.xml")) {
                var serializer = new XmlSerializer(typeof(SelfExtractIndex));
                index = (SelfExtractIndex)serializer.Deserialize(stream);
            }
        }

        public void Dispose() {
            zipArchive.Dispose();
        }

        public Stream OpenItem(string relPath) {
            // A path with no entry makes GetEntry return null, so this call throws.
            return zipArchive.GetEntry(relPath).Open();
        }

        public void Extract() {
            // clear out old contents of the temp dir, if any exist
            if (Directory.Exists(extractDir)) {
                // ExtractToDirectory throws on a file that already exists, so a leftover folder is
                // removed first.
                Directory.Delete(extractDir, true);
            }

            zipArchive.ExtractToDirectory(extractDir);
        }
    }
}
