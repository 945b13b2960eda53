/*
 * Encrypts and decrypts receipt files in one fixed layout: four ASCII signature bytes, a
 * four-digit ASCII version, the AES IV, one encrypted header block holding type and status as
 * big-endian ints, and then the encrypted payload to the end of the file. Subclasses own the
 * payload format and call the protected Load and Save with a stream of plain bytes. Both
 * directions build AES-256 in CBC mode with PKCS7 padding from a key read out of the assembly's
 * resources. Writing goes to a self-deleting temporary file, which is copied to the target only
 * once it is complete. UnknownReceipt reads only the header, to learn the type and status of any
 * receipt file.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Resources;
using System.Reflection;
using WibuKeyID;

namespace Briverix.Easylabel.Licensing
{

    internal abstract class LicenseReceipt
    {
        private const string signature = "ELDR"; // EasyLabel Delete Receipt
        private const int latestVersion = 1;

        /// <summary>
        /// These are Null and None until a subclass constructor or Load sets them; Load takes both
        /// from the decrypted header.
        /// </summary>
        public LicenseReceiptType Type { get; protected set; } = LicenseReceiptType.Null;

        public LicenseReceiptStatus Status { get; protected set; } = LicenseReceiptStatus.None;

        public abstract void Load(string path);

        public abstract void Save(string path, bool overwrite = false);

        /// <summary>
        /// Fills Type and Status from the header and decrypts the rest of the file into content,
        /// leaving content positioned after the payload; a wrong signature or version throws before
        /// any decryption starts.
        /// </summary>
        protected void Load(string path, Stream content)
        {
            // FileShare.None keeps other processes from opening the file while it is parsed.
            using (FileStream reader = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            using (SymmetricAlgorithm crypto = CreateCryptoAlgorithm())
            {
                // Read the signature from file

                byte[] fileSignatureBytes = ReadBytes(reader, signature.Length);
                string fileSignature = Encoding.ASCII.GetString(fileSignatureBytes);
                if (fileSignature != signature)
                {
                    throw new Exception("Invalid file signature");
                }

                // Read the format version from file

                byte[] fileVersionBytes = ReadBytes(reader, 4);
                string fileVersionString = Encoding.ASCII.GetString(fileVersionBytes);
                // The version is stored as text, so the bytes "0001" parse to 1; non-digit bytes
                // make int.Parse throw a FormatException.
                int fileVersion = int.Parse(fileVersionString);
                if (fileVersion != latestVersion)
                {
                    throw new Exception("Invalid file version");
                }

                // Read the initialization vector and make the crypto state.

                crypto.IV = ReadBytes(reader, crypto.IV.Length);

                // Read the header from file

                using (MemoryStream headerRawStream = new MemoryStream(ReadBytes(reader, crypto.BlockSize / 8)))
                using (ICryptoTransform headerDecryptor = crypto.CreateDecryptor())
                using (CryptoStream headerCryptoStream = new CryptoStream(headerRawStream, headerDecryptor, CryptoStreamMode.Read))
                {
                    // The header is exactly one block: two 4-byte ints make 8 bytes, PKCS7 pads
                    // them to 16, and 16 is BlockSize/8 for a 128-bit block, so the plain header
                    // must stay under 16 bytes to fit this single-block read.
                    Type = (LicenseReceiptType)ReadIntBE(headerCryptoStream);
                    Status = (LicenseReceiptStatus)ReadIntBE(headerCryptoStream);
                }

                // Read the actual payload from file

                using (ICryptoTransform contentDecryptor = crypto.CreateDecryptor())
                using (CryptoStream contentCryptoStream = new CryptoStream(reader, contentDecryptor, CryptoStreamMode.Read))
                {
                    // A fresh decryptor with the same key and IV, matching Save, reads from where
                    // the header block ended through to the end of the file.
                    contentCryptoStream.CopyTo(content);
                }
            }
        }

        /// <summary>
        /// Everything is written to a temp file first; File.Copy with overwrite false throws if
        /// path already exists, so an existing receipt is left untouched.
        /// </summary>
        protected void Save(string path, Stream content, bool overwrite = false)
        {
            using (FileStream writer = CreateTempFileStream())
            using (SymmetricAlgorithm crypto = CreateCryptoAlgorithm())
            {
                byte[] fileSignatureBytes = Encoding.ASCII.GetBytes(signature);
                writer.Write(fileSignatureBytes, 0, fileSignatureBytes.Length);

                // d4 pads to four digits, so version 1 is written as "0001", which is the four
                // bytes Load reads back.
                string fileVersionString = string.Format("{0:d4}", latestVersion);
                byte[] fileVersionBytes = Encoding.ASCII.GetBytes(fileVersionString);
                writer.Write(fileVersionBytes, 0, fileVersionBytes.Length);

                // The IV is stored unencrypted so Load can set the same one before decrypting the
                // header and payload.
                byte[] cryptoIV = crypto.IV;
                writer.Write(cryptoIV, 0, cryptoIV.Length);

                using (ICryptoTransform headerEncryptor = crypto.CreateEncryptor())
                using (MemoryStream headerCacheStream = new MemoryStream())
                using (CryptoStream headerCryptoStream = new CryptoStream(headerCacheStream, headerEncryptor, CryptoStreamMode.Write))
                {
                    WriteIntBE(headerCryptoStream, (int)Type);
                    WriteIntBE(headerCryptoStream, (int)Status);

                    // FlushFinalBlock adds the padding, so afterwards the position equals the
                    // encrypted header size, 16 bytes for the 8 written.
                    headerCryptoStream.FlushFinalBlock();

                    long headerEncryptedSize = headerCacheStream.Position;

                    headerCacheStream.Position = 0;
                    // Copies the encrypted header from the start of the memory stream into the
                    // file, directly after the IV.
                    headerCacheStream.CopyTo(writer);
                    headerCacheStream.Position = headerEncryptedSize;
                }

                using (ICryptoTransform contentEncryptor = crypto.CreateEncryptor())
                using (CryptoStream contentCryptoStream = new CryptoStream(writer, contentEncryptor, CryptoStreamMode.Write))
                {
                    content.CopyTo(contentCryptoStream);
                    // The padded last block is only produced by FlushFinalBlock, so it has to run
                    // before the file is copied.
                    contentCryptoStream.FlushFinalBlock();
                    // The temp stream is still open at this point, and its FileShare.Read is what
                    // allows File.Copy to read it.
                    File.Copy(writer.Name, path, overwrite);
                }
            }
        }

        /// <summary>
        /// GetTempFileName creates an empty file and returns its name, and DeleteOnClose removes
        /// that file when the stream is disposed, so the temp folder is left with no copy of the
        /// data.
        /// </summary>
        protected FileStream CreateTempFileStream()
        {
            string tempPath = Path.GetTempFileName();
            return new FileStream(
                tempPath,
                FileMode.Open,
                FileAccess.ReadWrite,
                FileShare.Read,
                4096,
                FileOptions.SequentialScan | FileOptions.DeleteOnClose);
        }

        private static int ReadIntBE(Stream stream)
        {
            // Reads a normal signed int (4 bytes) from the stream in big endian form.
            // This has to be done on all platforms to avoid breaking existing delete receipts (.EasyRcpt).

            byte[] data = ReadBytes(stream, 4);
            // Each byte is shifted in from the right: 00 00 01 02 builds 0, 0, 1, then 1<<8|2 =
            // 258, and FF FF FF FF gives -1 because shifting an int never raises an overflow.
            int result = 0;

            for (int i = 0; i < 4; ++i)
            {
                result <<= 8;
                result |= data[i];
            }

            return result;
        }

        private static void WriteIntBE(Stream stream, int value)
        {
            // Writes a normal signed int (4 bytes) to the stream in big endian form.
            // This has to be done on all platforms to avoid breaking existing delete receipts (.EasyRcpt).

            for (int i = 3; i >= 0; --i)
            {
                // The highest byte goes first, so 258 is written as 00 00 01 02, the order
                // ReadIntBE expects.
                stream.WriteByte((byte)((value >> (i * 8)) & 0xFF));
            }
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked for, so the loop keeps reading at offset
        /// Length - toRead until all bytes arrive; a read of 0 means the stream ended early, and
        /// toRead 0 returns an empty array.
        /// </summary>
        private static byte[] ReadBytes(Stream stream, int toRead)
        {
            byte[] result = new byte[toRead];
            while (toRead > 0)
            {
                int read = stream.Read(result, result.Length - toRead, toRead);
                if (read == 0)
                {
                    throw new EndOfStreamException(
                        "Reached the end of stream before the requested number of bytes.");
                }
                toRead -= read;
            }
            return result;
        }

        /// <summary>
        /// Loads the byte array named RcptKey from the LicenseTool resources embedded in the same
        /// assembly as this class.
        /// </summary>
        private static byte[] GetEncryptKey()
        {
            ResourceManager rm = new ResourceManager("LicenseTool.Properties.Resources", typeof(LicenseReceipt).Assembly);
            return (byte[])rm.GetObject("RcptKey");
        }

        private static SymmetricAlgorithm CreateCryptoAlgorithm()
        {
            byte[] key = GetEncryptKey();

            Aes crypto = Aes.Create();
            // This is an ownership handoff: crypto is set to null once it is configured, so
            // finally disposes it only if a setter threw, for example the Key setter when the key
            // is not 32 bytes for KeySize 256.
            try
            {
                crypto.Mode = CipherMode.CBC;
                crypto.Padding = PaddingMode.PKCS7;
                crypto.KeySize = 256;
                crypto.BlockSize = 128;
                crypto.Key = key;
                Aes result = crypto;
                crypto = null;
                return result;
            }
            finally
            {
                // The key array is wiped whether setup succeeded or not.
                Array.Clear(key, 0, key.Length);
                crypto?.Dispose();
            }
        }

    }

    /// <summary>
    /// Lets callers read the type and status of any receipt file without knowing its payload
    /// format.
    /// </summary>
    internal class UnknownReceipt : LicenseReceipt
    {

        public UnknownReceipt() : base() { }

        public UnknownReceipt(string path) : this() { Load(path); }

        /// <summary>
        /// Stream.Null discards the decrypted payload, so only the header values are kept, although
        /// the whole file is still read and decrypted.
        /// </summary>
        override public void Load(string path) => Load(path, Stream.Null);

        override public void Save(string path, bool overwrite = false) => throw new NotSupportedException("An unknown receipt cannot be saved.");

    }
}
