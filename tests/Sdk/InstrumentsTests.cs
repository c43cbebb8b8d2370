using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Brimerel.Torrerix.Sdk;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Instruments.Server;
using Xunit;

namespace Sdk.Tests
{
    // Instrument control through 070's instrument access over the instrument-controller stand-in (stubs/Servers:
    // the lab of a list file that INSTRUMENT_LIST points at, its instrument running the symbol table beside it).
    [Collection("Sdk")]
    public class InstrumentsTests : IDisposable
    {
        private const string Lab = @"<InstrumentServers>
  <InstrumentServer Name='SdkLab'>
    <Instrument Name='LC_{0}' RunState='Ready' SymbolTable='{1}' />
  </InstrumentServer>
</InstrumentServers>";

        // A sampler whose driver reports a rack of four vials and a waste position (the driver kit's layout text;
        // writable here, so that a test changes it as the driver would).
        private const string Sampler = @"<Driver>
  <Device Name='Sampler' Description='autosampler'>
    <Property Name='Volume' Type='double' Min='0.1' Max='100' Digits='1' Unit='µl' Value='10.0' />
    <Property Name='_TrayDescription' Type='string'
              Value='tray{&quot;Carousel&quot;;PosPrefix{&quot;R&quot;};pos{0;0};tubes{arc{4;17.75;17.75;17;270;9;enum{&quot;%p%&quot;;1;1}};tube{&quot;Waste&quot;;pos{8;15}}}}' />
    <Command Name='Inject' />
    <Command Name='Home' />
  </Device>
</Driver>";

        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "Sdk.Instruments." + Guid.NewGuid().ToString("N"));
        private readonly string m_Name = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly CmSdkScope m_Scope;

        public InstrumentsTests()
        {
            Directory.CreateDirectory(m_Folder);
            File.WriteAllText(Path.Combine(m_Folder, "sampler.xml"), Sampler);
            File.WriteAllText(Path.Combine(m_Folder, "instruments.xml"), string.Format(Lab, m_Name, "sampler.xml"));
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", Path.Combine(m_Folder, "instruments.xml"));
            m_Scope = new CmSdkScope(Path.GetDirectoryName(typeof(InstrumentsTests).Assembly.Location), true, false);
        }

        public void Dispose()
        {
            m_Scope.Dispose();
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", null);
            Directory.Delete(m_Folder, true);
        }

        private Uri Address
        {
            get { return new Uri("instrument://SdkLab/LC_" + m_Name); }
        }

        private IInstrument ConnectedInstrument()
        {
            IInstrument instrument;
            Assert.True(CmSdk.GetInstrumentAccess().TryFindInstrument(Address, out instrument));
            Assert.Equal(Progress.Connected, instrument.ConnectAsync().Result);
            return instrument;
        }

        [Fact]
        public void AnInstrumentOfAControllerIsControlledAndItsPropertyChanged()
        {
            IInstrumentAccess access = CmSdk.GetInstrumentAccess();
            IInstrumentServer server = access.FindServer("SdkLab");
            Assert.Equal(new[] { "LC_" + m_Name }, server.Instruments.Select(item => item.Name));

            IInstrument instrument = ConnectedInstrument();
            Assert.Equal(InstrumentRunState.Ready, instrument.RunState);
            instrument.TakeControl();
            Assert.True(instrument.Controlled);

            var results = instrument.RequestPropertyChange("Sampler.Volume", "25", PropertyValueParseOption.InvariantCulture, false);

            Assert.Empty(results.Items);
            Assert.Equal("25", instrument.GetGenericSymbolValue("Sampler", "Volume", PropertyValueFormatOption.DataBinding));
            Assert.Contains(instrument.OnlineAuditTrail, message => message.Message == "Sampler.Volume = 25.0");
            var command = instrument.ExecuteCommand("Sampler.Home", false);
            Assert.Empty(command.Items);
            Assert.Contains(instrument.OnlineAuditTrail, message => message.Message == "Sampler.Home");
            instrument.ReleaseControl();
        }

