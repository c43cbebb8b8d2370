using System;
using System.IO;
using System.Xml.Linq;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// Reads the configuration files that a program keeps beside its executable.
    /// </summary>
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Reads <paramref name="fileName"/> (relative names are taken from the program's folder) and
        /// hands its root element to <paramref name="read"/>. A missing file or a root element of
        /// another name gives the default of <typeparamref name="T"/>; a file that is not XML throws.
        /// </summary>
        public static T ReadRootElement<T>(string fileName, string rootElementName, Func<XElement, T> read)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (read == null)
            {
                throw new ArgumentNullException("read");
            }

            string path = Path.IsPathRooted(fileName)
                ? fileName
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (!File.Exists(path))
            {
                return default(T);
            }

            XElement root = XDocument.Load(path).Root;
            if (root == null || root.Name.LocalName != rootElementName)
            {
                return default(T);
            }
            return read(root);
        }
    }
}
