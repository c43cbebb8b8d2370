namespace Brimerel.Automation.Motion.Devices.ChargerCommon
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Management;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml;
    using System.Xml.Serialization;
    using Brimerel.Automation.Motion.Devices.Common;
    using Brimerel.Automation.Motion.Devices.LightweightControllerClient;
    using Brimerel.Automation.Motion.Devices.ThermotorTransportLayer;

    /// <summary>
    /// This class controls a generic LWC-based charger device
    /// </summary>
    public class ChargerController
    {
        #region Constants

        /// <summary nobr="true">Normal (low-speed) jog velocity in m/s.</summary>
        public const float JogVelocity = 0.2f;

        /// <summary nobr="true">Normal (low) jog acceleration in m/s²</summary>
        public const float JogAcceleration = 0.2f;

        /// <summary nobr="true">
        /// The nominal position tolerance used when checking whether a move has arrived.
        /// </summary>
        public const double PositionTolerance = 0.2; /* mm */

        #endregion Constants

        #region Fields

        /// <summary>
        /// Filled by LookForChargers with the DeviceID of each matching serial port; cleared and
        /// rebuilt on every call, so the list reflects only the most recent scan.
        /// </summary>
        private Collection<string> portList = new Collection<string>();
        /// <summary>
        /// Kept sorted by CompareLocationNames; LocDBRead replaces its whole contents, so
        /// references held across a LocDBRead still point to the old objects.
        /// </summary>
        private Collection<LWCLocation> location = new Collection<LWCLocation>();

        private int nAxes;
        private int shovelAxis;
        private bool configurationHasChanged;
        private bool automaticMode;
        private bool optimiseInventory;
        private bool haveBarcodes;
        private bool haveFormFactors;

        private LWCLocation minPosition = new LWCLocation();
        private LWCLocation maxPosition = new LWCLocation();
        /// <summary>
        /// Sized to the protocol maximum rather than NAxes; Connect fills only entries 0 to
        /// NAxes-1, and higher entries keep their defaults (false / null).
        /// </summary>
        private bool[] isLinear = new bool[LWCLocation.MaximumNumberOfAxes];
        private string[] axisName = new string[LWCLocation.MaximumNumberOfAxes];

        private LightweightController.MoverStateSummary summary;
        private LightweightController.MoverStatusFlags statusFlags;
        private LWCLocation actualPosition = new LWCLocation();
        private LWCLocation commandedPosition = new LWCLocation();
        /// <summary>
        /// Initialised in the field, so it is not read from the device; Axis1 of 18 is the only
        /// non-zero component.
        /// </summary>
        private LWCLocation positioningToolOffset = new LWCLocation
                                                        {
                                                            Axis0 = 0F,
                                                            Axis1 = 18F, // Crude least-squares fit!
                                                            Axis2 = 0F,
                                                            Axis3 = 0F,
                                                        };
        private bool isBcrAttached;
        private bool isBcrBusy;
        /// <summary>
        /// Update appends every code read from the reader; nothing in this class dequeues, so the
        /// consumer must drain it or it grows without bound.
        /// </summary>
        private Queue<string> bcrCodes = new Queue<string>();

        private LightweightController.TCStatusFlags tcStatusFlags;
        private LightweightController.TCErrorFlags tcErrorFlags;
        private float temperature;
        private float humidity;
        private float minTemperature;
        private float maxTemperature;

        /// <summary>
        /// Group 1 is the leading identifier, group 2 an optional bracketed index from 1 to 9999
        /// with no leading zero, group 3 any run of dotted identifiers. For example "rack[12].top"
        /// gives "rack", "[12]", ".top".
        /// </summary>
        private static Regex LocationNameRegex =
            new Regex(@"^([A-Za-z][0-9A-Za-z_]*)(\[[1-9][0-9]{0,3}\])?((\.[A-Za-z][0-9A-Za-z_]*)*)$");

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ChargerController class.
        /// </summary>
        public ChargerController()
        {
            // Replaces the field initialiser's collection before the scan runs, so LookForChargers
            // fills this new instance.
            this.PortList = new Collection<string>();
            // Scanning runs inside the constructor, so building a controller queries WMI, and any
            // exception from that query reaches the caller; only a runtime without WMI (Mono) is
            // let through, with no port found, so that Connect can be given the port by name.
            try
            {
                this.LookForChargers();
            }
            catch (NotImplementedException)
            {
            }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the names of the serial ports that have device connected to them.
        /// </summary>
        public Collection<string> PortList
        {
            get { return this.portList; }
            private set { this.portList = value; }
        }

        /// <summary>
        /// Gets a value indicating whether a device has been connected.
        /// </summary>
        public bool Connected { get; private set; }

        /// <summary>
        /// Gets the version of the connected device.
        /// </summary>
        public string ConnectedVersion { get; private set; }

        /// <summary>
        /// Gets the port to which the device is connected
        /// </summary>
        public string ChargerPort { get; private set; }

        /// <summary>
        /// Gets the transport of the connected device.
        /// </summary>
        public Transport ChargerTransport { get; private set; }

        /// <summary>
        /// Gets the device handle
        /// </summary>
        public LightweightController Mover { get; private set; }

        /// <summary>
        /// Gets the number of axes in the device.
        /// </summary>
        public int NAxes
        {
            get { return this.nAxes; }
            private set { this.nAxes = value; }
        }

        /// <summary>
        /// Gets the bitmask for the shovel and gripper axis
        /// </summary>
        public int ShovelAxis
        {
            get { return this.shovelAxis; }
            private set { this.shovelAxis = value; }
        }

        /// <summary>
        /// Gets the minimum (hard stop) position of each axis.
        /// The Name property of this instance is not valid.
        /// </summary>
        public LWCLocation MinPosition
        {
            get { return this.minPosition; }
        }

        /// <summary>
        /// Gets the hard stop maximum position of each axis.
        /// The Name property of this instance is not valid.
        /// </summary>
        public LWCLocation MaxPosition
        {
            get { return this.maxPosition; }
        }

        /// <summary>
        /// Gets a value indicating whether the specified axis is a linear actuator.
        /// </summary>
        /// <param name="axisNumber">
        /// The axis number, from 0 (the usual case) upwards.
        /// </param>
        /// <returns>
        /// True if the specified axis is a linear actuator, otherwise false, meaning
        /// a rotary actuator.
        /// </returns>
        public bool IsAxisLinear(int axisNumber)
        {
            // No range check: an index of MaximumNumberOfAxes or more throws
            // IndexOutOfRangeException, and an index at or above NAxes returns false, not a device
            // value.
            return this.isLinear[axisNumber];
        }

        /// <summary>
        /// Retrieves the diagnostic name (if any) of the specified axis.
        /// </summary>
        /// <param name="axisNumber">
        /// The axis number, from 0 (the usual case) upwards.
        /// </param>
        /// <returns>
        /// The diagnostic name of the specified axis, or an empty string if the axis
        /// has no diagnostic or logging name.
        /// </returns>
        public string AxisName(int axisNumber)
        {
            // Returns null, not an empty string, for axes that Connect never filled.
            return this.axisName[axisNumber];
        }

        /// <summary>
        /// Gets the device locations.
        /// </summary>
        public Collection<LWCLocation> Location { get { return this.location; } }

        /// <summary>
        /// Gets or sets a value indicating whether parameters have been changed by
        /// operator action.
        /// </summary>
        public bool ConfigurationHasChanged
        {
            get { return this.configurationHasChanged; }
            set { this.configurationHasChanged = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device is in automatic operating mode.
        /// </summary>
        public bool AutomaticMode
        {
            get
            {
                return this.automaticMode;
            }

            set
            {
                // Only a real change reaches the device, so assigning the current value sends no
                // command and leaves ConfigurationHasChanged alone.
                if (value != this.automaticMode)
                {
                    // Locks on Mover to serialise with Update; this throws if no device is
                    // connected, because Mover is then null.
                    lock (this.Mover)
                    {
                        // The device is written first; if SettingSet throws, the cached flag and
                        // ConfigurationHasChanged stay unchanged.
                        this.Mover.SettingSet("automatic", value ? 1 : 0);
                        this.automaticMode = value;
                        this.configurationHasChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device is in optimised inventory mode.
        /// </summary>
        public bool OptimiseInventory
        {
            get
            {
                return this.optimiseInventory;
            }

            set
            {
                if (value != this.optimiseInventory)
                {
                    // Like the other setting properties, this write locks Mover, so it is
                    // serialised with Update.
                    lock (this.Mover)
                    {
                        this.Mover.SettingSet("optimiseInventory", value ? 1 : 0);
                        this.optimiseInventory = value;
                        this.configurationHasChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device has barcode scanners.
        /// </summary>
        public bool HaveBarcodes
        {
            get
            {
                return this.haveBarcodes;
            }

            set
            {
                if (value != this.haveBarcodes)
                {
                    lock (this.Mover)
                    {
                        this.Mover.SettingSet("haveBarcodes", value ? 1 : 0);
                        this.haveBarcodes = value;
                        this.configurationHasChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device has internal knowledge of
        /// plate heights.
        /// </summary>
        public bool HaveFormFactors
        {
            get
            {
                return this.haveFormFactors;
            }

            set
            {
                if (value != this.haveFormFactors)
                {
                    lock (this.Mover)
                    {
                        this.Mover.SettingSet("haveFormFactors", value ? 1 : 0);
                        this.haveFormFactors = value;
                        this.configurationHasChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the positioning tool offset.
        /// </summary>
        public LWCLocation PositioningToolOffset
        {
            get { return this.positioningToolOffset; }
            set { this.positioningToolOffset = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the device is available for use.
        /// </summary>
        public bool IsAvailable { get { return (this.statusFlags & LightweightController.MoverStatusFlags.Available) != 0; } }

        /// <summary>
        /// Gets the two-byte operational state summary.
        /// </summary>
        public LightweightController.MoverStateSummary Summary { get { return this.summary; } }

        /// <summary>
        /// Gets a value indicating whether the device is powered on and operational.
        /// </summary>
        public bool IsPowered { get { return (this.statusFlags & LightweightController.MoverStatusFlags.Alive) != 0; } }

        /// <summary>
        /// Gets a value indicating whether the device has been homed.
        /// </summary>
        public bool IsHomed { get { return (this.statusFlags & LightweightController.MoverStatusFlags.Homed) != 0; } }

        /// <summary>
        /// Gets a value indicating whether the device is at its rear safe position.
        /// </summary>
        public bool IsAtSafePosition { get { return (this.statusFlags & LightweightController.MoverStatusFlags.AtSafePosition) != 0; } }

        /// <summary>
        /// Gets a value indicating whether the gripper is closed.
        /// </summary>
        public bool IsGripperClosed { get { return (this.statusFlags & LightweightController.MoverStatusFlags.GripperClosed) != 0; } }

        /// <summary>
        /// Gets a value indicating whether or not there is a plate present in the gripper.
        /// </summary>
        public bool HasPlateInGripper { get { return (this.statusFlags & LightweightController.MoverStatusFlags.PlatePresent) != 0; } }

        /// <summary>
        /// Gets a value indicating whether the device is in an error state.
        /// </summary>
        public bool InError { get { return (this.statusFlags & LightweightController.MoverStatusFlags.InError) != 0; } }

        /// <summary>
        /// Gets a value indicating whether the device is done.
        /// True means any current move has completed (or was never issued).
        /// </summary>
        public bool IsDone { get { return (this.statusFlags & LightweightController.MoverStatusFlags.Done) != 0; } }

        /// <summary>
        /// Gets the actual device position.
        /// </summary>
        public LWCLocation ActualPosition { get { return this.actualPosition; } }

        /// <summary>
        /// Gets the commanded device position
        /// </summary>
        public LWCLocation CommandedPosition { get { return this.commandedPosition; } }

        /// <summary>
        /// Gets or sets a value indicating whether a barcode reader is attached.
        /// </summary>
        public bool IsBcrAttached
        {
            get { return this.isBcrAttached; }
            set { this.isBcrAttached = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a barcode reader operation is busy.
        /// </summary>
        public bool IsBcrBusy
        {
            get { return this.isBcrBusy; }
            set { this.isBcrBusy = value; }
        }

        /// <summary>
        /// Gets the barcode queue.
        /// </summary>
        public Queue<string> BcrCodes
        {
            get { return this.bcrCodes; }
        }

        /// <summary>
        /// Gets a value indicating whether the TC door is closed.
        /// </summary>
        public bool DoorClosed
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.Closed) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether TC communication is okay.
        /// </summary>
        public bool TcCommunicationOk
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.Comms) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the TC is ready to accept a command.
        /// </summary>
        public bool TcReadyForCommand
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.Ready) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the TC is enabled.
        /// </summary>
        public bool TcEnabled
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.Enabled) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the TC is at its temperature set point.
        /// </summary>
        public bool AtSetpoint
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.AtSetPoint) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the TC is heating.
        /// </summary>
        public bool TcHeating
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.Heating) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the TC is cooling.
        /// </summary>
        public bool TcCooling
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.Cooling) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the TC is in an error state.
        /// </summary>
        public bool TcError
        {
            get { return (this.tcStatusFlags & LightweightController.TCStatusFlags.Error) != 0; }
        }

        /// <summary>
        /// Gets the TC temperature in degrees Celsius.
        /// </summary>
        public float Temperature
        {
            get { return this.temperature; }
        }

        /// <summary>
        /// Gets the TC humidity as a percentage.
        /// </summary>
        public float Humidity
        {
            get { return this.humidity; }
        }

        /// <summary>
        /// Gets the TC lower measurement limit in degrees Celsius.
        /// </summary>
        public float MinTemperature
        {
            get { return this.minTemperature; }
        }

        /// <summary>
        /// Gets the TC upper measurement limit in degrees Celsius.
        /// </summary>
        public float MaxTemperature
        {
            get { return this.maxTemperature; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether a given location name adheres to a valid syntax.
        /// </summary>
        /// <param name="locationName">The name of the location</param>
        /// <returns>True if the syntax appears to be valid</returns>
        public static bool LocationNameIsValid(string locationName)
        {
            // Throws ArgumentNullException for a null name, because Regex.Match does not accept
            // null.
            return LocationNameRegex.Match(locationName).Success;
        }

        /// <summary>
        /// Gets information about a named position.
        /// </summary>
        /// <param name="locationName">
        /// The name of the location for which information should be read from the
        /// device.
        /// </param>
        /// <returns>
        /// An LWCLocation instance containing the details of the named location.
        /// </returns>
        public LWCLocation LocationGet(string locationName)
        {
            // The device fills the flags and four axis values through the ref arguments, so the
            // array has to cover all MaximumNumberOfAxes slots, whatever NAxes is.
            LightweightController.LocationFlags flags = new LightweightController.LocationFlags();
            float[] axes = new float[LWCLocation.MaximumNumberOfAxes];

            this.Mover.LocationGet(locationName, ref flags, ref axes[0], ref axes[1], ref axes[2], ref axes[3]);
            LWCLocation loc = new LWCLocation();
            loc.Name = locationName;
            loc.Flags = flags;
            for (int i = 0; i < LWCLocation.MaximumNumberOfAxes; ++i)
            {
                loc[i] = axes[i];
            }

            return loc;
        }

        /// <summary>
        /// Defines a named position in the charger's location database.
        /// If the location name is already defined then the new definition replaces it.
        /// </summary>
        /// <param name="loc">The location data, including its name.</param>
        public void LocationPut(LWCLocation loc)
        {
            if (loc == null)
            {
                throw new ArgumentNullException("loc");
            }

            // Sends all four axis values whether or not the device has that many axes.
            this.Mover.LocationPut(loc.Name, loc.Flags, loc[0], loc[1], loc[2], loc[3]);
        }

        /// <summary>
        /// Finds all chargers attached by USB
        /// </summary>
        public void LookForChargers()
        {
            // Cleared first, so if the WMI query throws, the list is left empty instead of stale.
            this.portList.Clear();
            using (ManagementObjectSearcher ser = new ManagementObjectSearcher("SELECT * FROM Win32_SerialPort WHERE Status='OK'"))
            {
                string portName;
                foreach (ManagementObject port in ser.Get())
                {
                    // Matches on the USB vendor/product/interface substring of the PnP ID; only
                    // ports whose ID contains that exact text are listed. GetPropertyValue
                    // returning null would throw here.
                    if (port.GetPropertyValue("PnpDeviceID").ToString().Contains(@"USB\VID_04D8&PID_00DF&MI_00"))
                    {
                        portName = port.GetPropertyValue("DeviceID").ToString();
                        this.portList.Add(portName);
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to connect to the charger on a specified port
        /// </summary>
        /// <param name="port">The port to attempt connection on</param>
        /// <returns>True if connection was successful</returns>
        public bool Connect(string port)
        {
            if (string.IsNullOrEmpty(port))
            {
                return false;
            }

            try
            {
                // If the SerialPort constructor throws, ChargerTransport still holds whatever the
                // previous connection left in it, and the catch disposes that one.
                this.ChargerTransport = new Transport(new SerialPort(port));
                this.ChargerTransport.Open();
            }
            catch
            {
                if (this.ChargerTransport != null)
                {
                    this.ChargerTransport.Dispose();
                }

                this.ChargerTransport = null;
                return false;
            }

            try
            {
                ushort major = 0, minor = 0;
                string build = null;

                // Resynchronises framing before the first command, so stale bytes on the line do
                // not corrupt the Version reply.
                this.ChargerTransport.Resynchronize();

                this.Mover = new LightweightController(this.ChargerTransport);
                // Fixed bus address used for every command sent through this Mover.
                this.Mover.Address = 32;

                // Is it a charger
                this.Mover.Version(ref major, ref minor, ref build);
                this.ConnectedVersion = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", major, minor, build);

                ushort maximumVersion = 0, minimumVersion = 0;
                this.Mover.Protocol(ref maximumVersion, ref minimumVersion);
                // Accepts the device only if its supported protocol range [minimumVersion,
                // maximumVersion] includes version 2. For example min 1, max 3 passes, while min 3
                // fails. The exception thrown here is caught below and turned into a false return.
                if (2 > maximumVersion
                    || 2 < minimumVersion)
                {
                    throw new LightweightControllerException();
                }

                float rawValue = 0;
                this.Mover.SettingGet("moverLinkMode", ref rawValue);
                // A non-zero value means link mode is active. It is cleared, then a 2-second wait
                // gives the device time to settle before the reads that follow.
                if (rawValue != 0)
                {
                    /* The device may be in mover link mode; reset it. */
                    this.Mover.SettingSet("moverLinkMode", 0);
                    Thread.Sleep(2000);
                    this.configurationHasChanged = true;
                }

                // Obtain operating parameters and settings
                this.Mover.SettingGet("nMotors", ref rawValue);
                // The float setting is truncated to an int. Values above MaximumNumberOfAxes would
                // make the per-axis loop below index past its arrays; that throws, and the
                // connection fails.
                this.NAxes = (int)rawValue;

                this.Mover.SettingGet("safeAxisMask", ref rawValue);
                // The result is the index of the highest set bit, not a mask. For example a mask
                // of 0b0100 gives 2, and a mask of 0 leaves -1.
                int bits = (int)rawValue;
                int shovelAxis = -1;
                while (bits != 0)
                {
                    bits >>= 1;
                    ++shovelAxis;
                }

                this.ShovelAxis = shovelAxis;

                for (int i = 0; i < this.NAxes; ++i)
                {
                    this.Mover.SettingGet("j[" + i.ToString(CultureInfo.InvariantCulture) + "].flags", ref rawValue);
                    // Bit 0 of the axis flags marks a linear actuator; when it is clear the axis
                    // is treated as rotary.
                    this.isLinear[i] = (((int)rawValue) & 0x0001) != 0;

                    this.Mover.SettingGet("j[" + i.ToString(CultureInfo.InvariantCulture) + "].min", ref rawValue);
                    this.minPosition[i] = rawValue;

                    this.Mover.SettingGet("j[" + i.ToString(CultureInfo.InvariantCulture) + "].max", ref rawValue);
                    this.maxPosition[i] = rawValue;

                    string axisPointer = null;
                    this.Mover.AxisNameGet((ushort)i, ref axisPointer);
                    this.axisName[i] = axisPointer;
                }

                this.Mover.SettingGet("automatic", ref rawValue);
                this.automaticMode = rawValue != 0;

                this.Mover.SettingGet("optimiseInventory", ref rawValue);
                this.optimiseInventory = rawValue != 0;

                this.Mover.SettingGet("haveFormFactors", ref rawValue);
                this.haveFormFactors = rawValue != 0;

                this.Mover.SettingGet("haveBarcodes", ref rawValue);
                this.haveBarcodes = rawValue != 0;

                // Retrieve other operating data
                this.LocDBRead();

                this.Update();

                // Port and Connected are set only after every read has succeeded, so a failure
                // part-way leaves Connected false.
                this.ChargerPort = port;
                this.Connected = true;
            }
            catch
            {
                // Any failure from here on tears down the transport and reports false. Fields such
                // as NAxes and the per-axis arrays may already have been partly updated.
                this.Mover = null;
                this.ChargerTransport.Dispose();
                this.ChargerTransport = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Disconnects from a control board
        /// </summary>
        public void Disconnect()
        {
            // Does not close or release Mover beyond dropping the reference; the transport Dispose
            // is what ends the session.
            this.Connected = false;
            this.ChargerPort = string.Empty;
            this.ConnectedVersion = string.Empty;

            this.Mover = null;

            if (this.ChargerTransport != null)
            {
                this.ChargerTransport.Dispose();
            }

            this.ChargerTransport = null;

            // Any unsaved operator changes stop being flagged once the controller disconnects.
            this.configurationHasChanged = false;
        }

        /// <summary>
        /// Comparison function for sorting Location Data entries by their name strings.
        /// </summary>
        /// <param name="x">The first Location Data object</param>
        /// <param name="y">The second Location Data object</param>
        /// <returns>
        /// A signed integer representing the difference of the objects, according to a
        /// sort-by-name strategy.
        /// </returns>
        private int CompareLocationNames(LWCLocation x, LWCLocation y)
        {
            // Nulls sort before every non-null entry, and two nulls compare equal.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }

                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            Match m0 = LocationNameRegex.Match(x.Name);
            Match m1 = LocationNameRegex.Match(y.Name);
            // The numeric ordering applies only when both names are valid and both carry an index;
            // otherwise the comparison falls back to plain ordinal order of the full names.
            if (m0.Success && m1.Success && m0.Groups[2].Length != 0 && m1.Groups[2].Length != 0)
            {
                string prefix0 = m0.Groups[1].Value;
                string prefix1 = m1.Groups[1].Value;
                string number0 = m0.Groups[2].Value;
                string number1 = m1.Groups[2].Value;
                string suffix0 = m0.Groups[3].Value;
                string suffix1 = m1.Groups[3].Value;
                // Compares prefixes first, then the index as a number, then suffixes. So "a[2]"
                // sorts before "a[10]", where plain ordinal comparison would put it after.
                int c = string.Compare(prefix0, prefix1, System.StringComparison.Ordinal);
                if (c != 0)
                {
                    return c;
                }

                int n0, n1;
                // Strips the surrounding brackets. The regex limits the index to four digits, so
                // the parse always succeeds; the fallback is only a guard.
                if (int.TryParse(number0.Substring(1, number0.Length - 2), out n0))
                {
                    if (int.TryParse(number1.Substring(1, number1.Length - 2), out n1))
                    {
                        if (n0 > n1)
                        {
                            return 1;
                        }

                        if (n0 < n1)
                        {
                            return -1;
                        }

                        return string.Compare(suffix0, suffix1, System.StringComparison.Ordinal);
                    }
                }

                return string.Compare(x.Name, y.Name, System.StringComparison.Ordinal);
            }

            return string.Compare(x.Name, y.Name, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Reads all LWC locations in the charger's location database, and prepares them
        /// in the form of LWCLocation objects sorted by their names.
        /// </summary>
        public void LocDBRead()
        {
            // The device iterator is rewound first so the walk starts at the first entry. It ends
            // when the device returns a null or empty name.
            List<LWCLocation> unsorted = new List<LWCLocation>();
            unsorted.Clear();
            this.Mover.LocDBRewind();

            string locationName = null;
            for (;;)
            {
                this.Mover.LocDBGetNext(ref locationName);
                if (string.IsNullOrEmpty(locationName))
                {
                    break;
                }

                LWCLocation loc = LocationGet(locationName);
                unsorted.Add(loc);
            }

            // Sorting happens before the shared collection is touched, so a device error during
            // the walk leaves Location unchanged.
            unsorted.Sort(CompareLocationNames);
            this.location.Clear();
            foreach (LWCLocation loc in unsorted)
            {
                this.location.Add(loc);
            }
        }

        /// <summary>
        /// Finds the named location in the Location keyed collection.
        /// </summary>
        /// <param name="locationName">
        /// The name of the location to retrieve.
        /// </param>
        /// <returns>
        /// The LWCLocation instance representing the position having the required name,
        /// or null if no such position is present in the collection.
        /// </returns>
        public LWCLocation LocationLookup(string locationName)
        {
            foreach (LWCLocation loc in this.location)
            {
                if (loc.Name == locationName)
                {
                    return loc;
                }
            }

            return null;
        }

        /// <summary>
        /// Backs up the location database to a stream.
        /// </summary>
        /// <param name="stream">A stream object on which the data will be saved.</param>
        public void LocDBBackup(Stream stream)
        {
            List<LWCLocation> restoreSet = new List<LWCLocation>();
            string locationName = null;
            LWCLocation loc;
            this.Mover.LocDBRewind();
            for (;;)
            {
                this.Mover.LocDBGetNext(ref locationName);
                if (string.IsNullOrEmpty(locationName))
                {
                    break;
                }

                loc = LocationGet(locationName);
                // Entries with the FormFactors or CSId flag are left out of the backup, so a
                // restore does not bring them back.
                if ((loc.Flags & (LightweightController.LocationFlags.FormFactors | LightweightController.LocationFlags.CSId)) == 0)
                {
                    restoreSet.Add(loc);
                }
            }

            XmlSerializer ser = new XmlSerializer(typeof(List<LWCLocation>));
            ser.Serialize(stream, restoreSet);
        }

        /// <summary>
        /// Backs up the location database.
        /// </summary>
        /// <param name="filePath">The path of the file to receive the data.</param>
        public void LocDBBackup(string filePath)
        {
            // FileMode.Create truncates an existing file. If serialising fails, the file is left
            // partly written.
            using (FileStream f = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                this.LocDBBackup(f);
            }
        }

        /// <summary>
        /// Restores a location database from a stream.
        /// </summary>
        /// <param name="stream">
        /// The stream from which the device backup data will be read.
        /// </param>
        public void LocDBRestore(Stream stream)
        {
            XmlSerializer ser = new XmlSerializer(typeof(List<LWCLocation>));
            List<LWCLocation> things;
            // DTDs are prohibited and no resolver is set, so a backup file cannot pull in external
            // entities.
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                things = ser.Deserialize(reader) as List<LWCLocation>;
            }

            // A deserialising error throws before anything is deleted. Only a successful parse
            // clears the device database.
            if (things != null)
            {
                // Every device location is deleted before the saved set is written back, so
                // locations missing from the file are lost, including the form-factor and CSId
                // entries the backup left out. A failure part-way leaves the database partly
                // restored.
                this.Mover.LocationDeleteAll();
                foreach (LWCLocation loc in things)
                {
                    this.LocationPut(loc);
                }

                // Asks the device to reinterpolate after all the writes, then rereads so the local
                // cache matches the device.
                this.Mover.LocDBReinterpolate();

                LocDBRead();
            }
        }

        /// <summary>
        /// Restores a location database.
        /// </summary>
        /// <param name="filePath">The path of the file containing the data.</param>
        public void LocDBRestore(string filePath)
        {
            using (FileStream f = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                this.LocDBRestore(f);
            }
        }

        /// <summary>
        /// Backs up all calibration settings to a stream.
        /// </summary>
        /// <param name="stream">A stream object on which the data will be saved.</param>
        public void CalibrationBackup(Stream stream)
        {
            List<string> restoreSet = new List<string>();
            // Only calibration keys for axes 0 to 3 are backed up, for example "j[2].cal.offset".
            Regex pattern = new Regex(@"^j\[[0-3]\]\.cal.*$");
            this.Mover.KeyRewind();
            string key = null;
            Match m;
            float value = 0;
            do
            {
                // A do-while loop: the final empty or null key is also passed to Match before the
                // loop ends. A null key would make Match throw.
                this.Mover.KeyGetNext(ref key);
                m = pattern.Match(key);
                if (m.Success)
                {
                    this.Mover.SettingGet(key, ref value);
                    // Stored as "key=value" using the invariant culture, so restoring on a machine
                    // with a comma decimal separator parses the same value.
                    restoreSet.Add(key + "=" + value.ToString(CultureInfo.InvariantCulture));
                }
            }
            while (!string.IsNullOrEmpty(key));

            XmlSerializer ser = new XmlSerializer(restoreSet.GetType());
            ser.Serialize(stream, restoreSet);
        }

        /// <summary>
        /// Backs up all calibration settings.
        /// </summary>
        /// <param name="filePath">The path of the file to receive the data.</param>
        public void CalibrationBackup(string filePath)
        {
            using (FileStream f = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                this.CalibrationBackup(f);
            }
        }

        /// <summary>
        /// Restores calibration settings from a stream.
        /// </summary>
        /// <param name="stream">The stream from which the device data will be read.</param>
        public void CalibrationRestore(Stream stream)
        {
            XmlSerializer ser = new XmlSerializer(typeof(List<string>));
            List<string> things;
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                things = ser.Deserialize(reader) as List<string>;
            }

            if (things != null)
            {
                foreach (string s in things)
                {
                    // Entries that do not split into exactly two parts, or whose value does not
                    // parse, are skipped silently. Keys are not checked against the backup
                    // pattern.
                    string[] parts = s.Split('=');
                    if (parts.Length == 2)
                    {
                        string key = parts[0];
                        float value;
                        if (float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        {
                            this.Mover.SettingSet(key, value);
                            this.configurationHasChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores calibration settings from a file.
        /// </summary>
        /// <param name="filePath">The path of the file containing the data.</param>
        public void CalibrationRestore(string filePath)
        {
            using (FileStream f = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                this.CalibrationRestore(f);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates the device status.
        /// </summary>
        public void Update()
        {
            float raw0 = 0;
            float raw1 = 0;
            float raw2 = 0;
            float raw3 = 0;
            string locname = null;

            // Every device query happens under the same Mover lock the setting properties use, so
            // a snapshot is not interleaved with a setting change.
            lock (this.Mover)
            {
                this.Mover.Status(ref this.summary, ref this.statusFlags);

                // The false flag asks for the actual position and the true flag for the commanded
                // one. The raw variables are reused between the two calls.
                this.Mover.PositionGet(false, ref raw0, ref raw1, ref raw2, ref raw3, ref locname);
                this.actualPosition[0] = raw0;
                this.actualPosition[1] = raw1;
                this.actualPosition[2] = raw2;
                this.actualPosition[3] = raw3;
                this.actualPosition.Name = locname;

                this.Mover.PositionGet(true, ref raw0, ref raw1, ref raw2, ref raw3, ref locname);
                this.commandedPosition[0] = raw0;
                this.commandedPosition[1] = raw1;
                this.commandedPosition[2] = raw2;
                this.commandedPosition[3] = raw3;
                this.commandedPosition.Name = locname;

                this.Mover.TCStatus(
                    ref this.tcStatusFlags,
                    ref this.tcErrorFlags,
                    ref this.temperature,
                    ref this.humidity,
                    ref this.minTemperature,
                    ref this.maxTemperature);

                // Uses the flags just read above. Barcodes are only polled when the device reports
                // itself available.
                if ((this.statusFlags & LightweightController.MoverStatusFlags.Available) != 0)
                {
                    // Just ignore refusal.
                    try
                    {
                        ushort nCodesWaiting = 0;
                        this.Mover.BCRStatus(ref this.isBcrAttached, ref this.isBcrBusy, ref nCodesWaiting);
                        // Reads only when the reader is attached, idle and has codes waiting.
                        // Codes are fetched one at a time until hasMore comes back false.
                        if (this.isBcrAttached && !this.isBcrBusy && nCodesWaiting != 0)
                        {
                            // This read line is demanded, because the COM interface cannot return
                            // a string array.
                            for (;;)
                            {
                                bool hasMore = false;
                                string code = null;
                                this.Mover.BCRNextRead(ref hasMore, ref code);
                                // The code returned alongside hasMore == false is discarded, so
                                // each call's code counts only when the device reports that one is
                                // present.
                                if (!hasMore)
                                {
                                    break;
                                }

                                this.bcrCodes.Enqueue(code);
                            }
                        }
                    }
                    catch (LightweightControllerException e)
                    {
                        // Module errors 53 and 48 are swallowed as a refusal and leave the queue
                        // as it is; any other module error propagates.
                        if (e.ModuleErrorCode != 53
                            && e.ModuleErrorCode != 48)
                        {
                            throw;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
