/*
 * Simulates the sampler behind the same command interface as the serial link, answering text
 * commands from fields held in memory. SendCmd picks a handler by the six-character opcode, stores
 * or returns settings, and builds every reply through Response. Status polls (HSCMCS) act as the
 * clock: each one measures the minutes since the previous poll and then advances either the
 * temperature and stabilization model or one phase of the run sequence. Run milestones are queued
 * as event lines that any command shorter than six characters drains. Every command is handled
 * under a lock on the instance.
 */
namespace Agilent.G1888HS
{
    using System;
    using System.Globalization;

    using Mivotor.Torrerix.Symbols;

    using Helpers;

    /// <summary>
    /// The G1888HS interface class based on demo mode.
    /// </summary>
    public class G1888HSCommDemo : IG1888HSComm
    {
        /// <summary>
        /// The audit level used for the demo progress messages.
        /// </summary>
        private const AuditLevel DemoAuditLevel = unchecked((AuditLevel)(-16));

        /// <summary>
        /// The device interface.
        /// </summary>
        private IDevice m_MyDevice;

        /// <summary>
        /// The time of last processing.
        /// </summary>
        private DateTime m_TimeLast;

        /// <summary>
        /// The current vial.
        /// </summary>
        private int m_DemoCurrentVial;

        /// <summary>
        /// Is Init Run.
        /// </summary>
        private bool m_DemoInitRun;

        /// <summary>
        /// The demo equilibrate counter.
        /// </summary>
        private double m_DemoEquilCounter;

        /// <summary>
        /// The demo press counter.
        /// </summary>
        private double m_DemoPressCounter;

        /// <summary>
        /// The demo press equilibrate counter.
        /// </summary>
        private double m_DemoPressEquilCounter;

        /// <summary>
        /// The demo vent counter.
        /// </summary>
        private double m_DemoVentCounter;

        /// <summary>
        /// The demo vent equilibrate counter.
        /// </summary>
        private double m_DemoVentEquilCounter;

        /// <summary>
        /// The demo inject counter.
        /// </summary>
        private double m_DemoInjectCounter;

        /// <summary>
        /// The demo gc cycle counter.
        /// </summary>
        private double m_DemoGcCycleCounter;

        /// <summary>
        /// The stop after current sample flag.
        /// </summary>
        private bool m_StopAfterCurrentSample;

        /// <summary>
        /// The demo parameter increment vial equilibration step.
        /// </summary>
        private double m_DemoParIncVialEquilibrationStep;

        /// <summary>
        /// The demo parameter increment oven temperature step.
        /// </summary>
        private int m_DemoParIncOvenTempStep;

        /// <summary>
        /// The demo valve count.
        /// </summary>
        private int m_DemoValveCount;

        /// <summary>
        /// The integer increment value.
        /// </summary>
        private int m_IntInc = 1;

        /// <summary>
        /// The stabilization time count.
        /// </summary>
        private double m_StabilizationTimeCount = 0.1;

        /// <summary>
        /// The Demo Multiple extraction counter.
        /// </summary>
        private int m_DemoMultiExtCounter = 1;

        /// <summary>
        /// The demo event string.
        /// </summary>
        private string m_DemoEventStr = string.Empty;

        /// <summary>
        /// The print text string.
        /// </summary>
        private string m_PrintText = string.Empty;

        /// <summary>
        /// The demo identification text.
        /// </summary>
        private string m_DemoIdentification = "CMHSID \"Agilent 2003 Headspace Sampler\",\"DEMO\",\"A.01.08.DEMO\"";

        /// <summary>
        /// The demo oven nominal temperature.
        /// </summary>
        private int m_DemoOvenTempNominal = 60;

        /// <summary>
        /// The demo loop nominal temperature.
        /// </summary>
        private int m_DemoLoopTempNominal = 70;

        /// <summary>
        /// The demo transfer line nominal temperature.
        /// </summary>
        private int m_DemoTransferLineTempNominal = 80;

        /// <summary>
        /// The demo shaking.
        /// </summary>
        private string m_DemoShaking = "OFF";

        /// <summary>
        /// The demo first vial.
        /// </summary>
        private int m_DemoFirstVial = 1;

        /// <summary>
        /// The demo last vial.
        /// </summary>
        private int m_DemoLastVial = 1;

        /// <summary>
        /// The demo number of extractions per vial.
        /// </summary>
        private int m_DemoExtractionsPerVial = 2;

        /// <summary>
        /// The demo GC cycle time.
        /// </summary>
        private double m_DemoGCCycleTime = 25.0;

        /// <summary>
        /// The demo vial equilibration time.
        /// </summary>
        private double m_DemoVialEquilibrationTime = 15.0;

        /// <summary>
        /// The demo pressurization time.
        /// </summary>
        private double m_DemoPressurizationTime = 0.2;

        /// <summary>
        /// The demo loop fill time.
        /// </summary>
        private double m_DemoLoopFillTime = 0.2;

        /// <summary>
        /// The demo loop equilibration time.
        /// </summary>
        private double m_DemoLoopEquilibrationTime = 0.05;

        /// <summary>
        /// The demo inject time.
        /// </summary>
        private double m_DemoInjectTime = 1.0;

        /// <summary>
        /// The demo pressurization equil time.
        /// </summary>
        private double m_DemoPressurizationEqTime = 0.05;

        /// <summary>
        /// The demo multi HS extraction.
        /// </summary>
        private string m_DemoMultiHsExtraction = "OFF";

        /// <summary>
        /// The demo pressure unit.
        /// </summary>
        private string m_DemoPressureUnit = "psi";

