using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Offline;
using EventMessageType = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.EventMessageType;
using GetEventMessagesRequest = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.GetEventMessagesRequest;
using StatusSubscriptionType = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.StatusSubscriptionType;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.PalPlusApi.Routing;
using Telbezo.Palplus.PalPlusApi.Serialization;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Xunit;

namespace Robot.Tests
{
  /// <summary>
  /// Part 013, the client kit of the robot autosampler, run by its own simulation with the offline
  /// configuration shipped beside it (OfflineConfiguration.xml: a tray, an agitator, two activities).
  /// </summary>
  public class RobotKitTests
  {
    private static readonly string Configuration = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfflineConfiguration.xml");

    private static IServiceFactory Simulated()
    {
      var factory = PalPlusMachineServiceFactory.CreateSimulatedOffline(TimeSpan.FromMilliseconds(10));
      factory.GetService<IMachineOfflineService>().ReadConfiguration(new FilePalPlusDataProvider(Configuration));
      return factory;
    }

    private static IMachineObjectData Object(IServiceFactory factory, string name)
    {
      return factory.GetService<IMachineDataService>().GetMachineObjectByName(name).Single();
    }

    // The kit checks over HTTP whether a robot answers and speaks its protocol version.
    [Fact]
    public void RemoteServiceChecksTheRobotsProtocolVersion()
    {
      var remote = PalPlusMachineServiceFactory.CreateRemote(TransportProtocol.Http, Guid.NewGuid(), new RemoteSettings())
        .GetService<IMachineRemoteService>();
      string information;
      using (var robot = new LoopbackRobot(ProtocolVersions.RemotePalPlusMachineService_Version))
      {
        Assert.Equal(ClientCheckResult.Success, remote.CheckAvailability("127.0.0.1", robot.Port, null));
      }
      using (var robot = new LoopbackRobot(new Version(0, 1, 1)))
      {
        Assert.Equal(ClientCheckResult.ProtocolMismatch, remote.CheckAvailability("127.0.0.1", robot.Port, null, out information));
        Assert.Contains("0.1.1", information);
      }
      Assert.Equal(ClientCheckResult.ServerOffline, remote.CheckAvailability("127.0.0.1", LoopbackRobot.FreePort(), null));
    }

    // With the mirror loaded but no robot connected, a save that the robot never stores leaves the mirror as it was.
    [Fact]
    public void FailedSaveLeavesTheMirrorAsItWas()
    {
      var factory = PalPlusMachineServiceFactory.CreateRemote(TransportProtocol.Http, Guid.NewGuid(), new RemoteSettings());
      Assert.True(factory.GetService<IMachineRemoteService>().PreConnect(new FilePalPlusDataProvider(Configuration)));
      var tray = Object(Simulated(), "Tray 1");
      tray.SetValue("Rows", 7);
      Assert.ThrowsAny<Exception>(() => factory.GetService<IMachineDataService>().SaveMachineObject(tray));
      Assert.Equal(6, Object(factory, "Tray 1").GetValue<int>("Rows"));
    }

    // Machine objects are browsed and edited: found by name, created from a description with its
    // defaults, renamed, copied and placed under a parent.
    [Fact]
    public void MachineObjectsAreBrowsedAndEdited()
    {
      var factory = Simulated();
      var data = factory.GetService<IMachineDataService>();
      Assert.Equal(new[] { "Agitator 1", "Tray 1" }, data.GetMachineObjects().Select(o => o.Name).OrderBy(n => n));
      Assert.Equal(6, Object(factory, "Tray 1").GetValue<int>("Rows"));
      Assert.Equal("ITemperatureControl", data.GetMachineObjectDescription("AgitatorDescription").Capabilities.Single());

      var changes = new List<MachineObjectChangedType>();
      data.MachineObjectChanged += (s, e) => changes.Add(e.ChangedType);
      var name = data.GenerateObjectName(MachineObjectReference.FromDescription("TrayDescription"));
      Assert.Equal("Tray 2", name);
      var tray = data.CreateMachineObject(MachineObjectReference.FromObject("TrayDescription", name, Guid.NewGuid()), Object(factory, "Agitator 1").GetReference());
      Assert.Equal(8, tray.GetValue<int>("Rows"));
      Assert.Equal("Agitator 1", data.GetMachineObjectParent(tray, ParameterFragment.Basic).Name);
      Assert.Contains(MachineObjectChangedType.Created, changes);

      Assert.True(factory.GetService<IMachineMaintenanceService>().RenameMachineObject(tray.GetReference(), "Tray B"));
      Assert.Single(data.GetMachineObjectByName("Tray B"));
      Assert.Single(data.GetMachineObjects(MachineObjectReference.FromDescription("TrayDescription")));
      Assert.Equal(2, data.GetMachineObjects(MachineObjectReference.FromDescription("TrayDescription"), ParameterFragment.All, true).Count());
      Assert.Single(data.GetMachineObjects(MachineObjectReference.FromCapability("ITemperatureControl")));
    }

