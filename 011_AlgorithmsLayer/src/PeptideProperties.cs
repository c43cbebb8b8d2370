/*
 * Orders ion series by series name and then by number, and wraps a natively constructed
 * mass-analyzer document in a disposable peptide-properties object. The constructor allocates and
 * constructs the document and keeps its pointer in m_analyzerDoc. Dispose(true) hands cleanup to
 * ReleaseAnalyzerDoc.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

namespace AlgorithmsLayer
{
    /// <summary>
    /// Sorts by Series text first, then by Number ascending; for example A/3 precedes A/5, and both
    /// precede B/1.
    /// </summary>
    public class IonSeriesComparer : IComparer<IonSeries>
    {
        public virtual int Compare(IonSeries x, IonSeries y)
        {
            int order;
            // If either argument is null the pair counts as equal, so nulls get no defined
            // position in a sort.
            if (x != null && y != null)
            {
                order = string.Compare(x.Series, y.Series);
                if (order == 0)
                {
                    if (x.Number < y.Number)
                    {
                        return -1;
                    }
                    return (x.Number > y.Number ? 1 : 0);
                }
                return order;
            }
            return 0;
        }
    }

    public partial class PeptideProperties : IDisposable
    {
        protected unsafe CMassAnalyzerDoc* m_analyzerDoc;
        public unsafe PeptideProperties(PeptideParameters @params)
        {
            m_analyzerDoc = null;
            CMassAnalyzerDoc* massAnalyzerDocPtr;
            CMassAnalyzerDoc* pointer = NativeMethods.OperatorNew(1584);
            try
            {
                // A null allocation leaves m_analyzerDoc null instead of throwing.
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
                // If construction throws, the raw block goes to DeleteMassAnalyzerDoc before the
                // exception is rethrown, so it is not leaked.
                NativeMethods.DeleteMassAnalyzerDoc(pointer);
                throw;
            }
            m_analyzerDoc = massAnalyzerDocPtr;
            // Keeps this object reachable until the native pointer has been stored.
            GC.KeepAlive(this);
        }
        public void Calculate(PeptideParameters @params)
        {
        }
        public double Mass()
        {
            return 0;
        }
        public int MaxCharge()
        {
            return 0;
        }
        /// <summary>
        /// ReleaseAnalyzerDoc runs only when disposing is true; a call with false releases nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseAnalyzerDoc();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
