using System;

namespace Norrato.TOFDS
{
    /// <summary>
    /// An Open file event argument class
    /// </summary>
    public class OpenFileEventArgs : EventArgs
    {
        private string m_Filename;
        /// <summary>
        /// Filename
        /// </summary>
        public string Filename
        {
            get { return m_Filename; }
        }
        private bool m_OpenInNewWindow;
        /// <summary>
        /// Returns true if the desired filename should be open in a new window.
        /// </summary>
        public bool OpenInNewWindow
        {
            get { return m_OpenInNewWindow; }
        }

        /// <summary>
        /// Default ctor for an empty file Not OpenInNewWindow
        /// </summary>
        public OpenFileEventArgs()
        {
            this.m_Filename = string.Empty;
            this.m_OpenInNewWindow = false;
        }

        /// <summary>
        /// Constructor with value to decide if we open a new window or not
        /// </summary>
        /// <param name="_filename">Filename to watch out for open</param>
        /// <param name="_openInNewWindow">Whether or not to open new window</param>
        public OpenFileEventArgs(string _filename, bool _openInNewWindow)
        {
            this.m_Filename = _filename;
            this.m_OpenInNewWindow = _openInNewWindow;
        }

        /// <summary>
        /// OpenInNewWindow will be true, if _filename line doesn't equal string.empty
        /// </summary>
        /// <param name="_filename">Filename</param>
        public OpenFileEventArgs(string _filename)
        {
            this.m_Filename = _filename;
            // Compares against the empty string only; whitespace counts as a name.
            if (_filename == string.Empty)
            {
                this.m_OpenInNewWindow = false;
            }
            else
            {
                this.m_OpenInNewWindow = true;
            }
        }
    }
}
