/*
 * Frees the engine document through the native delete call, then sets the pointer to null so that
 * later calls do nothing.
 */
namespace AlgorithmsLayer
{
    /// <summary>The release of the engine document.</summary>
    public partial class PeptideProperties
    {
        unsafe private void ReleaseAnalyzerDoc()
        {
            if (m_analyzerDoc != null)
            {
                NativeMethods.DeleteMassAnalyzerDoc(m_analyzerDoc);
                m_analyzerDoc = null;
            }
        }
    }
}
