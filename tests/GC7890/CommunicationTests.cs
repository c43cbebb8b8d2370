/*
 * Drives the process-wide Communication session and its transaction classes against the device at
 * the fixture's port. The tests cover connect and disconnect, ownership, configuration reads,
 * status polling, method edits, run control, data subscription and the sample-prep queue. Because
 * there is one shared instance, CreateCommunication must run before any transaction and
 * DestroyCommunication must follow in a finally, so the next test starts fresh; the "GC"
 * collection keeps tests from overlapping on that instance. Transactions run synchronously through
 * SendTransaction and report through TransactionStatus. Status callbacks, the disconnect handler
 * and sample-prep results arrive asynchronously, so tests wait for them with an event or a
 * blocking collection and a timeout.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Agilent.Analytical.WS7890.Client;
using GC7890Communication;
using Xunit;

namespace GC7890.Tests
{
    /// <summary>Part 047: the session with the GC and its transactions, against the GC stand-in.</summary>
    [Collection("GC")]
    public class CommunicationTests
    {
        /// <summary>
        /// Fixture shared across the "GC" collection; supplies the port of the running device.
        /// </summary>
        private readonly GCDeviceFixture m_GC;

        public CommunicationTests(GCDeviceFixture gc)
        {
            m_GC = gc;
        }

        /// <summary>Creates the shared communication, connects it, runs the test and destroys it again.</summary>
        private void Connected(Action<Communication> test, int? port = null)
        {
            // A test may pass another port; without one the fixture's port is used.
            Communication.CreateCommunication("127.0.0.1", (uint)(port ?? m_GC.Port));
            try
            {
                var connect = new Transaction_Connect();
                connect.SendTransaction();
                // The session must be up before the test body runs; if this or the test fails, the
                // finally still destroys the communication.
                Assert.Equal(TransactionStatus.ExecutionSuccess, connect.TransactionStatus);
                test(Communication.GetCommunication());
            }
            finally
            {
                Communication.DestroyCommunication();
            }
        }

        /// <summary>
        /// Returns the same transaction so a result property can be read in one expression; the
        /// generic keeps its concrete type.
        /// </summary>
        private static T Send<T>(T transaction) where T : BaseTransaction
        {
            transaction.SendTransaction();
            return transaction;
        }

        /// <summary>
        /// One status request, reduced to the status it brought back.
        /// </summary>
        private static Status Status()
        {
            return Send(new Transaction_HandleGCStatusRequest()).GC_Status;
        }

        [Fact]
        public void Connect_OpensTheSessionAndDisconnectClosesIt()
        {
            Connected(comm =>
            {
                // Connect has already filled Instrument_ID and FirmwareTooOld, so no extra request
                // is needed to read them.
                Assert.Equal("G3440A", comm.Instrument_ID.Model);
                Assert.False(comm.FirmwareTooOld);
                Assert.True(Send(new Transaction_IsConnected()).IsConnected);
                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_Disconnect()).TransactionStatus);
                // IsConnected still executes after Disconnect and reports false, so this
                // transaction does not need a live session.
                Assert.False(Send(new Transaction_IsConnected()).IsConnected);
            });
        }

        [Fact]
        public void Connect_WithoutGC_FailsAndCallsTheDisconnectHandler()
        {
            // Binding to port 0 lets the OS pick a free port; stopping the listener right away
            // leaves that port with nothing listening, so the connect is refused.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Communication.CreateCommunication("127.0.0.1", (uint)port);
            try
            {
                var disconnected = new ManualResetEvent(false);
                // The handler is set before connecting so the failure cannot be missed.
                Communication.GetCommunication().SetDisconnectHandler(() => disconnected.Set());
                // A refused connect reports Disconnected, not ExecutionFailed.
                Assert.Equal(TransactionStatus.Disconnected, Send(new Transaction_Connect()).TransactionStatus);
                // the worker hands the failure on right after the transaction
                Assert.True(disconnected.WaitOne(5000));
                Assert.False(Communication.GetCommunication().IsConnected());
            }
            finally
            {
                Communication.DestroyCommunication();
            }
        }

        [Fact]
        public void PrivilegeLevel_WriteOwnsTheGCAndObserverGivesItBack()
        {
            Connected(comm =>
            {
                // A fresh session starts without ownership until Write is requested.
                Assert.False(Send(new Transaction_HasOwnership()).HasOwnership);
                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_SetPrivilegeLevel(PrivilegeLevel.Write, false)).TransactionStatus);
                Assert.True(Send(new Transaction_HasOwnership()).HasOwnership);
                // Locking the keyboard succeeds here only because the session now owns the device.
                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_SetKeyboardLock(KeyboardLockModeEnum.Locked)).TransactionStatus);

                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_SetPrivilegeLevel(PrivilegeLevel.Observer, false)).TransactionStatus);
                Assert.False(Send(new Transaction_HasOwnership()).HasOwnership);
                // Without the lease the keyboard lock is refused.
                Assert.Equal(TransactionStatus.ExecutionFailed, Send(new Transaction_SetKeyboardLock(KeyboardLockModeEnum.Released)).TransactionStatus);
            });
        }

        [Fact]
        public void EffectiveConfiguration_IsReadWithOrWithoutASession()
        {
            // Created but never connected, so only transactions that open their own connection can
            // reach the device.
            Communication.CreateCommunication("127.0.0.1", (uint)m_GC.Port);
            try
            {
                // Not connected: the configuration of the session is not available ...
                Assert.Equal(TransactionStatus.ExecutionFailed, Send(new Transaction_GetEffectiveConfiguration()).TransactionStatus);
                // ... but a temporary connection reads it (the configuration dialog's "retrieve").
                var open = Send(new Transaction_OpenAndGetEffectiveConfiguration("127.0.0.1", (uint)m_GC.Port));
                Assert.Equal(TransactionStatus.ExecutionSuccess, open.TransactionStatus);
                // The configured device's first column has its outlet on the front detector.
                Assert.Equal(PneumaticConnectionEnum.FRONT_DETECTOR, open.EffectiveConfiguration.Variable.Column[0].OutletConnection);
            }
            finally
            {
                Communication.DestroyCommunication();
            }
        }

        [Fact]
        public void StatusUpdates_ArePolledAndHandedToTheHandlers()
        {
            Connected(comm =>
            {
                var received = new ManualResetEvent(false);
                // Written on the callback thread before Set; WaitOne returning true orders that
                // write before the read below.
                Transaction_HandleGCStatusRequest last = null;
                comm.OnNewStatus += t => { last = t; received.Set(); };
                // Polling starts only when this flag is set; the handler is attached first so the
                // first status is caught.
                comm.DoStatusUpdates = true;
                Assert.True(received.WaitOne(5000));
                Assert.NotNull(last.GC_Status.Oven);
                Assert.NotNull(last.EffectiveConfiguration.Fixed);
                // Polled updates carry status and configuration but no method.
                Assert.Null(last.GC_Method);
            });
        }

        [Fact]
        public void Method_IsReadChangedAndWritten()
        {
            Connected(comm =>
            {
                Method method = Send(new Transaction_GetMethod()).GC_Method;
                method.GC.PostRunHoldTime = 2;
                method.GC.Inlet[0].Setpoints.Temperature.InitialValue = 280;
                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_SetMethod(method)).TransactionStatus);
                Method read = Send(new Transaction_GetMethod()).GC_Method;
                Assert.Equal(280, read.GC.Inlet[0].Setpoints.Temperature.InitialValue);
                Assert.Equal(0, read.GC.PostRunHoldTime);
                // The inlet's actual temperature already equals the new setpoint, so the method
                // takes effect at once.
                Assert.Equal(280, Status().Inlet[0].Thermal.Actual);
            });
        }

        [Fact]
        public void RunControl_StartsAndStopsARunAndSetsValves()
        {
            Connected(comm =>
            {
                // Four sample sources, each a blank run.
                var start = new StartRequest
                {
                    SampleSource = Enumerable.Range(0, 4).Select(i => new StartRequestSampleSource
                    {
                        ItemElementName = ItemChoiceType1.blankRun,
                        Item = StartRequestSampleSourceBlankRun.Item1,
                    }).ToArray(),
                };
                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_GC_StartRequest(start)).TransactionStatus);
                Assert.Equal(RunStateEnum.Running, Status().RunState);

                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_Set_Vavles(new[] { new SetValveStatusRequestValve { Number = 2, State = OnOffState.ON } })).TransactionStatus);
                // Valve number 2 appears at Valve[1]: the status array is zero-based while valve
                // numbers start at 1.
                Assert.Equal(OnOffState.ON, Status().Valve[1]);

                // RunStop leaves the device NotReady rather than Idle; PostRunStop below is what
                // returns it to Idle.
                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_GC_Command(Transaction_GC_Command.Type.RunStop)).TransactionStatus);
                Status stopped = Status();
                Assert.Equal(RunStateEnum.NotReady, stopped.RunState);
                // Events are ordered by TimeStamp so the newest is checked whatever order the
                // array has.
                EventUnion ended = stopped.Events.OrderBy(e => e.TimeStamp).Last();
                Assert.Equal(EventNotificationEnum.RunEnded, ended.Event);
                // The RunEnded event records that the run was ended as if by the stop key.
                Assert.True(((EventUnionRunEnded)ended.Item).StopKeyPressed);
                Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_GC_Command(Transaction_GC_Command.Type.PostRunStop)).TransactionStatus);
                Assert.Equal(RunStateEnum.Idle, Status().RunState);
            });
        }

        [Fact]
        public void RunControl_RefusedByTheGC_EndsTheSession()
        {
            Connected(comm =>
            {
                var disconnected = new ManualResetEvent(false);
                comm.SetDisconnectHandler(() => disconnected.Set());
                // valve 9 does not exist: the GC answers with a fault
                Assert.Equal(TransactionStatus.Disconnected, Send(new Transaction_Set_Vavles(new[] { new SetValveStatusRequestValve { Number = 9, State = OnOffState.ON } })).TransactionStatus);
                // A fault does more than fail the transaction: it ends the session and fires the
                // disconnect handler.
                Assert.True(disconnected.WaitOne(5000));
                Assert.False(comm.IsConnected());
            });
        }

        [Fact]
        public void SubscribeToData_MakesTheGCSendItsSignal()
        {
            // This listener is the endpoint the device pushes data to; it is started before
            // subscribing so the device can connect to it at once.
            var sink = new TcpListener(IPAddress.Loopback, 0);
            sink.Start();
            try
            {
                Connected(comm =>
                {
                    // An immediate start creates a run, so the status below has a StartTime to
                    // subscribe from.
                    var start = new StartRequest { SampleSource = new[] { new StartRequestSampleSource { ItemElementName = ItemChoiceType1.immediate, Item = 0 } } };
                    Send(new Transaction_GC_StartRequest(start));
                    var request = new SubscribeToDataRequest
                    {
                        TargetEndPoint = "http://127.0.0.1:" + ((IPEndPoint)sink.LocalEndpoint).Port,
                        SignalName = "",
                        StartTime = Status().StartTime,
                        SignalSource = new SignalSourceInfo { P0 = SignalSourceModuleID.FrontDetector, P3 = 20 },
                    };
                    Assert.Equal(TransactionStatus.ExecutionSuccess, Send(new Transaction_SubscribeToData(request, null, null)).TransactionStatus);
                    // Blocks until the device opens its connection to the listener.
                    using (TcpClient gc = sink.AcceptTcpClient())
                    {
                        // A stalled stream makes Read throw after five seconds instead of hanging
                        // the test.
                        gc.ReceiveTimeout = 5000;
                        var text = new StringBuilder();
                        var buffer = new byte[4096];
                        // TCP may split or merge messages, so chunks are gathered until the first
                        // closing tag shows up.
                        while (!text.ToString().Contains("</DataNotification>"))
                        {
                            int read = gc.GetStream().Read(buffer, 0, buffer.Length);
                            Assert.True(read > 0);
                            text.Append(Encoding.UTF8.GetString(buffer, 0, read));
                        }
                        string first = text.ToString();
                        // Cuts the text after the first notification; later notifications may
                        // already be in the buffer.
                        first = first.Substring(0, first.IndexOf("</DataNotification>") + "</DataNotification>".Length);
                        // The serializer needs the namespace constant as its default namespace to
                        // match the document's elements.
                        var packet = (DataNotification)new XmlSerializer(typeof(DataNotification), Constants.C_HP7890Namespace)
                            .Deserialize(new System.IO.StringReader(first));
                        Assert.Equal(20, packet.Frequency);
                        // The payload holds 8-byte samples, so its length must be a multiple of 8.
                        Assert.Equal(0, packet.Data.Value.Length % 8);
                        // The first sample's bytes are reversed so BitConverter, on a
                        // little-endian host, reads the big-endian value; the sample must lie
                        // between 900 and 1100.
                        byte[] sample = packet.Data.Value.Take(8).Reverse().ToArray();
                        Assert.InRange(BitConverter.ToInt64(sample, 0), 900, 1100);
                    }
                    // Stops the run so later tests do not find it still running.
                    Send(new Transaction_GC_Command(Transaction_GC_Command.Type.StopRun));
                    Send(new Transaction_GC_Command(Transaction_GC_Command.Type.StopRun));
                });
            }
            finally
            {
                // The listener is closed even when the test fails.
                sink.Stop();
            }
        }

        [Fact]
        public void SamplePrep_StepsRunOneAfterTheOtherAndAFailureDropsTheRest()
        {
            Connected(comm =>
            {
                // Callbacks add from another thread; TryTake with a timeout lets the test wait for
                // each result in turn.
                var results = new System.Collections.Concurrent.BlockingCollection<string>();
                // The Done step is created first because Init takes it, so it can still run when a
                // step fails; the same instance is then queued last for the front.
                var done = new DoneSamplePrepTransaction(code => results.Add("done front " + code), PreparationLocation.Front);
                comm.PostSamplePrepTransaction(new InitSamplePrepTransaction(code => results.Add("init front " + code), PreparationLocation.Front, done));
                comm.PostSamplePrepTransaction(new WaitSamplePrepTransaction(code => results.Add("wait front " + code), PreparationLocation.Front, "1"));
                comm.PostSamplePrepTransaction(done);
                // the back tower has no injector: its step fails, the queued step is dropped, its Done still runs
                var doneBack = new DoneSamplePrepTransaction(code => results.Add("done back " + code), PreparationLocation.Back);
                comm.PostSamplePrepTransaction(new InitSamplePrepTransaction(code => results.Add("init back " + code), PreparationLocation.Back, doneBack));
                comm.PostSamplePrepTransaction(new BaseSamplePrepTransaction(code => results.Add("move back " + code), PreparationLocation.Back, "MOVE", "1"));
                // Polling is switched on only after every step has been queued.
                comm.DoStatusUpdates = true;

                // Front steps all finish with code 0. On the back, Init fails with 806, the queued
                // MOVE step is dropped and never reports, and doneBack still runs with that same
                // code.
                var expected = new[] { "init front 0", "wait front 0", "done front 0", "init back 806", "done back 806" };
                foreach (string step in expected)
                {
                    string result;
                    // Each result gets up to ten seconds; the message names the step that never
                    // arrived.
                    Assert.True(results.TryTake(out result, 10000), "no result for " + step);
                    Assert.Equal(step, result);
                }
            });
        }
    }
}
