/*
 * Drives the configuration dialog's presenter without a window. A fake view plays the user: it
 * copies a typed device name and presses OK at once. A fake exchange answers each question the
 * presenter sends by letting the deserialised question answer itself. The presenter starts from
 * ConfigurationString. After a refused OK that string still holds the old names; only an accepted
 * OK replaces them and sets the connection text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.SendReceive;
using LorraTix.ELSD.Master.Common;
using LorraTix.ELSD.Master.Configuration;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace LightScattering.Tests
{
    // The configuration dialog's presenter (022) with a view that a test fills in and accepts: OK stores only names
    // that pass the validation.
    public class ConfigurationTests
    {
        /// <summary>
        /// TypedDeviceName holds the user's input and Errors keeps every message shown. Setters
        /// with empty bodies drop what the presenter pushes, such as port lists and the busy state.
        /// </summary>
        private sealed class View : IConfigurationDialog
        {
            public string TypedDeviceName;
            public readonly List<string> Errors = new List<string>();

            public bool ShowConfiguration(IWin32Window parentWindow)
            {
                // The typed name reaches DeviceName only here, so the presenter sees it when it
                // handles OK.
                DeviceName = TypedDeviceName;
                // OkClicked is raised without a null check, so the presenter must subscribe before
                // the dialog is shown. The view never sets Result itself, so the value returned is
                // whatever the OK handling left there.
                OkClicked();
                return Result;
            }

            public event Action OkClicked;
            public event Action RetrieveConfigurationClicked;
            public bool IsCursorBusy { set { } }
            public string DeviceName { get; set; }
            public string SignalChannelName { get; set; }
            public string DtTemperatureChannelName { get; set; }
            public string EtTemperatureChannelName { get; set; }
            public string OcTemperatureChannelName { get; set; }
            public string ScTemperatureChannelName { get; set; }
            public string PressureChannelName { get; set; }
            public string SerialNo { get; set; }
            public string Firmware { get; set; }
            public DriverMode Mode { get; set; }
            public bool SimulationWrite { get; set; }
            public string SelectedSimulationFile { get; set; }
            public string RecordingPath { get; set; }
            public string PressureUnit { get; set; }
            public string ComPort { get; set; }
            public string[] AvailableComPorts { set { } }
            public string[] AvailableSimulationFiles { set { } }
            public string FirstAvailableComPort { get; set; }
            public bool Result { get; set; }
            public void ShowErrorMessage(string text) { Errors.Add(text); }
            public void ShowConfigRetrievedCorrectly() { }
            public void ChangeOkButtonStatus(bool enabled) { }
            public void ChangeTestConnectionBtnStatus(bool enabled) { }
            public DetectorType ModelNo { get; set; }
            public bool IsDebugModeActive { set { } }
        }

        // answers the dialog's questions as the driver does
        private sealed class Exchange : IConfigDriverExchange, IConfigSendReceive
        {
            public IWin32Window ParentWindow { get { return null; } }
            public bool DebugMode { get { return false; } }

            public void SendReceive(string send, out string receive)
            {
                Type type;
                // The incoming text must carry its type prefix. The question is cast to
                // IAnswerable, fills in its own answer, and the same object is serialised back as
                // the reply.
                var question = (IAnswerable)TypeResolver.ResolveTypeAndDeserialise(send, out type);
                question.Answer();
                receive = Serialisation.SerializeObject(question);
            }
        }

        [Fact]
        public void OkKeepsTheConfigurationUntilTheNamesAreValid()
        {
            var view = new View { TypedDeviceName = "ELSD 1" };
            var presenter = new ConfigurationDialogPresenter(view);
            presenter.ConfigurationString = new DriverConfigurationManager(new DriverConfigurationBase[] { new DriverConfigurationMaster { Mode = DriverMode.Simulation } }).XmlData;

            // The space in "ELSD 1" fails validation, so the dialog returns false and the message
            // goes to Errors.
            Assert.False(presenter.ShowDialog(new Exchange()));
            Assert.Contains("Validation error(s):\nDevice name may only contain characters", view.Errors[0]);
            // The stored configuration keeps ELSD, the device name the configuration built above
            // serialised with, although none was set there.
            Assert.Contains("<DeviceName>ELSD</DeviceName>", presenter.ConfigurationString);

            view.TypedDeviceName = "ELSD_1";
            Assert.True(presenter.ShowDialog(new Exchange()));
            Assert.Contains("<DeviceName>ELSD_1</DeviceName>", presenter.ConfigurationString);
            // ConnectInfo follows the Simulation mode of the starting configuration.
            Assert.Equal("Simulation", presenter.ConnectInfo);
        }
    }
}
