using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brimerel.Automation.Motion.Devices.ChargerCommon;
using Brimerel.Automation.Motion.Devices.LightweightControllerClient;
using Xunit;

namespace Interop.Tests
{
    /// <summary>
    /// The charger controller (part 068) on the stand-in charger of stubs/PlateCharger, reached through
    /// its serial port.
    /// </summary>
    public sealed class ChargerControllerTests : IDisposable
    {
        private readonly PlateCharger.Charger charger = new PlateCharger.Charger();
        private readonly ChargerController controller = new ChargerController();

        public ChargerControllerTests()
        {
            Assert.True(this.controller.Connect(this.charger.PortName));
        }

        public void Dispose()
        {
            this.controller.Disconnect();
            this.charger.Dispose();
        }

        [Fact]
        public void ConnectReadsTheChargerAndRefusesAPortWithoutOne()
        {
            Assert.Equal("2.1.stand-in", this.controller.ConnectedVersion);
            Assert.Equal(this.charger.PortName, this.controller.ChargerPort);
            Assert.Equal(4, this.controller.NAxes);
            Assert.Equal(2, this.controller.ShovelAxis);
            Assert.True(this.controller.IsAxisLinear(2));
            Assert.False(this.controller.IsAxisLinear(3));
            Assert.Equal("gripper", this.controller.AxisName(3));
            Assert.Equal(0.6f, this.controller.MaxPosition[0]);
            Assert.NotNull(this.controller.LocationLookup("safe"));

            this.controller.Disconnect();
            Assert.False(this.controller.Connected);
            Assert.Null(this.controller.Mover);

            // no controller answers at address 32 on this line
            using (PlateCharger.Charger other = new PlateCharger.Charger { Address = 5 })
            {
                Assert.False(this.controller.Connect(other.PortName));
                Assert.False(this.controller.Connected);
                Assert.Null(this.controller.ChargerTransport);
            }

            Assert.False(this.controller.Connect("/dev/no-such-port"));
            Assert.False(this.controller.Connect(string.Empty));
        }

        [Fact]
        public void UpdateReadsStatusAndBarcodesAndIgnoresAMissingReader()
        {
            this.charger.Scan("PL-0001");
            this.charger.Scan("PL-0002");
            this.controller.Update();

            Assert.True(this.controller.IsAvailable && this.controller.IsHomed && this.controller.IsAtSafePosition && this.controller.IsDone);
            Assert.False(this.controller.InError);
            Assert.Equal("safe", this.controller.ActualPosition.Name);
            Assert.Equal(0.35f, this.controller.CommandedPosition.Axis1);
            Assert.True(this.controller.DoorClosed && this.controller.AtSetpoint);
            Assert.Equal(22.5f, this.controller.Temperature);
            Assert.Equal(new[] { "PL-0001", "PL-0002" }, this.controller.BcrCodes.ToArray());

            // without a reader the charger refuses the reader's commands (module error 53)
            this.controller.HaveBarcodes = false;
            this.charger.Scan("PL-0003");
            this.controller.Update();
            Assert.Equal(2, this.controller.BcrCodes.Count);
        }

        [Fact]
        public void SettingsReachTheChargerOnlyWhenChanged()
        {
            this.controller.AutomaticMode = false;
            Assert.False(this.controller.ConfigurationHasChanged);

            this.controller.AutomaticMode = true;
            this.controller.OptimiseInventory = true;
            Assert.True(this.controller.ConfigurationHasChanged);

            this.controller.Disconnect();
            Assert.False(this.controller.ConfigurationHasChanged);
            Assert.True(this.controller.Connect(this.charger.PortName));
            Assert.True(this.controller.AutomaticMode);
            Assert.True(this.controller.OptimiseInventory);
            Assert.True(this.controller.HaveFormFactors);
        }

        [Fact]
        public void TaughtLocationsAreSortedBackedUpAndRestored()
        {
            this.controller.LocationPut(new LWCLocation { Name = "rack[10]", Axis0 = 0.2f });
            this.controller.LocationPut(new LWCLocation { Name = "rack[2].top", Axis0 = 0.1f, Axis1 = 0.25f });
            this.controller.LocDBRead();

            Assert.Equal(new[] { "plate[1]", "rack[2].top", "rack[10]", "safe" }, this.controller.Location.Select(l => l.Name).ToArray());
            LWCLocation taught = this.controller.LocationGet("rack[2].top");
            Assert.Equal(0.25f, taught.Axis1);
            Assert.Equal(taught.Axis1, this.controller.LocationLookup("rack[2].top").Axis1);
            Assert.True(ChargerController.LocationNameIsValid("rack[12].top"));
            Assert.False(ChargerController.LocationNameIsValid("rack[012]"));
            Assert.Throws<LightweightControllerException>(() => this.controller.LocationGet("nowhere"));

            // the backup leaves the form factors out, and the restore replaces the whole database
            MemoryStream backup = new MemoryStream();
            this.controller.LocDBBackup(backup);
            this.controller.LocationPut(new LWCLocation { Name = "scratch" });
            backup.Position = 0;
            this.controller.LocDBRestore(backup);

            Assert.Equal(new[] { "rack[2].top", "rack[10]", "safe" }, this.controller.Location.Select(l => l.Name).ToArray());
            Assert.Equal(0.2f, this.controller.LocationLookup("rack[10]").Axis0);
        }

        [Fact]
        public void CalibrationIsBackedUpAndRestored()
        {
            MemoryStream backup = new MemoryStream();
            this.controller.CalibrationBackup(backup);
            backup.Position = 0;
            string[] entries = XDocument.Load(backup).Root.Elements().Select(e => e.Value).ToArray();
            Assert.Equal(8, entries.Length);
            Assert.Contains("j[3].cal.scale=1", entries);

            this.controller.Mover.SettingSet("j[3].cal.scale", 1.5f);
            backup.Position = 0;
            this.controller.CalibrationRestore(backup);

            float scale = 0;
            this.controller.Mover.SettingGet("j[3].cal.scale", ref scale);
            Assert.Equal(1f, scale);
            Assert.True(this.controller.ConfigurationHasChanged);
        }
    }
}
