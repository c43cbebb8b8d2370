using System.Linq;
using System.Windows.Forms;
using Brimerel.GCMS.Chromeleon.Hermes.Editor;
using Brimerel.GCMS.Controls;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.Hermes.Controls;
using Brimerel.GCMS.Hermes.Controls.Config;
using Brimerel.GCMS.Hermes.Controls.InstControl;
using Brimerel.GCMS.Hermes.Controls.Status;
using Brimerel.GCMS.Data.PhysicalQuantity;
using MethodEditorGc.Tests;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace GcMs.Tests
{
    // The Hermes GC: its method-editor plug-in (083) on 055's method pages, 055's configuration dialog and calculators.
    public class HermesTests
    {
        private const string MethodKey = "Brimerel.TraceII.Method";

        private static T Named<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static Editing Open()
        {
            return new Editing(new HermesEditor(), "Brimerel.TraceII");
        }

        // A page per configured module; leaving the session stores the pages' method as a blob with
        // its printable summary, and the detectors' acquisition as steps.
        [Fact]
        public void PagesOfTheConfiguredGc_LeavingStoresMethodAndSummary()
        {
            Editing editing = Open();
            Assert.Equal(new[] { "Oven", "SSL (Front)", "PTV (Back)", "FID (Front)", "TCD (Back)", "Aux temperature", "Aux carrier", "Run-time events" },
                editing.Editor.WizardPages.Select(page => page.Caption));

            editing.Editor.EnterDeviceViewSession();
            Named<DoubleTextBox>(editing.Page("FID (Front)").Control, "txtAirFlow").Text = "400";
            editing.Editor.LeaveDeviceViewSession();

            MethodData data = editing.Editor.Method.MethodData;
            HermesMethod stored = HermesMethod.Deserialize(data.Blobs[MethodKey]);
            Assert.Equal(400, ((FIDMethod)stored.Detector[(int)Location.Front]).AirFlow.MilPerMinute);
            Assert.IsType<PTVMethod>(stored.Inlet[(int)Location.Back]);
            string summary = data.FormattedData.Single().Data;
            Assert.StartsWith("<CmFormattedData", summary);
            Assert.Contains("<Value>400.0 ml/min</Value>", summary);
            Assert.Contains("GC.FID_Front.AcqOn", editing.Editor.Method.ToText());
        }

        // Entering the session shows the stored method on the pages.
        [Fact]
        public void EnteringShowsTheStoredMethod()
        {
            Editing editing = Open();
            var method = new HermesMethod(HermesConfig.ReadAdjustXML(editing.Device.GetAttribute(AttributeCategory.Instrument, "ThirdPartyData")));
            ((FIDMethod)method.Detector[0]).AirFlow = Brimerel.GCMS.Data.PhysicalQuantity.VolumeFlow.FromMilPerMinute(123);
            MethodData data = editing.Editor.Method.MethodData;
            data.AddBlobData(data.CreateBlobDataId(MethodKey), method.Serialize());

            editing.Editor.EnterDeviceViewSession();

            Assert.Equal(123, Named<DoubleTextBox>(editing.Page("FID (Front)").Control, "txtAirFlow").Value);
        }

        // The configuration dialog's pages show a configuration and give it back.
        [Fact]
        public void ConfigurationDialogGivesBackTheConfiguration()
        {
            HermesConfig config = new HermesConfig();
            config.TCPPort = 4100;
            config.Inlet[0].InletType = InletType.SSL;
            config.Detector[1].DetectorType = DetectorType.TCD;
            config.HasAuxCarrierModule1 = true;
            using (var dialog = new ConfigDlg())
            {
                dialog.SetConfig(config);
                HermesConfig result = dialog.GetConfig();
                Assert.Equal(4100, result.TCPPort);
                Assert.Equal(InletType.SSL, result.Inlet[0].InletType);
                Assert.Equal(DetectorType.TCD, result.Detector[1].DetectorType);
                Assert.True(result.HasAuxCarrierModule1);
            }
        }

        // A PTV back inlet with backflush (an entry its inlet list offers) comes back as it went in.
        [Fact]
        public void ConfigurationDialogGivesBackAPtvInlet()
        {
            HermesConfig config = new HermesConfig();
            config.Inlet[1].InletType = InletType.PTV;
            config.Inlet[1].HasBackflush = true;
            using (var dialog = new ConfigDlg())
            {
                dialog.SetConfig(config);
                HermesConfig result = dialog.GetConfig();
                Assert.Equal(InletType.PTV, result.Inlet[1].InletType);
                Assert.True(result.Inlet[1].HasBackflush);
            }
        }

        // 055: an unused aux carrier module's slots hold the invalid gas type, and the configuration still comes back.
        [Fact]
        public void ConfigurationDialogGivesBackUnsetAuxCarrierSlots()
        {
            HermesConfig config = new HermesConfig();
            config.HasAuxCarrierModule1 = true;
            config.AuxCarrierGasType4 = CarrierGasType.Invalid;
            config.AuxCarrierGasType5 = CarrierGasType.Invalid;
            config.AuxCarrierGasType6 = CarrierGasType.Invalid;
            using (var dialog = new ConfigDlg())
            {
                dialog.SetConfig(config);
                HermesConfig result = dialog.GetConfig();
                Assert.Equal(CarrierGasType.He, result.AuxCarrierGasType1);
                Assert.Equal(CarrierGasType.Invalid, result.AuxCarrierGasType6);
            }
        }

        // The column flow of 30 m x 0.25 mm at 100 °C with 100 kPa helium (Poiseuille, referred to 25 °C).
        [Fact]
        public void ColumnFlowCalculatorComputesTheFlow()
        {
            using (var dialog = new ColumnFlowCalcDlg())
            {
                dialog.Show();
                Named<DoubleTextBox>(dialog, "txtColumnLength").Text = "30";
                Named<DoubleTextBox>(dialog, "txtColumnInsideDiameter").Text = "0.25";
                Named<DoubleTextBox>(dialog, "txtColumnTemperature").Text = "100";
                Named<DoubleTextBox>(dialog, "txtInletPressure").Text = "100";
                Assert.Equal("1.001", Named<Label>(dialog, "lblFlow").Text);
                Assert.Equal("109.2", Named<Label>(dialog, "lblHoldupTime").Text);
            }
        }

        // The vapour of 1 µl methanol at 250 °C and 100 kPa gauge (ideal gas).
        [Fact]
        public void VaporVolumeCalculatorComputesTheVolume()
        {
            using (var dialog = new VaporVolumeCalcDlg())
            {
                dialog.Show();
                ComboBox solvents = Named<ComboBox>(dialog, "cboSolventType");
                solvents.SelectedItem = solvents.Items.Cast<object>().Single(item => item.ToString() == "Methanol");
                Named<DoubleTextBox>(dialog, "txtInjectionVolume").Text = "1";
                Named<DoubleTextBox>(dialog, "txtInletTemperature").Text = "250";
                Named<DoubleTextBox>(dialog, "txtInletPressure").Text = "100";
                Assert.Equal("0.534", Named<Label>(dialog, "lblVaporVolume").Text);
            }
        }

        // The live status shows the oven's setpoint and actual temperature.
        [Fact]
        public void TemperatureStatusShowsTheOven()
        {
            using (var status = new TemperatureStatusControl())
            {
                status.SetConfig(new HermesConfig());
                status.UpdateStatus(new HermesStatus
                {
                    IsConnected = true,
                    OvenTemperature = new TemperatureStatus { IsOn = true, Setpoint = Temperature.FromCelsius(180), Actual = Temperature.FromCelsius(179.5) }
                });
                string[] texts = status.Controls.Find("tableLayoutPanel", true).Single().Controls.Cast<Control>().Select(label => label.Text).ToArray();
                Assert.Contains("180.0", texts);
                Assert.Contains("179.5", texts);
            }
        }

        // The leak check shows the GC's settings for the inlet and starts with the ones typed.
        [Fact]
        public void LeakCheckStartsWithTheTypedSettings()
        {
            var control = new LeakCheck();
            using (var dialog = new LeakCheckDlg(control))
            {
                dialog.Show();
                DoubleTextBox setpoint = Named<DoubleTextBox>(dialog, "txtPressureSetpoint");
                Assert.Equal(150, setpoint.Value);

                setpoint.Text = "180";
                Named<Button>(dialog, "btnStart").PerformClick();

                Assert.Equal(InletLocation.Front, control.Started);
                Assert.Equal(180, control.Sent.PressureSetpoint.KPA);
                Assert.Equal(10, control.Sent.PressureAllowedDrop.KPA);
            }
        }

        // 055: the network settings dialog opens with the configured port and refuses a port outside 50..65535.
        [Fact]
        public void NetworkSettings_ShowThePort_AndRefuseOneOutOfRange()
        {
            using (var dialog = new NetworkSettingsDlg { Port = 20, Timeout = System.TimeSpan.FromSeconds(10) })
            {
                dialog.Show();
                Assert.Equal("20", Named<IntegerTextBox>(dialog, "txtPort").Text);
                Assert.False(dialog.ValidateChildren());
                dialog.Port = 8000;
                Assert.True(dialog.ValidateChildren());
            }
        }

        // The diagnostics' readings page lists the main unit's readings when the GC gives no inlet or detector types.
        [Fact]
        public void DiagnosticsReadings_WithoutInletAndDetectorTypes_ListTheMainUnit()
        {
            using (var dialog = new DiagnosticsDlg(new GcDiagnostics()))
            {
                dialog.Show();
                Named<TabControl>(dialog, "tabControl").SelectedIndex = 3;
                string[] names = Named<ListView>(dialog, "listViewMain").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                Assert.Contains("Atmospheric Pressure", names);
                Assert.Equal("Temperature", names.Last());
            }
        }

        // 055: a flow ramp's rate is held to the rate range (to 999.9 ml/min²), not to the flow range (to 100 ml/min).
        [Fact]
        public void FlowRampRateAboveTheFlowRangeIsTaken()
        {
            var program = new SSLMethod { CarrierMode = CarrierMode.FlowRamp };
            program.FlowRamps.Add(new VolumeFlowRamp(new VolumeFlowRate(), VolumeFlow.FromMilPerMinute(1), System.TimeSpan.Zero));
            program.FlowRamps.Add(new VolumeFlowRamp(VolumeFlowRate.FromMilPerMinutePerMinute(10), VolumeFlow.FromMilPerMinute(5), System.TimeSpan.Zero));
            var boxes = new Timer { Interval = 100, Enabled = true };
            boxes.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList().ForEach(form => form.Close());
            using (var form = new Form())
            {
                var carrier = new Brimerel.GCMS.Hermes.Controls.Method.Inlet.CarrierControl();
                form.Controls.Add(carrier);
                form.Show();
                carrier.ShowCarrierProgram(program);
                DataGridView grid = Named<DataGridView>(carrier, "dgvFlowRamps");
                grid.CurrentCell = grid[0, 1];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "150";
                grid.EndEdit();
                carrier.CommitCarrierProgram(program);
                boxes.Dispose();
                Assert.Equal(150, program.FlowRamps[1].Rate.MilPerMinutePerMinute);
            }
        }

        // the GC's side of the diagnostics: main unit readings only
        private sealed class GcDiagnostics : IDiagnosticsControl
        {
            public Diagnostics GetDiagnostics()
            {
                return new Diagnostics { AmbientPressure = Pressure.FromKPA(101), ElectronicsTemperature = Temperature.FromCelsius(40) };
            }

            public RunLogEntry[] GetRunLog()
            {
                return null;
            }
        }

        // the GC's side of the leak check
        private sealed class LeakCheck : ILeakCheckControl
        {
            public InletLocation? Started;
            public LeakCheckParams Sent;

            public bool StartLeakCheck(InletLocation location)
            {
                Started = location;
                return true;
            }

            public bool StopLeakCheck(InletLocation location)
            {
                return true;
            }

            public LeakCheckParams GetLeakCheckParams(InletLocation location)
            {
                return new LeakCheckParams { PressureSetpoint = Pressure.FromKPA(150), PressureAllowedDrop = Pressure.FromKPA(10), Duration = System.TimeSpan.FromMinutes(5) };
            }

            public bool SendLeakCheckParams(InletLocation location, LeakCheckParams info)
            {
                Sent = info;
                return true;
            }

            public LeakCheckRunStatus GetLeakCheckRunStatus(InletLocation location)
            {
                return new LeakCheckRunStatus { Status = LeakCheckStatus.Running, RemainingTime = System.TimeSpan.FromMinutes(5) };
            }
        }
    }
}