    // An activity runs in an activity session and returns its output; a client locks a robot arm.
    [Fact]
    public void ActivityRunsInASessionAndArmsAreLocked()
    {
      var factory = Simulated();
      var data = factory.GetService<IMachineDataService>();
      var client = Guid.NewGuid();
      factory.GetService<IMachineLocalService>().OpenClientSession(client, Telbezo.Palplus.Base.Session.ClientLocation.Local, "Operator", "test");
      var control = factory.GetService<IMachineControlService>();
      Assert.True(control.LockResource(client, RobotResources.LeftHead));
      Assert.Equal(RobotResources.LeftHead, control.GetLockResource(client));

      var activity = data.GetActivityDescription("ReadBarcode").Create();
      activity.SetValue("Target", Object(factory, "Tray 1").GetReference());
      using (var session = factory.GetService<IMachineExecutionService>().BeginActivitySession(client, RobotResources.LeftHead, "test"))
      {
        var result = session.EndExecuteActivity(session.BeginExecuteActivity(activity, null));
        Assert.False(result.HasFailed);
        Assert.StartsWith("TELBEZO_", (string)result.GetValue("ReturnValue"));
        Assert.Equal("Tray 1", result.GetValue<MachineObjectReference>("Target").ObjectName);
      }
    }

    // An activity's position in millimetres goes to the robot in millimetres.
    [Fact]
    public void ActivityPositionIsSentInItsUnit()
    {
      var position = new ParameterFactory<Telbezo.Palplus.Base.Mathematics.Vector>().Create("Position", "Position");
      var move = new ActivityDescriptionData("MoveTo", default(AccessLevels), default(VisibilityLevels), default(ActivityCharacteristics), new[] { position }, null, null, "test");
      var sent = XmlObjectFactory.CreateActivity(new ActivityData(move, new[] { position.CreateParameter(new Telbezo.Palplus.Base.Mathematics.Vector(50, 0, 0, "mm")) }));
      Assert.Equal(50.0, ((Telbezo.Palplus.PalPlusApi.PalPlusWebservice.PositionParameterType)sent.Parameters.Items.Single()).Vector.x, 6);
    }

    // A status message's position argument goes to the robot in SI with its display unit.
    [Fact]
    public void StatusMessagePositionIsSent()
    {
      var sent = XmlObjectFactory.CreateStatusMessage(new StatusMessage(Guid.Empty, null, "moving to {0}", new Telbezo.Palplus.Base.Mathematics.Vector(50, 0, 0, "mm")));
      var vector = (Telbezo.Palplus.PalPlusApi.PalPlusWebservice.VectorType)sent.Items.Single();
      Assert.Equal(0.05, vector.Value.x, 6);
      Assert.Equal("mm", vector.displayUnit);
    }

    // A second client does not take an arm that another client has locked.
    [Fact]
    public void LockedArmStaysWithItsClient()
    {
      var factory = Simulated();
      var first = Guid.NewGuid();
      var second = Guid.NewGuid();
      factory.GetService<IMachineLocalService>().OpenClientSession(first, Telbezo.Palplus.Base.Session.ClientLocation.Local, "Operator", "test");
      factory.GetService<IMachineLocalService>().OpenClientSession(second, Telbezo.Palplus.Base.Session.ClientLocation.Remote, "Service", "test");
      var control = factory.GetService<IMachineControlService>();
      Assert.True(control.LockResource(first, RobotResources.LeftHead));
      Assert.False(control.LockResource(second, RobotResources.LeftHead));
      Assert.Equal(RobotResources.LeftHead, control.GetStateDescription().LockedResources);
    }

