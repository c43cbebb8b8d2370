using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GC7890Toolbox
{
    /// <summary>
    /// Compression class that compresses and uncompresses in memory arrays or
    /// strings.
    /// 
    /// Provides Compress and Decompress methods that accept and return byte
    /// arrays or strings.
    /// </summary>
    /// 
    public class Compressor
    {
        public enum CompressionMethod
        { Default, GZip, Deflate };

        /// <summary>
        /// Uncompresses a compressed byte array into a byte array.
        /// </summary>
        /// <param name="CompressedByteBuffer">Buffer to uncompress</param>
        /// <returns>byte[]</returns>
        public static byte[] DecompressToByteArray(byte[] CompressedByteBuffer,
            CompressionMethod CompMethod)
        {

            byte[] WriteBuffer = null;
            int TotalWriteBytes = 0;

            // Both streams are opened with leaveOpen true, so the MemoryStream stays usable;
            // neither stream is disposed here.
            MemoryStream ms = new MemoryStream(CompressedByteBuffer);
            GZipStream gunzip = null;
            DeflateStream unDeflate = null;

            if (CompMethod == CompressionMethod.Deflate)
                unDeflate = new DeflateStream(ms,
                            CompressionMode.Decompress, true);
            else
                gunzip = new GZipStream(ms,
                             CompressionMode.Decompress, true);


            int nRead = 0;
            // Reads in chunks the size of the compressed input until Read returns 0. Each chunk is
            // trimmed to the bytes read and appended, so the last pass appends an empty array.
            do
            {
                // Any method other than Deflate, including Default, uses GZip.
                byte[] TempBuffer = new byte[CompressedByteBuffer.Length];
                if (CompMethod == CompressionMethod.Deflate)
                    nRead = unDeflate.Read(
                        TempBuffer, 0, CompressedByteBuffer.Length);
                else
                    nRead = gunzip.Read(
                        TempBuffer, 0, CompressedByteBuffer.Length);

                Array.Resize(ref TempBuffer, nRead);
                Append(ref WriteBuffer, TempBuffer);
                TotalWriteBytes += nRead;
            }
            while (nRead > 0);



            // Copies exactly TotalWriteBytes bytes. If the input decompresses to nothing,
            // TotalWriteBytes is 0 and an empty array is returned.
            byte[] buffer = new byte[TotalWriteBytes];
            for (int i = 0; i < TotalWriteBytes; i++)
                buffer[i] = WriteBuffer[i];

            return buffer;
        }


        /// <summary>
        /// Uncompresses a compressed byte array into a UTF-8 string value.
        /// </summary>
        /// <param name="CompressedByteBuffer">Buffer to uncompress</param>
        /// <returns>string</returns>
        public static string DecompressToString(byte[] CompressedByteBuffer,
                CompressionMethod CompMethod)
        {
            byte[] buffer = DecompressToByteArray(CompressedByteBuffer, CompMethod);
            return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
        }

        #region Utility routines

        /// <summary>
        /// Appends one buffer onto another buffer
        /// </summary>
        /// <param name="Source">Buffer to append to</param>
        /// <param name="NewBuffer">Buffer that will be appended to Source</param>
        protected static void Append(ref byte[] Source, byte[] NewBuffer)
        {
            // On first use the new buffer is adopted by reference, not copied.
            if (Source == null)
            {
                Source = NewBuffer;
                return;
            }
            byte[] buffer = new byte[Source.Length + NewBuffer.Length];

            int x;
            for (x = 0; x < Source.Length; x++)
                buffer[x] = Source[x];
            for (int i = 0; x < Source.Length + NewBuffer.Length; x++, i++)
                buffer[x] = NewBuffer[i];

            Source = buffer;
        }

        #endregion

        #region Compress

        /// <summary>
        /// Compresses a string into a compressed byte array.
        /// 
        /// The string is encoded as UTF-8 before compressing.
        ///
        /// This method is not recommended for very large strings.
        /// </summary>
        /// <param name="sText">String to compress</param>
        /// <returns>byte[]</returns>
        public static byte[] Compress(string sText, CompressionMethod CompMethod)
        {
            // Encodes as UTF-8 so DecompressToString, which decodes UTF-8, returns the same text.
            return Compress(Encoding.UTF8.GetBytes(sText), CompMethod);
        }
        /// <summary>
        /// Compresses a byte array into a compressed byte array
        /// </summary>
        /// <param name="data">Bytes to compress</param>
        /// <returns>Compressed byte array</returns>
        public static byte[] Compress(byte[] data, CompressionMethod CompMethod)
        {
            MemoryStream ms = new MemoryStream();

            if (CompMethod == CompressionMethod.Deflate)
            {
                DeflateStream unDeflate = new DeflateStream(ms,
                    CompressionMode.Compress, true);

                unDeflate.Write(data, 0, data.Length);
                // Close must come before reading ms, since it flushes the final compressed block;
                // leaveOpen keeps ms alive after it.
                unDeflate.Close();
            }
            else
            {
                GZipStream gunzip = new GZipStream(ms,
                    CompressionMode.Compress, true);

                gunzip.Write(data, 0, data.Length);
                gunzip.Close();

            }


            byte[] temp = new byte[ms.Length];

            // Writing left the position at the end, so it is rewound before reading the whole
            // stream back.
            ms.Position = 0;
            ms.Read(temp, 0, (int)ms.Length);

            return temp;
        }


        #endregion
    }
}
