using System;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Holds one sample's data for validation rules, either for a single file or for the overall
    /// statistics, as set by SType.
    /// </summary>
    public class ComponentValidationData
    {
        /// <summary>
        /// Filename
        /// </summary>
        public string File;
        /// <summary>
        /// TIC file specific or overall
        /// </summary>
        public SampleType SType;
        /// <summary>
        /// Parent label used to group samples
        /// </summary>
        public string Parent;
        /// <summary>
        /// Method used (for Supplementary Parammeter Rules)
        /// </summary>
        public string Method;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_f">Filename</param>
        /// <param name="_t">Type (File or statistics)</param>
        /// <param name="_p">Parent</param>
        /// <param name="_m">Method</param>
        public ComponentValidationData(string _f, SampleType _t, string _p, string _m)
        {
            // Arguments are stored unchanged; null strings are not rejected here.
            File = _f;
            SType = _t;
            Parent = _p;
            Method = _m;
        }
    }
}
