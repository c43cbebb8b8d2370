using System.Linq;
using CmHelpers;
using Mivotor.Torrerix.DDK.IC.Common;
using Xunit;

namespace ConsumablesMonitor.Tests
{
    // The configuration library the IC configuration pages and the driver share.
    public class ConfigLibraryTests
    {
        // Nodes are read by their path below Configuration/Driver; a missing node gives the default, writing
        // creates the path; a node without a checked flag counts as checked.
        [Fact]
        public void ConfigManager_ReadsAndWritesNodesByPath()
        {
            var config = new ConfigManager("<Configuration><Driver><General><ModuleName>CDM</ModuleName></General></Driver></Configuration>");

            Assert.Equal("CDM", config.ModuleName);
            Assert.True(config.IsSimulationMode);
            Assert.Equal("Demo", config.UsbAddress);

            config.UsbAddress = "0x01100000,2.10";
            config.IsSimulationMode = false;
            config.SetChecked(ConfigNode.Detectors, ConfigNode.ED, false);

            var reread = new ConfigManager(config.ToString());
            Assert.Equal("0x01100000,2.10", reread.UsbAddress);
            Assert.False(reread.IsSimulationMode);
            Assert.False(reread.IsChecked(ConfigNode.Detectors, ConfigNode.ED));
            Assert.True(reread.IsChecked(ConfigNode.Detectors, ConfigNode.CD));
        }

        // Pressure and flow values are converted between the user's unit and the firmware's (psi, ml/min).
        [Fact]
        public void SharedHelper_ConvertsPressureAndFlowUnits()
        {
            Assert.Equal(14.5038, SharedHelper.ConvertPressureToPsi(PressureUnitType.bar, 1), 3);
            Assert.Equal(1.0, SharedHelper.ConvertPressureFromPsi(PressureUnitType.bar, 14.5038), 3);
            Assert.Equal(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerMin, SharedHelper.GetPhysicalFlowRateUnit(FlowrateUnitType.MilliLitersPerMin));
            Assert.Equal(250, SharedHelper.ConvertFlowFromMilliLiter(FlowrateUnitType.MicroLitersPerMin, 0.25), 3);
            Assert.Equal(0.25, SharedHelper.ConvertFlowToMilliLiter(FlowrateUnitType.MicroLitersPerMin, 250), 3);
        }

        // The QD calibration points are packed as pairs of floats, 8 bytes a point.
        [Fact]
        public void CDQDData_PacksPointsIntoBytesAndBack()
        {
            byte[] bytes = CDQDData.ToBytes(new[] { new CDQDData(1.5f, -2f), new CDQDData(3f, 0.25f) });

            Assert.Equal(16, bytes.Length);
            CDQDData[] points = CDQDData.FromBytes(bytes.Concat(new byte[] { 1, 2, 3 }).ToArray());
            Assert.Equal(new[] { 1.5f, 3f }, points.Select(p => p.TotalValue));
            Assert.Equal(new[] { -2f, 0.25f }, points.Select(p => p.Offset));
        }
    }
}
