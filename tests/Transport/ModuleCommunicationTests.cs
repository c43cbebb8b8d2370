using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ModuleCommunication;
using ModuleCommunication.MivotorFirmwarePlatform;
using Xunit;

namespace Transport.Tests
{
  /// <summary>
  /// Part 053: the communication manager, its transactions, the firmware-platform protocol over the USB
  /// transport of part 028, the simulation and the binary data sets.
  /// </summary>
  [Collection("USB devices")]
  public class ModuleCommunicationTests
  {
    private static Dictionary<string, object> UsbOptions(string address)
    {
      return new Dictionary<string, object> { { "Product", "FLD-3400" }, { "ModuleAddress", address } };
    }

    private static T Send<T>(CommunicationManager manager, T transaction) where T : BaseTransaction
    {
      transaction.CommunicationInstance = manager;
      transaction.SendTransaction();
      return transaction;
    }

    /// <summary>Sends on a worker while the module answers the line it receives.</summary>
    private static string Exchange(CommunicationManager manager, LoopbackModule module, CommunicationTransaction transaction, string answer)
    {
      Task sent = Task.Run(() => Send(manager, transaction));
      string line = module.ReadLine();
      module.Send(line.Split('~')[0] + "~" + answer + "\n");
      Assert.True(sent.Wait(10000));
      return line;
    }

    private static CommunicationManager ConnectOverUsb(LoopbackModule module, Dictionary<string, object> options)
    {
      module.PlugIn("FLD-3400", "SN1");
      var manager = new CommunicationManager("MivotorFirmwarePlatformFormatter", "UsbTransportLayer", options);
      Assert.Equal(TransactionStatus.ExecutionSuccess, Send(manager, new TransactionConnect()).TransactionStatus);
      return manager;
    }

    private static void WaitFor(Func<bool> condition)
    {
      for (int i = 0; i < 500 && !condition(); i++)
        Thread.Sleep(20);
      Assert.True(condition());
    }

    /// <summary>The text of a dump file; empty while the transport still holds it open.</summary>
    private static string Dump(string directory, string file)
    {
      try
      {
        return File.ReadAllText(Path.Combine(directory, file));
      }
      catch (IOException)
      {
        return "";
      }
    }

    // The manager finds formatter and transport by their names and connects through them.
    [Fact]
    public void ManagerChainsFormatterAndTransportByName()
    {
      using (var module = new LoopbackModule())
      {
        CommunicationManager manager = ConnectOverUsb(module, UsbOptions("SN1"));
        try
        {
          Assert.True(manager.IsConnected());
          Assert.Equal(TransactionStatus.ExecutionSuccess, Send(manager, new TransactionDisconnect()).TransactionStatus);
          Assert.False(manager.IsConnected());
        }
        finally
        {
          manager.DestroyCommunicationInstance();
        }
      }
    }

    [Fact]
    public void ConnectingToAnAbsentModuleFails()
    {
      using (var module = new LoopbackModule())
      {
        module.PlugIn("FLD-3400", "SN1");
        var manager = new CommunicationManager("MivotorFirmwarePlatformFormatter", "UsbTransportLayer", UsbOptions("SN2"));
        try
        {
          var connect = Send(manager, new TransactionConnect());
          Assert.Equal(TransactionStatus.ExecutionFailed, connect.TransactionStatus);
          Assert.StartsWith("Connecting to the module FLD-3400 with address SN2 failed", connect.GetLastException().Message);
          Assert.False(manager.IsConnected());
        }
        finally
        {
          manager.DestroyCommunicationInstance();
        }
      }
    }

    // A posted transaction goes through its states to success.
    [Fact]
    public void PostedTransactionGoesThroughItsStates()
    {
      var manager = new CommunicationManager("SimulationFormatter", null, new Dictionary<string, object>());
      try
      {
        Send(manager, new TransactionConnect());
        var command = new CommandTransaction("Lamp") { CommunicationInstance = manager };
        command.SimulationBehaviour = new SimulationBehaviour(TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(200), null);
        var states = new List<TransactionStatus>();
        command.OnTransactionChanged += status => { lock (states) states.Add(status); };
        manager.PostTransaction(command);
        WaitFor(() => command.IsExecuted());
        lock (states)
          Assert.Equal(new[] { TransactionStatus.BeforeExecution, TransactionStatus.Forwarded, TransactionStatus.Executing, TransactionStatus.ExecutionSuccess }, states.ToArray());
      }
      finally
      {
        manager.DestroyCommunicationInstance();
      }
    }

