using System;
using System.Linq;
using System.Globalization;
using CmHelpers;

namespace Brimerel.SurveyorPlus.Pump
{
    public class MelneNexCommEmulator : IMelneNexComm
    {
        private MelneNexDevice m_MyDevice;
        /// <summary>
        /// The cut-off limits are only stored and returned. They never constrain the simulated
        /// pressure.
        /// </summary>
        private double m_LowCutOffBar = 0.0;
        private double m_HighCutOffBar = 440.0;
        private double m_FlowRate = 0.0;

        /// <summary>
        /// Current Nominal Flow Rate.
        /// </summary>
        private double m_currentNomFlow = 0;

        /// <summary>
        /// Current Actual Flow Rate.
        /// </summary>
        private double m_currentActFlow = 0;

        /// <summary>
        /// Current Gradient.
        /// </summary>
        private double[] m_currentGradient = new double[] { 100, 0, 0, 0 };

        /// <summary>
        /// Current Pressure.
        /// </summary>
        private double m_currentPressure = 0;

        /// <summary>
        /// Maximum Flow Rate for this Pump.
        /// </summary>
        private double m_maxFlow = 0;

        /// <summary>
        /// Maximum Pressure for this Pump.
        /// </summary>
        private double m_maxPress = 440;

        /// <summary>
        /// These start with demo defaults and only change when Send receives a matching command.
        /// </summary>
        private double? m_PurgeTime = 1.2;

        private int? m_PurgeValve = 3;

        private double? m_Compressibility = 0.45;

        internal MelneNexCommEmulator(MelneNexDevice device)
        {
            m_MyDevice = device;

            // need to get max flow
            string maxFlold = m_MyDevice.Driver.LimitsNode.SelectSingleNode("Flow/Maximum").InnerText;
            // Both limits are parsed with the invariant culture, so the limits node must use '.'
            // as the decimal separator whatever the machine locale is.
            m_maxFlow = double.Parse(maxFlold, CultureInfo.InvariantCulture);

            // need to get max allowed pressure
            string maxPressold = m_MyDevice.Driver.LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText;
            double doubMaxPress = double.Parse(maxPressold, CultureInfo.InvariantCulture);
            // The maximum pressure from the limits node is in user units and is converted to pump
            // units so the computed pressure matches the device's scale.
            m_maxPress = device.UserToPump(doubMaxPress);
        }

        public void GetPressureLimits(ref double LowCutOffBar, ref double HighCutOffBar)
        {
            LowCutOffBar = m_LowCutOffBar;
            HighCutOffBar = m_HighCutOffBar;
        }

        public void SetPressureLimits(double LowCutOffBar, double HighCutOffBar)
        {
            m_LowCutOffBar = LowCutOffBar;
            m_HighCutOffBar = HighCutOffBar;
        }

        /// <summary>
        /// Event Handler for updated flow and gradient values.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        internal void OnFlowValuesUpdated(object sender, CmHelpers.FlowUpdatedEventArgs args)
        {
            // update nominal and calc'd flows
            this.m_currentNomFlow = args.FlowNominal;
            this.m_currentActFlow = args.FlowActual;

            // update gradient
            this.m_currentGradient = args.Gradients;

            // compute pressure
            this.m_currentPressure = (m_maxFlow > 0) ? ((this.m_currentActFlow / this.m_maxFlow) * this.m_maxPress) : 0;
        }
        #region IMelneNexComm Members

        /// <summary>
        /// Get the Pump operation time.
        /// </summary>
        public double? OperationTime
        {
            get { return 12.34; }
        }

        /// <summary>
        /// Gets the volume in the left seal wash bottle.
        /// </summary>
        public double? LeftSealVolume
        {
            get { return 5.6; }
        }

        /// <summary>
        /// Gets the volume in the right seal wash bottle.
        /// </summary>
        public double? RightSealVolume
        {
            get { return 7.8; }
        }

        /// <summary>
        /// Gets the time used for purging the pump.
        /// </summary>
        public double? PurgeTime
        {
            get
            {
                return m_PurgeTime;
            }
        }


