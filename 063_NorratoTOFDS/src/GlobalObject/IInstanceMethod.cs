using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Instance Method
    /// </summary>
    public interface IInstanceMethod
    {
        /// <summary>
        /// Is the AnalysisInstance modified?
        /// </summary>
        /// <param name="objInstance"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsModified(object objInstance);

        /// <summary>
        /// Is the AnalysisInstance a template that cannot be modified?
        /// </summary>
        bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>
        /// Save AnalysisInstanceAs
        /// </summary>
        /// <param name="objInstance"></param>
        /// <param name="sNewName"></param>
        /// <param name="sAuthor"></param>
        /// <param name="sCompany"></param>
        /// <param name="sComment"></param>
        /// <param name="sError"></param>
        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveMethodAs(object objInstance, string sNewName, string sAuthor, string sCompany, string sComment, [MarshalAs(UnmanagedType.U1)] bool _readOnly, ref string sError);

        /// <summary>
        /// Which result is a particular analysisinstance associated with?
        /// </summary>
        /// <param name="objInstance"></param>
        /// <param name="_multiIndex"></param>
        /// <param name="sPath"></param>
        /// <param name="guidResult"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool ResultContainer(object objInstance, int _multiIndex, ref string sPath, ref Guid guidResult);

        /// <summary>
        /// Name, type, outputdata, inputdata
        /// </summary>
        /// <returns></returns>
        string MethodInfo();

        /// <summary>
        /// Where is this instance's shared data currently and what data shape should it be transformed to be suitable to receive from this instance?
        /// </summary>
        /// <param name="objInstance"></param>
        /// <param name="_multiIndex"></param>
        /// <param name="sharedProcessingType"></param>
        /// <returns></returns>
        VolatileData SharedProcessingData(object objInstance, int _multiIndex, Type sharedProcessingType);

        /// <summary>
        /// Add an RoI that conforms with this method
        /// </summary>
        /// <param name="objInstance"></param>
        /// <param name="_multiIndex"></param>
        /// <param name="roi"></param>
        void AddRegionOfInterest(object objInstance, int _multiIndex, RegionOfInterest roi);

        /// <summary>
        /// Remove any RoIs from the list that a) no longer conform to the current settings or b) are specified in the keys
        /// </summary>
        /// <param name="_multiIndex"></param>
        /// <param name="key"></param>
        void RemoveRegionOfInterest(object objInstance, int _multiIndex, Guid key);

        /// <summary>
        /// Compare whether the supplied list of RoIs is the same as what is currently contained in this AnalysisMethod
        /// </summary>
        /// <param name="objInstance"></param>
        /// <param name="_multiIndex"></param>
        /// <param name="rois"></param>
        /// <returns></returns>
        List<KeyValuePair<Guid, int>> CompareRegionsOfInterest(object objInstance, int _multiIndex, List<RegionOfInterest> rois);
      
        /// <summary>
        /// Get the list of the RoIs that are applicable to this AnalysisMethod
        /// </summary>
        /// <param name="objInstance"></param>
        /// <param name="_multiIndex"></param>
        /// <returns></returns>
        List<RegionOfInterest> GetActiveRegionsOfInterest(object objInstance, int _multiIndex);

        /// <summary>
        /// Set the list of RoIs that conform to this AnalysisMethod
        /// </summary>
        /// <param name="objInstance"></param>
        /// <param name="_multiIndex"></param>
        /// <param name="rois"></param>
        void SetActiveRegionsOfInterest(object objInstance, int _multiIndex, List<RegionOfInterest> rois);

        /// <summary>
        /// Looks up one region by its key within the given instance and multi-index.
        /// </summary>
        RegionOfInterest FindRegionOfInterest(object objInstance, int _multiIndex, Guid gKey);

        /// <summary>
        /// Records the given snapshot guid against the instance in its most-recently-used list.
        /// </summary>
        void UpdateMRU(object objInstance, Guid _snapShotGuid);
    }
}
