using System;
using System.IO;

namespace AssemblyMetadata
{
    /// <summary>
    /// Reads values from the binary resource "AssemblyMetadata.bin" embedded in this assembly (here: the
    /// stand-in key material of the logon tokens, src/AssemblyMetadata/AssemblyMetadata.bin.txt; not the
    /// product's).
    /// </summary>
    internal static class BinaryResourceReader
    {
        private const string ResourceName = "AssemblyMetadata.bin";

        private static byte[] s_Content;

        /// <summary>
        /// The little-endian 32-bit integer at <paramref name="offset"/>.
        /// </summary>
        public static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(Content, offset);
        }

        private static byte[] Content
        {
            get
            {
                if (s_Content == null)
                {
                    using (Stream stream = typeof(BinaryResourceReader).Assembly.GetManifestResourceStream(ResourceName))
                    {
                        if (stream == null)
                        {
                            throw new InvalidOperationException("The resource " + ResourceName + " is missing.");
                        }
                        var content = new MemoryStream();
                        stream.CopyTo(content);
                        s_Content = content.ToArray();
                    }
                }
                return s_Content;
            }
        }
    }
}
