using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// This class is a helper class, which creates all symbols for the valve module to the DDK device,
    /// inits the symbols with the communication object.
    /// </summary>
    public class VanquishModule_ValveWellnessDHPV : IVanquish_Module
    {
        #region Private members

        /// <summary>
        /// Driver info.
        /// </summary>
        private IDriverInfo m_DriverInfo;

        /// <summary>
        /// Communication object.
        /// </summary>
        private IVanquish_CommunicationLink m_CommLink;

        /// <summary>
        /// DDK device.
        /// </summary>
        private IDevice m_Owner;

        /// <summary>
        /// Prefix for the symbols on DDK device, e.g. DHPV_
        /// </summary>
        private string m_ValvePrefix;

        /// <summary>
        /// Internal module name, used on observer communication, e.g. DHPV
        /// </summary>
        private string m_InternalValveName;

        /// <summary>
        /// The queue of signals that need an update on OnStatusChange.
        /// </summary>
        private Queue<IVanquish_Property> m_ParameterQueue;

        #endregion


        /// <summary>
        /// Defines the signals that are available on this module.
        /// </summary>
        internal class PropertyName
        {
            /// <summary>
            /// Change date property.
            /// </summary>
            public static readonly string ChangeDate = "ChangeDate";
            /// <summary>
            /// Switches property.
            /// </summary>
            public static readonly string Switches = "Switches";
            /// <summary>
            /// Errors property.
            /// </summary>
            public static readonly string Errors = "Errors";
            /// <summary>
            /// Precision property.
            /// </summary>
            public static readonly string Precision = "Precision";
            /// <summary>
            /// Travel time property.
            /// </summary>
            public static readonly string TravelTime = "TravelTime";
            /// <summary>
            /// Position1 offset property.
            /// </summary>
            public static readonly string Position1Offset = "Position1Offset";
            /// <summary>
            /// Vendor type property.
            /// </summary>
            public static readonly string VendorType = "VendorType";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VanquishModule_ValveWellnessDHPV"/> class.
        /// </summary>
        /// <param name="valvePrefix">The valve prefix.</param>
        /// <param name="intValveName">Internal module name.</param>
        public VanquishModule_ValveWellnessDHPV(string valvePrefix, string intValveName)
        {
            // The prefix is used exactly as given and no '_' is appended, so "DHPV_" yields
            // "DHPV_Switches" while "DHPV" yields "DHPVSwitches".
            m_ValvePrefix = valvePrefix;
            m_InternalValveName = intValveName;
            m_DriverInfo = null;
            m_CommLink = null;
            m_Owner = null;
            m_ParameterQueue = new Queue<IVanquish_Property>();
        }

        /// <summary>
        /// Initializes the specified driver info and communication link.
        /// </summary>
        /// <param name="driver">The driver info.</param>
        /// <param name="commLink">The communication link.</param>
        /// <param name="owner">The owner.</param>
        public void Init(IDriverInfo driver, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            m_DriverInfo = driver;
            m_CommLink = commLink;
            m_Owner = owner;

            #region Dataserver symbols
            // serial number property
            Vanquish_PropertyString propDhpvSerialNo;
            // Without a prefix the serial number uses the standard DHPVSerialNumber property; with
            // one it becomes a custom "<prefix>SerialNo" symbol. Both are created with string
            // length 24.
            if (string.IsNullOrEmpty(m_ValvePrefix))
            {
                // Fixed serial no. property
                propDhpvSerialNo = new Vanquish_PropertyString(m_Owner.CreateStandardProperty(StandardPropertyID.DHPVSerialNumber,
                                                                                                        m_DriverInfo.DDK.CreateString(24)));
                propDhpvSerialNo.Property.HelpText = Resources.HID_ValveSerialNo;
                propDhpvSerialNo.Property.AuditLevel = (AuditLevel)~(AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge);
            }
            else
            {
                // No fixed serial no. property
                propDhpvSerialNo = new Vanquish_PropertyString(m_DriverInfo.DDK, owner, m_ValvePrefix + "SerialNo", Resources.HID_ValveSerialNo, (AuditLevel)~(AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 24);
            }
            // Observer names are the internal name plus a suffix, e.g. "DHPVSerialNo", regardless
            // of the prefix.
            propDhpvSerialNo.InitSymbol(m_CommLink, m_InternalValveName + "SerialNo", true);
            // Every property queued here is refreshed by OnStatusChange from unsolicited packages.
            m_ParameterQueue.Enqueue(propDhpvSerialNo);

            // switches property
            Vanquish_PropertyInt propDhpvSwitches = new Vanquish_PropertyInt(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.Switches,
                Resources.HID_ValveSwitches, (AuditLevel)~(AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 0, 1000000);
            // Switch and error counts accept 0 to 1000000.
            propDhpvSwitches.InitSymbol(m_CommLink, m_InternalValveName + "Switches", true);
            m_ParameterQueue.Enqueue(propDhpvSwitches);

            // error property
            Vanquish_PropertyInt propDhpvErrors = new Vanquish_PropertyInt(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.Errors,
                Resources.HID_ValveErrors, (AuditLevel)~(AuditLevel.RunLog | AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 0, 1000000);
            // Errors, vendor type, offset, precision and travel time also exclude RunLog; serial
            // number, switches and change date keep it.
            propDhpvErrors.InitSymbol(m_CommLink, m_InternalValveName + "Errors", true);
            m_ParameterQueue.Enqueue(propDhpvErrors);

            // change date property
            Vanquish_PropertyString propDhpvChangeDate = new Vanquish_PropertyString(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.ChangeDate,
                Resources.HID_ValveChangeDate, (AuditLevel)~(AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 12);
            // Only the change date uses a "<T>" prefix on its observer name.
            propDhpvChangeDate.InitSymbol(commLink, "<T>" + m_InternalValveName + "ChangeDate", true);
            m_ParameterQueue.Enqueue(propDhpvChangeDate);
            // Shown as a date without time of day.
            CmHelpers.AttachCMPredPerformanceAttributes.AddDateFormatAttribute(propDhpvChangeDate.Property, CmHelpers.EDateFormat.NoTime);

            // vendor type property
            Vanquish_PropertyInt propDhpvVendorType = new Vanquish_PropertyInt(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.VendorType,
                Resources.HID_VendorType, (AuditLevel)~(AuditLevel.RunLog | AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 0, 1000000);
            propDhpvVendorType.InitSymbol(m_CommLink, m_InternalValveName + "VendorType", true);
            m_ParameterQueue.Enqueue(propDhpvVendorType);

            // Position1Offset
            Vanquish_PropertyInt propDhpvPosition1Offset = new Vanquish_PropertyInt(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.Position1Offset,
                Resources.HID_Position1Offset, (AuditLevel)~(AuditLevel.RunLog | AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 0, 1000);
            // Position1Offset has the narrower range 0 to 1000.
            propDhpvPosition1Offset.InitSymbol(m_CommLink, m_InternalValveName + "Position1Offset", true);
            m_ParameterQueue.Enqueue(propDhpvPosition1Offset);

            // Precision property
            Vanquish_PropertyInt propDhpvPrecision = new Vanquish_PropertyInt(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.Precision,
                Resources.HID_ValvePrecision, (AuditLevel)~(AuditLevel.RunLog | AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 0, 1000000);
            propDhpvPrecision.InitSymbol(m_CommLink, m_InternalValveName + "Precision", true);
            m_ParameterQueue.Enqueue(propDhpvPrecision);

            // Travel time property
            Vanquish_PropertyInt propDhpvTravelTime = new Vanquish_PropertyInt(m_DriverInfo.DDK, m_Owner, m_ValvePrefix + PropertyName.TravelTime,
                Resources.HID_ValveTravelTime, (AuditLevel)~(AuditLevel.RunLog | AuditLevel.Algorithm | AuditLevel.AuditorComment | AuditLevel.IgnoreDuringMerge), 0, 1000000, CmHelpers.UnitConversionEx.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.psec));
            // The travel time carries the psec unit name from CmHelpers.
            propDhpvTravelTime.InitSymbol(m_CommLink, m_InternalValveName + "TravelTime", true);
            m_ParameterQueue.Enqueue(propDhpvTravelTime);
            #endregion
        }

        /// <summary>
        /// Checks the status of the communication.
        /// </summary>
        /// <returns>status of the communication</returns>
        public bool Connect()
        {
            // Keeps no connection state and always reports success.
            return true;
        }

        /// <summary>
        /// Stops the communication.
        /// </summary>
        /// <returns>status</returns>
        public bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Readies for injection.
        /// </summary>
        /// <returns>ready</returns>
        public bool ReadyForInject()
        {
            // Never holds back injection.
            return true;
        }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ModuleName()
        {
            if (string.IsNullOrEmpty(m_ValvePrefix))
            {
                return m_Owner.Name;
            }

            // Only a trailing '-' is removed, so "DHPV_" is returned unchanged; an empty prefix
            // uses the device name.
            if (m_ValvePrefix[m_ValvePrefix.Length - 1] == '-')
            {
                return m_ValvePrefix.Substring(0, m_ValvePrefix.Length - 1);
            }
            else
            {
                return m_ValvePrefix;
            }
        }

        /// <summary>
        /// Gets the DDK device.
        /// </summary>
        /// <value>The DDK device.</value>
        public IDevice DDKDevice { get { return m_Owner; } }

        /// <summary>
        /// Provides new status information from the instrument.
        /// </summary>
        /// <param name="package">status information from the instrument</param>
        public void OnStatusChange(VanquishCommPackage package)
        {
            // Only unsolicited packages update the counters; solicited responses are ignored here.
            if (package.IsUnsolicited)
            {
                foreach (IVanquish_Property parameter in m_ParameterQueue)
                {
                    if (parameter != null)
                    {
                        parameter.UpdateParameter(package);
                    }
                }
            }
        }

        /// <summary>
        /// Called if the port is revoked.
        /// </summary>
        /// <param name="port">The port.</param>
        public void OnRevoked(Mivotor.Torrerix.DDK.IPort_User port)
        {
        }

        /// <summary>
        /// Returns the child modules of this modules.
        /// </summary>
        /// <value>The child modules.</value>
        public IEnumerable<IVanquish_Module> ChildModules
        {
            get
            {
                // Returns null rather than an empty sequence, so callers must check before
                // enumerating.
                return null;
            }
        }
    }
}
