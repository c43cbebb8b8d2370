/*
 * Holds the integration settings for one region: baseline correction, optional peak detector,
 * relative and absolute reject thresholds, peak merge parameters, group names and behaviour flags.
 * An instance is built in one of three ways: read from a versioned binary stream, copied from a
 * template instance under a new settings key, or filled from global preferences. Serialize writes
 * the newest layout (version 5), and the reading constructor must consume fields in exactly that
 * order, skipping or defaulting fields that older versions lack. EqualsDetectorAndMerge compares
 * the detector and merge subset, and Equals runs it first and then compares the remaining fields.
 * BaselineTypeList is the shared index table that converts between stored baseline-type integers
 * and IntegrationBaseLine values.
 */
using Norrato.TOFDS.Interop;
using System;
using System.IO;

namespace Norrato.TOFDS.GlobalObject {
    /// <summary>Region ID -> boolean mapping</summary>
    public enum RegionSettingsFlags {
        /// <summary>No flags set</summary>
        None = 0,
        /// <summary>Call contours prior to integration</summary>
        UseContours = 1 << 0,
        /// <summary>Ignore low-intensity peaks</summary>
        EnablePeakThresholds = 1 << 1,
        /// <summary>Fragment and merge peaks which appear to overlap</summary>
        FragmentAndMergePeaks = 1 << 2,
        /// <summary>Super-select single peaks with minimum peak group definition window</summary>
        PeakRBDefinition = 1 << 3,
        /// <summary>Treat peak detector's start and end as absolute - don't allow it to be crossed</summary>
        UsePeakDetectorBounds = 1 << 4,
        /// <summary>Peak Detector's bounds take priority over the contour's start and end</summary>
        PeakDetectorOverridesContour = 1 << 5
    }

    [Serializable]
    public class RegionSettingsData {

        //// take note: this enum is used to preference tags exist - please do not change these item names
        private enum GlobalConfigurableItems {
            /// <summary>
            /// Only the preferences constructor uses these members, passing each one to
            /// Preferences.GlobalSettingDbl or Preferences.GlobalSetting to fetch one stored value.
            /// </summary>
            BaselineCorrection,
            TopHatSensitivity,
            PeakBaselineType,

            /// <summary>
            /// The three relative reject preferences fill the *ThresholdRel fields, and the three
            /// plain reject preferences below fill the *ThresholdAbs fields.
            /// </summary>
            GlobalAreaRelReject,
            GlobalHeightRelReject,
            GlobalWidthRelReject,

            GlobalAreaReject,
            GlobalHeightReject,
            GlobalWidthReject,

            /// <summary>
            /// Read as text and parsed as a boolean into mergeConsiderPeakHeight, unlike the other
            /// items, which are read as doubles.
            /// </summary>
            UnimodalCriteria,
            MergeIntensityThreshold,
            MergeOverlapPercent,
            MergeMinCorrelation,
            MergeFrontWindowLow,
            MergeFrontWindowHigh,
            MergeTailWindowLow,
            MergeTailWindowHigh,
            /// <summary>
            /// If this preference comes back as double.MinValue, the preferences constructor uses 2
            /// instead.
            /// </summary>
            MergePeakHeightTolerance,
        }

        /// <summary>Primary key for This Settings Object - Necessary for when settings should be shared between multiple regions</summary>
        public Guid settingsKey;
        /// <summary>Secondary key for This Settings Object - Used to link settings to a particular Region InstanceId</summary>
        public Guid regionKey;

        // Integration Settings 
        public BaselineCorrectionType baselineCorrection;
        /// <summary>
        /// Null means no parameters. Serialization writes a count of 0 for both null and an empty
        /// array, so an empty array reads back as null. The preferences constructor stores a single
        /// TopHat sensitivity value here.
        /// </summary>
        public double[] baselineCorrectionParams;
        /// <summary>
        /// Holds an IntegrationBaseLine value, not a BaselineTypeList index. Use the two static
        /// helpers below to convert between the two.
        /// </summary>
        public IntegrationBaseLine peakBaseline;
        /// <summary>
        /// Null means no detector. It is stored behind a presence boolean, so null survives a write
        /// and read round trip.
        /// </summary>
        public DetectionType peakDetector;
        /// <summary>
        /// Relative and absolute thresholds are stored, copied and compared as independent values.
        /// Nothing here checks one against the other.
        /// </summary>
        public double areaThresholdRel;
        public double heightThresholdRel;
        public double widthThresholdRel;
        //new in v2.1.3
        public double areaThresholdAbs;
        public double heightThresholdAbs;
        public double widthThresholdAbs;
        // Merge Settings
        public bool useMerge;
        public bool mergeConsiderPeakHeight;
        /// <summary>
        /// Only present in streams of version 4 or later. Older streams leave it at 0.
        /// </summary>
        public double mergePeakHeightTolerance;
        public double mergeIntensityThreshold;
        public double mergeOverlapPercent;
        public double mergeMinCorrelation;
        public double mergeFrontWindowLow, mergeFrontWindowHigh;
        public double mergeTailWindowLow, mergeTailWindowHigh;

