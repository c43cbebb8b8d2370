/*
 * Carries progress for an archive run: an optional message, a current and a total count, and a
 * Cancel flag that a handler can set. Every constructor starts with Cancel false, the copy
 * constructor included, and ToString turns the other fields into one display line.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS
{
    public class ArchiveEventArgs : EventArgs
    {
        private int m_Current;
        private int m_Total;
        private bool m_Cancel;
        private string m_Progress;

        public int Current
        {
            get { return this.m_Current; }
        }
        public int Total
        {
            get { return this.m_Total; }
        }
        /// <summary>
        /// The only member that can change after construction; the count and message fields are
        /// fixed by the constructor.
        /// </summary>
        public bool Cancel
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get { return this.m_Cancel; }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            set { this.m_Cancel = value; }
        }
        public string Progress
        {
            get { return this.m_Progress; }
        }
        
        public ArchiveEventArgs(string _progress)
        {
            this.m_Current = 0;
            this.m_Total = 0;
            this.m_Progress = _progress;
            this.m_Cancel = false;
        }

        public ArchiveEventArgs(string _progress, int _current, int _total)
        {
            this.m_Current = _current;
            this.m_Total = _total;
            this.m_Progress = _progress;
            this.m_Cancel = false;
        }

        public ArchiveEventArgs(int _current, int _total)
        {
            this.m_Current = _current;
            this.m_Total = _total;
            this.m_Cancel = false;
            this.m_Progress = string.Empty;
        }

        /// <summary>
        /// Copies the progress fields but not Cancel, so a copy always starts uncancelled.
        /// </summary>
        public ArchiveEventArgs(ArchiveEventArgs copy)
        {
            this.m_Current = copy.Current;
            this.m_Total = copy.Total;
            this.m_Progress = copy.Progress;
            this.m_Cancel = false;
        }

        public ArchiveEventArgs()
        {
            this.m_Current = 0;
            this.m_Total = 0;
            this.m_Cancel = false;
            this.m_Progress = string.Empty;
        }

        /// <summary>
        /// With message "Copying", current 3 and total 10 this gives "Copying 3 of 10"; with no
        /// message it gives "3 of 10".
        /// </summary>
        public override string ToString()
        {
            int iTotal;
            int iCurrent;
            if (this.m_Progress != string.Empty)
            {
                iCurrent = this.m_Current;
                // Counts are shown unless both are zero or negative, so current 0 with total 5
                // still prints "0 of 5".
                if ((iCurrent <= 0) && (this.m_Total <= 0))
                {
                    return this.m_Progress;
                }
                iTotal = this.m_Total;
                return string.Format("{0} {1} of {2}", this.m_Progress, iCurrent, iTotal);
            }
            iCurrent = this.m_Current;
            // With no message and no positive count, an empty string is returned.
            if ((iCurrent <= 0) && (this.m_Total <= 0))
            {
                return string.Empty;
            }
            iTotal = this.m_Total;
            return string.Format("{0} of {1}", iCurrent, iTotal);
        }
    }
}
