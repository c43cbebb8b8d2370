/*
 * Checks three shared parts of the detector configuration: name validation that returns a single
 * error text, the XML round trip of a stored configuration together with its report, and the
 * framing of typed messages, which puts a type ahead of the serialised body. Each fact builds its
 * own inputs and shares no state with the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.SendReceive;
using LorraTix.ELSD.Master.Common;
using Xunit;

namespace LightScattering.Tests
{
    // The rules the configuration rests on (078): the names the dialog's OK validates, the stored configuration and
    // the typed messages between dialog and driver.
    public class CommonTests
    {
        [Fact]
        public void NamesMustBeFilledPlainAndDistinct()
        {
            // An empty string, not null, means every name passed.
            Assert.Equal("", NameValidator.ValidateNames(new Dictionary<string, string> { { "Device", "ELSD" }, { "Signal Channel", "ELSD_Signal" } }));

            // One call gathers every failure into the same text. A device name of only a space
            // counts as empty, the space in "Signal 1" is an illegal character, and P used for two
            // channels is reported as a duplicate.
            string errors = NameValidator.ValidateNames(new Dictionary<string, string>
            {
                { "Device", " " }, { "Signal Channel", "Signal 1" }, { "Pressure Channel", "P" }, { "DT Temperature Channel", "P" },
            });
            Assert.Contains("Device name can not be empty", errors);
            Assert.Contains("Signal Channel name may only contain characters", errors);
            Assert.Contains("it is forbidden to use the same names for two or more channels: P", errors);
        }

        [Fact]
        public void TheStoredConfigurationComesBackWithItsReport()
        {
            var stored = new DriverConfigurationMaster { Mode = DriverMode.Simulation, SelectedSimulationFile = "Peak", ModelNo = DetectorType.ELSD1300 };
            // A manager built from the configuration array yields the XML that the next manager
            // parses back.
            string xml = new DriverConfigurationManager(new DriverConfigurationBase[] { stored }).XmlData;

            var manager = new DriverConfigurationManager(xml);
            DriverConfigurationMaster read = manager.GetConfiguration<DriverConfigurationMaster>();
            Assert.Equal(DriverMode.Simulation, read.Mode);
            Assert.Equal("Peak", read.SelectedSimulationFile);
            Assert.Equal(DetectorType.Elsd1400, read.ModelNo);
            // The report lists the simulation file on a line indented by two tabs.
            Assert.Contains("\t\tSimulation File: Peak", manager.GenerateRaport());
            // a configuration of another kind is not there
            Assert.Null(new DriverConfigurationManager("<Configuration><Driver /></Configuration>").GetConfiguration<DriverConfigurationMaster>());
        }

        [Fact]
        public void AMessageNeedsExactlyOneTypeSeparator()
        {
            Type type;
            // ConcatenateType puts the type ahead of the serialised body, so resolving reads that
            // type back and returns an object of it.
            string message = TypeResolver.ConcatenateType(typeof(GetSerialPortsQuestion), Serialisation.SerializeObject(new GetSerialPortsQuestion()));
            Assert.IsType<GetSerialPortsQuestion>(TypeResolver.ResolveTypeAndDeserialise(message, out type));

            Assert.Throws<InvalidDataException>(() => TypeResolver.ResolveTypeAndDeserialise("<GetSerialPortsQuestion />", out type));
            Assert.Throws<InvalidDataException>(() => TypeResolver.ResolveTypeAndDeserialise(message + "\u2021", out type));
        }
    }
}