        // Grouping Window Setting
        public string[] groupName;
        // Improved Boolean Settings
        public RegionSettingsFlags flags;

        /// <summary>
        /// The position of each entry is the baseline-type integer used by preferences and the
        /// helpers below. Index 1 is Natural, which is also the fallback of both helpers, so
        /// reordering entries changes what stored integers mean.
        /// </summary>
        public static ListItemHolder[] BaselineTypeList = {
            new ListItemHolder(IntegrationBaseLine.XAxis, Localization.EnumString(IntegrationBaseLine.XAxis)),
            new ListItemHolder(IntegrationBaseLine.Natural, Localization.EnumString(IntegrationBaseLine.Natural)),
            new ListItemHolder(IntegrationBaseLine.Forward, Localization.EnumString(IntegrationBaseLine.Forward)),
            new ListItemHolder(IntegrationBaseLine.Backward, Localization.EnumString(IntegrationBaseLine.Backward)),
            new ListItemHolder(IntegrationBaseLine.ValleyToValley, Localization.EnumString(IntegrationBaseLine.ValleyToValley))
        };

        /// <summary>
        /// Joins group names with ", ". For example, {"A","B","C"} gives "A, B, C", and a null or
        /// empty array gives an empty string.
        /// </summary>
        public string GroupString {
            get {
                string r = string.Empty;
                if (groupName != null && groupName.Length > 0) {
                    r = groupName[0];
                    for (int i = 1; i < groupName.Length; i++)
                        r += ", " + groupName[i];
                }

                return r;
            }
        }

        /// <summary>
        /// Uses the type as an index into BaselineTypeList. For example, 3 gives Backward, and -1
        /// or 5 (past the last index, 4) gives Natural.
        /// </summary>
        public static IntegrationBaseLine BaselineFromBaselineType(int _baselineType) {
            // Baseline types are NOT a 1:1 mapping to Baseline values - :S
            if (_baselineType >= 0 && _baselineType < RegionSettingsData.BaselineTypeList.Length)
                return (IntegrationBaseLine)RegionSettingsData.BaselineTypeList[_baselineType].Value;

            return IntegrationBaseLine.Natural;
        }

        /// <summary>
        /// Linear search of BaselineTypeList for the first entry whose value equals the baseline.
        /// </summary>
        public static int BaselineTypeFromBaseline(IntegrationBaseLine _baseline) {
            for (int i = 0; i < RegionSettingsData.BaselineTypeList.Length; i++)
                if ((IntegrationBaseLine)RegionSettingsData.BaselineTypeList[i].Value == _baseline)
                    return i;

            // Index 1 is Natural in BaselineTypeList, so an unlisted baseline maps back to Natural
            // through BaselineFromBaselineType.
            return 1; // we should never get here
        }