        // The controller refuses what another user's client asks while that user controls the instrument.
        [Fact]
        public void WhileAnotherUserControlsTheInstrumentItsChangesAreRefused()
        {
            IWcfInstrument controller = DiscoveryAccess.Instance.GetService<IInstrumentServerDirectory>().Connect("SdkLab", "LC_" + m_Name);
            Assert.True(controller.TakeControl("another user"));
            try
            {
                IInstrument instrument = ConnectedInstrument();
                Assert.False(instrument.UserCanTakeControl);
                Assert.Equal("another user", instrument.UserWithControl);
                Assert.Throws<InstrumentException>(() => instrument.TakeControl());

                var results = instrument.RequestPropertyChange("Sampler.Volume", "25", PropertyValueParseOption.InvariantCulture, true);

                Assert.Equal(AuditLevel.Error, Assert.Single(results.Items).Level);
                Assert.Equal("10", instrument.GetGenericSymbolValue("Sampler", "Volume", PropertyValueFormatOption.DataBinding));
            }
            finally
            {
                controller.ReleaseControl("another user");
            }
        }

        // A value out of the property's range, a path that names no property and a name that is no command come
        // back as one error each; nothing reaches the instrument.
        [Fact]
        public void InvalidValuesPropertiesAndCommandsComeBackAsErrors()
        {
            IInstrument instrument = ConnectedInstrument();

            var outOfRange = instrument.RequestPropertyChange("Sampler.Volume", "500", PropertyValueParseOption.InvariantCulture, false);
            var noProperty = instrument.RequestPropertyChange("Sampler.Speed", "5", PropertyValueParseOption.InvariantCulture, false);
            var noCommand = instrument.ExecuteCommand("Sampler.Volume", false);

            Assert.Equal(AuditLevel.Error, Assert.Single(outOfRange.Items).Level);
            Assert.Equal(AuditLevel.Error, Assert.Single(noProperty.Items).Level);
            Assert.Equal(AuditLevel.Error, Assert.Single(noCommand.Items).Level);
            Assert.Equal("10", instrument.GetGenericSymbolValue("Sampler", "Volume", PropertyValueFormatOption.DataBinding));
            Assert.Empty(instrument.OnlineAuditTrail);
        }

        // A property value is binding text for data binding, else text of the user's culture with the type's digits.
        [Fact]
        public void PropertyValuesAreFormattedAsTheOptionAsks()
        {
            IInstrument instrument = ConnectedInstrument();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string binding, display;
                Assert.True(instrument.TryGetPropertyValue("Sampler.Volume", PropertyValueFormatOption.DataBinding, out binding));
                Assert.True(instrument.TryGetPropertyValue("Sampler.Volume", PropertyValueFormatOption.Default, out display));

                Assert.Equal("10", binding);
                Assert.Equal("10,0", display);
                Assert.Equal("10,0", instrument.GetGenericSymbolValue("Sampler", "Volume", PropertyValueFormatOption.Default));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // The sampler positions come from the rack layout the driver reports; a device name that is no inject
        // device fails the query instead of falling back to the first one.
        [Fact]
        public void SamplerPositionsComeFromTheReportedRackLayout()
        {
            IInstrument instrument = ConnectedInstrument();

            IPositionResult positions = instrument.GetSamplerPositions();
            IPositionResult unknown = instrument.GetSamplerPositions("Pump");

            Assert.True(positions.Successful);
            Assert.Equal(new[] { "R:1", "R:2", "R:3", "R:4", "R:Waste" }, positions.Positions.Select(position => position.ToString()));
            Assert.Equal("Carousel", positions.Positions.First().TrayName);
            Assert.Equal(new[] { "Sampler" }, instrument.GetInjectDeviceNames());
            Assert.False(unknown.Successful);
            Assert.False(string.IsNullOrEmpty(unknown.ErrorMessage));
        }

        // Who follows the sampler positions hears of each inject device with positions at once (Attached), of a
        // new layout (Changed) and of a layout without positions (Detached).
        [Fact]
        public void SamplerPositionChangesAreReportedPerInjectDevice()
        {
            IInstrument instrument = ConnectedInstrument();
            var changes = new List<string>();
            EventHandler<SamplerPositionsChangedEventArgs> handler = (sender, e) => changes.Add(e.InjectDeviceName + " " + e.ChangeType);

            instrument.SamplerPositionsChanged += handler;
            var layout = instrument.RequestPropertyChange("Sampler._TrayDescription", "tray{\"Rack\";tubes{line{2;0;0;1;1;enum{1;1}}}}", PropertyValueParseOption.InvariantCulture, false);
            var none = instrument.RequestPropertyChange("Sampler._TrayDescription", "", PropertyValueParseOption.InvariantCulture, false);
            instrument.SamplerPositionsChanged -= handler;

            Assert.Empty(layout.Items.Concat(none.Items).Select(item => item.Message));

            Assert.Equal(new[] { "Sampler Attached", "Sampler Changed", "Sampler Detached" }, changes);
        }
    }
}
