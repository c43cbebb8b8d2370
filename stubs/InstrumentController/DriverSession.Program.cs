// Stand-in for the instrument controller (see Program.cs and DriverSession.cs): a manual program, the way the
// controller runs a user's direct settings and commands. Each device of the driver is preflighted on the
// preflight FIFO as a pre-execution check of a manual program (Begin, the property assignments and commands at
// time 0, End), its preflight is handed to the run (TransferDevData), the values are set and the commands run
// between a Latch and a Sync of the instrument, and the preflight is deleted. A program whose check the driver
// refuses (an audit message of level Error or Abort, at the End or the transfer) does not run.
// A program with an inject handler's Inject is an injection, which the controller does not run as a manual
// program: it goes without the manual flag, and the injection's position and volume are those set before.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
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
        private int m_ProgramContext = 100;
        private volatile bool m_Checking;
        private volatile bool m_Refused;

        /// <summary>Runs the assignments (property, value text) and commands (without parameters) as one manual program.</summary>
        public void RunProgram(IList<KeyValuePair<PropertyEntry, string>> assignments, IList<CommandEntry> commands)
        {
            foreach (KeyValuePair<PropertyEntry, string> assignment in assignments)
                Check(assignment.Key, assignment.Key.Path, assignment.Value);
            int context = ++m_ProgramContext;
            string user = "<RunContext><UserID>" + SecurityElement.Escape(Environment.UserName) + "</UserID></RunContext>";
            // as in an instrument's program, every device of the driver takes part, not only those the steps name
            int[] devices = Symbols.Devices.Select(device => device.Index).ToArray();
            // a program that injects runs as the controller runs an injection, not as a manual program: the
            // drivers refuse an Inject in a manual program and take the injection's position and volume, set
            // before, at its transfer
            bool injection = commands.Any(command => command.Path.EndsWith("." + StandardCommandID.Inject, StringComparison.Ordinal));
            m_Refused = false;
            m_Checking = true;
            foreach (int device in devices)
            {
                var begin = new RunContextInitFE
                {
                    Subtype = (int)PreflightControl.Begin,
                    Context = context,
                    DeviceIndex = device,
                    ContextFlags = (injection ? 0 : ManualFlag) | PreExecCheckFlag,
                    UserAccess = ManualAccess,
                    InstrumentID = 1,
                };
                Request(m_PreflightFifo, WithText(begin, user), user, received => IsPreflightEcho(received, PreflightControl.Begin));
            }
            foreach (KeyValuePair<PropertyEntry, string> assignment in assignments)
            {
                PropertyEntry property = assignment.Key;
                FifoElement element;
                if (property.IsString)
                    element = new SetStringPropertyFE(assignment.Value, property.Offset, property.DeviceIndex) { Type = FifoElement_Type.PfSetStringProperty };
                else if (property.IsDouble)
                    element = new SetDoublePropertyFE(double.Parse(property.ValueOf(assignment.Value), NumberStyles.Float, CultureInfo.InvariantCulture), property.Offset, property.DeviceIndex) { Type = FifoElement_Type.PfSetDoubleProperty };
                else
                    element = new SetIntPropertyFE(int.Parse(property.ValueOf(assignment.Value), NumberStyles.Integer, CultureInfo.InvariantCulture), property.Offset, property.DeviceIndex) { Type = FifoElement_Type.PfSetIntProperty };
                element.Context = context;
                Write(m_PreflightFifo, element, property.IsString ? assignment.Value : null);
            }
            foreach (CommandEntry command in commands)
                Write(m_PreflightFifo, new ExecCommandFE { Type = FifoElement_Type.PfCommand, DeviceIndex = command.DeviceIndex, Index = command.Index, Context = context }, null);
            foreach (int device in devices)
                Request(m_PreflightFifo, new FifoElement(FifoElement_Type.PfControl, (int)PreflightControl.End, device) { Context = context }, null,
                    received => IsPreflightEcho(received, PreflightControl.End));
            if (!m_Refused)
            {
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
                foreach (int device in devices)
                    Write(m_CommandFifo, new FifoElement(FifoElement_Type.PreflightControl, (int)PreflightControl.DeletePreflight, device) { Context = context }, null);
                throw new InvalidOperationException("the driver's preflight refused the program; it does not run");
            }
            // the run of the program on instrument 1: its one time step is latched, set and synchronized
            Write(m_CommandFifo, new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Latch, 0) { Context = 1 }, null);
            foreach (KeyValuePair<PropertyEntry, string> assignment in assignments)
                SetProperty(assignment.Key, assignment.Value);
            foreach (CommandEntry command in commands)
                RunCommand(command, new List<KeyValuePair<string, string>>());
            Write(m_CommandFifo, new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Sync, 0) { Context = 1 }, null);
            foreach (int device in devices)
                Write(m_CommandFifo, new FifoElement(FifoElement_Type.PreflightControl, (int)PreflightControl.DeletePreflight, device) { Context = context }, null);
        }

        private bool IsPreflightEcho(Received received, PreflightControl step)
        {
            return received.Fifo == m_PreflightFifo && received.Element.Type == FifoElement_Type.PfControl && received.Element.Subtype == (int)step;
        }
    }
}