        /// <summary>Constructor for existing region settings from file</summary>
        /// <param name="br">Serialized Region Settings</param>
        public RegionSettingsData(BinaryReader br) {
            // The version gates optional fields: regionKey needs version 3 or later,
            // mergePeakHeightTolerance 4, detector bounds 5, and flags 2. Versions below 2 carry
            // an extra Int16 that is skipped. Any field missed or read out of order shifts every
            // later read.
            int nVersion = br.ReadInt16(), i, p;

            settingsKey = new Guid(br.ReadBytes(16));
            // Streams of version 2 or earlier carry no region key, so it stays empty.
            regionKey = Guid.Empty;
            if (nVersion > 2)
                regionKey = new Guid(br.ReadBytes(16));
            baselineCorrection = (BaselineCorrectionType)br.ReadInt16();
            // An Int16 count of parameters. A count of 0 leaves the array null, mirroring
            // Serialize.
            p = br.ReadInt16();
            if (p == 0)
                baselineCorrectionParams = null;
            else {
                baselineCorrectionParams = new double[p];
                for(i = 0; i < p; i++)
                    baselineCorrectionParams[i] = br.ReadDouble();
            }
            peakBaseline = (IntegrationBaseLine)br.ReadInt16();
            // Starts null and is only built when the presence boolean written by Serialize is
            // true.
            peakDetector = null;
            if (br.ReadBoolean()) {
                string detectorname = br.ReadString();
                p = br.ReadInt16();
                double[] detectparams = null;
                if (p > 0) {
                    detectparams = new double[p];
                    for (i = 0; i < p; ++i)
                        detectparams[i] = br.ReadDouble();
                }
                double mass = br.ReadDouble();
                double lowerbound = br.ReadDouble();
                double upperbound = br.ReadDouble();
                // Streams before version 5 have no stored bounds, so the detector gets bounds (0,
                // 0).
                DetectorBounds bounds = new DetectorBounds(0, 0);
                if (nVersion > 4) {
                    bounds.Start = br.ReadDouble();
                    bounds.End = br.ReadDouble();
                }
                // The two stored doubles become the detector's mass Tolerance, in the same
                // lower-then-upper order Serialize writes LoBound and HiBound.
                peakDetector = new DetectionType(detectorname, detectparams, mass, new Tolerance(lowerbound, upperbound), bounds);
            }
            areaThresholdRel = br.ReadDouble();
            heightThresholdRel = br.ReadDouble();
            widthThresholdRel = br.ReadDouble();
            areaThresholdAbs = br.ReadDouble();
            heightThresholdAbs = br.ReadDouble();
            widthThresholdAbs = br.ReadDouble();

            useMerge = br.ReadBoolean();
            mergeConsiderPeakHeight = br.ReadBoolean();
            if (nVersion > 3)
                mergePeakHeightTolerance = br.ReadDouble();
            mergeIntensityThreshold = br.ReadDouble();
            mergeOverlapPercent = br.ReadDouble();
            mergeMinCorrelation = br.ReadDouble();
            mergeFrontWindowLow = br.ReadDouble();
            mergeFrontWindowHigh = br.ReadDouble();
            mergeTailWindowLow = br.ReadDouble();
            mergeTailWindowHigh = br.ReadDouble();

            // Versions 0 and 1 have an extra Int16 before the group list. Skipping it keeps the
            // group count aligned.
            if (nVersion < 2)
                br.ReadInt16();

            groupName = null;
            // Group name count. A count of 0 leaves groupName null.
            p = br.ReadInt16();
            if (p > 0) {
                groupName = new string[p];
                for (i = 0; i < p; i++)
                    groupName[i] = br.ReadString();
            }
            // Flags only exist from version 2, so older streams load with no flags set.
            flags = RegionSettingsFlags.None;
            if (nVersion > 1) {
                flags = (RegionSettingsFlags)br.ReadInt32();
            }
        }

