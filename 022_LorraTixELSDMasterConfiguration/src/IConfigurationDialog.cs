/*
 * Sets the contract between the presenter and the settings window. Read/write properties carry
 * each configuration field both ways, write-only ones push lists and state into the window, and
 * two events report button clicks. The presenter reads Result after ShowConfiguration returns.
 */
using System;
using System.Windows.Forms;
using LorraTix.ELSD.Master.Common;
using Brimerel.galnovel.CommonDDK.V1;

namespace LorraTix.ELSD.Master.Configuration
{
    public interface IConfigurationDialog
    {        
		/// <summary>
		/// The presenter ignores this return value and reads Result instead.
		/// </summary>
		bool ShowConfiguration(IWin32Window parentWindow);

        event Action OkClicked;        
        /// <summary>
        /// The presenter handles this by running the connection test against ComPort.
        /// </summary>
        event Action RetrieveConfigurationClicked;
        
        bool IsCursorBusy                   { set; }
        string DeviceName                   { get; set; }
        string SignalChannelName            { get; set; }
        string DtTemperatureChannelName     { get; set; }
        string EtTemperatureChannelName     { get; set; }
        string OcTemperatureChannelName     { get; set; }
        string ScTemperatureChannelName     { get; set; }
        string PressureChannelName          { get; set; }
        string SerialNo                     { get; set; }
        string Firmware                     { get; set; }
        DriverMode Mode                     { get; set; }
        bool SimulationWrite                { get; set; }
        string SelectedSimulationFile       { get; set; }
        string RecordingPath                { get; set; }
        string PressureUnit                 { get; set; }
        string ComPort                      { get; set; }
        /// <summary>
        /// May receive a single placeholder entry when no serial ports exist.
        /// </summary>
        string[] AvailableComPorts          { set;  }
        string[] AvailableSimulationFiles   { set;  }
        string FirstAvailableComPort        { get; set; }
        /// <summary>
        /// The presenter's OK handler sets this to true once validation passes, and ShowDialog
        /// reads it.
        /// </summary>
        bool Result                         { get; set; }

		void ShowErrorMessage(string text);
		void ShowConfigRetrievedCorrectly();
		void ChangeOkButtonStatus(bool enabled);
		void ChangeTestConnectionBtnStatus(bool enabled);
        DetectorType ModelNo                { get; set; }
        bool IsDebugModeActive              { set; }
    }
}