        /// <summary>
        /// The demo GC handshake.
        /// </summary>
        private string m_DemoGCHandshake = "OFF";

        /// <summary>
        /// The demo stabilization time.
        /// </summary>
        private double m_DemoStabilizationTime = 0.2;

        /// <summary>
        /// The demo vial size.
        /// </summary>
        private string m_DemoVialSize = "10";

        /// <summary>
        /// The demo standby valve purge nominal.
        /// </summary>
        private string m_DemoStandbyValvePurgeNominal = "0";

        /// <summary>
        /// The demo sequence valve purge time.
        /// </summary>
        private string m_DemoSequenceValvePurgeTime = "0.5";

        /// <summary>
        /// The demo tray position.
        /// </summary>
        private string m_DemoTrayPosition = "1";

        /// <summary>
        /// The demo carousel position.
        /// </summary>
        private string m_DemoCarouselPosition = "1";

        /// <summary>
        /// The demo sample lifter position.
        /// </summary>
        private string m_DemoSampleLifterPosition = "DOWN";

        /// <summary>
        /// The demo tray lifter position.
        /// </summary>
        private string m_DemoTrayLifterPosition = "DOWN";

        /// <summary>
        /// The demo pressure valve position.
        /// </summary>
        private string m_DemoPressureValvePosition = "CLOSED";

        /// <summary>
        /// The demo sample valve position.
        /// </summary>
        private string m_DemoSampleValvePosition = "CLOSED";

        /// <summary>
        /// The demo shutter position.
        /// </summary>
        private string m_DemoShutterPosition = "CLOSED";

        /// <summary>
        /// The demo vent valve position.
        /// </summary>
        private string m_DemoVentValvePosition = "CLOSED";

        /// <summary>
        /// The demo keyboard lock.
        /// </summary>
        private string m_DemoKeyboardLock = "OFF";

        /// <summary>
        /// The demo method chain.
        /// </summary>
        private string m_DemoMethodChain = "0";

        /// <summary>
        /// The demo event enable.
        /// </summary>
        private string m_DemoEventEnable = "OFF";

        /// <summary>
        /// The demo message text.
        /// </summary>
        private string m_DemoMessageText = string.Empty;

        /// <summary>
        /// The demo status text.
        /// </summary>
        private string m_DemoStatusText = "NOT READY";

        /// <summary>
        /// The save demo status text.
        /// </summary>
        private string m_SaveDemoStatusText = "";

        /// <summary>
        /// The demo vial pressure.
        /// </summary>
        private string m_DemoVialPressure = "0.00";

        /// <summary>
        /// The demo carrier pressure.
        /// </summary>
        private string m_DemoCarrierPressure = "0.00";

        /// <summary>
        /// The demo oven temperature value.
        /// </summary>
        private int m_DemoOvenTempValue = 40;

        /// <summary>
        /// The demo loop temperature value.
        /// </summary>
        private int m_DemoLoopTempValue = 45;

        /// <summary>
        /// The demo transfer line temperature value.
        /// </summary>
        private int m_DemoTransferLineTempValue = 50;

        /// <summary>
        /// The demo tray position value.
        /// </summary>
        private int m_DemoTrayPositionValue = 1;

        /// <summary>
        /// The demo last vial injected.
        /// </summary>
        private int m_DemoLastVialInjected = 1;

        /// <summary>
        /// The demo status text 2.
        /// </summary>
        private const string DemoStatusText2 = ";;;;\",UNDETERMINED";

        /// <summary>
        /// The demo vials in oven string of 0.
        /// </summary>
        private const string DemoVialsInOven = "0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00";

        /// <summary>
        /// The demo text for equilibrating.
        /// </summary>
        private const string DemoTextEquilibrating = "~~~ Equilibrating ~~~ ";

        /// <summary>
        /// The demo text for pressurizing.
        /// </summary>
        private const string DemoTextPressurizing = "~~~ Pressurizing ~~~ ";

        /// <summary>
        /// The demo text for pressure eq.
        /// </summary>
        private const string DemoTextPressureEquil = "~~~ Pressure equil. ~~~ ";

        /// <summary>
        /// The demo text for venting.
        /// </summary>
        private const string DemoTextVenting = "~~~ Venting ~~~ ";

        /// <summary>
        /// The demo text for vent eq.
        /// </summary>
        private const string DemoTextVentEquil = "~~~ Vent equil. ~~~ ";

        /// <summary>
        /// The demo text for inject.
        /// </summary>
        private const string DemoTextInjecting = "~~~ Injecting ~~~ ";

        /// <summary>
        /// The demo text for GC cycle time.
        /// </summary>
        private const string DemoTextGCCycleTime = "~~~ GC cycle time ~~~ ";

        /// <summary>
        /// Initializes a new instance of the <see cref="G1888HSCommDemo"/> class.
        /// </summary>
        /// <param name="device">The device interface.</param>
        /// <param name="portName">The serial port name.</param>
        public G1888HSCommDemo(IDevice device, string portName)
        {
            // The device is used only to write the phase-change audit messages during a simulated
            // run.
            this.m_MyDevice = device;
            // Starting the time base here means the first status poll measures its elapsed time
            // from construction, so a long gap before that poll is applied as one large step.
            this.m_TimeLast = DateTime.Now;
        }

        #region IG1888HSComm Members

        /// <summary>
        /// Closes the comm port.
        /// </summary>
        public void CloseComm()
        {
            // do nothing
        }

