/*
 * Supplies string constants for the maintenance and performance symbols of DAD3000_Main, each
 * spelled exactly as its own identifier; being const, they are compiled into every use.
 */
namespace Mivotor.DAD3000
{
    internal partial class DAD3000_Main
    {
        // The names of the maintenance and performance symbols (nameof of them gives the symbol's name).
        private const string CellUVExposureTime = "CellUVExposureTime";
        /// <summary>
        /// Exposure times, lamp change dates, previous operation times, ignitions, ignition
        /// failures, intensities and on-times exist for both the UV and the VIS lamp.
        /// </summary>
        private const string CellVISExposureTime = "CellVISExposureTime";
        private const string LastUVLampChangeDate = "LastUVLampChangeDate";
        private const string LastVISLampChangeDate = "LastVISLampChangeDate";
        private const string OperatingHours = "OperatingHours";
        private const string OpticsUVExposureTime = "OpticsUVExposureTime";
        private const string OpticsVISExposureTime = "OpticsVISExposureTime";
        private const string PowerOnTime = "PowerOnTime";
        private const string PreviousUVLampOperationTime = "PreviousUVLampOperationTime";
        private const string PreviousVISLampOperationTime = "PreviousVISLampOperationTime";
        /// <summary>
        /// Qualification and Service each have a matching Done name beside them.
        /// </summary>
        private const string Qualification = "Qualification";
        private const string QualificationDone = "QualificationDone";
        private const string Service = "Service";
        private const string ServiceDone = "ServiceDone";
        private const string StandbyHours = "StandbyHours";
        /// <summary>
        /// Only the UV lamp has the current-trials and voltage names; renaming any constant here
        /// changes the symbol name it supplies.
        /// </summary>
        private const string UVLampIgnitionCurrentTrials = "UVLampIgnitionCurrentTrials";
        private const string UVLampIgnitionFailures = "UVLampIgnitionFailures";
        private const string UVLampIgnitions = "UVLampIgnitions";
        private const string UVLampIntensity = "UVLampIntensity";
        private const string UVLampOnTime = "UVLampOnTime";
        private const string UVLampVoltage = "UVLampVoltage";
        private const string VISLampIgnitionFailures = "VISLampIgnitionFailures";
        private const string VISLampIgnitions = "VISLampIgnitions";
        private const string VISLampIntensity = "VISLampIntensity";
        private const string VISLampOnTime = "VISLampOnTime";
    }
}
