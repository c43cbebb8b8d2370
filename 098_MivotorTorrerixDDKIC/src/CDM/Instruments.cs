namespace Mivotor.Torrerix.DDK.IC.CDM
{
    using Mivotor.Torrerix.DDK.IC.Common;
    using Mivotor.Torrerix.DDK.IC.CommonV2;
    using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
    using Mivotor.Torrerix.Symbols;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Instruments also stores all available instruments (there are at most MaxCount instruments allowed to be connected).
    /// Instruments also has the consumables recognition (flow paths approved) properties.
    /// Instruments also has access to the communication interface and collection of status (update properties) commands.
    /// Instruments contains the list of existing Instrument objects.
    /// Finally instruments contains the collection of status commands which are returned by StatusCommands property.
    /// </summary>
    internal class Instruments : List<Instrument>
    {
        #region Constant

        /// <summary>
        /// Upper limit on the number of instruments the constructor accepts; exceeding it throws
        /// instead of silently dropping an instrument.
        /// </summary>
        public static readonly int MaxCount = 2;

        #endregion

        #region Fields

        private readonly ICommunication m_Communication;
        /// <summary>
        /// Union of the status commands of every added instrument, filled once in the constructor
        /// and never changed afterwards.
        /// </summary>
        private readonly List<IFirmwareCommand> m_StatusCommands;
        /// <summary>
        /// Both flow path properties stay null until Init is called, so
        /// SendCommandSetFlowPathsApproved must not run before Init.
        /// </summary>
        private IIntProperty m_FlowPathsApproved;
        private IStringProperty m_FlowPathsApprovedBinary;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor, adds configured instruments.
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="audit"></param>
        /// <param name="communication"></param>
        /// <param name="ddk"></param>
        /// <param name="device"></param>
        /// <param name="instrumentDataList"></param>
        /// <param name="allPumps"></param>
        public Instruments(ICDMDriver driver,
                            IAudit audit,
                            ICommunication communication,
                            IDDK ddk,
                            IDevice device,
                            InstrumentDataList instrumentDataList,
                            Pumps allPumps)
        {
            if (communication == null)
            {
                throw new ArgumentNullException(nameof(communication));
            }

            if (instrumentDataList == null)
            {
                throw new ArgumentNullException("instruments");
            }

            if (allPumps == null)
            {
                throw new ArgumentNullException(nameof(allPumps));
            }

            m_Communication = communication;
            m_StatusCommands = new List<IFirmwareCommand>();

            // Add all configured instruments.
            int index = -1;
            foreach (InstrumentData instrumentData in instrumentDataList)
            {
                // Entries whose ID is already present are skipped, so duplicates in the data list
                // neither consume a number nor count toward MaxCount.
                if (GetItem(instrumentData.ID) == null)
                {
                    // The index is only advanced for accepted entries, so instruments are numbered
                    // 1, 2 in the order they are added regardless of skipped duplicates.
                    index++;

                    // Checked before creating the Instrument, so the third distinct ID throws
                    // NotSupportedException and no partial object is built.
                    if (Count == MaxCount)
                    {
                        throw new NotSupportedException("Cannot add new instrument. The maximum supported number of instruments is " +
                                                        MaxCount);
                    }

                    Instrument item = new Instrument(this,
                                                     index + 1,
                                                     driver,
                                                     audit,
                                                     communication,
                                                     ddk,
                                                     device,
                                                     instrumentData.ID,
                                                     instrumentData.Name,
                                                     allPumps);
                    Add(item);
                    // Status commands are collected as each instrument is added; instruments added
                    // later through the List base would not contribute any.
                    m_StatusCommands.AddRange(item.StatusCommands);
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Must be called before SendCommandSetFlowPathsApproved; both arguments are required and a
        /// null throws before either field is assigned.
        /// </summary>
        public void Init(IIntProperty flowPathsApproved,
                         IStringProperty flowPathsApprovedBinary)
        {
            if (flowPathsApproved == null)
            {
                throw new ArgumentNullException(nameof(flowPathsApproved));
            }

            if (flowPathsApprovedBinary == null)
            {
                throw new ArgumentNullException(nameof(flowPathsApprovedBinary));
            }

            m_FlowPathsApproved = flowPathsApproved;
            m_FlowPathsApprovedBinary = flowPathsApprovedBinary;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Enumerable collection of Status Commands.
        /// </summary>
        public IEnumerable<IFirmwareCommand> StatusCommands
        {
            [DebuggerStepThrough]
            get { return m_StatusCommands; }
        }

        public bool IsRunningInjections
        {
            get
            {
                // False for an empty collection.
                return this.Any(instrument => instrument.IsRunningInjections);
            }
        }

        /// <summary>
        /// True if some instrument is monitoring baseline.
        /// </summary>
        public bool IsMonitoringBaseline
        {
            get
            {
                return this.Any(instrument => instrument.IsMonitoringBaseline);
            }
        }

        #endregion

        #endregion

        #region Protected Properties

        /// <summary>
        /// The method name.
        /// </summary>
        protected static string MethodName
        {
            // Frame 1 is the caller of this getter, i.e. the method that reads MethodName.
            [DebuggerStepThrough]
            get { return Log.GetMethodName(new StackFrame(1, false).GetMethod()); }
        }

        /// <summary>
        /// The caller method name.
        /// </summary>
        protected static string CallerMethodName
        {
            // Frame 2 skips the reading method and names its caller; marking these getters as
            // non-inlined frames matters, since inlining would shift the depth.
            [DebuggerStepThrough]
            get { return Log.GetMethodName(new StackFrame(2, false).GetMethod()); }
        }

        #endregion

        #region Public methods

        #region Get Item

        /// <summary>
        /// Gets an item given the instrument name
        /// </summary>
        /// <param name="instrumentName"></param>
        /// <returns></returns>
        public Instrument GetItem(string instrumentName)
        {
            // Returns the first match or null; with an empty collection or no match the result is
            // null.
            return this.FirstOrDefault(instrument => instrument.Name == instrumentName);
        }

        /// <summary>
        /// Gets an item given the instrument id
        /// </summary>
        /// <param name="instrumentId"></param>
        /// <returns></returns>
        public Instrument GetItem(InstrumentID instrumentId)
        {
            return this.FirstOrDefault(instrument => instrument.Id == instrumentId);
        }

        /// <summary>
        /// Gets an item given the run context instrument id
        /// </summary>
        /// <param name="runContextInstrumentID"></param>
        /// <returns></returns>
        public Instrument GetItem(RunContext_InstrumentID runContextInstrumentID)
        {
            // Both enums give each instrument the same bit.
            InstrumentID id = (InstrumentID)runContextInstrumentID;
            return GetItem(id);
        }

        #endregion

        #region GetNames

        /// <summary>
        /// Gets the instrument names
        /// </summary>
        /// <returns></returns>
        public string GetNames()
        {
            // Produces an empty string when there are no instruments, otherwise names separated by
            // ", ", e.g. "A, B".
            StringBuilder sb = new StringBuilder();
            foreach (Instrument instrument in this)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(instrument.Name);
            }

            return sb.ToString();
        }
        #endregion

        #region ClearData

        /// <summary>
        /// Clears configuration data for all connected instruments.
        /// Prior to clearing instrument data also resets all recognitions.
        /// </summary>
        public void ClearData()
        {
            // All recognitions are reset first in a separate pass, so no instrument's data is
            // cleared while another still has approved consumables.
            foreach (Instrument instrument in this)
            {
                instrument.SetConsumablesApproved(false, false, null);
            }
            foreach (Instrument instrument in this)
            {
                instrument.ClearData();
            }
        }
        #endregion

        #region UpdateName
        /// <summary>
        /// Updates names for all connected instruments, and updates instrument name properties for some device objects.
        /// </summary>
        /// <param name="tcs"></param>
        /// <param name="cds"></param>
        /// <param name="egcs"></param>
        /// <param name="pumps"></param>
        public void UpdateName(TemperatureCompartments tcs,
                                ConductivityDetectorChannels cds,
                                EluentGeneratorCartridges egcs,
                                Pumps pumps)
        {
            if (tcs == null)
            {
                throw new ArgumentNullException(nameof(tcs));
            }

            if (cds == null)
            {
                throw new ArgumentNullException(nameof(cds));
            }

            if (egcs == null)
            {
                throw new ArgumentNullException(nameof(egcs));
            }

            if (pumps == null)
            {
                throw new ArgumentNullException(nameof(pumps));
            }

            // Every instrument is updated even after one reports a rename, so the loop must not
            // stop early.
            bool areInstrumentsRenamed = false;
            foreach (Instrument instrument in this)
            {
                if (instrument.UpdateName())
                {
                    areInstrumentsRenamed = true;
                }
            }

            if (areInstrumentsRenamed)
            {
                // Note: this is only needed if the instrument is renamed, e.g. since device property 
                //       instrument names are updated at the time the device is configured (or re-configured).

                tcs.UpdateInstrumentName();
                // Device objects copy the instrument name into their own property, so they are
                // refreshed only when some instrument name changed.
                cds.UpdateInstrumentName();
                egcs.UpdateInstrumentName();
                pumps.UpdateInstrumentName();
            }
        }
        #endregion

        #region GetPropertiesInfo
        /// <summary>
        /// Gets the properties info.
        /// </summary>
        /// <returns></returns>
        public string GetPropertiesInfo()
        {
            string propertiesInfo = string.Empty;

            foreach (Instrument instrument in this)
            {
                if (!string.IsNullOrEmpty(propertiesInfo))
                {
                    propertiesInfo += Environment.NewLine;
                }

                // Each line is the fixed name, a space, then the instrument's own info; lines are
                // joined by Environment.NewLine with no trailing newline.
                propertiesInfo += instrument.FixedName +
                                  " " +
                                  instrument.GetPropertiesInfo();
            }

            return propertiesInfo;
        }
        #endregion


        #region SendCommandSetFlowPathsApproved
        /// <summary>
        /// Sends the command to set flow paths approved.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SendCommandSetFlowPathsApproved(uint value)
        {
            // 32-digit binary text of the mask, also stored in the binary property when the value
            // changes.
            string binaryDisplayText = Property.GetBinaryDisplayText(value, 32);
            string info = "Set FlowPathsApproved = " +
                          value.ToString(CultureInfo.InvariantCulture) +
                          (string.IsNullOrEmpty(binaryDisplayText) ? string.Empty : " = " + binaryDisplayText);
            Log.WriteLine("Instruments", Log.POI + info, CallerMethodName);

            // The command is always queued, even when the value equals the current one; only the
            // property update and log are skipped.
            m_Communication.AddCommand(Command.RFID.FlowPathsApprove.Setter(), value);

            // We need to update the new value if the new value is not the same as the current.

            uint currentValue = (uint)(m_FlowPathsApproved.Value ?? 0);

            if (currentValue != value)
            {
                // Values above int.MaxValue become negative in the int property through the
                // unchecked cast, while the bit pattern is kept.
                m_FlowPathsApproved.Update((int)value);
                m_FlowPathsApprovedBinary.Update(binaryDisplayText);
                Log.PropertyChangedBinary("Instruments",
                                          m_FlowPathsApproved.Name,
                                          value,
                                          binaryDisplayText);
            }
        }
        #endregion
        #endregion
    }
}