        /// <summary>
        /// Gets the valve used for purging the pump.
        /// </summary>
        public int? PurgeValve
        {
            get
            {
                return m_PurgeValve;
            }
        }

        /// <summary>
        /// Gets KCOMP value.
        /// </summary>
        public double? Compressibility
        {
            get
            {
                return m_Compressibility;
            }
        }

        public string PumpFirmwareVersion
        {
            get { return "Demo"; }
        }

        public string ConverterFirmwareVersion
        {
            get { return "Demo"; }
        }

        /// <summary>
        /// The stored rate is only echoed back. Runtime flow and pressure come from the flow update
        /// event, not from this value.
        /// </summary>
        public double FlowMlPerMin
        {
            get
            {
                return this.m_FlowRate;
            }
            set
            {
                this.m_FlowRate = value;
            }
        }

        public void Close()
        {
        }

        public bool SetProportions(double B, double C, double D, bool SetB, bool SetC, bool SetD)
        {
            this.m_currentGradient[3] = D;
            this.m_currentGradient[2] = C;
            this.m_currentGradient[1] = B;
            // Solvent A takes whatever is left so the four proportions total 100, e.g. B 20, C 10,
            // D 5 gives A 65. The Set flags are ignored and nothing checks that A stays
            // non-negative.
            this.m_currentGradient[0] = 100 - B - C - D;
            return true;
        }

        public void GetWellness()
        {
        }

        /// <summary>
        /// Run time is always 0 and no error is ever reported. The values come from the last flow
        /// update and the proportions that were set.
        /// </summary>
        public void GetRunTimeData(
            out bool bErrorCondition,
            out double dRunTime,
            out double? dFlow,
            out double? dPressure,
            out double? dA,
            out double? dB,
            out double? dC,
            out double? dD)
        {
            bErrorCondition = false;
            dRunTime = (double)0;
            dFlow = m_currentActFlow;
            dPressure = m_currentPressure;

            dA = m_currentGradient[0];
            dB = m_currentGradient[1];
            dC = m_currentGradient[2];
            dD = m_currentGradient[3];
        }

        public byte GetError()
        {
            return 0;
        }

        public void ClearError()
        {
        }

        /// <summary>
        /// The device is notified that the motor is off before flow is marked unstable, and
        /// ResumePump reverses both steps in the opposite order.
        /// </summary>
        public void PausePump()
        {
            m_MyDevice.OnMotorOff();
            m_MyDevice.OnFlowNotStable();
        }

        public void ResumePump()
        {
            m_MyDevice.OnMotorOn();
            m_MyDevice.OnFlowStable();
        }

        public void StopProgram()
        {
        }

        public void Send(string command)
        {
            // Set PurgeTime, PurgeValve, and Compressibility if those
            // values are in the specified command.
            if (command.Contains("KPTIME"))
            {
                // The value is taken from the text after the first '='. A command without '='
                // throws IndexOutOfRangeException, and a value that does not parse throws
                // FormatException.
                string[] splitCommandString = command.Split('=');
                // Save the PurgeTime out to the class variable.
                m_PurgeTime = double.Parse(splitCommandString[1], CultureInfo.InvariantCulture);
            }

            // These checks are independent substring tests, so one command string containing
            // several keys updates each matching value in turn.
            if (command.Contains("KSV"))
            {
                string[] splitCommandString = command.Split('=');
                // Save the PurgeValve out to the class variable.
                m_PurgeValve = int.Parse(splitCommandString[1], CultureInfo.InvariantCulture);
            }

            if (command.Contains("KCOMP"))
            {
                string[] splitCommandString = command.Split('=');
                // Save the Compressibility out to the class variable.
                m_Compressibility = double.Parse(splitCommandString[1], CultureInfo.InvariantCulture);
            }
        }

        public void Download(byte[] binaryMethod)
        {
        }

        public void ClearMethod()
        {
        }

        #endregion

    }

}
