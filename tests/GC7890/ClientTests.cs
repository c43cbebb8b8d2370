/*
 * Exercises the SOAP proxy GCDevice against the running device whose address comes from the shared
 * GCDeviceFixture, then checks the static enum helpers, converters and lookup tables, which need
 * no connection. Every proxy test goes through Open, which fetches a connection context and puts
 * it into the request header before asking for a license, so each later call carries that key. The
 * "GC" collection puts these tests with the other GC tests, so xUnit runs them one at a time
 * against the single fixture.
 */
using System.Collections.Generic;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;
using Xunit;

namespace GC7890.Tests
{
    /// <summary>Part 103: the SOAP proxy GCDevice, the enum helpers and the lookup tables.</summary>
    [Collection("GC")]
    public class ClientTests
    {
        /// <summary>
        /// Fixture shared across the "GC" collection; only its Url is used here.
        /// </summary>
        private readonly GCDeviceFixture m_GC;

        public ClientTests(GCDeviceFixture gc)
        {
            m_GC = gc;
        }

        /// <summary>
        /// The order matters: the connection context must be in RequestHeaderValue before
        /// RequestLicense, because the license request and all later calls send that header. The
        /// lease goes back through out so callers can check OwnershipGranted: Write is granted and
        /// Observer is not.
        /// </summary>
        private GCDevice Open(string requestor, PrivilegeLevel level, out RequestLicenseResponse lease)
        {
            // A WebProxy created without an address sends requests straight to the Url.
            var device = new GCDevice { Url = m_GC.Url, Proxy = new System.Net.WebProxy() };
            device.RequestHeaderValue = new RequestHeader { LicenseKey = device.GetConnectionContext(null) };
            lease = device.RequestLicense(new LicenseRequest { PrivilegeLevel = level, RequestorName = requestor, Duration = 0 });
            return device;
        }

        [Fact]
        public void GCDevice_TalksToTheGC()
        {
            RequestLicenseResponse lease;
            using (GCDevice device = Open("client test", PrivilegeLevel.Write, out lease))
            {
                // The version built into the proxy must equal the one the device reports for the
                // given WSDL date.
                Assert.Equal(GCDevice.GetOurWsdlVersion(), device.GetWSDLVersion("2007-06-08"));
                Assert.True(lease.OwnershipGranted);
                Assert.Equal("A.01.10", device.GetID(null).FirmwareRevision);
                Assert.Equal(DeviceTypeID.SS, device.GetEffectiveConfiguration(null).Fixed.Inlet[0].TypeID);

                // Round trip: read the method, change the oven's initial temperature, write it
                // back and read it again to see that the change stuck.
                Method method = device.GetMethod(null);
                method.GC.Oven.Setpoints.Temperature.InitialValue = 65;
                Assert.NotNull(device.SetMethod(method));
                Assert.Equal(65, device.GetMethod(null).GC.Oven.Setpoints.Temperature.InitialValue);

                Status status = device.GetStatus(null);
                // The actual oven reading already equals the new setpoint, so the device applies
                // it at once.
                Assert.Equal(65, status.Oven.Actual);
                Assert.NotNull(status.ALS);
                // The lease is released before the using block disposes the proxy.
                device.ReleaseLicense(null);
            }
        }

        [Fact]
        public void GCDevice_ContinueInjection_IsAnsweredByTheGCsOperation()
        {
            RequestLicenseResponse lease;
            using (GCDevice device = Open("client test", PrivilegeLevel.Observer, out lease))
            {
                // An Observer lease has no ownership, yet the call below must still get an answer.
                Assert.False(lease.OwnershipGranted);
                // The SOAP action names the operation; an action the GC does not know is a fault.
                Assert.NotNull(device.ContinueInjection(new ContinueInjectionRequest()));
            }
        }

        [Fact]
        public void EnumHelpers_NameAndConvertGCValues()
        {
                        // UNKNOWN gets the friendly name "Unknown", not its enum spelling.
                        Assert.Equal(new[] { "H2", "He", "Unknown" }, GC7890GasIdEnumHelper.GetFriendlyNames(new List<GasID> { GasID.H2, GasID.He, GasID.UNKNOWN }));
            Assert.Equal(GasID.N2, GC7890Converter.Get_GasID_FromString("N2"));
            // With ConnectionType.Outlet, Front still yields "Front_Inlet" and NONE yields
            // "Other".
            Assert.Equal(new[] { "Front_Inlet", "Other" }, GC7890PneumaticConnectionEnumHelper.GetFriendlyNames(
                new List<PneumaticConnectionEnum> { PneumaticConnectionEnum.Front, PneumaticConnectionEnum.NONE },
                GC7890PneumaticConnectionEnumHelper.ConnectionType.Outlet));
            // An empty list yields null, not an empty array.
            Assert.Null(GC7890PneumaticConnectionEnumHelper.GetFriendlyNames(new List<PneumaticConnectionEnum>(),
                GC7890PneumaticConnectionEnumHelper.ConnectionType.INLET));
            Assert.Equal(OnOffState.ON, GC7890Converter.Get_OnOffState_FromCmOnOff(1));
            // UNKNOWN maps to 0, the same value as off, so converting back does not recover
            // UNKNOWN.
            Assert.Equal(0, GC7890Converter.Get_CmOnOff_FromOnOffState(OnOffState.UNKNOWN));
            Assert.Equal("kPa", GC7890Converter.Get_PressureUnitsEnum_AsString(PressureUnitsEnum.KPA));
            Assert.Equal("FID", GC7890DeviceTypeIDHelper.GetFriendlyName(DeviceTypeID.FID));
            // A type without a friendly name falls back to "Unknown device type" followed by its
            // enum name.
            Assert.Equal("Unknown device type Jet", GC7890DeviceTypeIDHelper.GetFriendlyName(DeviceTypeID.Jet));
            Assert.Equal(ValveType.SWITCH, GC7890ValveTypeEnumHelper.GetValveType("Switching Valve"));
        }

        [Fact]
        public void LookupTables_TranslateCodes()
        {
            // Table entries are format strings; the expected text shows the placeholder prints
            // 250.0 with six decimals.
            Assert.Equal("Syringe 1 due at 250.000000 runs.", string.Format(GCEventLogTranslator.Table[2], 250.0));
            Assert.Equal("Tray not Present", SamplerErrorCode.GetErrorString(107));
            Assert.Equal("ALS Electronics error", SamplerErrorCode.GetErrorString(405));
            // Codes missing from the table give a fallback message that contains the number.
            Assert.Equal("Unknown sampler or injector error number 999", SamplerErrorCode.GetErrorString(999));
            // Returns a two-element array with the lower draw-speed limit first; for 10 the
            // expected pair is 6 and 600, compared to nine decimals.
            double[] draw = GC7890LimitsAndValues.GetInjectSpeedLimit(10, GC7890LimitsAndValues.SpeedType.DRAW);
            Assert.Equal(6.0, draw[0], 9);
            Assert.Equal(600.0, draw[1], 9);
            Assert.Equal("12", CmdMovePositions.GetGCParameter(12));
            Assert.Equal("Front inlet", InjectLocationHelper.GetTranslation(0));
            // Codes without a translation give an empty string, not null.
            Assert.Equal(string.Empty, InjectLocationHelper.GetTranslation(2));
            // LocationStrOf and IndexFromLocationStr must be inverses; index 0 goes out and comes
            // back unchanged.
            Assert.Equal(0, GC789DetectorInfo.IndexFromLocationStr(GC789DetectorInfo.LocationStrOf(0)));
        }
    }
}
