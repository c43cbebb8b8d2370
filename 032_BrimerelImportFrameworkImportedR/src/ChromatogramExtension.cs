using Mivotor.Torrerix;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Evaluation.Chromatogram;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// Extends IChromatogram to return and implementation of the IChromatogramImport interface
    /// </summary>
    public static class ChromatogramExtension
    {
        /// <summary>
        /// Create the IChromatogramImport interface
        /// </summary>
        /// <param name="myInterface">IChromatogram instance to extend</param>
        /// <param name="importSourceType">unique importer name and version</param>
        /// <returns>the new IChromatogramImport interface</returns>
        public static IChromatogramImport CreateImportInterface(this IChromatogram myInterface, string importSourceType)
        {
            // Each call builds a new wrapper, and its constructor marks the chromatogram as
            // imported with this source type. So calling this is not free of side effects, even if
            // the result is discarded.
            return new ChromatogramImport(myInterface, importSourceType);
        }
    }
}
