namespace Mivotor.Torrerix.DDK.Implementation
{
    using System;
    using System.Text;

    using Mivotor.Torrerix.Symbols;

    /// <summary>
    /// Builds the blob ID once in the constructor and keeps it immutable; every part that goes into
    /// it is checked to be ASCII only.
    /// </summary>
    internal class BlobDataId : IBlobDataID
    {
        /// <summary>
        /// This class is used to get the custom data blob ID.
        /// The representation of this ID is: DriverId\SymbolName\DataTypeId.
        /// </summary>
        internal BlobDataId(string driverId, string symbolName, string dataTypeId)
        {
            if (string.IsNullOrEmpty(driverId))
            {
                throw new ArgumentNullException("driverId");
            }

            if (string.IsNullOrEmpty(symbolName))
            {
                throw new ArgumentNullException("symbolName");
            }

            // Only the driver ID and symbol name are required. An empty data type ID drops the
            // last segment together with its separator, so "drv" and "sym" give "drv\sym" rather
            // than "drv\sym\".
            this.CheckIdForNoneAsciiChars(driverId);
            this.CheckIdForNoneAsciiChars(symbolName);

            if (string.IsNullOrEmpty(dataTypeId))
            {
                this.m_BlobId = driverId + BlobDataId.Separator + symbolName;
            }
            else
            {
                this.CheckIdForNoneAsciiChars(dataTypeId);
                this.m_BlobId = driverId + BlobDataId.Separator + symbolName + BlobDataId.Separator + dataTypeId;
            }
        }

        /// <summary>
        /// Gets the custom data blob ID as string.
        /// </summary>
        /// <returns>Symbol ID as string</returns>
        public string GetId()
        {
            return this.m_BlobId;
        }

        /// <summary>
        /// Checks whether the given ID contains characters, for which no mapping to ANSI is defined.
        /// In other words, the method checks whether the given string contains non-ASCII characters.
        /// </summary>
        /// <param name="id">Id to check.</param>
        private void CheckIdForNoneAsciiChars(string id)
        {
            try
            {
                // The ASCII encoding is set up with an exception fallback, so this call raises
                // EncoderFallbackException for any non-ASCII character. The byte count itself is
                // discarded; the call is made only for that possible exception.
                Encoding.GetEncoding("us-ascii", EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback).GetByteCount(id);
            }
            catch (EncoderFallbackException exception)
            {
                // The doubled braces are format escapes and come out as single braces in the
                // message.
                var message = string.Format("ID for custom data blob must contain only A-Z, a-z, 0-9, the characters !\"#$%&'()*+,-./:;<=>?@[\\]^_`{{|}}~ and space.");
                throw new ArgumentException(message, exception);
            }
        }

        /// <summary>
        /// Separator between the parts of the blob ID.
        /// </summary>
        private const string Separator = "\\";

        /// <summary>
        /// Stores the custom data blob ID as string.
        /// </summary>
        private readonly string m_BlobId;
    }
}
