/*
 * Holds one light-scattering detector's settings as a serializable object whose properties each
 * carry a ReportHeader label. The constructor fills in default channel names, the model and the
 * pressure unit. COM port, simulation and recording files, firmware and serial number start as
 * null or false until they are assigned.
 */
using System;
using Brimerel.galnovel.CommonDDK.V1;

namespace LorraTix.ELSD.Master.Common
{
    /// <summary>
    /// The settings of one detector, as the configuration dialog edits them and the driver reads them.
    /// </summary>
    [Serializable]
    [ReportHeader("Light-scattering detector")]
    public class DriverConfigurationMaster : DriverConfigurationBase
    {
        /// <summary>
        /// These defaults hold only for a newly constructed object; any value assigned afterwards
        /// replaces them.
        /// </summary>
        public DriverConfigurationMaster()
        {
            DeviceName = "ELSD";
            SignalChannelName = "ELSD_Signal";
            DtTemperatureChannelName = "ELSD_DtTemp";
            EtTemperatureChannelName = "ELSD_EtTemp";
            OcTemperatureChannelName = "ELSD_OcTemp";
            ScTemperatureChannelName = "ELSD_ScTemp";
            PressureChannelName = "ELSD_Pressure";
            // DetectorType here comes from the imported namespace, not GcUtils' enum of the same
            // name, which has no Elsd2300 member.
            ModelNo = DetectorType.Elsd2300;
            PressureUnit = "psi";
        }

        [ReportHeader("Model")]
        public DetectorType ModelNo { get; set; }

        [ReportHeader("Signal Channel")]
        public string SignalChannelName { get; set; }

        [ReportHeader("DT Temperature Channel")]
        public string DtTemperatureChannelName { get; set; }

        [ReportHeader("ET Temperature Channel")]
        public string EtTemperatureChannelName { get; set; }

        [ReportHeader("OC Temperature Channel")]
        public string OcTemperatureChannelName { get; set; }

        [ReportHeader("SC Temperature Channel")]
        public string ScTemperatureChannelName { get; set; }

        [ReportHeader("Pressure Channel")]
        public string PressureChannelName { get; set; }

        [ReportHeader("Pressure Unit")]
        public string PressureUnit { get; set; }

        [ReportHeader("COM Port")]
        public string ComPort { get; set; }

        /// <summary>
        /// Not set by the constructor, so it is false until assigned, unlike the channel names that
        /// start with defaults.
        /// </summary>
        [ReportHeader("Record Simulation Data")]
        public bool SimulationWrite { get; set; }

        [ReportHeader("Simulation File")]
        public string SelectedSimulationFile { get; set; }

        [ReportHeader("Recording File")]
        public string RecordingPath { get; set; }

        [ReportHeader("Firmware")]
        public string Firmware { get; set; }

        [ReportHeader("Serial Number")]
        public string SerialNumber { get; set; }
    }
}
