using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.RawData;
using Brimerel.ImportFramework.BaseImportFramework.Interfaces;
using Brimerel.ImportFramework.ResultsObjectModel;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// An implementation of the IInjection interface that can be imported
    /// </summary>
    public class InjectionImport : IInjectionImport, IDisposable
    {
        #region Fields
        private readonly InjectionImportData _mInjData;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor creating an InjectionImport instance
        /// </summary>
        /// <param name="iInj">the Injection interface to use</param>
        public InjectionImport(IInjection iInj)
        {
            _mInjData = new InjectionImportData(iInj);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Create a new ImportedChromatogramResultSet
        /// </summary>
        /// <param name="ichrom">IChromatogram instance need to initialize the set</param>
        /// <param name="importSourceType">unique importer name and version</param>
        /// <returns>IChromatogramImport</returns>
        public IChromatogramImport CreateChromatogramResultSet(IChromatogram ichrom, string importSourceType)
        {
            // Constructing the import marks the chromatogram as imported, even before it is linked
            // to this injection.
            var imp = new ChromatogramImport(ichrom, importSourceType);
            ((ChromatogramImportData)imp.ChromData).ParentInjection = _mInjData;
            _mInjData.AddChromatogramData(imp.ChromData);
            return imp;
        }

        /// <summary>
        /// Take an existing result set and remove it
        /// </summary>
        /// <param name="ichrom">The IImportedChromatogramResultSet to remove, not new but from the injection</param>
        public void RemoveChromatogramResultsSet(IChromatogramImport ichrom)
        {
            // Throws InvalidCastException for any IChromatogramImport that is not a
            // ChromatogramImport.
            ChromatogramImport imp = (ChromatogramImport)ichrom;
            // Removal uses the wrapper's data object, so it only matches sets created through
            // CreateChromatogramResultSet on this injection.
            _mInjData.RemoveChromatogramData(imp.ChromData);
        }

        /// <summary>
        /// Called before disposing/finalizing this object
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Called after processing is complete to save data back to Torrerix
        /// </summary>
        public void Commit()
        {
            // Commits at injection level only. It does not call Commit on the individual
            // ChromatogramImport wrappers, so their flags stay unset.
            _mInjData.Commit();
        }
        #endregion

        #region Results Access
        /// <summary>
        /// Returns a list of ChromatogramData from which raw data can be retrieved
        /// </summary>
        public IEnumerable<IChromatogramImportData> Chromatograms => _mInjData.Chromatograms;
        #endregion
    }
}
