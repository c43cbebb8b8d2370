/*
 * Defines what a spectral data source must offer for identification: adding, removing and renaming
 * peak templates, updating peak identities within a retention window, setting excluded groups,
 * extracting ions for regions and syncing region settings.
 */
using System;
using System.Collections.Generic;
using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.Interop;

namespace Norrato.TOFDS
{
    public interface IIdentificationSpectralData
    {
        int AddPeakTemplates(Scanset[] arrPeaks, bool bAppend, RegionOfInterest newRegion);
        int AddPeakTemplates(KeyValuePair<Scanset, RegionSettingsData>[] arrPeaks, bool bAppend, RegionOfInterest newRegion);
        int RemovePeakTemplates(Scanset[] arrPeaks);
        int UpdatePeakName(Scanset ssPeak, String sNewName);
        PeakIdentity[] UpdatePeakIdentity(Scanset[] _scansets, Guid _paramid, RetentionWindow _window);
        void SetExcludedGroups(Dictionary<double, string> _excludedGroups);
        List<RegionSettingsData> ExtractIons(ref  List<RegionOfInterest> _regions);
        void Sync(RegionSettingsData[] _rsd);
    }
}
