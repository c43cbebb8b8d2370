// Stand-in for the instrument controller (see Program.cs and DriverSession.cs): a manual program, the way the
// controller runs a user's direct settings and commands. Each device of the driver is preflighted on the
// preflight FIFO as a pre-execution check of a manual program (Begin, the property assignments and commands at
// their times, End at the program's length), its preflight is handed to the run (TransferDevData), at each time the
// values are set and the commands run between a Latch and a Sync of the instrument, and the preflight is deleted.
// A program whose check the driver refuses (an audit message of level Error or Abort, at the End, a sample's batch
// check or the transfer) does not run.
// A program with an inject handler's Inject is an injection, which the controller does not run as a manual
// program but as a sample of a sequence: it goes with the sample flag, and the injection's position and volume are
// those set before. A program given as a sample (its injection another module's) runs so too. A sample's check is a
// ready and pre-execution check, and it runs as the one sample of a sequence: its check is the entry of a batch
// check (with the sample's position and inject volume), the batch is transferred to the run (the sequence's start)
// before the sample's transfer, and from the run (the sequence's end) after the sample. A sample has a run context
// of its own; its start is broadcast before its steps, its injection before its Inject and its end at the End of its
// program, then the stop of the run's clock (ClockStop).
// An audit message of level Abort while a program runs aborts it, and so does the driver's AbortSample (a message
// of level Error with the runtime string table's ID) and the user's Abort broadcast: the abort is broadcast, then
// ClockStop, and no later step runs.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Security;
    using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
    using Mivotor.Torrerix.SharedFifoNameSpace;
    using Mivotor.Torrerix.Symbols;

    internal sealed partial class DriverSession
    {
        /// <summary>RunContextFlag PreExecCheck: the check made just before a program runs, on the device's state.</summary>
        private const int PreExecCheckFlag = 4;
        /// <summary>RunContextFlag ReadyCheck: the check of a sample on the instrument's state, which its pre-execution check includes.</summary>
        private const int ReadyCheckFlag = 2;
        /// <summary>RunContextFlag Sample: a sample of a sequence, as the controller runs an injection.</summary>
        private const int SampleFlag = 16;
        private int m_ProgramContext = 100;
        private volatile bool m_Checking;
        private volatile bool m_Refused;
        private volatile bool m_Running;
        private volatile bool m_Aborted;
        /// <summary>The run context of the settings and commands: the manual one, or that of a running sample.</summary>
        private int m_RunContext = ManualRunContext;

        /// <summary>A step of a program: at its time (minutes), a property's value (text) or a command (without parameters).</summary>
        public sealed class ProgramStep
        {
            public double Minutes;
            public PropertyEntry Property;
            public string Value;
            public CommandEntry Command;
        }

        /// <summary>Runs the steps as one manual program (or as a sample) whose End is at <paramref name="end"/> minutes.</summary>
        public void RunProgram(IList<ProgramStep> program, double end, bool sample = false, string position = "1", double injectVolume = 1)
        {
            // in time order, at one time in the order given
            List<ProgramStep> steps = program.OrderBy(step => step.Minutes).ToList();
            foreach (ProgramStep step in steps.Where(step => step.Property != null))
                Check(step.Property, step.Property.Path, step.Value);
            int context = ++m_ProgramContext;
            string user = "<RunContext><UserID>" + SecurityElement.Escape(Environment.UserName) + "</UserID></RunContext>";
            // as in an instrument's program, every device of the driver takes part, not only those the steps name
            int[] devices = Symbols.Devices.Select(device => device.Index).ToArray();
            // a program that injects runs as the controller runs an injection, not as a manual program: the
            // drivers refuse an Inject in a manual program and take the injection's position and volume, set
            // before, at its transfer
            Func<ProgramStep, bool> isInject = step => step.Command != null && step.Command.Path.EndsWith("." + StandardCommandID.Inject, StringComparison.Ordinal);
            bool injection = steps.Any(isInject);
            sample |= injection;
            m_Refused = false;
            m_Checking = true;
            foreach (int device in devices)
            {
                var begin = new RunContextInitFE
                {
                    Subtype = (int)PreflightControl.Begin,
                    Context = context,
                    DeviceIndex = device,
                    ContextFlags = (sample ? SampleFlag | ReadyCheckFlag : ManualFlag) | PreExecCheckFlag,
                    UserAccess = ManualAccess,
                    InstrumentID = 1,
                };
                Request(m_PreflightFifo, WithText(begin, user), user, received => IsPreflightEcho(received, PreflightControl.Begin));
            }
            foreach (ProgramStep step in steps)
            {
                PropertyEntry property = step.Property;
                FifoElement element;
                if (step.Command != null)
                    element = new ExecCommandFE { Type = FifoElement_Type.PfCommand, DeviceIndex = step.Command.DeviceIndex, Index = step.Command.Index };
                else if (property.IsString)
                    element = new SetStringPropertyFE(step.Value, property.Offset, property.DeviceIndex) { Type = FifoElement_Type.PfSetStringProperty };
                else if (property.IsDouble)
                    element = new SetDoublePropertyFE(double.Parse(property.ValueOf(step.Value), NumberStyles.Float, CultureInfo.InvariantCulture), property.Offset, property.DeviceIndex) { Type = FifoElement_Type.PfSetDoubleProperty };
                else
                    element = new SetIntPropertyFE(int.Parse(property.ValueOf(step.Value), NumberStyles.Integer, CultureInfo.InvariantCulture), property.Offset, property.DeviceIndex) { Type = FifoElement_Type.PfSetIntProperty };
                element.Context = context;
                element.Retention = new RetentionTime(step.Minutes).HundredthSeconds;
                Write(m_PreflightFifo, element, property != null && property.IsString ? step.Value : null);
            }
            // a sample without an End has no run time: its End is at the initial time
            foreach (int device in devices)
                Request(m_PreflightFifo, new FifoElement(FifoElement_Type.PfControl, (int)PreflightControl.End, device) { Context = context, Retention = (sample && end == 0 ? new RetentionTime() : new RetentionTime(end)).HundredthSeconds }, null,
                    received => IsPreflightEcho(received, PreflightControl.End));
            // a sample is checked in its sequence's batch, which then starts the sequence
            int batch = sample && !m_Refused ? BeginSampleBatch(context, position, injectVolume) : 0;
            bool started = batch != 0 && !m_Refused;
            if (!m_Refused)
            {
                if (started)
                    TransferBatch(0, batch);
                foreach (int device in devices)
                    Write(m_CommandFifo, new FifoElement(FifoElement_Type.PreflightControl, (int)PreflightControl.TransferDevData, device) { Context = context }, null);
                // the transfer's checks run on the driver's command thread: a request behind them waits for them,
                // then their audit messages are read
                Request(m_CommandFifo, new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.GetConfiguration, 0), null,
                    received => received.Fifo == m_GetConfigFifo && received.Element.Type == FifoElement_Type.Configuration);
                while (m_AuditFifo.GetTotalInUse() > 0 && !m_Closing)
                    System.Threading.Thread.Sleep(20);
                System.Threading.Thread.Sleep(100);
            }
            m_Checking = false;
            if (m_Refused)
            {
                if (started)
                    TransferBatch(batch, 0);
                if (batch != 0)
                    DeleteBatch(batch);
                foreach (int device in devices)
                    Write(m_CommandFifo, new FifoElement(FifoElement_Type.PreflightControl, (int)PreflightControl.DeletePreflight, device) { Context = context }, null);
                throw new InvalidOperationException("the driver's preflight refused the program; it does not run");
            }
            // a sample runs in a run context of its own, whose start the drivers hear
            if (sample)
            {
                var run = new RunContextInitFE
                {
                    Type = FifoElement_Type.PreflightControl,
                    Subtype = (int)PreflightControl.RunContextInit,
                    Context = context,
                    ContextFlags = SampleFlag,
                    UserAccess = ManualAccess,
                    InstrumentID = 1,
                };
                Write(m_CommandFifo, WithText(run, user), user);
                m_RunContext = context;
            }
            // the run of the program on instrument 1: each time step is latched, set and synchronized at its time
            m_Aborted = false;
            m_Running = true;
            if (sample)
                SendBroadcast(Broadcast.SampleStart);
            var clock = Stopwatch.StartNew();
            Action<double> waitFor = minutes =>
            {
                while (!m_Aborted && clock.ElapsedMilliseconds < minutes * 60000)
                    System.Threading.Thread.Sleep(20);
            };
            foreach (IGrouping<double, ProgramStep> time in steps.GroupBy(step => step.Minutes))
            {
                waitFor(time.Key);
                if (m_Aborted)
                    break;
                Write(m_CommandFifo, new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Latch, 0) { Context = 1 }, null);
                foreach (ProgramStep step in time)
                {
                    if (isInject(step))
                        SendBroadcast(Broadcast.Inject);
                    if (step.Command != null)
                        RunCommand(step.Command, new List<KeyValuePair<string, string>>());
                    else
                        SetProperty(step.Property, step.Value);
                }
                Write(m_CommandFifo, new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Sync, 0) { Context = 1 }, null);
            }
            if (sample)
                waitFor(end);
            m_Running = false;
            if (m_Aborted)
                SendBroadcast(Broadcast.Abort);
            else if (sample)
                SendBroadcast(Broadcast.SampleEnd);
            // the run's clock stops after its abort or end (095's ClockStop, 069's InjectExternalEnd)
            if (m_Aborted || sample)
                SendBroadcast(Broadcast.ClockStop);
            if (sample)
            {
                TransferBatch(batch, 0);
                DeleteBatch(batch);
            }
            foreach (int device in devices)
                Write(m_CommandFifo, new FifoElement(FifoElement_Type.PreflightControl, (int)PreflightControl.DeletePreflight, device) { Context = context }, null);
            if (sample)
                Write(m_CommandFifo, new FifoElement(FifoElement_Type.PreflightControl, (int)PreflightControl.RunContextDelete, 0) { Context = context }, null);
            m_RunContext = ManualRunContext;
            if (m_Aborted)
                m_Print("controller: the run was aborted");
        }

        /// <summary>Sends a broadcast to every device of the driver, as the controller does on instrument 1 (in the
        /// run context of a running sample, else in the manual one).</summary>
        public void SendBroadcast(Broadcast broadcast)
        {
            // the user's Abort aborts a running program as an Abort message does (the run broadcasts it)
            if (broadcast == Broadcast.Abort && m_Running)
            {
                m_Aborted = true;
                return;
            }
            foreach (DeviceEntry device in Symbols.Devices)
                Write(m_CommandFifo, new BroadcastFE { DeviceIndex = device.Index, Context = 1, RunContextID = m_RunContext, Broadcast = (int)broadcast, Subtype = (int)broadcast }, null);
        }

        /// <summary>Whether a program runs (its checks have passed and its steps go).</summary>
        public bool Running
        {
            get { return m_Running; }
        }

        private bool IsPreflightEcho(Received received, PreflightControl step)
        {
            return received.Fifo == m_PreflightFifo && received.Element.Type == FifoElement_Type.PfControl && received.Element.Subtype == (int)step;
        }
    }
}