    // A data-logging subscription receives the robot's status packets, and the mediator writes
    // temperature packets into the machine object and reports the change.
    [Fact]
    public void StatusPacketsReachSubscribersAndMachineObjects()
    {
      var factory = PalPlusMachineServiceFactory.CreateSimulatedRemoteOffline(TimeSpan.Zero, false);
      factory.GetService<IMachineOfflineService>().ReadConfiguration(new FilePalPlusDataProvider(Configuration));
      factory.GetService<IMachineRemoteService>().Connect("127.0.0.1", 64000, "Operator", "test");
      var agitator = Object(factory, "Agitator 1");
      var simulation = factory.GetService<ISimulationService>();
      var packets = new List<DataLoggingPacket>();
      factory.GetService<IMachineStatusService>().AddDataLoggingSubscription(Guid.NewGuid(), new StatusSubscriptionData(DataLoggerEndpoint.CreateLocal(p => packets.Add((DataLoggingPacket)p)), SubscriptionTopics.ActualTemperatures));
      simulation.TestEmitActualTemperature(agitator, 323.15);
      Assert.Equal(323.15, (double)packets.Single().Data, 6);
      Assert.Equal(agitator.ObjectId, packets.Single().ObjectId);

      DataLogMachineObjectEventArgs update = null;
      var updated = new ManualResetEvent(false);
      factory.GetService<IDataLogsToEventsMediator>().MachineObjectChangedDataLogReceive += (s, e) => { update = e; updated.Set(); };
      simulation.TestEmitDataLoggingPackage(new DataLoggingPacket { ObjectId = agitator.ObjectId, ParameterName = "ActualTemperature", Data = 333.15, Topic = SubscriptionTopics.Temperatures, TimeStamp = DateTime.Now });
      Assert.True(updated.WaitOne(5000));
      Assert.Equal("ActualTemperature", update.ParameterName);
      Assert.Equal(60.0, update.ModifiedMachineObject.GetQuantity("ActualTemperature").Value - 273.15, 6);
    }

    // The kit's own tasks run a continuation of a continuation once the first one has ended.
    [Fact]
    public void ContinuationOfAContinuationRuns()
    {
      var ran = new ManualResetEvent(false);
      Telbezo.Palplus.PalPlusApi.Task.Task.Factory.StartNew(() => { }).ContinueWith(t => { }).ContinueWith(t => ran.Set());
      Assert.True(ran.WaitOne(5000));
    }