    [Fact]
    public void TransactionEndsUnansweredOrUnsent()
    {
      var manager = new CommunicationManager("SimulationFormatter", null, new Dictionary<string, object>());
      try
      {
        Assert.Equal(TransactionStatus.NotExecuted, Send(manager, new CommandTransaction("Lamp")).TransactionStatus);

        Send(manager, new TransactionConnect());
        var silent = new CommandTransaction("Lamp");
        silent.SimulationBehaviour = new SimulationBehaviour(TimeSpan.Zero, TimeSpan.Zero, null);
        silent.ExecutionBehaviour.MaxDurationUntilExecuted = TimeSpan.FromMilliseconds(300);
        Assert.Equal(TransactionStatus.Timeout, Send(manager, silent).TransactionStatus);
      }
      finally
      {
        manager.DestroyCommunicationInstance();
      }
    }

    [Fact]
    public void UnansweredNonBlockingTransactionLetsTheNextOneThrough()
    {
      var manager = new CommunicationManager("SimulationFormatter", null, new Dictionary<string, object>());
      try
      {
        Send(manager, new TransactionConnect());
        var silent = new CommandTransaction("Lamp") { CommunicationInstance = manager };
        silent.SimulationBehaviour = new SimulationBehaviour(TimeSpan.Zero, TimeSpan.Zero, null);
        silent.ExecutionBehaviour.Blocking = BlockingTransactionType.None;
        manager.PostTransaction(silent);
        var next = new CommandTransaction("Lamp") { CommunicationInstance = manager };
        next.SimulationBehaviour = new SimulationBehaviour(TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(200), null);
        manager.PostTransaction(next);
        WaitFor(() => next.IsExecuted());
        Assert.Equal(TransactionStatus.ExecutionSuccess, next.TransactionStatus);
      }
      finally
      {
        manager.DestroyCommunicationInstance();
      }
    }

    // A transaction whose forwarding throws (the simulation takes no status without a name) ends as failed
    // at once, and the next transaction still runs.
    [Fact]
    public void TransactionWhoseForwardingThrowsFails()
    {
      var manager = new CommunicationManager("SimulationFormatter", null, new Dictionary<string, object>());
      try
      {
        Send(manager, new TransactionConnect());
        Assert.Equal(TransactionStatus.ExecutionFailed, Send(manager, new SetModuleStatusTransaction(null, new ModuleStatusVersion("2.0"))).TransactionStatus);
        var next = new CommandTransaction("Lamp");
        next.SimulationBehaviour = new SimulationBehaviour(TimeSpan.FromMilliseconds(1), TimeSpan.FromMilliseconds(10), null);
        Assert.Equal(TransactionStatus.ExecutionSuccess, Send(manager, next).TransactionStatus);
      }
      finally
      {
        manager.DestroyCommunicationInstance();
      }
    }

    // Requests travel as numbered text lines, answers come back as module status or failure.
    [Fact]
    public void RequestsTravelAsTextAndAnswersComeBack()
    {
      using (var module = new LoopbackModule())
      {
        CommunicationManager manager = ConnectOverUsb(module, UsbOptions("SN1"));
        try
        {
          var version = new TransactionGetVersion();
          Assert.Equal("0001~Version?", Exchange(manager, module, version, "Version=\"FLD 1.2&2c3\""));
          Assert.Equal(TransactionStatus.ExecutionSuccess, version.TransactionStatus);
          Assert.Equal("FLD 1.2,3", version.Value.GetObjectByMeaning("content"));

          var reset = new TransactionReset();
          Assert.Equal("0002~Reset", Exchange(manager, module, reset, "Reset=!Firmware,3,20005,Lamp defect"));
          Assert.Equal(TransactionStatus.ExecutionFailed, reset.TransactionStatus);
        }
        finally
        {
          manager.DestroyCommunicationInstance();
        }
      }
    }

    // The USB transport writes its dump files and reports a module that went away.
    [Fact]
    public void UsbTransportDumpsAndNoticesALostModule()
    {
      string dumps = Path.Combine(Path.GetTempPath(), "TransportDumps" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dumps);
      var options = UsbOptions("SN1");
      options["Dump"] = true;
      options["DumpDirectory"] = dumps;
      using (var module = new LoopbackModule())
      {
        CommunicationManager manager = ConnectOverUsb(module, options);
        try
        {
          Exchange(manager, module, new CommandTransaction("Lamp"), "Lamp=OK");
          module.Unplug();
          // the link is closed first; then the reader writes the reason into each dump file and closes it, the sent one last
          WaitFor(() => Dump(dumps, "SentMessages.txt").Contains("Disconnect reason: ReadFailure"));
          Assert.False(manager.IsConnected());
          Assert.Contains("sent: 0001~Lamp", Dump(dumps, "SentMessages.txt"));
          Assert.Contains("Disconnect reason: ReadFailure", Dump(dumps, "ReceivedMessages.txt"));
        }
        finally
        {
          manager.DestroyCommunicationInstance();
          Directory.Delete(dumps, true);
        }
      }
    }