        /// <summary>Constructor to link settings with region form a template rg set</summary>
        /// <param name="key">Settings Key</param>
        /// <param name="templateRoi">Template data to link to key</param>
        public RegionSettingsData(Guid key, RegionSettingsData templateRoi) {
            // regionKey is not taken from the template. The copy is tied to no region until a
            // caller sets one.
            settingsKey = key;
            regionKey = Guid.Empty;

            // Integration Settings
            baselineCorrection = templateRoi.baselineCorrection;
            // Copies into a new array so later edits to this instance's parameters leave the
            // template's array unchanged.
            if (templateRoi.baselineCorrectionParams != null) {
                int n = templateRoi.baselineCorrectionParams.Length;
                baselineCorrectionParams = new double[n];
                Array.Copy(templateRoi.baselineCorrectionParams, baselineCorrectionParams, n);
            } else
                baselineCorrectionParams = null;
            peakBaseline = templateRoi.peakBaseline;
            // A new DetectionType is built from the template detector's PDA, Params, Mass,
            // MassTolerance and Bounds, rather than sharing the template's instance.
            DetectionType peakDetectCopy = templateRoi.peakDetector;
            if (peakDetectCopy != null)
                peakDetector = new DetectionType(peakDetectCopy.PDA, peakDetectCopy.Params, peakDetectCopy.Mass, peakDetectCopy.MassTolerance, peakDetectCopy.Bounds);
            else
                peakDetector = null;
            areaThresholdRel = templateRoi.areaThresholdRel;
            heightThresholdRel = templateRoi.heightThresholdRel;
            widthThresholdRel = templateRoi.widthThresholdRel;
            areaThresholdAbs = templateRoi.areaThresholdAbs;
            heightThresholdAbs = templateRoi.heightThresholdAbs;
            widthThresholdAbs = templateRoi.widthThresholdAbs;

            // Merge Settings
            useMerge = templateRoi.useMerge;
            mergeConsiderPeakHeight = templateRoi.mergeConsiderPeakHeight;
            mergePeakHeightTolerance = templateRoi.mergePeakHeightTolerance;
            mergeIntensityThreshold = templateRoi.mergeIntensityThreshold;
            mergeOverlapPercent = templateRoi.mergeOverlapPercent;
            mergeMinCorrelation = templateRoi.mergeMinCorrelation;
            mergeFrontWindowLow = templateRoi.mergeFrontWindowLow;
            mergeFrontWindowHigh = templateRoi.mergeFrontWindowHigh;
            mergeTailWindowLow = templateRoi.mergeTailWindowLow;
            mergeTailWindowHigh = templateRoi.mergeTailWindowHigh;

            // Group Window Settings
            string[] groupNameCopy = templateRoi.groupName;
            // A new array holds the same string references. Strings are immutable, so this is
            // enough to keep the two lists independent.
            if (groupNameCopy != null) {
                int n = groupNameCopy.Length;
                groupName = new string[n];
                Array.Copy(groupNameCopy, groupName, n);
            } 
            else
                groupName = null;

            // Improved Boolean Settings
            flags = templateRoi.flags;
        }

