/*
 * Defines integrator operations on spectral data: reading and setting excluded groups at a
 * retention time, changing peak status, finding a natural baseline, allowing remerges and syncing
 * region settings.
 */
using System;
using System.Collections.Generic;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
    public interface IIntegratorSpectralData
    {
        string GetExcludedGroups(double _retentionTime);
        void SetExcludedGroups(double _retentionTime, String _excludedGroups);
        void ChangePeakStatus(KeyValuePair<Object, PeakStatusCodes>[] arrUpdate, RegionOfInterest newRegion);
        ChartData FindNaturalBaseline(Norrato.TOFDS.Interop.DetectionType _peakDetector);
        void RemergeAllowed(bool _allowed);
        void Sync(RegionSettingsData[] _rsd);
    }
}