    // The simulation answers from its default values and keeps what is set.
    [Fact]
    public void SimulationAnswersFromItsValues()
    {
      var defaults = new Dictionary<string, ModuleStatus> { { "Version", new ModuleStatusVersion("1.0") } };
      var manager = new CommunicationManager("SimulationFormatter", null, new Dictionary<string, object> { { "DefaultValues", defaults } });
      try
      {
        Send(manager, new TransactionConnect());
        Assert.Equal("1.0", Send(manager, new TransactionGetVersion()).Value.GetObjectByMeaning("content"));
        Send(manager, new SetModuleStatusTransaction("Version", new ModuleStatusVersion("2.0")));
        Assert.Equal("2.0", Send(manager, new TransactionGetVersion()).Value.GetObjectByMeaning("content"));

        var refused = new CommandTransaction("Lamp");
        refused.SimulationBehaviour = new SimulationBehaviour(TimeSpan.FromMilliseconds(1), TimeSpan.FromMilliseconds(10), "Lamp defect");
        Assert.Equal(TransactionStatus.ExecutionFailed, Send(manager, refused).TransactionStatus);
      }
      finally
      {
        manager.DestroyCommunicationInstance();
      }
    }

    private static string Package(string type, byte[] data)
    {
      return "@" + type + data.Length.ToString("X8") + "0010" + Convert.ToBase64String(data) + "\n";
    }

    /// <summary>One STB record: 34 bytes, big-endian.</summary>
    private static readonly byte[] s_record =
    {
      0, 34, 0, 7, 0, 0, 0, 1, 0, 0, 1, 0, 0, 0, 0, 9, 255, 255, 255, 254, 0, 0, 0, 5, 0, 0, 0, 6,
      1, 44, 1, 144, 2, 1
    };

    // While an acquisition runs, received data packages are recorded into a simulation file.
    [Fact]
    public void AcquisitionIsRecordedIntoASimulationFile()
    {
      var options = UsbOptions("SN1");
      options["VirtualMode"] = "WRITE";
      string file = Path.Combine(Path.GetDirectoryName(typeof(DataPackageOperator).Assembly.Location), "TransportTestRunExt");
      CommunicationManager.SetParameters("SimulationFormatter", null, options);
      using (var module = new LoopbackModule())
      {
        CommunicationManager manager = ConnectOverUsb(module, options);
        try
        {
          Exchange(manager, module, new StartAcqTransaction("Acquisition", null, "STB", "TransportTestRun"), "Acquisition=OK");
          module.Send(Package("STB", s_record));
          Exchange(manager, module, new StopAcqTransaction("Acquisition", null, "STB"), "Acquisition=OK");
          string[] lines = File.ReadAllLines(file);
          // the package is written on the receiving thread: give it a moment
          for (int wait = 0; lines.Length < 2 && wait < 50; wait++)
          {
            System.Threading.Thread.Sleep(100);
            lines = File.ReadAllLines(file);
          }
          Assert.StartsWith("CreationTime\tToken\tFrameTime\tDeltaT\tlen\tmwIndex\ttype", lines[0]);
          Assert.EndsWith("\tSTB\t34\t16\t34\t7\t1\t256\t9\t-2\t5\t6\t300\t400\t2\t1", lines[1]);
        }
        finally
        {
          manager.DestroyCommunicationInstance();
          CommunicationManager.SetParameters("SimulationFormatter", null, new Dictionary<string, object>());
          File.Delete(file);
        }
      }
    }

    // A data package from the module arrives as an event with its data sets decoded.
    [Fact]
    public void DataPackageArrivesWithItsDataSets()
    {
      Assert.Equal(typeof(MeasureData1), DataSet.GetDataSetType("STA"));
      Assert.Null(DataSet.GetDataSetType("XYZ"));
      var packages = new List<DataPackage>();
      EventReceivedHandler received = evt => { lock (packages) packages.Add((DataPackage) evt.AdditionalData); };
      EventManager.GetInstance().Subscribe(Communication.DataPackageReceived, "STB", received);
      using (var module = new LoopbackModule())
      {
        CommunicationManager manager = ConnectOverUsb(module, UsbOptions("SN1"));
        try
        {
          module.Send(Package("STB", s_record.Concat(s_record).ToArray()));
          WaitFor(() => { lock (packages) return packages.Count == 1; });
          DataPackage package = packages[0];
          Assert.Equal(new object[] { "STB", 68L, 16L, 2 }, new object[] { package.DataToken, package.FrameTime, package.TimeDifference, package.DataSets.Count });
          DataSet record = package.DataSets[1];
          Assert.Equal(new object[] { (ushort) 7, 256u, -2, (short) 300, (byte) 2 },
            new[] { "mwIndex", "sequence", "refData", "wavelengthEx", "filterNr" }.Select(record.GetObjectByMeaning).ToArray());
        }
        finally
        {
          EventManager.GetInstance().Unsubscribe(Communication.DataPackageReceived, "STB", received);
          manager.DestroyCommunicationInstance();
        }
      }
    }
  }
}
