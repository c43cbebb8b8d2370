/*
 * Holds two small records: VirtualFile wraps a changeable name and compares case-insensitively
 * under the invariant culture, while FirmwareFile pairs a fixed name and version and builds a
 * label from them.
 */
namespace Mivotor.Torrerix.DDK.DriverConfig
{
    using System;

    public class VirtualFile
    {
        private String m_Name;

        public VirtualFile(String name)
        {
            m_Name = name;
        }
        public String Name
        {
            get
            {
                return m_Name;
            }
            // Changing the name after the file is placed in a hashed collection changes its hash,
            // so the collection may no longer find it.
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// A null or non-VirtualFile argument gives false; names that differ only in case, such as
        /// "Run1" and "RUN1", count as equal, and so do two null names.
        /// </summary>
        public override bool Equals(Object obj)
        {
            VirtualFile file = obj as VirtualFile;
            if (file == null)
            {
                return false;
            }

            if (String.Compare(file.Name, this.Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the name as Equals compares it, so files that Equals calls equal get equal
            // hashes.
            return m_Name == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(m_Name);
        }
    }

    public class FirmwareFile
    {
        private String m_Name;
        private String m_Version;

        public FirmwareFile(String name, String version)
        {
            m_Name = name;
            m_Version = version;
        }

        public String Name
        {
            get
            {
                return m_Name;
            }
        }

        public String Version
        {
            get
            {
                return m_Version;
            }
        }

        public String DisplayName
        {
            get
            {
                // With name "fw" and version "1.2" this gives "fw, Version: 1.2"; a null part adds
                // no text.
                return m_Name + ", Version: " + m_Version;
            }
        }
    }
}