        /// <summary>
        /// Sends the command to the device and receives the response.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <returns>The response string.</returns>
        public string SendCmd(string cmd)
        {
            // A command whose opcode matches no case falls through the switch and gets this empty
            // string back, with no state changed.
            string ret = string.Empty;
            // Scratch holder for one argument; each case that uses it fills it again before
            // reading it.
            string par = string.Empty;

            // Locking the instance serializes callers, so a status poll that advances counters
            // cannot interleave with a command that changes the method, the configuration or the
            // run flags.
            lock (this)
            {
                // Anything shorter than a full opcode, including an empty string, is treated as an
                // event fetch instead of a command.
                if (cmd.Length < 6)
                {
                    // Returns every queued event line and empties the queue, so each event is
                    // delivered once; with nothing queued the reply is an empty string.
                    return this.GetDemoEvent();
                }

                // The first six characters choose the handler; arguments after them are read by
                // GetParameter or the Set helpers, which split the whole string again.
                switch (cmd.Substring(0, 6))
                {
                    // The status poll is the only command that advances simulated time, so the
                    // spacing between polls sets how far each countdown moves per call.
                    case "HSCMCS":
                        if (this.m_DemoStatusText != this.m_SaveDemoStatusText)
                        {
                            this.m_SaveDemoStatusText = this.m_DemoStatusText;
                        }

                        // Minutes since the previous status poll; polls half a second apart give
                        // about 0.0083 per call.
                        double t = this.TimeFrame();
                        // Only the RUNNING text sends the poll into the run sequence; NOT READY,
                        // STABILIZING and READY all go through the warm-up model, so a run started
                        // by HSCMST proceeds whether or not the temperatures had settled.
                        if (this.m_DemoStatusText == "RUNNING")
                        {
                            this.DemoStatusRunning(t);
                        }
                        else
                        {
                            this.DemoStatusReady(t);
                        }

                        // The reply reflects the state after this poll's update, not before it.
                        ret = this.Response(cmd, this.GetCurrentStatus());
                        break;

                    // HSCMGR, HSCMR1 and HSCMPR are acknowledged with OK and change nothing.
                    case "HSCMGR":
                        ret = this.Response(cmd, "OK");
                        break;

                    case "HSCMR1":
                        ret = this.Response(cmd, "OK");
                        break;

                    case "HSCMSR":
                        // Index 1 is the first argument after the opcode; a bare "HSCMSR" yields
                        // an empty string and the ERR 11 reply.
                        par = this.GetParameter(cmd, 1);
                        if (par.Length > 0)
                        {
                            // A stop of either kind cancels a start that a RUNNING poll has not
                            // yet picked up, so the first-vial set-up will not happen.
                            this.m_DemoInitRun = false;
                            // "0" aborts at once: the next poll goes through the warm-up model and
                            // no EVHSRE is queued, unlike a run that ends on its own.
                            if (par == "0")
                            {
                                this.m_DemoStatusText = "NOT READY";
                            }
                            else
                            {
                                // Any other value lets the current vial finish, including its
                                // remaining extractions, after which DemoStatusRunning takes its
                                // final branch, ends the run and queues EVHSRE.
                                this.m_StopAfterCurrentSample = true;
                            }

                            ret = this.Response(cmd, "OK");
                        }
                        else
                        {
                            ret = this.Response(cmd, "ERR 11");
                        }

                        break;

                    case "HSCMST":
                        // Starting checks neither readiness nor arguments.
                        ret = this.Response(cmd, "OK");
                        this.m_DemoInitRun = true;
                        // The status is RUNNING before any vial is set up; the next HSCMCS poll
                        // does that set-up, while EVHSRB is already available to the next event
                        // fetch.
                        this.m_DemoStatusText = "RUNNING";
                        this.SetDemoEvent("EVHSRB");
                        break;

                    case "HSCMAM":
                        // The query form has "?" at index 7, as in "HSCMAM ?"; the command must be
                        // at least eight characters long or Substring throws
                        // ArgumentOutOfRangeException, which SendCmd does not catch.
                        if (this.IsRequest(cmd))
                        {
                            // Reads back the fifteen method values in the order
                            // SetDemoActiveMethod expects them.
                            ret = this.Response(cmd, this.GetDemoActiveMethod());
                        }
                        else
                        {
                            if (this.SetDemoActiveMethod(cmd))
                            {
                                // Setting NOT READY also ends a run in progress without EVHSRE,
                                // because RUNNING is the only state that reaches the run sequence;
                                // the warm-up model then walks the temperatures toward the new
                                // nominal values.
                                this.m_DemoStatusText = "NOT READY";
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMCF":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.GetDemoConfiguration());
                        }
                        else
                        {
                            // A successful configuration set also refills the stabilization
                            // countdown, so a READY sampler passes through STABILIZING again on
                            // the next polls.
                            if (this.SetDemoConfiguration(cmd))
                            {
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    // This case and the simple setting cases after it share one pattern: a query
                    // returns the stored text as is, and a set stores the first argument as text
                    // without checking its value, answering ERR 11 only when that argument is
                    // missing.
                    case "HSCMCP":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoCarouselPosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                // For example "HSCMCP 5" stores "5"; the stored position is only
                                // echoed back by later queries.
                                this.m_DemoCarouselPosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMLS":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoSampleLifterPosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoSampleLifterPosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMLT":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoTrayLifterPosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoTrayLifterPosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMPV":
                        if (this.IsRequest(cmd))
                        {
                            // Valve, shutter and lifter positions are kept as given, for example
                            // "HSCMPV OPEN" stores "OPEN", and do not alter the status reply.
                            ret = this.Response(cmd, this.m_DemoPressureValvePosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoPressureValvePosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMSH":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoShutterPosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoShutterPosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMSV":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoSampleValvePosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoSampleValvePosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMTP":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoTrayPosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoTrayPosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMVV":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoVentValvePosition);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoVentValvePosition = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMEE":
                        if (this.IsRequest(cmd))
                        {
                            // The stored enable text is only echoed; events are queued and handed
                            // out by the short-command fetch whatever its value.
                            ret = this.Response(cmd, this.m_DemoEventEnable);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoEventEnable = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMID":
                        // The identification reply is fixed and ignores any arguments.
                        ret = this.Response(cmd, this.m_DemoIdentification);
                        break;

                    case "HSCMKL":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoKeyboardLock);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoKeyboardLock = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMMC":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoMethodChain);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoMethodChain = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMTM":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoMessageText);
                        }
                        else
                        {
                            // GetParameter splits on spaces and commas, so only the first word
                            // after the opcode is stored as the message.
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoMessageText = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMSP":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoSequenceValvePurgeTime);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoSequenceValvePurgeTime = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMVP":
                        if (this.IsRequest(cmd))
                        {
                            ret = this.Response(cmd, this.m_DemoStandbyValvePurgeNominal);
                        }
                        else
                        {
                            par = this.GetParameter(cmd, 1);
                            if (par.Length > 0)
                            {
                                this.m_DemoStandbyValvePurgeNominal = par;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMPI":
                        if (this.IsRequest(cmd))
                        {
                            // The two increments read back here are applied at every injection in
                            // DemoStatusRunning, which also changes the vial equilibration time
                            // that HSCMAM reports.
                            ret = this.Response(cmd, this.GetDemoParameterIncrement());
                        }
                        else
                        {
                            if (this.SetDemoParameterIncrement(cmd))
                            {
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }

                        break;

                    case "HSCMPR":
                        ret = this.Response(cmd, "OK");
                        break;

                    case "HSCMRR":
                        // Only the second argument is used, as the new last vial: "HSCMRR 1,5"
                        // sets it to 5, even during a run, so the vial loop continues or stops
                        // against the new bound.
                        par = this.GetParameter(cmd, 2);
                        if (par.Length > 0)
                        {
                            int value;

                            // A non-integer such as "5a" leaves the last vial unchanged and
                            // returns ERR 11.
                            if (int.TryParse(par, out value))
                            {
                                this.m_DemoLastVial = value;
                                ret = this.Response(cmd, "OK");
                            }
                            else
                            {
                                ret = this.Response(cmd, "ERR 11");
                            }
                        }
                        else
                        {
                            ret = this.Response(cmd, "ERR 11");
                        }

                        break;
                }
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Respones the specified command string.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <param name="response">The response string.</param>
        /// <returns>A response structured in the event string format.</returns>
        private string Response(string cmd, string response)
        {
            // Swaps the first two character pairs and keeps the third, then adds a space, the text
            // and a carriage return: "HSCMGR" with "OK" gives "CMHSGR OK\r". Arguments of the
            // command are not echoed; SendCmd's length check guarantees the six characters read
            // here.
            return cmd.Substring(2, 2) + cmd.Substring(0, 2) + cmd.Substring(4, 2) + " " + response + "\r";
        }

        /// <summary>
        /// Gets parameter from a command string.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <param name="pos">The index starting from 0.</param>
        /// <returns>The parameter string.</returns>
        private string GetParameter(string cmd, int pos)
        {
            string[] separators = { ",", " " };
            // Comma and space both separate and empty entries are dropped, so "HSCMRR 1, 5" and
            // "HSCMRR 1,5" both give ["HSCMRR", "1", "5"]; index 0 is the opcode itself.
            string[] arr = cmd.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length > pos)
            {
                return arr[pos];
            }

            // A position past the last token gives an empty string, which the callers in SendCmd
            // answer with ERR 11.
            return string.Empty;
        }

        /// <summary>
        /// Determines whether the specified command is a request.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <returns>A value indicating whether the specified command is a request.</returns>
        private bool IsRequest(string cmd)
        {
            // Index 6 is taken to be the separator, so the query form is the opcode, one
            // character, then "?", as in "HSCMCP ?"; any other character at index 7 makes the
            // command a set.
            return cmd.Substring(7, 1) == "?";
        }

        /// <summary>
        /// Sets the demo event of the device.
        /// </summary>
        /// <param name="evOpcode">The event opcode.</param>
        private void SetDemoEvent(string evOpcode)
        {
            // Events pile up as lines ending in carriage returns until GetDemoEvent drains them; a
            // start followed by the first RUNNING poll leaves "EVHSRB\rEVHSLV 1\r".
            this.m_DemoEventStr += evOpcode + "\r";
        }

        /// <summary>
        /// Sets the demo event of the device.
        /// </summary>
        /// <param name="evOpcode">The event opcode.</param>
        /// <param name="evPar">The parameter string.</param>
        private void SetDemoEvent(string evOpcode, string evPar)
        {
            // The parameter follows a single space, as in "EVHSLI 3\r" for an injection from vial
            // 3.
            this.m_DemoEventStr += evOpcode + " " + evPar + "\r";
        }

        /// <summary>
        /// Gets the demo event.
        /// </summary>
        /// <returns>The demo event string.</returns>
        private string GetDemoEvent()
        {
            // Reading and clearing together under SendCmd's lock means an event queued by a poll
            // cannot be lost or returned twice between the read and the reset.
            var result = this.m_DemoEventStr;
            this.m_DemoEventStr = string.Empty;
            return result;
        }

        /// <summary>
        /// Sets the demo active method.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <returns>A value indicating whether the parameters are valid or not.</returns>
        private bool SetDemoActiveMethod(string cmd)
        {
            string[] separators = { ",", " " };
            string[] arr = cmd.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            // Exactly sixteen tokens are required, the opcode plus fifteen values; any other count
            // is rejected before a field changes.
            if (arr.Length != 16)
            {
                return false;
            }

            // Numbers are parsed with the invariant culture, matching the dot decimals
            // GetDemoActiveMethod writes; a malformed number throws FormatException after the
            // earlier fields have already been assigned, and SendCmd does not catch it.
            this.m_DemoOvenTempNominal = Convert.ToInt32(arr[1], CultureInfo.InvariantCulture);
            this.m_DemoLoopTempNominal = Convert.ToInt32(arr[2], CultureInfo.InvariantCulture);
            this.m_DemoTransferLineTempNominal = Convert.ToInt32(arr[3], CultureInfo.InvariantCulture);
            this.m_DemoShaking = arr[4];
            // First and last vial bound the vial loop; if the last is below the first, a run still
            // processes the first vial and then ends.
            this.m_DemoFirstVial = Convert.ToInt32(arr[5], CultureInfo.InvariantCulture);
            this.m_DemoLastVial = Convert.ToInt32(arr[6], CultureInfo.InvariantCulture);
            // "X" in the extractions slot keeps the previous count, 2 by default, while every
            // other field is still applied.
            if (arr[7] != "X")
            {
                this.m_DemoExtractionsPerVial = Convert.ToInt32(arr[7], CultureInfo.InvariantCulture);
            }

            // All times are minutes, the same unit as the elapsed time from TimeFrame that counts
            // them down.
            this.m_DemoGCCycleTime = Convert.ToDouble(arr[8], CultureInfo.InvariantCulture);
            this.m_DemoVialEquilibrationTime = Convert.ToDouble(arr[9], CultureInfo.InvariantCulture);
            this.m_DemoPressurizationTime = Convert.ToDouble(arr[10], CultureInfo.InvariantCulture);
            this.m_DemoLoopFillTime = Convert.ToDouble(arr[11], CultureInfo.InvariantCulture);
            this.m_DemoLoopEquilibrationTime = Convert.ToDouble(arr[12], CultureInfo.InvariantCulture);
            this.m_DemoInjectTime = Convert.ToDouble(arr[13], CultureInfo.InvariantCulture);
            this.m_DemoPressurizationEqTime = Convert.ToDouble(arr[14], CultureInfo.InvariantCulture);
            // The mode is stored as given; DemoStatusRunning treats only "ON" and "CONC" specially
            // and runs one extraction per vial for any other value.
            this.m_DemoMultiHsExtraction = arr[15];

            return true;
        }

        /// <summary>
        /// Gets the demo active method.
        /// </summary>
        /// <returns>The demo active method.</returns>
        private string GetDemoActiveMethod()
        {
            // With the default fields this yields
            // "60,70,80,OFF,1,1,2,25.00,15.00,0.20,0.20,0.05,1.00,0.05,OFF"; times always carry
            // two decimals, so 0.127 reads back as "0.13".
            string result =
                this.m_DemoOvenTempNominal.ToString(CultureInfo.InvariantCulture) + "," +
                this.m_DemoLoopTempNominal.ToString(CultureInfo.InvariantCulture) + "," +
                this.m_DemoTransferLineTempNominal.ToString(CultureInfo.InvariantCulture) + "," +
                this.m_DemoShaking + "," +
                this.m_DemoFirstVial.ToString(CultureInfo.InvariantCulture) + "," +
                this.m_DemoLastVial.ToString(CultureInfo.InvariantCulture) + "," +
                this.m_DemoExtractionsPerVial.ToString(CultureInfo.InvariantCulture) + "," +
                this.m_DemoGCCycleTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoVialEquilibrationTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoPressurizationTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoLoopFillTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoLoopEquilibrationTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoInjectTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoPressurizationEqTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoMultiHsExtraction;

            return result;
        }

        /// <summary>
        /// Sets the demo configuration.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <returns>A value indicating whether the parameters are valid or not.</returns>
        private bool SetDemoConfiguration(string cmd)
        {
            string[] separators = { ",", " " };
            string[] arr = cmd.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            // Five tokens: opcode, pressure unit, GC handshake, stabilization time and vial size.
            if (arr.Length != 5)
            {
                return false;
            }

            this.m_DemoPressureUnit = arr[1];
            this.m_DemoGCHandshake = arr[2];
            // Parsed with the invariant culture; a malformed value throws after the unit and
            // handshake have already been stored.
            this.m_DemoStabilizationTime = Convert.ToDouble(arr[3], CultureInfo.InvariantCulture);
            this.m_DemoVialSize = arr[4];

            // Copying the new time into the live countdown restarts stabilization, so with
            // matching temperatures the next polls report STABILIZING until it runs out.
            this.m_StabilizationTimeCount = this.m_DemoStabilizationTime;

            return true;
        }

        /// <summary>
        /// Gets the demo configuration.
        /// </summary>
        /// <returns>The demo configuration.</returns>
        private string GetDemoConfiguration()
        {
            // With the defaults this yields "psi,OFF,0.20,10".
            string result =
                this.m_DemoPressureUnit + "," +
                this.m_DemoGCHandshake + "," +
                this.m_DemoStabilizationTime.ToString("F2", CultureInfo.InvariantCulture) + "," +
                this.m_DemoVialSize;

            return result;
        }

        /// <summary>
        /// Sets the demo parameter increment.
        /// </summary>
        /// <param name="cmd">The command string.</param>
        /// <returns>A value indicating whether the parameters are valid or not.</returns>
        private bool SetDemoParameterIncrement(string cmd)
        {
            string[] separators = { ",", " " };
            string[] arr = cmd.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            // Three tokens: opcode, an integer oven temperature step and a decimal vial
            // equilibration step, as in "HSCMPI 2,0.5".
            if (arr.Length != 3)
            {
                return false;
            }

            this.m_DemoParIncOvenTempStep = Convert.ToInt32(arr[1], CultureInfo.InvariantCulture);
            // Parsed with the invariant culture; a bad value here throws after the oven step has
            // already been stored.
            this.m_DemoParIncVialEquilibrationStep = Convert.ToDouble(arr[2], CultureInfo.InvariantCulture);

            return true;
        }

        /// <summary>
        /// Gets the demo parameter increment.
        /// </summary>
        /// <returns>The demo parameter increment.</returns>
        private string GetDemoParameterIncrement()
        {
            // The second value carries one decimal, so 0.26 reads back as "0.3"; the defaults give
            // "0,0.0".
            string result =
                this.m_DemoParIncOvenTempStep.ToString(CultureInfo.InvariantCulture) + "," +
                this.m_DemoParIncVialEquilibrationStep.ToString("F1", CultureInfo.InvariantCulture);

            return result;
        }

        /// <summary>
        /// Gets the current status.
        /// </summary>
        /// <returns>The current status.</returns>
        private string GetCurrentStatus()
        {
            string result = string.Empty;

            // Field order: quoted status text followed by four semicolons, UNDETERMINED, vial and
            // carrier pressure, a fixed run of zero vial-in-oven pairs, then oven, loop and
            // transfer-line temperatures, tray position, last vial injected and valve count. Of
            // these, only the status text and the three temperatures are ever changed after
            // construction, so a fresh instance reports "NOT READY" with temperatures 40, 45 and
            // 50 followed by 1, 1, 0.
            result =
                "\"" +
                this.m_DemoStatusText + //  HS Status
                ";;;;\"" +
                ",UNDETERMINED" +
                "," + this.m_DemoVialPressure + //  Vial Pressure
                "," + this.m_DemoCarrierPressure + //  Carr Pressure 
                ",0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00,0,0.00" + //  Vials In Oven (0)
                "," + this.m_DemoOvenTempValue.ToString(CultureInfo.InvariantCulture) +
                "," + this.m_DemoLoopTempValue.ToString(CultureInfo.InvariantCulture) +
                "," + this.m_DemoTransferLineTempValue.ToString(CultureInfo.InvariantCulture) +
                "," + this.m_DemoTrayPositionValue.ToString(CultureInfo.InvariantCulture) +
                "," + this.m_DemoLastVialInjected.ToString(CultureInfo.InvariantCulture) +
                "," + this.m_DemoValveCount.ToString(CultureInfo.InvariantCulture);

            return result;
        }

        /// <summary>
        /// The demo status of the ready mode.
        /// </summary>
        /// <param name="timeFrame">The time frame.</param>
        private void DemoStatusReady(double timeFrame)
        {
            // Stabilization starts only when all three temperatures equal their nominal values
            // exactly; any mismatch resets the status to NOT READY.
            if (this.m_DemoOvenTempNominal == this.m_DemoOvenTempValue &&
                this.m_DemoLoopTempNominal == this.m_DemoLoopTempValue &&
                this.m_DemoTransferLineTempNominal == this.m_DemoTransferLineTempValue)
            {
                // The countdown uses polling time in minutes: with its initial 0.1 and polls about
                // 0.0083 minutes apart, STABILIZING lasts about 12 polls before READY.
                if (this.m_StabilizationTimeCount > 0.0)
                {
                    this.m_DemoStatusText = "STABILIZING";
                    this.m_StabilizationTimeCount -= timeFrame;
                }
                else
                {
                    // Pinning at zero removes the overshoot; once spent, the countdown is refilled
                    // only by a configuration set or the end of a run, so a later return to
                    // matching temperatures goes straight to READY.
                    this.m_StabilizationTimeCount = 0.0;
                    this.m_DemoStatusText = "READY";
                }
            }
            else
            {
                this.m_DemoStatusText = "NOT READY";

                // Each temperature moves one degree per poll, not per minute: from 40, 45 and 50
                // to the default 60, 70 and 80 takes 20, 25 and 30 polls, and the status stays NOT
                // READY until the slowest one matches.
                if (this.m_DemoOvenTempNominal > this.m_DemoOvenTempValue)
                {
                    this.m_DemoOvenTempValue += this.m_IntInc;
                }
                else if (this.m_DemoOvenTempNominal < this.m_DemoOvenTempValue)
                {
                    this.m_DemoOvenTempValue -= this.m_IntInc;
                }

                if (this.m_DemoLoopTempNominal > this.m_DemoLoopTempValue)
                {
                    this.m_DemoLoopTempValue += this.m_IntInc;
                }
                else if (this.m_DemoLoopTempNominal < this.m_DemoLoopTempValue)
                {
                    this.m_DemoLoopTempValue -= this.m_IntInc;
                }

                if (this.m_DemoTransferLineTempNominal > this.m_DemoTransferLineTempValue)
                {
                    this.m_DemoTransferLineTempValue += this.m_IntInc;
                }
                else if (this.m_DemoTransferLineTempNominal < this.m_DemoTransferLineTempValue)
                {
                    this.m_DemoTransferLineTempValue -= this.m_IntInc;
                }
            }
        }

        /// <summary>
        /// The demo status of the running mode.
        /// </summary>
        /// <param name="timeFrame">The time frame.</param>
        private void DemoStatusRunning(double timeFrame)
        {
            // The start flag makes the first RUNNING poll only set up the first vial; no time is
            // counted on that poll.
            if (this.m_DemoInitRun)
            {
                this.m_DemoCurrentVial = this.m_DemoFirstVial;
                // InitCurrentCounters runs while the start flag is still true, which is what lets
                // it clear a leftover stop-after-sample request; clearing the flag first would
                // keep that stale request alive.
                this.InitCurrentCounters();
                // Only this start branch and the CONC repeat branch zero the GC wait, so the first
                // vial's extractions in CONC skip it, while a later vial set up by the
                // vial-advance branch starts with the full wait.
                if (this.m_DemoMultiHsExtraction == "CONC")
                {
                    this.m_DemoGcCycleCounter = 0.0;
                }

                // The extraction counter includes the current extraction, so with the default 2
                // one repeat follows the first extraction in ON or CONC mode.
                this.m_DemoMultiExtCounter = this.m_DemoExtractionsPerVial;
                this.m_DemoInitRun = false;
                // EVHSLV with the vial number marks each vial load, here the first one.
                this.SetDemoEvent("EVHSLV", this.m_DemoCurrentVial.ToString());
            }
            else if (this.m_DemoEquilCounter > 0.0)
            {
                // Each phase logs its label and starting counter once, when the stored label
                // changes, instead of on every poll.
                if (this.m_PrintText != DemoTextEquilibrating)
                {
                    this.m_PrintText = DemoTextEquilibrating;
                    // The counter is shown in minutes with four decimals, for example "~~~
                    // Equilibrating ~~~ 15.0000".
                    this.m_MyDevice.AuditMessage(DemoAuditLevel, this.m_PrintText + this.m_DemoEquilCounter.ToString("F4", CultureInfo.InvariantCulture));
                }

                // Only the active counter is reduced, and overshoot below zero is not carried into
                // the next phase, so each phase lasts a whole number of polls: 15 minutes at
                // half-minute polls takes 30 polls.
                this.m_DemoEquilCounter -= timeFrame;
            }
            else if (this.m_DemoPressCounter > 0.0)
            {
                if (this.m_PrintText != DemoTextPressurizing)
                {
                    this.m_PrintText = DemoTextPressurizing;
                    this.m_MyDevice.AuditMessage(DemoAuditLevel, this.m_PrintText + this.m_DemoPressCounter.ToString("F4", CultureInfo.InvariantCulture));
                }

                // Phases follow the order of these branches: equilibrating, pressurizing, pressure
                // equilibration, venting, vent equilibration, injecting, GC wait; each poll works
                // on the first counter still above zero.
                this.m_DemoPressCounter -= timeFrame;
            }
            else if (this.m_DemoPressEquilCounter > 0.0)
            {
                if (this.m_PrintText != DemoTextPressureEquil)
                {
                    this.m_PrintText = DemoTextPressureEquil;
                    this.m_MyDevice.AuditMessage(DemoAuditLevel, this.m_PrintText + this.m_DemoPressEquilCounter.ToString("F4", CultureInfo.InvariantCulture));
                }

                this.m_DemoPressEquilCounter -= timeFrame;
            }
            else if (this.m_DemoVentCounter > 0.0)
            {
                if (this.m_PrintText != DemoTextVenting)
                {
                    this.m_PrintText = DemoTextVenting;
                    this.m_MyDevice.AuditMessage(DemoAuditLevel, this.m_PrintText + this.m_DemoVentCounter.ToString("F4", CultureInfo.InvariantCulture));
                }

                this.m_DemoVentCounter -= timeFrame;
            }
            else if (this.m_DemoVentEquilCounter > 0.0)
            {
                if (this.m_PrintText != DemoTextVentEquil)
                {
                    this.m_PrintText = DemoTextVentEquil;
                    this.m_MyDevice.AuditMessage(DemoAuditLevel, this.m_PrintText + this.m_DemoVentEquilCounter.ToString("F4", CultureInfo.InvariantCulture));
                }

                this.m_DemoVentEquilCounter -= timeFrame;
            }
            else if (this.m_DemoInjectCounter >= 0.0)
            {
                if (this.m_PrintText != DemoTextInjecting)
                {
                    this.m_PrintText = DemoTextInjecting;
                    this.m_MyDevice.AuditMessage(DemoAuditLevel, this.m_PrintText + this.m_DemoInjectCounter.ToString("F4", CultureInfo.InvariantCulture));
                    // Entering injection applies the HSCMPI steps once per extraction: the oven
                    // value rises by a positive step, so a step of 2 over three injections leaves
                    // it 6 above nominal for the warm-up model to walk back one degree per poll
                    // after the run, and the equilibration step is added whatever its sign.
                    if (this.m_DemoParIncOvenTempStep > 0)
                    {
                        this.m_DemoOvenTempValue += this.m_DemoParIncOvenTempStep;
                    }

                    // The longer or shorter equilibration time takes effect at the next
                    // InitCurrentCounters call and stays in the method afterwards.
                    this.m_DemoVialEquilibrationTime += this.m_DemoParIncVialEquilibrationStep;
                }

                // In CONC mode the injection event is held back until the vial's last extraction,
                // when the counter is at 1; other modes report every extraction.
                if (this.m_DemoMultiHsExtraction != "CONC" || this.m_DemoMultiExtCounter <= 1)
                {
                    // The counter still equals the inject time only on the first injecting poll,
                    // before the subtraction below, so the event fires once per extraction.
                    if (this.m_DemoInjectCounter == this.m_DemoInjectTime)
                    {
                        this.SetDemoEvent("EVHSLI", this.m_DemoCurrentVial.ToString());
                    }
                }

                // Unlike the earlier phases this one continues while the counter is exactly zero,
                // so it takes one extra poll: a 1.0-minute inject at half-minute polls runs at
                // 1.0, 0.5 and 0.0.
                this.m_DemoInjectCounter -= timeFrame;
            }
            else if (this.m_DemoGcCycleCounter > 0.0)
            {
                if (this.m_PrintText != DemoTextGCCycleTime)
                {
                    this.m_PrintText = DemoTextGCCycleTime;
                    this.m_MyDevice.AuditMessage(DemoAuditLevel, this.m_PrintText + this.m_DemoGcCycleCounter.ToString("F4", CultureInfo.InvariantCulture));
                }

                // The GC wait is the last timed phase; once it reaches zero the branches below
                // decide between a repeat extraction, the next vial or the end of the run.
                this.m_DemoGcCycleCounter -= timeFrame;
            }
            else if (this.m_DemoMultiHsExtraction == "ON" && this.m_DemoMultiExtCounter > 1)
            {
                // ON mode: a repeat extraction on the same vial skips equilibration but goes
                // through pressurizing, injection and the GC wait again.
                this.m_DemoMultiExtCounter--;
                this.InitCurrentCounters();
                this.m_DemoEquilCounter = 0.0;
            }
            else if (this.m_DemoMultiHsExtraction == "CONC" && this.m_DemoMultiExtCounter > 1)
            {
                // CONC mode: a repeat extraction equilibrates again but skips the GC wait, so the
                // extractions run back to back and only the last one reports an injection.
                this.m_DemoMultiExtCounter--;
                this.InitCurrentCounters();
                this.m_DemoGcCycleCounter = 0.0;
            }
            else if (this.m_DemoCurrentVial < this.m_DemoLastVial && !this.m_StopAfterCurrentSample)
            {
                // Counters and the extraction count restart for the next vial, and EVHSLV
                // announces its number; the bound is the last vial, which HSCMAM or HSCMRR may
                // change during the run.
                this.InitCurrentCounters();
                this.m_DemoMultiExtCounter = this.m_DemoExtractionsPerVial;
                this.m_DemoCurrentVial++;
                this.SetDemoEvent("EVHSLV", this.m_DemoCurrentVial.ToString());
            }
            else
            {
                // Ending the run clears the stop request, returns to NOT READY so later polls go
                // through the warm-up model, queues EVHSRE and refills the stabilization countdown
                // so the sampler stabilizes again before READY.
                this.m_StopAfterCurrentSample = false;
                this.m_DemoStatusText = "NOT READY";
                this.SetDemoEvent("EVHSRE");
                this.m_StabilizationTimeCount = this.m_DemoStabilizationTime;
            }
        }

        /// <summary>
        /// The initialize current counters.
        /// </summary>
        private void InitCurrentCounters()
        {
            // Each counter is loaded from its method time in minutes; venting uses the loop fill
            // time and vent equilibration uses the loop equilibration time.
            this.m_DemoEquilCounter = this.m_DemoVialEquilibrationTime;
            this.m_DemoPressCounter = this.m_DemoPressurizationTime;
            this.m_DemoPressEquilCounter = this.m_DemoPressurizationEqTime;
            this.m_DemoVentCounter = this.m_DemoLoopFillTime;
            this.m_DemoVentEquilCounter = this.m_DemoLoopEquilibrationTime;
            this.m_DemoInjectCounter = this.m_DemoInjectTime;

            // The GC wait is the cycle time less the phases from pressurizing through injection,
            // without equilibration: with the defaults 25.0 - (0.2 + 0.05 + 0.2 + 0.05 + 1.0) =
            // 23.5 minutes.
            this.m_DemoGcCycleCounter = this.m_DemoGCCycleTime - (
                this.m_DemoPressurizationTime +
                this.m_DemoPressurizationEqTime +
                this.m_DemoLoopFillTime +
                this.m_DemoLoopEquilibrationTime +
                this.m_DemoInjectTime);

            // A cycle time shorter than those phases would give a negative wait; it is clamped to
            // zero so the GC branch is skipped.
            if (this.m_DemoGcCycleCounter < 0.0)
            {
                this.m_DemoGcCycleCounter = 0.0;
            }

            // Clearing this only at the start of a run means a stop-after-sample request applies
            // to the vial that is running when it arrives, including its remaining extractions.
            if (this.m_DemoInitRun)
            {
                this.m_StopAfterCurrentSample = false;
            }
        }

        /// <summary>
        /// Gets the time frame of last two calls.
        /// </summary>
        /// <returns>The time frame of last two calls.</returns>
        private double TimeFrame()
        {
            // Compute time elapsed from last call
            DateTime tnow = DateTime.Now;
            // Only the status poll calls this, so the interval spans any other commands sent since
            // the previous poll.
            TimeSpan elapsed = tnow - this.m_TimeLast;
            // Storing the current time makes each poll count only its own interval.
            this.m_TimeLast = tnow;

            // TotalMinutes is fractional, so 500 ms gives about 0.0083, the unit every method time
            // and countdown uses.
            return elapsed.TotalMinutes;
        }
    }
}