    // A long-lived parent keeps no linked source alive once nothing else holds it.
    [Fact]
    public void ParentDoesNotKeepLinkedSourcesAlive()
    {
      var parent = new Telbezo.Palplus.PalPlusApi.Task.CancellationTokenSource();
      var linked = LinkedSource(parent);
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      Assert.False(linked.IsAlive);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static WeakReference LinkedSource(Telbezo.Palplus.PalPlusApi.Task.CancellationTokenSource parent)
    {
      return new WeakReference(Telbezo.Palplus.PalPlusApi.Task.CancellationTokenSource.CreateLinkedTokenSource(parent.Token));
    }

    // The event broker hands each client the messages of the event types it enabled.
    [Fact]
    public void EventBrokerDeliversEnabledEventTypes()
    {
      var factory = Simulated();
      var local = factory.GetService<IMachineLocalService>();
      var client = Guid.NewGuid();
      local.OpenClientSession(client, Telbezo.Palplus.Base.Session.ClientLocation.Remote, "Operator", "test");
      var broker = new EventBroker(local);
      Assert.Throws<ArgumentOutOfRangeException>(() => broker.EnableEventTypesForClient(client, new[] { "NoSuchEvent" }));
      broker.EnableEventTypesForClient(client, new[] { EventTypes.SequenceStarted });

      broker.PublishMessage(new EventMessage<EventArgs>(EventTypes.SequenceStarted));
      Assert.Single(broker.ReceiveMessages(client, () => false, -1));
      Assert.Empty(broker.ReceiveMessages(Guid.Empty, () => false, -1));
    }

    // Maintenance: system messages are kept once per id, settings are stored, no devices are missing.
    [Fact]
    public void MaintenanceKeepsMessagesAndSettings()
    {
      var factory = Simulated();
      var maintenance = factory.GetService<IMachineMaintenanceService>();
      var message = new SystemMessage("m1", SystemMessageSeverity.Warning, SystemMessageDisplayMode.DisplayAutoClose, new MessageAction("OK", "ok"), new[] { new MessageAction("OK", "ok") }, "MessageNoIOInterface", new object[0]);
      maintenance.EmitSystemMessage(message);
      maintenance.EmitSystemMessage(message);
      Assert.Single(factory.GetService<IMachineControlService>().GetSystemMessages());
      Assert.Equal("No reference point was found.", message.GetLocalizedMessage());

      var settings = maintenance.GetSystemSettings();
      settings.DeviceName = "Robot A";
      maintenance.SetSystemSettings(settings);
      Assert.Equal("Robot A", maintenance.GetSystemSettings().DeviceName);
      Assert.Empty(maintenance.GetMissingDevices());
    }

    // An offline configuration is written to a file and read back (plain and gzip).
    [Fact]
    public void OfflineConfigurationIsWrittenAndReadBack()
    {
      var source = Simulated();
      var path = Path.GetTempFileName();
      try
      {
        source.GetService<IMachineOfflineService>().WriteConfiguration(new FilePalPlusDataProvider(path));
        var copy = PalPlusMachineServiceFactory.CreateOffline();
        copy.GetService<IMachineOfflineService>().ReadConfiguration(new FilePalPlusDataProvider(path));
        Assert.True(copy.GetService<IMachineOfflineService>().IsLoaded);
        Assert.Equal("TRAY-0001", Object(copy, "Tray 1").GetValue<string>("Barcode"));
        Assert.Equal(353.15, Object(copy, "Agitator 1").GetValue<double>("MaxTemperature"), 6);
        Assert.NotNull(copy.GetService<IMachineDataService>().GetActivityDescription("ReadBarcode"));
        Assert.Equal("Simulated robot", copy.GetService<IMachineDataService>().GetSystemInformation().Name);

        using (var zipped = new MemoryStream())
        {
          using (var provider = new GZipOfflineDataProvider(zipped))
          {
            source.GetService<IMachineOfflineService>().WriteConfiguration(provider);
          }
          var fromZip = PalPlusMachineServiceFactory.CreateOffline();
          fromZip.GetService<IMachineOfflineService>().ReadConfiguration(new GZipOfflineDataProvider(new MemoryStream(zipped.ToArray())));
          Assert.Equal(2, fromZip.GetService<IMachineDataService>().GetMachineObjects().Count());
        }
      }
      finally
      {
        File.Delete(path);
      }
    }

    // An activity result read back through the kit's serializer keeps its output values.
    [Fact]
    public void ActivityResultKeepsItsOutputThroughTheSerializer()
    {
      var result = new ActivityResultData(Simulated().GetService<IMachineDataService>().GetActivityDescription("ReadBarcode"), null);
      result.SetValue("ReturnValue", "TRAY-0001");
      using (var stream = new MemoryStream())
      {
        new PalPlusDataContractSerializer().WriteObject(stream, result);
        stream.Position = 0;
        Assert.Equal("TRAY-0001", ((IActivityResultData)new PalPlusDataContractSerializer().ReadObject(stream)).Parameters.Single().Value);
      }
    }

    // Teach points handed back to the object they came from are kept.
    [Fact]
    public void TeachPointsSetAgainAreKept()
    {
      var tray = Object(Simulated(), "Tray 1");
      tray.SetTeachPoints(RobotResources.RightHead, new[] { new Telbezo.Palplus.Base.Mathematics.Vector(10, 20, 30) });
      tray.SetTeachPoints(RobotResources.RightHead, tray.GetTeachPoints(RobotResources.RightHead));
      Assert.Single(tray.GetTeachPoints(RobotResources.RightHead));
    }

    // An offline configuration without activity descriptions still brings its machine objects.
    [Fact]
    public void OfflineConfigurationWithoutActivitiesIsRead()
    {
      var document = new System.Xml.XmlDocument();
      document.Load(Configuration);
      ((System.Xml.XmlElement)document.GetElementsByTagName("ActivityDescriptions")[0]).IsEmpty = true;
      var factory = PalPlusMachineServiceFactory.CreateOffline();
      factory.GetService<IMachineOfflineService>().ReadConfiguration(new XmlDocumentPalPlusDataProvider(document));
      Assert.Equal(6, Object(factory, "Tray 1").GetValue<int>("Rows"));
    }

    // The simulated remote service connects through its offline context and reports the state.
    [Fact]
    public void SimulatedRemoteServiceConnects()
    {
      var factory = PalPlusMachineServiceFactory.CreateSimulatedRemoteOffline(TimeSpan.Zero, true);
      var remote = factory.GetService<IMachineRemoteService>();
      var states = new List<ConnectionState>();
      remote.ConnectionStateChanged += (s, e) => states.Add(e.State);
      remote.Connect("127.0.0.1", 64000, "Operator", "test");
      Assert.Equal(ConnectionState.Connected, states.Last());
      Assert.True(remote.IsConnected);
      Assert.Equal("Operator", factory.GetService<IMachineLocalService>().GetClients().Single().Role);
      remote.Disconnect();
      Assert.Equal(ConnectionState.Disconnected, states.Last());
      Assert.Empty(factory.GetService<IMachineLocalService>().GetClients());
    }

    // The routing host relays the robot's data logging to "soap" subscribers and serves the
    // events its eventing host, open on the loopback, has queued.
    [Fact]
    public void RouterRelaysDataLoggingAndEvents()
    {
      var factory = Simulated();
      var transport = RemoteMachineServiceFactory.CreateTransport(TransportProtocol.Http);
      var eventing = new EventingService(transport);
      var router = new RouterService(new ConnectedController(transport), eventing) { StatusService = factory.GetService<IMachineStatusService>() };
      try
      {
        eventing.Start(new IPEndPoint(IPAddress.Loopback, LoopbackRobot.FreePort()));
        var id = router.AddDataLoggingSubscription(Guid.NewGuid(), new StatusSubscriptionType { address = "soap://127.0.0.1", topicId = (int)SubscriptionTopics.ActualTemperatures });
        Assert.Equal(-1, router.AddDataLoggingSubscription(Guid.NewGuid(), new StatusSubscriptionType { address = "udp://127.0.0.1", topicId = 2 }));
        factory.GetService<ISimulationService>().TestEmitActualTemperature(Object(factory, "Agitator 1"), 320.0);
        var packet = router.GetDataLoggingUpdate(id).Packet.Single();
        Assert.Equal("ActualTemperature", packet.name);
        Assert.Equal(320.0, (double)packet.Items[0], 6);

        eventing.OnEventAvailable(new EventMessageType { id = 0, type = EventTypes.SystemAlarmsChanged });
        eventing.OnEventAvailable(new EventMessageType { id = 1, type = EventTypes.MachineObjectChanged });
        Assert.Equal(1, router.GetEventMessageId());
        Assert.Equal(EventTypes.MachineObjectChanged, router.GetEventMessages(new GetEventMessagesRequest { currentId = 0 }).GetEventMessagesResult.Single().type);
      }
      finally
      {
        eventing.Stop();
      }
    }

    // API objects survive the kit's own XML serializer, and types are found by name.
    [Fact]
    public void SerializerRoundTripsApiObjects()
    {
      var factory = Simulated();
      var serializer = new PalPlusDataContractSerializer();
      var tray = Object(factory, "Tray 1");
      Func<object, object> roundTrip = value =>
      {
        using (var stream = new MemoryStream())
        {
          serializer.WriteObject(stream, value);
          stream.Position = 0;
          return serializer.ReadObject(stream);
        }
      };
      Assert.Equal(tray.ObjectId, ((IMachineObjectData)roundTrip(tray)).ObjectId);
      Assert.Equal(tray.GetReference(), roundTrip(tray.GetReference()));
      Assert.Equal(new[] { "a", "b" }, (List<string>)roundTrip(new List<string> { "a", "b" }));
      Assert.Equal(typeof(MachineObjectReference), TypeHelper.GetType(typeof(MachineObjectReference).FullName));
    }

    // An array and a dictionary with number keys survive the serializer.
    [Fact]
    public void SerializerRoundTripsArraysAndNumberKeys()
    {
      var serializer = new PalPlusDataContractSerializer();
      using (var stream = new MemoryStream())
      {
        serializer.WriteObject(stream, new object[] { new[] { 1, 2 }, new Dictionary<int, string> { { 7, "seven" } } });
        stream.Position = 0;
        var read = (List<object>)serializer.ReadObject(stream);
        Assert.Equal(new[] { 1, 2 }, (List<int>)read[0]);
        Assert.Equal("seven", ((Dictionary<int, string>)read[1])[7]);
      }
    }

    /// <summary>
    /// The host's routing controller: connected, with one transport each way.
    /// </summary>
    private sealed class ConnectedController : IRoutingController
    {
      private readonly ITransportFactory transport;

      public ConnectedController(ITransportFactory transport)
      {
        this.transport = transport;
      }

      public Guid ClientId { get; } = Guid.NewGuid();

      public ConnectionState ConnectionState => ConnectionState.Connected;

      public bool AllowMaintenanceAccess(bool verifyLock) => true;

      public ITransportFactory GetIncomingTransport() => transport;

      public ITransportFactory GetOutgoingTransport() => transport;
    }
  }
}
