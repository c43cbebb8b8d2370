using System.IO;
using System.Security.Cryptography;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// The file fingerprint of the integrity check: SHA-1, the algorithm the integrity element names.
    /// </summary>
    public static class ShaHash
    {
        /// <summary>
        /// SHA-1 hash of a file's bytes from the given offset to its end.
        /// </summary>
        /// <param name="filePath">The file to hash.</param>
        /// <param name="location">Byte offset where hashing starts (the gaml element).</param>
        /// <returns>The 20 hash bytes.</returns>
        public static byte[] GetShaHash(string filePath, int location)
        {
            using (var stream = File.OpenRead(filePath))
            using (var sha1 = SHA1.Create())
            {
                stream.Seek(location, SeekOrigin.Begin);
                return sha1.ComputeHash(stream);
            }
        }
    }
}
