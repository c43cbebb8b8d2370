using Mivotor.Torrerix.Data;
using Brimerel.ImportFramework.ResultsObjectModel;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// Extends the IInjection to return an implementation of the IImportedInjection interface
    /// </summary>
    public static class InjectionExtension
    {
        /// <summary>
        /// Create the InjectionImport
        /// </summary>
        /// <param name="myInterface">Injection interface to extend</param>
        /// <returns>the InjectionImport</returns>
        public static InjectionImport CreateImportInterface(this IInjection myInterface)
        {
            // Each call creates a new wrapper with its own data object, so chromatogram sets added
            // through one wrapper are not seen by another.
            return new InjectionImport(myInterface);
        }
    }
}
