/*
 * Packs data as a four-byte length header plus a Deflate stream and carries it as Base64 text,
 * either as strings in memory or in place on disk. Compress and Decompress are the string pair.
 * CompressFile and DecompressFile replace a file by way of a .tmp file beside it, working in
 * 120000-byte blocks so that separately encoded Base64 blocks join into one valid string.
 */
using System;
using System.Text;
using System.IO.Compression;
using System.IO;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// funkce pro komprimaci a dekomprimaci
    /// </summary>
    public class CompressionHelper
    {

        #region Static Methods

        /// <summary>
        /// The header holds the input length in the machine's byte order, and Decompress reads it
        /// back to size its buffer.
        /// </summary>
        public static string Compress(byte[] buffer)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(BitConverter.GetBytes(buffer.Length), 0, 4);
            // leaveOpen keeps ms usable after the using block, and disposing zip there writes its
            // final block, which must happen before ms is read back.
            using (DeflateStream zip = new DeflateStream(ms, CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            ms.Position = 0;
            Byte[] compressed = new Byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            return Convert.ToBase64String(compressed);
        }

        public static string Compress(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            return Compress(buffer);
        }

        /// <summary>
        /// Splitting on '=' accepts several Base64 strings joined together, each with its own
        /// padding; each piece is re-padded, decoded and appended in order before the header is
        /// read.
        /// </summary>
        public static string Decompress(string compressedText)
        {
            MemoryStream ms = new MemoryStream();

            foreach (string text in compressedText.Split('='))
            {
                if (!string.IsNullOrEmpty(text))
                {
                    // Example: a 6-character piece gives 6 % 4 = 2 and is padded to 6 + 4 - 2 = 8
                    // characters.
                    byte[] zippedData = Convert.FromBase64String(text.Length % 4 == 0 ? text : text.PadRight(text.Length + 4 - (text.Length % 4), '='));
                    ms.Write(zippedData, 0, zippedData.Length);
                }
            }
            ms.Position = 0;

            byte[] buffer = new byte[4];
            ms.Read(buffer, 0, 4);
            int count = BitConverter.ToInt32(buffer, 0);

            byte[] data = new byte[count];
            using (DeflateStream zip = new DeflateStream(ms, CompressionMode.Decompress))
            {
                // A single Read may return fewer bytes than asked for, so it is repeated until the
                // buffer is full or the data ends.
                int read = 0, numRead;
                while (read < data.Length && (numRead = zip.Read(data, read, data.Length - read)) != 0)
                    read += numRead;
            }

            // All count bytes are decoded as UTF-8 text, so this pairs with Compress(string).
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        /// <summary>
        /// Compress file in stream, compression runs at first, so you want to add something beore or after
        /// compressed part, you should done it here
        /// </summary>
        /// <param name="fileName">File we want to compress</param>
        /// <param name="prefixToAdd">Text to add at the 
        /// begining of compressed file</param>
        /// <param name="suffixToAdd">Textto add at the 
        /// end of compressed file</param>
        public static void CompressFile(string fileName, string prefixToAdd, string suffixToAdd)
        {
            if (!File.Exists(fileName))
                throw new IOException("File " + fileName + " does not exist!");
            FileStream inStream = File.OpenRead(fileName);
            FileStream fileStream = File.Create(fileName + ".tmp");

            // First 4 bytes are original size
            fileStream.Write(BitConverter.GetBytes(inStream.Length + Encoding.UTF8.GetByteCount(prefixToAdd) + Encoding.UTF8.GetByteCount(suffixToAdd)), 0, 4);

            // The header written above counts prefix, file and suffix bytes; the sum is a long, so
            // GetBytes yields eight bytes and only the first four are written, the width
            // Decompress reads.
            DeflateStream zip = new DeflateStream(fileStream, CompressionMode.Compress);

            if (!String.IsNullOrEmpty(prefixToAdd))
            {
                byte[] bufferPrefix = Encoding.UTF8.GetBytes(prefixToAdd);
                zip.Write(bufferPrefix, 0, bufferPrefix.Length);
            }

            // 120000 is a multiple of 3, so each full block encodes to 160000 characters with no
            // '=' padding, and only the last block can end in padding.
            byte[] buffer = new byte[120000];
            int numRead;
            while ((numRead = inStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                zip.Write(buffer, 0, numRead);
            }

            if (!String.IsNullOrEmpty(suffixToAdd))
            {
                byte[] bufferSuffix = Encoding.UTF8.GetBytes(suffixToAdd);
                zip.Write(bufferSuffix, 0, bufferSuffix.Length);
            }

            // Closing zip writes the final Deflate block; because it was created without
            // leaveOpen, this also closes fileStream.
            zip.Close();
            inStream.Close();
            fileStream.Close();
            // The original is deleted only after the compressed .tmp copy has been fully written.
            File.Delete(fileName);
            // Convert to base 64
            inStream = File.OpenRead(fileName + ".tmp");
            fileStream = File.Create(fileName);
            // buffer 120 000 if divisible by 4, otherwise add padding when converting to string
            int numReadConvert;
            while ((numReadConvert = inStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                string base64Buffer = Convert.ToBase64String(buffer, 0, numReadConvert);
                byte[] outBuffer = Encoding.UTF8.GetBytes(base64Buffer);
                fileStream.Write(outBuffer, 0, outBuffer.Length);
            }
            inStream.Close();
            fileStream.Close();
            File.Delete(fileName + ".tmp");
        }

        public static void CompressFile(string fileName)
        {
            CompressFile(fileName, "", "");
        }

        /// <summary>
        /// Expects Base64 text as written by CompressFile; the restored file keeps any prefix and
        /// suffix that CompressFile added.
        /// </summary>
        public static void DecompressFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new IOException("File " + fileName + " does not exist!");
            FileStream tempStream = File.OpenRead(fileName);
            FileStream origStream = File.OpenWrite(fileName + ".tmp");

            // Convert to zipped file
            int numRead = 0;
            byte[] buffer = new byte[120000];

            // read block
            while ((numRead = tempStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                try
                {
                    // Decoding each block on its own works because 120000 is a multiple of 4 and,
                    // in CompressFile output, padding occurs only at the very end.
                    byte[] outBuffer = Convert.FromBase64String(Encoding.UTF8.GetString(buffer, 0, numRead));
                    origStream.Write(outBuffer, 0, outBuffer.Length);
                }
                catch (Exception ex)
                {
                    tempStream.Close();
                    origStream.Close();
                    throw new Exception("ERROR: CompressionHelper.DecompressFile - predany soubor neni spravne kodovan do Base64, bloky " +
                        "musi byt kodovany po nasobcich 4!", ex);
                }
            }
            tempStream.Close();
            origStream.Close();
            tempStream = File.OpenRead(fileName + ".tmp");
            // Skips the size header; the output is streamed, so the size is not needed here.
            tempStream.Position = 4;
            File.Delete(fileName);
            origStream = File.OpenWrite(fileName);

            // Now decompress file
            DeflateStream zip = new DeflateStream(tempStream, CompressionMode.Decompress, true);
            while ((numRead = zip.Read(buffer, 0, buffer.Length)) != 0)
            {
                origStream.Write(buffer, 0, numRead);
            }
            tempStream.Close();
            zip.Close();
            origStream.Close();
            File.Delete(fileName + ".tmp");
        }
        #endregion
    }
}
