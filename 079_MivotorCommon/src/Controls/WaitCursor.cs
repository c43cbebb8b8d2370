using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Shows the wait cursor from construction until disposal, then the cursor shown before.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor m_PreviousCursor;
        private bool m_Disposed;

        public WaitCursor()
        {
            m_PreviousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            Cursor.Current = m_PreviousCursor;
        }
    }
}