        /// <summary>Constructor to link settings to a region from global preferences</summary>
        /// <param name="key">Settings Key</param>
        public RegionSettingsData(Guid key) {
            settingsKey = key;
            regionKey = Guid.Empty;

            // The preference is stored as a double and truncated to an int before the enum cast.
            // Only TopHat gets a parameter, which is its sensitivity preference.
            int t = ((int)Preferences.GlobalSettingDbl(GlobalConfigurableItems.BaselineCorrection));
            baselineCorrection = (BaselineCorrectionType)t;
            if (t == (int)BaselineCorrectionType.TopHat) {
                baselineCorrectionParams = new double[1];
                baselineCorrectionParams[0] = Preferences.GlobalSettingDbl(GlobalConfigurableItems.TopHatSensitivity);
            } else
                baselineCorrectionParams = null;
            // The preference holds a BaselineTypeList index, not an enum value. An out-of-range
            // index falls back to Natural.
            peakBaseline = BaselineFromBaselineType((int)Preferences.GlobalSettingDbl(GlobalConfigurableItems.PeakBaselineType));
            // Preferences define no peak detector, so none is set here.
            peakDetector = null;
            areaThresholdRel = Preferences.GlobalSettingDbl(GlobalConfigurableItems.GlobalAreaRelReject);
            heightThresholdRel = Preferences.GlobalSettingDbl(GlobalConfigurableItems.GlobalHeightRelReject);
            widthThresholdRel = Preferences.GlobalSettingDbl(GlobalConfigurableItems.GlobalWidthRelReject);
            areaThresholdAbs = Preferences.GlobalSettingDbl(GlobalConfigurableItems.GlobalAreaReject);
            heightThresholdAbs = Preferences.GlobalSettingDbl(GlobalConfigurableItems.GlobalHeightReject);
            widthThresholdAbs = Preferences.GlobalSettingDbl(GlobalConfigurableItems.GlobalWidthReject);

            useMerge = false;
            // If the text is missing or is not "true" or "false", TryParse fails and the flag is
            // set to false.
            if (!Boolean.TryParse(Preferences.GlobalSetting(GlobalConfigurableItems.UnimodalCriteria), out this.mergeConsiderPeakHeight))
                this.mergeConsiderPeakHeight = false;
            double tolerance = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergePeakHeightTolerance);
            mergePeakHeightTolerance = tolerance;
            // double.MinValue marks the preference as unavailable. In that case the tolerance
            // becomes 2; otherwise the stored value, such as 1.5, is kept.
            if (tolerance == double.MinValue)
                mergePeakHeightTolerance = 2;
            mergeIntensityThreshold = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergeIntensityThreshold);
            mergeOverlapPercent = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergeOverlapPercent);
            mergeMinCorrelation = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergeMinCorrelation);
            mergeFrontWindowLow = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergeFrontWindowLow);
            mergeFrontWindowHigh = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergeFrontWindowHigh);
            mergeTailWindowLow = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergeTailWindowLow);
            mergeTailWindowHigh = Preferences.GlobalSettingDbl(GlobalConfigurableItems.MergeTailWindowHigh);

            groupName = null;
            // An empty key gets no flags. Any other key gets every one of the six flags, numeric
            // value 63.
            flags = key == Guid.Empty ? RegionSettingsFlags.None : RegionSettingsFlags.UseContours | RegionSettingsFlags.EnablePeakThresholds | RegionSettingsFlags.FragmentAndMergePeaks | RegionSettingsFlags.PeakRBDefinition | RegionSettingsFlags.UsePeakDetectorBounds | RegionSettingsFlags.PeakDetectorOverridesContour;
        }

        /// <summary>Serialize Region Settings for Storage</summary>
        /// <param name="bw"></param>
        public void Serialize(BinaryWriter bw) {
            // The version this writer produces. A change to the layout needs a higher number here
            // and a matching version check in the reading constructor, so older streams still
            // load.
            bw.Write((Int16)5);
            bw.Write(settingsKey.ToByteArray());
            // Always written, matching the version 3 and later branch of the reader.
            bw.Write(regionKey.ToByteArray());
            bw.Write((Int16)baselineCorrection);
            // Null and an empty array both write a count of 0, and both read back as null.
            if (baselineCorrectionParams == null)
                bw.Write((Int16)0);
            else {
                bw.Write((Int16)baselineCorrectionParams.Length);
                for (int i = 0; i < baselineCorrectionParams.Length; i++)
                    bw.Write(baselineCorrectionParams[i]);
            }
            bw.Write((Int16)peakBaseline);
            // Presence flag that the reader checks before reading any detector fields.
            bw.Write(peakDetector != null);
            if (peakDetector != null) {
                // The reader reads this value back as the detector name string.
                bw.Write(peakDetector.PDA);
                if (peakDetector.Params == null)
                    bw.Write((Int16)0);
                else {
                    bw.Write((Int16)peakDetector.Params.Length);
                    for (int i = 0; i < peakDetector.Params.Length; ++i)
                        bw.Write(peakDetector.Params[i]);
                }
                bw.Write(peakDetector.Mass);
                bw.Write(peakDetector.MassTolerance.LoBound);
                bw.Write(peakDetector.MassTolerance.HiBound);
                // Read back only for version 5 and later, which is what this writer emits.
                bw.Write(peakDetector.Bounds.Start);
                bw.Write(peakDetector.Bounds.End);
            }
            bw.Write(areaThresholdRel);
            bw.Write(heightThresholdRel);
            bw.Write(widthThresholdRel);
            bw.Write(areaThresholdAbs);
            bw.Write(heightThresholdAbs);
            bw.Write(widthThresholdAbs);

            bw.Write(useMerge);
            bw.Write(mergeConsiderPeakHeight);
            // Sits in the slot the reader fills only for version 4 and later.
            bw.Write(mergePeakHeightTolerance);
            bw.Write(mergeIntensityThreshold);
            bw.Write(mergeOverlapPercent);
            bw.Write(mergeMinCorrelation);
            bw.Write(mergeFrontWindowLow);
            bw.Write(mergeFrontWindowHigh);
            bw.Write(mergeTailWindowLow);
            bw.Write(mergeTailWindowHigh);

            // Null and empty group lists both write 0, and both read back as null.
            if (groupName == null)
                bw.Write((Int16)0);
            else {
                bw.Write((Int16)groupName.Length);
                for (int i = 0; i < groupName.Length; i++)
                    bw.Write(groupName[i]);
            }

            // Written as a 32-bit int, which the reader casts back to RegionSettingsFlags.
            bw.Write((int)flags);
        }

        /// <summary>Determine whether peak detector, or any merge settings have changed</summary>
        /// <param name="_compare">Another set of Region Settings to compare against</param>
        /// <returns>True if identical, false otherwise</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool EqualsDetectorAndMerge(RegionSettingsData _compare) {
            // If both detectors are null, the detector test passes and the merge fields decide the
            // result. If only one is null, the result is false. Otherwise, any nonzero result from
            // DetectionType.Compare means the detectors differ.
            DetectionType detector = peakDetector;
            if ((detector == null && _compare.peakDetector != null) || (detector != null && _compare.peakDetector == null))
                return false;
            else if ((detector != null) && (DetectionType.Compare(detector, _compare.peakDetector) != 0))
                return false;
            else if (useMerge != _compare.useMerge)
                return false;
            else if (mergeConsiderPeakHeight != _compare.mergeConsiderPeakHeight)
                return false;
            else if (mergePeakHeightTolerance != _compare.mergePeakHeightTolerance)
                return false;
            else if (mergeIntensityThreshold != _compare.mergeIntensityThreshold)
                return false;
            else if (mergeOverlapPercent != _compare.mergeOverlapPercent)
                return false;
            else if (mergeMinCorrelation != _compare.mergeMinCorrelation)
                return false;
            else if (mergeFrontWindowLow != _compare.mergeFrontWindowLow)
                return false;
            else if (mergeFrontWindowHigh != _compare.mergeFrontWindowHigh)
                return false;
            else if (mergeTailWindowLow != _compare.mergeTailWindowLow)
                return false;
            else if (mergeTailWindowHigh != _compare.mergeTailWindowHigh)
                return false;
            // Reached only when the detector and all ten merge fields match exactly. Doubles are
            // compared with no tolerance.
            return true;
        }

        /// <summary>Compare this Region Settings Data Object with another</summary>
        /// <param name="_compare">Another set of Region Settings to compare against</param>
        /// <returns>True if identical, false otherwise</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool Equals(RegionSettingsData _compare) {
            // The detector and merge checks run first, so a difference there returns false before
            // any other field is looked at.
            if (!EqualsDetectorAndMerge(_compare))
                return false;
            if (areaThresholdAbs != _compare.areaThresholdAbs)
                return false;
            if (areaThresholdRel != _compare.areaThresholdRel)
                return false;
            if (baselineCorrection != _compare.baselineCorrection)
                return false;
            if (peakBaseline != _compare.peakBaseline)
                return false;
            double[] bcp1 = baselineCorrectionParams;
            // Two null arrays count as equal, but null and an empty array do not. For example,
            // null against new double[0] returns false.
            if (bcp1 == null && _compare.baselineCorrectionParams != null)
                return false;
            else if (bcp1 == null && _compare.baselineCorrectionParams == null)
                ;
            else {
                double[] bcp2 = _compare.baselineCorrectionParams;
                if (bcp2 == null)
                    return false;
                else {
                    int n = bcp1.Length;
                    if (n != bcp2.Length)
                        return false;
                    else {
                        // Compares element by element with exact double equality, so 0.1 and
                        // 0.1000001 differ.
                        for (int i = 0; i < n; i++)
                            if (bcp1[i] != bcp2[i])
                                return false;
                    }
                }
            }
            if (flags != _compare.flags)
                return false;
            string[] grpName = groupName;
            if (grpName == null && _compare.groupName != null)
                return false;
            else if (grpName == null && _compare.groupName == null)
                ;
            else {
                string[] _grpName = _compare.groupName;
                if (_grpName == null)
                    return false;
                else {
                    // Names are compared in order and case-sensitively. {"A","B"} against
                    // {"B","A"} returns false, and so does "a" against "A".
                    int n = grpName.Length;
                    if (n != _grpName.Length)
                        return false;
                    else
                        for (int i = 0; i < n; i++)
                            if (String.Compare(grpName[i], _compare.groupName[i]) != 0)
                                return false;
                }
            }

            if (heightThresholdAbs != _compare.heightThresholdAbs)
                return false;
            if (heightThresholdRel != _compare.heightThresholdRel)
                return false;
            // The keys take part in equality, so two instances with identical settings but
            // different region or settings keys are not equal.
            if (regionKey != _compare.regionKey)
                return false;
            if (settingsKey != _compare.settingsKey)
                return false;
            if (widthThresholdAbs != _compare.widthThresholdAbs)
                return false;
            if (widthThresholdRel != _compare.widthThresholdRel)
                return false;
            return true;
        }
    }
}
