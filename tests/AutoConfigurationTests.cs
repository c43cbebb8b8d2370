/*
 * Tests for the configuration handed to a driver and the record of a configured driver instance.
 * DriverConfiguration holds either DDK text or native bytes with a file name, and the getter of
 * the other kind throws. DriverInstanceInfo lists the instruments and ids of one instance and
 * reports whether it is shared.
 */
using System;
using System.Collections.Generic;
using Brimerel.Chromeleon.Instruments.AutoConfiguration;
using Xunit;

namespace Parts.Tests
{
    // Part 108: the configuration bundle handed to a driver and the record of a configured driver instance.
    public class AutoConfigurationTests
    {
        [Fact]
        public void DdkConfiguration_RoundTripsTheTextAndRefusesTheNativeGetter()
        {
            var config = new DriverConfiguration("<Config>Grüße µl</Config>", "Pump 1");
            Assert.True(config.IsDDKConfig);
            // The non-ASCII characters check that the text is kept as given, with no change of
            // encoding.
            Assert.Equal("<Config>Grüße µl</Config>", config.DDKConfiguration);
            // A DDK configuration has no file name, so DLLName is empty rather than null.
            Assert.Equal(string.Empty, config.DLLName);
            Assert.Throws<InvalidOperationException>(() => config.NativeConfiguration);
        }

        [Fact]
        public void NativeConfiguration_KeepsTheBytesAndRefusesTheDdkGetter()
        {
            var bytes = new byte[] { 0x50, 0x4B, 0x03, 0x04, 0xFF };
            var config = new DriverConfiguration(bytes, "Pump.cdd", "Pump 1");
            Assert.False(config.IsDDKConfig);
            Assert.Equal(bytes, config.NativeConfiguration);
            // DLLName is the file name with ".cdd" removed.
            Assert.Equal("Pump", config.DLLName);
            Assert.Throws<InvalidOperationException>(() => config.DDKConfiguration);
        }

        [Fact]
        public void NativeDllName_IsCutAtTheFirstCddAndMustNotBeEmpty()
        {
            // The cut is at the first ".cdd", so "a.cddx.cdd" gives "a" and not "a.cddx".
            Assert.Equal("a", new DriverConfiguration(new byte[0], "a.cddx.cdd", "x").DLLName);
            // A name without ".cdd" is kept whole.
            Assert.Equal("Pump.dll", new DriverConfiguration(new byte[0], "Pump.dll", "x").DLLName);
            Assert.Throws<ArgumentException>(() => new DriverConfiguration(new byte[0], " ", "x"));
            // ThrowsAny also accepts a type derived from ArgumentException; ".cdd" leaves an empty
            // name after the cut.
            Assert.ThrowsAny<ArgumentException>(() => new DriverConfiguration(new byte[0], ".cdd", "x"));
        }

        [Fact]
        public void DriverInstanceName_IsCutTo36Characters()
        {
            string name36 = new string('n', 36);
            Assert.Equal(name36, new DriverConfiguration("", name36).DriverInstanceName);
            Assert.Equal(name36, new DriverConfiguration("", name36 + "xyz").DriverInstanceName);
            // The 36-character limit holds for both constructors.
            Assert.Equal(name36, new DriverConfiguration(new byte[0], "d.cdd", name36 + "x").DriverInstanceName);
        }

        [Fact]
        public void SharedInstance_ListsInstrumentsAndIdsAsCopies()
        {
            // The dictionary maps each instrument name to its autoconfiguration id; two entries
            // make the instance shared.
            var info = new DriverInstanceInfo("drv", "SN1",
                new Dictionary<string, string> { { "Instrument A", "id-A" }, { "Instrument B", "id-B" } }, true);
            Assert.True(info.IsShared);
            Assert.Equal(new[] { "Instrument A", "Instrument B" }, info.InstrumentNames);
            Assert.Equal(new[] { "id-A", "id-B" }, info.AutoconfigIDs);

            // Changing the returned lists leaves the counts unchanged, so each getter hands out a
            // copy.
            info.InstrumentNames.Clear();
            info.AutoconfigIDs.Add("id-C");
            Assert.Equal(2, info.InstrumentNames.Count);
            Assert.Equal(2, info.AutoconfigIDs.Count);
        }

        [Fact]
        public void IsShared_NeedsMoreThanOneInstrument()
        {
            // In this constructor the id comes before the instrument name.
            var single = new DriverInstanceInfo("drv", "SN1", "id-A", "Instrument A", false);
            Assert.False(single.IsShared);
            Assert.Equal(new[] { "id-A" }, single.AutoconfigIDs);
            Assert.Equal(new[] { "Instrument A" }, single.InstrumentNames);
            // A null dictionary gives empty lists instead of throwing.
            var none = new DriverInstanceInfo("drv", "SN1", null, false);
            Assert.False(none.IsShared);
            Assert.Empty(none.AutoconfigIDs);
        }
    }
}
