/*
 * Immutable name-and-version pair for a firmware file, with both values fixed at construction and
 * a combined label for display.
 */
using System;

namespace Mivotor.Corona.Config {
    public class FirmwareFile {

        #region member variables

        private readonly string m_Name;
        private readonly string m_Version;

        #endregion

        #region construction

        public FirmwareFile(string name, string version) {
            m_Name = name;
            m_Version = version;
        }
        #endregion

        #region public properties

        public string Name {
            get {
                return m_Name;
            }
        }

        public string Version {
            get {
                return m_Version;
            }
        }

        /// <summary>
        /// Concatenates both parts, for example name "a" and version "1.2" give "a, Version: 1.2";
        /// a null part adds nothing to the text.
        /// </summary>
        public string DisplayName {
            get {
                return this.Name + ", Version: " + this.Version;
            }
        }
        #endregion
    }

}
