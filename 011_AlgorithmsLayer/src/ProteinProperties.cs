/*
 * Holds a natively constructed mass-analyzer document together with a plain protein length, and
 * forwards message-ID queries and stop requests to that document when one exists. The constructor
 * builds the document. MessageID and StopExecution read m_analyzerDoc and skip the native call
 * when it is null. Dispose(true) hands cleanup to ReleaseAnalyzerDoc.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace AlgorithmsLayer
{
    public partial class ProteinProperties : IDisposable
    {
        protected unsafe CMassAnalyzerDoc* m_analyzerDoc;
        
        public unsafe ProteinProperties()
        {
            m_analyzerDoc = null;
            CMassAnalyzerDoc* massAnalyzerDocPtr;
            CMassAnalyzerDoc* pointer = NativeMethods.OperatorNew(1584);
            try
            {
                // If allocation returns null, the document stays null and later calls quietly do
                // nothing.
                if (pointer != null)
                {
                    massAnalyzerDocPtr = NativeMethods.ConstructMassAnalyzerDoc(pointer);
                }
                else
                {
                    massAnalyzerDocPtr = null;
                }
            }
            catch
            {
                // Frees the raw block when construction throws, then rethrows.
                NativeMethods.DeleteMassAnalyzerDoc(pointer);
                throw;
            }
            m_analyzerDoc = massAnalyzerDocPtr;
            _proteinLength = 0;
            GC.KeepAlive(this);
        }

        public int ProteinLength
        {
            get
            {
                return _proteinLength;
            }
            set
            {
                _proteinLength = value;
            }
        }
        public unsafe uint MessageID()
        {
            // The null check makes a missing document report message ID 0 without calling native
            // code.
            CMassAnalyzerDoc* massAnalyzerDocPtr = this.m_analyzerDoc;
            uint messageId = 0;
            if (massAnalyzerDocPtr != null)
            {
                messageId = NativeMethods.GetMessageID(massAnalyzerDocPtr);
            }
            // Keeps this object reachable until the native call has returned.
            GC.KeepAlive(this);
            return messageId;
        }
        public unsafe void StopExecution()
        {
            CMassAnalyzerDoc* massAnalyzerDocPtr = this.m_analyzerDoc;
            if (massAnalyzerDocPtr != null)
            {
                // Does nothing when no document was created.
                NativeMethods.StopExecution(massAnalyzerDocPtr);
            }
            GC.KeepAlive(this);
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Cleanup happens only on the explicit Dispose path.
                ReleaseAnalyzerDoc();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// A plain managed value that starts at 0; the setter accepts any int, negatives included.
        /// </summary>
        private int _proteinLength;
    }
}
