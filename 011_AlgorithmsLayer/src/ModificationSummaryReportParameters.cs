/*
 * Report thresholds layered on ItemIdentifier, so one object carries both the item being reported
 * on and the cut-offs used for it.
 */
using System;

namespace AlgorithmsLayer{
    [Serializable]
    public class ModificationSummaryReportParameters : ItemIdentifier {
        #region Private Members
        private float _minimumChargeStateThreshold;
        private float _minimumModificationThreshold;
        private float _minimumPeptideThreshold;
        #endregion

        #region Public Members
        /// <summary>
        /// The base ItemIdentifier constructor runs first, so the file, scan and type defaults are
        /// in place before these three thresholds are set.
        /// </summary>
        public ModificationSummaryReportParameters(){
            _minimumModificationThreshold = 0.0005f;
            _minimumChargeStateThreshold  = 33.0f;
            _minimumPeptideThreshold      = 17.0f;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Setters store any float without a range check.
        /// </summary>
        public float MinimumModificationThreshold {
            get { return _minimumModificationThreshold; }

            set { _minimumModificationThreshold = value; }
        }
       
        public float MinimumChargeStateThreshold {
            get { return _minimumChargeStateThreshold; }

            set { _minimumChargeStateThreshold = value; }
        }

        public float MinimumPeptideThreshold {
            get { return _minimumPeptideThreshold; }

            set { _minimumPeptideThreshold = value; }
        }
        #endregion
    }
}
