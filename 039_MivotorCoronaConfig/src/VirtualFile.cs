/*
 * Holds a virtual file's name and defines equality by that name alone, ignoring case under the
 * current culture, so "Data" and "DATA" count as the same file.
 */
using System;

namespace Mivotor.Corona.Config {
    public class VirtualFile {

        #region member variables

        private string m_Name;

        #endregion

        #region construction


        public VirtualFile(string name) {
            m_Name = name;
        }

        #endregion

        #region public properties

        public string Name {
            get {
                return m_Name;
            }
            set {
                m_Name = value;
            }
        }

        #endregion

        #region overrides

        /// <summary>
        /// Any object that is not a VirtualFile, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj) {
            VirtualFile A = obj as VirtualFile;
            if (A == null) {
                return false;
            }
            // Uses the current culture with case ignored, and two null names compare as equal.
            int result = string.Compare(A.Name, this.Name, true);
            if (result == 0) {
                return true;
            }
            else {
                return false;
            }
        }
        /// <summary>
        /// Hashes with the same culture and case rules as Equals so that equal instances hash
        /// alike; changing Name changes the hash.
        /// </summary>
        public override int GetHashCode() {
            if (this.Name == null) {
                return 0;
            }
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Name);
        }

        #endregion
    }
}
