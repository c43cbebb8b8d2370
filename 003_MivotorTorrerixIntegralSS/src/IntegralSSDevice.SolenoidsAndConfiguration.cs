/*
 * Supports the sample-preparation device with solenoid property handlers, an analog input child
 * device, and a reader for the driver's XML configuration. At run time a solenoid write goes
 * through Driver.Main as one of ten fixed command codes. It is either queued or passed to
 * CheckEndOfCommand, depending on SkipOSPCommand. In preflight the same write only sets
 * program-wide flags on Driver.Main and records the command in the m_LastCmd*InPGM fields.
 * IntegralSPAnalogInput needs Create called before its Value is read, and Configuration keeps only
 * the XML text: every query reparses it, selects one node by XPath, converts its text and returns
 * a fixed default when any step throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

using Mivotor.Torrerix.Device;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Defs;
using Mivotor.Torrerix.Symbols;

using IDevice = Mivotor.Torrerix.Symbols.IDevice;

namespace Mivotor.Torrerix.IntegralSS
{
    /// <summary>
    /// IntegralSSDevice - Sample Preparation Device.
    /// </summary>
    internal partial class IntegralSSDevice
    {
        /// <summary>
        /// Identifies which of the two pumps a setting or command applies to.
        /// </summary>
        public enum PumpType
        {
            /// <summary>
            /// Loading is the first member, so it has the value 0 and is what a default PumpType
            /// holds; Dilution is 1.
            /// </summary>
            Loading,
            Dilution
        }

        //**********************************************
        // Electrovalve class definition
        //**********************************************
        internal partial class IntegralSPSolenoid
        {
            #region Private Renamed

            //------------------------------------------
            // solenoid valve operation - in running context
            //------------------------------------------
            private void OnSetProperty(SetPropertyEventArgs e)
            {
                // The cast yields null if the event is not an int property event, and the next
                // line would then throw, so only int properties may be routed here.
                SetIntPropertyEventArgs iPropE = e as SetIntPropertyEventArgs;
                // The value is cast to ushort without a range check, so a negative value wraps
                // around instead of being rejected.
                ushort newState = (ushort)iPropE.NewValue.Value;
                // Each solenoid id from 1 to 10 maps to its own command code, starting at 426 and
                // stepping by 2. For example, solenoid 4 gives 426 + 2*3 = 432. This table must
                // stay in step with the one in OnPreflightSetProperty.
                switch (m_Solenoid_id)
                {
                    case 1:
                        // When SkipOSPCommand is false the command is queued at the retention time
                        // with a second argument of 0. Otherwise it is only handed to
                        // CheckEndOfCommand with the same time, code and value.
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                426, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                426, newState);
                        }
                        break;

                    // Solenoid 2 takes 426 + 2*1 = 428; each case below repeats the same
                    // queue-or-check choice with the next even code.
                    case 2:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                428, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                428, newState);
                        }
                        break;

                    case 3:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                430, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                430, newState);
                        }
                        break;

                    case 4:
                        if (!Driver.Main.SkipOSPCommand())                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                432, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                432, newState);
                        }
                        break;

                    case 5:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                434, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                434, newState);
                        }
                        break;

                    case 6:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                436, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                436, newState);
                        }
                        break;

                    case 7:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                438, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                438, newState);
                        }
                        break;

                    case 8:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                440, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                440, newState);
                        }
                        break;

                    case 9:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                442, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                442, newState);
                        }
                        break;

                    // Solenoid 10 is the last mapped id, with 426 + 2*9 = 444; adding another
                    // solenoid needs a case both here and in the preflight table.
                    case 10:
                        if (!Driver.Main.SkipOSPCommand())
                        {
                            Driver.Main.QueueCmd(iPropE.RetentionTime,
                                0,
                                444, newState);
                        }
                        else
                        {
                            Driver.Main.CheckEndOfCommand(iPropE.RetentionTime,
                                444, newState);
                        }
                        break;

                    // An id outside 1..10 sends nothing to the instrument and is only logged at
                    // Normal level.
                    default:
                        // The text is a fixed format string, not a resource as in the preflight
                        // error path.
                        string msgE = string.Format("Improper Solenoid id: {0}", m_Solenoid_id);
                        // The running path only logs at Normal level and returns, while preflight
                        // reports the same id at Error level when SkipOSPCommand is false.
                        Driver.Main.AuditMessage(AuditLevel.Normal, msgE);
                        break;
                }
            }

            //------------------------------------------
            // OnPreflightSetProperty, memory solenoid valve control property
            //------------------------------------------
            private void OnPreflightSetProperty(SetPropertyEventArgs e)
            {
                // The cast yields null if the event is not an int property event, and that is
                // caught by the handler below.
                SetIntPropertyEventArgs iPropE = e as SetIntPropertyEventArgs;

                // These flags record that the program used sample preparation, and whether that
                // happened before a begin-sample-prep step.
                Driver.Main.m_PfSamplePrepInPGM = true;
                // If m_PfHasBeginSPInPGM is still false when this step is checked, the before flag
                // is set, and nothing in this method clears it again, so one early solenoid step
                // leaves it set.
                if (!Driver.Main.m_PfHasBeginSPInPGM)
                {
                    Driver.Main.m_PfSamplePrepBeforeBeginSPInPGM = true;
                }

                // Everything below that can throw, from a null iPropE to an unknown solenoid id,
                // is turned into one audit error by the catch rather than leaving this method.
                try
                {
                    int newProp = iPropE.NewValue.Value;

                    // Positions other than 0 and 1 are reported as errors, but the value is still
                    // stored below.
                    if ((newProp < 0) || (newProp > 1))
                    {
                        // The format string gets the solenoid id as its only argument, not the
                        // rejected value, so the message names the solenoid rather than the bad
                        // position.
                        string msg = string.Format(
                            Properties.Resources.MSG_InvalidSolenoid_Pos,
                            m_Solenoid_id);
                        // For example, a value of 2 logs this error and, when SkipOSPCommand is
                        // false, is still saved as m_LastCmdParameterInPGM = 2.
                        Device.AuditMessage(AuditLevel.Error, msg);
                    }

                    // The command is only remembered when SkipOSPCommand is false, so the stored
                    // fields keep their earlier values otherwise.
                    if (!Driver.Main.SkipOSPCommand())
                    {
                        // The four m_LastCmd*InPGM fields describe one command but are written in
                        // sequence, so with an unknown id the first three already hold the new
                        // step while m_LastCmdInPGM keeps the code of the earlier one.
                        m_LastCmdTimeInPGM = iPropE.RetentionTime;
                        m_RunningStateInPGM = iPropE.RunContext.IsSample;
                        m_LastCmdParameterInPGM = newProp;
                        // This must map ids to the same codes as OnSetProperty (426 to 444).
                        switch (m_Solenoid_id)
                        {
                            case 1:
                                m_LastCmdInPGM = 426;
                                break;

                            case 2:
                                m_LastCmdInPGM = 428;
                                break;

                            case 3:
                                m_LastCmdInPGM = 430;
                                break;

                            case 4:
                                m_LastCmdInPGM = 432;
                                break;

                            case 5:
                                m_LastCmdInPGM = 434;
                                break;

                            case 6:
                                m_LastCmdInPGM = 436;
                                break;

                            case 7:
                                m_LastCmdInPGM = 438;
                                break;

                            case 8:
                                m_LastCmdInPGM = 440;
                                break;

                            case 9:
                                m_LastCmdInPGM = 442;
                                break;

                            case 10:
                                m_LastCmdInPGM = 444;
                                break;

                            default:
                                // This throw is caught by the handler just below and reported as
                                // an audit error, so it never leaves the method.
                                throw new ArgumentException(
                                    "OnSetProperty: Improper m_solenoid_id");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, and for the unknown-id throw that text carries no
                    // id value.
                    string msg = string.Format("IntegralSS: OnPreflightSetSolenoidProperty: {0}",
                        ex.Message);
                    Device.AuditMessage(AuditLevel.Error, msg);
                }
            }

            #endregion Private Renamed

            #region Internal Properties

            /// <summary>
            /// Used by IntegralSSDevice class
            /// </summary>
            internal IDevice Device { get { return m_Device; } }

            /// <summary>
            /// The handlers reach the instrument and the program-wide preflight flags only through
            /// Driver.Main, so this must be non-null before either handler runs.
            /// </summary>
            internal Driver Driver
            {
                get { return m_Driver; }
            }

            /// <summary>
            /// Unlike Position, State keeps no separate field, and the getter reads the property's
            /// current value each time.
            /// </summary>
            internal int State
            {
                get
                {
                    // Reads as 0 when the property was never created, and writes are ignored in
                    // that case.
                    return m_prop_State != null ? m_prop_State.Value.Value : 0;
                }

                set
                {
                    if (m_prop_State != null)
                    {
                        // Any int is passed on, because State does no range check of its own.
                        m_prop_State.Update(value);
                    }
                }
            }

            /// <summary>
            /// Used by IntegralSSDevice class
            /// </summary>
            internal int Position
            {
                // For example, setting 1 before the property exists leaves both the property and
                // m_Position unchanged, and the getter still returns 0.
                set
                {
                    if (m_prop_Pos != null)
                    {
                        m_prop_Pos.Update(value);
                        // The cached position only changes when the property exists, so the getter
                        // returns 0 until then.
                        m_Position = value;
                    }
                }

                get
                {
                    // Returns the cached field rather than the property's value, so an update made
                    // directly on SolenoidPositionProperty is not seen here.
                    return m_prop_Pos != null ? m_Position : 0;
                }
            }

            #endregion Internal Properties

            #region Public Properties

            /// <summary>
            /// Can return null, because the Position accessors treat m_prop_Pos as optional, so
            /// callers must check before use.
            /// </summary>
            public IIntProperty SolenoidPositionProperty { get { return m_prop_Pos; } }

            #endregion Public Properties
        }

        /// <summary>
        /// Exposes one analog input channel as a child device with a single reading property.
        /// </summary>
        internal class IntegralSPAnalogInput
        {
            #region Private Members

            private IDDK m_DDK;
            /// <summary>
            /// The child device made in Create, which stays null until then; the properties are
            /// created through it.
            /// </summary>
            private IDevice m_Device;
            /// <summary>
            /// Zero-based channel index set by Create, where index 3 is the only channel that may
            /// report mixer current.
            /// </summary>
            private ushort m_ID;
            private readonly Driver m_Driver;
            /// <summary>
            /// Holds either a voltage or a percentage property, depending on the channel, and is
            /// null before Create.
            /// </summary>
            private IDoubleProperty m_prop_Value;

            #endregion Private Members

            #region Constructors

            /// <summary>
            /// Create calls Driver.Cfg, so the driver given here must be non-null and have Cfg set
            /// by then.
            /// </summary>
            public IntegralSPAnalogInput(Driver driver)
            {
                m_Driver = driver;
            }

            #endregion Constructors

            #region Public Properties

            /// <summary>
            /// Must be called before Value is read, because the Value getter dereferences the
            /// property without a null check.
            /// </summary>
            public void Create(IDDK ddk, string deviceName, IDevice owner, ushort index)
            {
                m_DDK = ddk;
                // The index is zero-based, but the display number adds 1, so index 0 shows as
                // input 1.
                string deviceDesc = string.Format(Properties.Resources.HID_AnalogInputDevice, index + 1);
                // The device is created before any property, because the properties below are made
                // through Device, which returns this field.
                m_Device = ddk.CreateDevice(deviceName, deviceDesc);
                m_Device.SetOwner(owner);
                // m_ID must be set before the channel test below, which reads it; on a first
                // Create it would otherwise still be 0 and channel 3 would take the voltage
                // branch.
                m_ID = index;

                // The voltage reading covers 0 to 10 with 2 decimals, and the percentage reading
                // covers 0 to 100 with 1 decimal.
                ITypeDouble type_volt = ddk.CreateDouble(0.0, 10.0, 2);
                type_volt.Unit = "vdc";

                // Both types are built for every channel, though the percentage type is only used
                // in the mixer branch.
                ITypeDouble type_percentage = ddk.CreateDouble(0.0, 100.0, 1);
                type_percentage.Unit = "%";

                // Only channel index 3 reports mixer motor current in percent, and only when mixer
                // sense control is configured. All other channels report voltage.
                if ((3 == m_ID) && Driver.Cfg.GetMixerMotorSenseControl())
                {
                    // For example, index 3 with sense control true gives MixerMotorCurrentReading
                    // with a range of 0 to 100 %, while index 3 with sense control false gives
                    // MeasuredVoltage like any other channel.
                    m_prop_Value = Device.CreateProperty("MixerMotorCurrentReading",
                        Properties.Resources.HID_AnalogInputMixerReading, type_percentage);
                    // Both branches start the reading at 0.0, so the property holds a value from
                    // the moment it is created.
                    m_prop_Value.Update(0.0);
                }
                else
                {
                    m_prop_Value = Device.CreateProperty("MeasuredVoltage",
                        Properties.Resources.HID_AnalogInputVolt, type_volt);
                    m_prop_Value.Update(0.0);
                }
            }

            #endregion Public Properties

            #region Internal Properties

            /// <summary>
            /// Used by IntegralSSDevice class
            /// </summary>
            internal IDevice Device { get { return m_Device; } }

            internal Driver Driver
            {
                get { return m_Driver; }
            }

            /// <summary>
            /// Used by IntegralSSDevice class
            /// </summary>
            internal double Value
            {
                // A value written before Create is dropped without any error.
                set
                {
                    if (m_prop_Value != null)
                    {
                        m_prop_Value.Update(value);
                    }
                }
                // Only the setter checks for null, so reading before Create throws a
                // NullReferenceException.
                get
                {
                    // A null reading returns 0.0.
                    return m_prop_Value.Value.GetValueOrDefault();
                }
            }

            #endregion Internal Properties
        }
    }

    /// <summary>
    /// Configuration handling class
    /// </summary>
    public class Configuration
    {
        #region Private Members

        /// <summary>
        /// Holds the whole configuration as XML text, and nothing parsed is cached, so every query
        /// below reparses it in full.
        /// </summary>
        private string m_Configuration;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// The text is stored as given, without parsing, so malformed XML only shows up later as
        /// default results from every query.
        /// </summary>
        internal Configuration(string xml)
        {
            SetXML(xml);
        }

        #endregion Constructors

        #region Private Methods

        private void SetXML(string xml)
        {
            m_Configuration = xml;
        }

        #endregion Private Methods

        #region Internal Properties

        /// <summary>
        /// Setting XML takes effect on the next query of any kind, because each one loads this text
        /// afresh.
        /// </summary>
        internal string XML
        {
            set { SetXML(value); }
            get { return m_Configuration; }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal string DeviceName()
        {
            // Empty text is also what a missing node, malformed XML or a null string gives, so
            // callers cannot tell those cases from a configured empty name.
            const string defaultName = "";

            string resDeviceName = defaultName;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // LoadXml throws on malformed text, which the catch turns into the default, and
                // the same holds for every query below.
                xmlDoc.LoadXml(XML);
                // The path starts at the Configuration root element and matches the Parameter
                // named "Device Name" under the Device whose name is "MainDevice".
                string xPathExpression = "Configuration/Driver/Device[@name=\"MainDevice\"]" +
                                         "/Parameter[@name=\"Device Name\"]";
                // A missing node throws a NullReferenceException here, which is caught, so the
                // empty default is kept.
                resDeviceName = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
            }
            catch
            {
            }

            return resDeviceName;
        }

        internal DemoModeType DemoMode()
        {
            // A missing node, malformed XML or a non-numeric value all leave DemoModeRead.
            const DemoModeType defaultMode = DemoModeType.DemoModeRead;
            DemoModeType resMode = defaultMode;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                // This path only reaches a Parameter directly under Driver, not one inside a
                // Device element.
                string xPathExpression = "Configuration/Driver/Parameter[@name=\"Demo Mode\"]";
                // A non-numeric value keeps the DemoModeRead default.
                resMode = (DemoModeType)int.Parse(xmlDoc.SelectSingleNode(xPathExpression).InnerText);
                // Any value other than DemoModeOff is forced to DemoModeRead, so only
                // the default value or DemoModeRead can be returned.
                if (resMode != DemoModeType.DemoModeOff)
                {
                    // DemoModeOff is the only parsed value kept as it is, and every other number,
                    // including ones outside the enum, becomes DemoModeRead, so the method returns
                    // one of those two.
                    resMode = DemoModeType.DemoModeRead;
                }
            }
            catch
            {
            }

            return resMode;
        }

        /// <summary>
        /// The address is the text of an Address element under Connection, not a named Parameter
        /// like the other settings.
        /// </summary>
        internal string UsbAddress()
        {
            const string defaultAdrs = "";
            string resAdrs = defaultAdrs;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                resAdrs = xmlDoc.SelectSingleNode(
                    "Configuration/Driver/Connection/Address").InnerText;
            }
            catch
            {
            }

            return resAdrs;
        }

        internal string SubDeviceName(string selector)
        {
            string subDeviceName = string.Empty;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                // The selector is inserted into the XPath unescaped, so a quote in it makes the
                // expression invalid, and the empty result is returned. The Name child is
                // preferred, and Functions is only used when Name is missing.
                XmlNode node = xmlDoc.SelectSingleNode("//*[@id=\"" + selector + "\"]/Name");
                if (node != null)
                {
                    // InnerText joins the text of all descendants, so a Name with child elements
                    // gives their texts run together.
                    subDeviceName = node.InnerText;
                }
                else
                {
                    // For example, an element with this id that has Functions but no Name yields
                    // the Functions text, and with neither child the empty string remains.
                    node = xmlDoc.SelectSingleNode("//*[@id=\"" + selector + "\"]/Functions");
                    if (node != null)
                    {
                        subDeviceName = node.InnerText;
                    }
                }
            }
            catch
            {
            }
            return subDeviceName;
        }

        /// <summary>
        /// This compares the text exactly, unlike the bool.Parse readers below, so "true" in lower
        /// case counts as enabled there but not here.
        /// </summary>
        internal bool IsDeviceEnabled(string selector)
        {
            bool enabled = false;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                // A missing element or a missing Enabled child makes InnerText throw on null,
                // which gives false.
                string attr = xmlDoc.SelectSingleNode(
                    "//*[@id=\"" + selector + "\"]/Enabled").InnerText;
                // The comparison is case-sensitive, so only the exact text "True" enables the
                // device.
                enabled = attr == "True";
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Reads the same Mode child that GetTTLMode reads, so which meaning applies depends on the
        /// selector the caller passes.
        /// </summary>
        internal bool IsSolenoidDeviceControl(string selector)
        {
            bool devCtrl = false;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string mode = xmlDoc.SelectSingleNode(
                    "//*[@id=\"" + selector + "\"]/Mode").InnerText;
                // Only the exact text "DeviceControl" counts. Any other text, or a missing node,
                // gives false.
                if ((mode.Length > 0) && mode.Equals("DeviceControl"))
                {
                    devCtrl = true;
                }
            }
            catch
            {
            }

            return devCtrl;
        }

        /// <summary>
        /// Unlike its neighbours, a missing Activate node is handled by the null check rather than
        /// the catch, and both paths give false.
        /// </summary>
        internal bool IsDeviceCalEnabled(string selector)
        {
            bool calEnabled = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                XmlNode node = xmlDoc.SelectSingleNode(
                    "//*[@id=\"" + selector + "\"]/Activate");
                if (node != null)
                {
                    calEnabled = (node.InnerText == "True");
                }
            }
            catch
            {
            }

            return calEnabled;
        }

        /// <summary>
        /// The four Mode texts map to 0 through 3 in the order of the tests below, so for example
        /// "Inverted pulse" gives 3; a missing node or malformed XML also gives 0.
        /// </summary>
        internal ushort GetTTLMode(string selector)
        {
            ushort ttlMode = 0;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string mode = xmlDoc.SelectSingleNode(
                    "//*[@id=\"" + selector + "\"]/Mode").InnerText;
                // An empty or unrecognised mode gives 0, the same as "Normal edge".
                if (mode.Length > 0)
                {
                    // Equals is ordinal and case-sensitive, so "normal pulse" fails every test and
                    // keeps 0, the same as "Normal edge".
                    if (mode.Equals("Normal edge"))
                    {
                        ttlMode = 0;
                    }
                    else if (mode.Equals("Inverted edge"))
                    {
                        ttlMode = 1;
                    }
                    else if (mode.Equals("Normal pulse"))
                    {
                        ttlMode = 2;
                    }
                    else if (mode.Equals("Inverted pulse"))
                    {
                        ttlMode = 3;
                    }
                }
            }
            catch
            {
            }

            return ttlMode;
        }

        /// <summary>
        /// Both the element name and its name attribute must match, so a VesselHeater element
        /// without name="VesselHeater" is not found and the result is false.
        /// </summary>
        internal bool VesselHeaterEnabled()
        {
            bool enabled = false;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/" +
                                         "VesselHeater[@name=\"VesselHeater\"]" +
                                         "/Parameter[@name=\"Enabled\"]";
                // If the node is absent, InnerText on null throws and the catch keeps the default,
                // and the same holds for every reader below that calls InnerText directly.
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                // Empty text skips bool.Parse, which would throw on it, though the result is false
                // either way.
                if (enableVal.Length > 0)
                {
                    // bool.Parse accepts "true" or "false" in any case. Other text throws and
                    // leaves the default of false.
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Returns 0.0f when the node is missing, empty or not a number, so a configured
        /// temperature of 0 cannot be told apart from no setting.
        /// </summary>
        internal float GetVesselHeaterTemp()
        {
            float temp = 0.0f;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/" +
                                         "VesselHeater[@name=\"VesselHeater\"]" +
                                         "/Parameter[@name=\"Temperature\"]";
                string tempVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (tempVal.Length > 0)
                {
                    // float.Parse uses the invariant culture, as the configuration XML writes
                    // numbers with a decimal point.
                    temp = float.Parse(tempVal, CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }

            return temp;
        }

        /// <summary>
        /// Reads the VialCooler element with the same rules as VesselHeaterEnabled, so text other
        /// than "true" or "false" in any case gives false.
        /// </summary>
        internal bool VialCoolerEnabled()
        {
            bool enabled = false;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/" +
                                         "VialCooler[@name=\"VialCooler\"]" +
                                         "/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Mirrors GetVesselHeaterTemp for VialCooler, parsing with the invariant culture and
        /// giving 0.0f on any failure; for example, "4.5" gives 4.5f.
        /// </summary>
        internal float GetVialCoolerTemp()
        {
            float temp = 0.0f;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/" +
                                         "VialCooler[@name=\"VialCooler\"]" +
                                         "/Parameter[@name=\"Temperature\"]";
                string tempVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (tempVal.Length > 0)
                {
                    temp = float.Parse(tempVal, CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }

            return temp;
        }

        /// <summary>
        /// Follows the same Enabled pattern, for the SampleOverlap element.
        /// </summary>
        internal bool SampleOverlapEnabled()
        {
            bool enabled = false;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/" +
                                         "SampleOverlap[@name=\"SampleOverlap\"]" +
                                         "/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Follows the same Enabled pattern, for IOBoard: "TRUE" parses as true, while "1" throws
        /// and gives false.
        /// </summary>
        internal bool IOBoardEnabled()
        {
            bool enabled = false;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/" +
                                         "IOBoard[@name=\"IOBoard\"]" +
                                         "/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        internal bool PumpEnabled(int index)
        {
            bool enabled = false;
            // Only pumps 1 and 2 exist in the configuration, and any other index gives false
            // without parsing.
            if ((index < 1) || (index > 2))
            {
                return enabled;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                // Only 1 and 2 reach this line, so any index other than 1 means Pump_2.
                string xPathExpression = (index == 1) ?
                    "Configuration/Driver/Pump_1[@name=\"Pump_1\"]/Parameter[@name=\"Enabled\"]" :
                    "Configuration/Driver/Pump_2[@name=\"Pump_2\"]/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// For example, index 2 with FlowRate "1.25" returns 1.25f, while index 0 or 3 returns 0.0f
        /// without loading the XML.
        /// </summary>
        internal float GetPumpFlowRate(int index)
        {
            float flowRate = 0.0f;
            // The same 1..2 range as PumpEnabled, written as a lower and upper bound. Out of range
            // gives 0.
            if ((index > 0) && (index < 3))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(XML);
                    string xPathExpression = (index == 1) ?
                        "Configuration/Driver/Pump_1[@name=\"Pump_1\"]/Parameter[@name=\"FlowRate\"]" :
                        "Configuration/Driver/Pump_2[@name=\"Pump_2\"]/Parameter[@name=\"FlowRate\"]";
                    string val = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                    if (val.Length > 0)
                    {
                        flowRate = float.Parse(val, CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                }
            }

            return flowRate;
        }

        /// <summary>
        /// Uses the same 1 to 2 range check and Enabled pattern as PumpEnabled, for Rtd_1 and
        /// Rtd_2.
        /// </summary>
        internal bool RtdEnabled(int index)
        {
            bool enabled = false;
            if ((index < 1) || (index > 2))
            {
                return enabled;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = (index == 1) ?
                    "Configuration/Driver/Rtd_1[@name=\"Rtd_1\"]/Parameter[@name=\"Enabled\"]" :
                    "Configuration/Driver/Rtd_2[@name=\"Rtd_2\"]/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Uses the same range check and Enabled pattern, for LeakSensor_1 and LeakSensor_2.
        /// </summary>
        internal bool LeakSensorEnabled(int index)
        {
            bool enabled = false;
            if ((index < 1) || (index > 2))
            {
                return enabled;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = (index == 1) ?
                    "Configuration/Driver/LeakSensor_1[@name=\"LeakSensor_1\"]/Parameter[@name=\"Enabled\"]" :
                    "Configuration/Driver/LeakSensor_2[@name=\"LeakSensor_2\"]/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Uses the same pattern for Mixermotor_1 and Mixermotor_2, but the speed and sense control
        /// below read Mixermotor_1 only and the level reads Mixermotor_2 only, whichever motors are
        /// enabled.
        /// </summary>
        internal bool MixermotorEnabled(int index)
        {
            bool enabled = false;
            if ((index < 1) || (index > 2))
            {
                return enabled;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = (index == 1) ?
                    "Configuration/Driver/Mixermotor_1[@name=\"Mixermotor_1\"]/Parameter[@name=\"Enabled\"]" :
                    "Configuration/Driver/Mixermotor_2[@name=\"Mixermotor_2\"]/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        internal ushort GetMixerMotorSpeed()
        {
            ushort val = 0;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                // Speed is always read from Mixermotor_1. A value above 65535 is truncated by the
                // ushort cast, and a negative value wraps.
                string xPathExpression = "Configuration/Driver/Mixermotor_1[@name=\"Mixermotor_1\"]/Parameter[@name=\"Speed\"]";
                string paramVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (paramVal.Length > 0)
                {
                    // int.Parse uses the current culture and accepts a sign, so "-1" is parsed
                    // before the cast, and a value outside the int range throws and keeps 0.
                    val = (ushort)int.Parse(paramVal);
                }
            }
            catch
            {
            }

            return val;
        }

        internal bool GetMixerMotorSenseControl()
        {
            bool enabled = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                // Sense control is read from Mixermotor_1 only, and it decides the channel 3
                // reading type in IntegralSPAnalogInput.Create.
                string xPathExpression = "Configuration/Driver/Mixermotor_1" +
                    "[@name=\"Mixermotor_1\"]/Parameter[@name=\"SenseControl\"]";
                string paramVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (paramVal.Length > 0)
                {
                    enabled = bool.Parse(paramVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Returns 0.0f when the node is missing or unparsable, which is the same as a configured
        /// level of 0.
        /// </summary>
        internal float GetDCVoltCtrlLevel()
        {
            float val = 0.0f;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                // The DC voltage level is read from Mixermotor_2 only.
                string xPathExpression = "Configuration/Driver/Mixermotor_2[@name=\"Mixermotor_2\"]/" +
                    "Parameter[@name=\"Level\"]";
                string paramVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (paramVal.Length > 0)
                {
                    // Parses with the invariant culture, so "2.5" gives 2.5f.
                    val = float.Parse(paramVal, CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }

            return val;
        }

        /// <summary>
        /// Each index has its own path, and index 4 reaches the final else only because the range
        /// test above stops every larger value.
        /// </summary>
        internal bool LiquidlevelSensorEnabled(int index)
        {
            bool enabled = false;
            // There are four liquid level sensors, numbered 1 to 4.
            if ((index < 1) || (index > 4))
            {
                return enabled;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression;
                if (index == 1)
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "LiquidLevelSensor_1[@name=\"LiquidLevelSensor_1\"]/Parameter[@name=\"Enabled\"]";
                }
                else if (index == 2)
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "LiquidLevelSensor_2[@name=\"LiquidLevelSensor_2\"]/Parameter[@name=\"Enabled\"]";
                }
                else if (index == 3)
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "LiquidLevelSensor_3[@name=\"LiquidLevelSensor_3\"]/Parameter[@name=\"Enabled\"]";
                }
                else
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "LiquidLevelSensor_4[@name=\"LiquidLevelSensor_4\"]/Parameter[@name=\"Enabled\"]";
                }
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// Follows the same pattern for FlowSensor_1 and FlowSensor_2, whose limits are read by
        /// FlowSensorLimit below.
        /// </summary>
        internal bool FlowSensorEnabled(int index)
        {
            bool enabled = false;
            if ((index < 1) || (index > 2))
            {
                return enabled;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = (index == 1) ?
                    "Configuration/Driver/FlowSensor_1[@name=\"FlowSensor_1\"]/Parameter[@name=\"Enabled\"]" :
                    "Configuration/Driver/FlowSensor_2[@name=\"FlowSensor_2\"]/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// There is a single Transducer element with no index, and the usual Enabled rules give
        /// false on any failure.
        /// </summary>
        internal bool TransducerEnabled()
        {
            bool enabled = false;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/" +
                                         "Transducer[@name=\"Transducer\"]" +
                                         "/Parameter[@name=\"Enabled\"]";
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// index picks the sensor and limit picks the bound: FlowSensorLimit(2, 0) reads
        /// FlowSensor_2 HLimit, and FlowSensorLimit(1, 1) reads FlowSensor_1 LLimit.
        /// </summary>
        internal double FlowSensorLimit(int index, int limit)
        {
            // 0.0 comes back for a bad index, a missing node or unparsable text, so a result of 0
            // cannot be told apart from a configured limit of 0.
            double val = 0.0;
            if ((index < 1) || (index > 2))
            {
                return val;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression;
                if (index == 1)
                {
                    // A limit of 1 selects LLimit, and any other value selects HLimit.
                    if (limit == 1)
                    {
                        xPathExpression = "Configuration/Driver/" +
                                            "FlowSensor_1[@name=\"FlowSensor_1\"]/Parameter[@name=\"LLimit\"]";
                    }
                    else
                    {
                        xPathExpression = "Configuration/Driver/" +
                                            "FlowSensor_1[@name=\"FlowSensor_1\"]/Parameter[@name=\"HLimit\"]";
                    }
                }
                else
                {
                    if (limit == 1)
                    {
                        xPathExpression = "Configuration/Driver/" +
                                            "FlowSensor_2[@name=\"FlowSensor_2\"]/Parameter[@name=\"LLimit\"]";
                    }
                    else
                    {
                        xPathExpression = "Configuration/Driver/" +
                                            "FlowSensor_2[@name=\"FlowSensor_2\"]/Parameter[@name=\"HLimit\"]";
                    }
                }
                string valStr = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (valStr.Length > 0)
                {
                    // double.Parse uses the invariant culture.
                    val = double.Parse(valStr, CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }

            return val;
        }

        /// <summary>
        /// Unlike the other readers this is public; it reads a Parameter directly under Driver,
        /// next to "Demo Mode", and returns empty text on any failure.
        /// </summary>
        public string DemoModeFileName()
        {
            string resFileName = "";

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression = "Configuration/Driver/Parameter[@name=\"Demo Filename\"]";
                resFileName = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
            }
            catch
            {
            }

            return resFileName;
        }

        /// <summary>
        /// Each index has its own path, and index 3 reaches the final else only because the range
        /// test above stops every larger value.
        /// </summary>
        internal bool RotaryValveEnabled(int index)
        {
            bool enabled = false;
            // There are three rotary valves, numbered 1 to 3.
            if ((index < 1) || (index > 3))
            {
                return enabled;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression;
                if (index == 1)
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "RotaryValve_1[@name=\"RotaryValve_1\"]/Parameter[@name=\"Enabled\"]";
                }
                else if (index == 2)
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "RotaryValve_2[@name=\"RotaryValve_2\"]/Parameter[@name=\"Enabled\"]";
                }
                else
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "RotaryValve_3[@name=\"RotaryValve_3\"]/Parameter[@name=\"Enabled\"]";
                }
                string enableVal = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (enableVal.Length > 0)
                {
                    enabled = bool.Parse(enableVal);
                }
            }
            catch
            {
            }

            return enabled;
        }

        /// <summary>
        /// For example, index 2 with Stype "1" returns 1; int.Parse here uses the current culture,
        /// unlike the float readers above.
        /// </summary>
        internal int RotaryValveType(int index)
        {
            int stype = 0;
            if ((index < 1) || (index > 3))
            {
                return stype;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(XML);
                string xPathExpression;
                if (index == 1)
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "RotaryValve_1[@name=\"RotaryValve_1\"]/Parameter[@name=\"Stype\"]";
                }
                else if (index == 2)
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "RotaryValve_2[@name=\"RotaryValve_2\"]/Parameter[@name=\"Stype\"]";
                }
                else
                {
                    xPathExpression = "Configuration/Driver/" +
                                        "RotaryValve_3[@name=\"RotaryValve_3\"]/Parameter[@name=\"Stype\"]";
                }
                string valStr = xmlDoc.SelectSingleNode(xPathExpression).InnerText;
                if (valStr.Length > 0)
                {
                    // A missing or non-numeric Stype gives 0, the same as an out-of-range index.
                    stype = int.Parse(valStr);
                }
            }
            catch
            {
            }

            return stype;
        }

        #endregion Internal Methods
    }
}
