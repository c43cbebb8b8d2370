/*
 * Tests for the driver configuration document and the firmware age check. ConfigXml is built from
 * XML text or from an XDocument, is written with SetNodeValue and is read back with GetNodeValue,
 * ConfigString and PressureUnitType. Reads and writes take one or two Node levels below the Driver
 * element.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.ASE350Common;
using Xunit;

namespace Parts.Tests
{
    // Part 030: the driver configuration document (Configuration/Driver/...) and the firmware age check.
    public class ASE350CommonTests
    {
        [Fact]
        public void ConfigXml_WrittenValuesSurviveTheXmlText()
        {
            var config = new ConfigXml("<Configuration />");
            config.SetNodeValue(Node.SerialNumber, "SN-42");
            config.SetNodeValue(Node.Firmware, Node.Version, "1.1.24");

            // Parsing ConfigString into a second instance shows that the values are in the
            // serialized text, not just held in the first object.
            var reread = new ConfigXml(config.ConfigString);
            Assert.Equal("SN-42", reread.GetNodeValue(Node.SerialNumber, "none"));
            Assert.Equal("1.1.24", reread.GetNodeValue(Node.Firmware, Node.Version, "none"));
        }

        [Fact]
        public void GetNodeValue_GivesTheDefaultOnlyForAMissingNode()
        {
            var config = new ConfigXml("<Configuration><Driver><Name /><Firmware /></Driver></Configuration>");
            Assert.Equal("dflt", config.GetNodeValue(Node.USBAddress, "dflt"));
            // A missing level gives the default whether the parent exists (Firmware without
            // Version) or not (no Device at all).
            Assert.Equal("dflt", config.GetNodeValue(Node.Firmware, Node.Version, "dflt"));
            Assert.Equal("dflt", config.GetNodeValue(Node.Device, Node.Version, "dflt"));
            // A node that exists but is empty gives the empty string, not the default.
            Assert.Equal(string.Empty, config.GetNodeValue(Node.Name, "dflt"));
        }

        [Fact]
        public void SetNodeValue_CreatesMissingLevelsAndOverwritesExistingNodes()
        {
            var document = new XDocument();
            var config = new ConfigXml(document);
            config.SetNodeValue(Node.Connection, Node.USBAddress, "1");
            // The second write replaces the value; Single below fails if it added a second
            // USBAddress element.
            config.SetNodeValue(Node.Connection, Node.USBAddress, "2");

            var address = document.Descendants("USBAddress").Single();
            Assert.Equal("2", address.Value);
            // The document started with no root, so SetNodeValue created Configuration, Driver and
            // Connection in that nesting.
            Assert.Equal(new[] { "Connection", "Driver", "Configuration" }, address.Ancestors().Select(e => e.Name.LocalName));
        }

        [Fact]
        public void Constructor_RejectsADocumentWithAnotherRoot()
        {
            // Only a document whose root is Configuration is accepted.
            Assert.Throws<InvalidOperationException>(() => new ConfigXml("<Settings />"));
        }

        [Fact]
        public void PressureUnitType_ReadsTheStoredNumberAndFallsBackToPsi()
        {
            var config = new ConfigXml("<Configuration />");
            Assert.Equal(PressureUnitType.psi, config.PressureUnitType);
            config.SetNodeValue(Node.PressureUnit, Node.Type, "2");
            Assert.Equal(PressureUnitType.bar, config.PressureUnitType);
            config.SetNodeValue(Node.PressureUnit, Node.Type, "3");
            Assert.Equal(PressureUnitType.ATM, config.PressureUnitType);
            // A number outside the known units, a negative number and a unit name given as text
            // all fall back to psi.
            foreach (string stored in new[] { "4", "-1", "bar" })
            {
                config.SetNodeValue(Node.PressureUnit, Node.Type, stored);
                Assert.Equal(PressureUnitType.psi, config.PressureUnitType);
            }
        }

        [Fact]
        public void IsOldFirmware_IsTrueOnlyBelowVersion_1_1_24()
        {
            Assert.True(Define.IsOldFirmware(0, 9, 99));
            // The version is compared by major, then minor, then patch: 1.0.99 is old because
            // minor 0 is below 1, whatever the patch.
            Assert.True(Define.IsOldFirmware(1, 0, 99));
            Assert.True(Define.IsOldFirmware(1, 1, 23));
            Assert.False(Define.IsOldFirmware(1, 1, 24));
            Assert.False(Define.IsOldFirmware(1, 2, 0));
            Assert.False(Define.IsOldFirmware(2, 0, 0));
        }
    }
}
