/*
 * Numbered flow-path device that exposes a 32-bit flow path mask reported by firmware, together
 * with its binary display text. The constructor adds the command set's number to the fixed name
 * and creates the FlowPaths and FlowPathsBinary properties under the base prefix. It then
 * registers a status command that refreshes FlowPaths and afterwards calls
 * OnPropertyChangedFlowPaths to copy the binary text. Clearing the device's data also sends a set
 * command with mask zero.
 */
namespace Mivotor.Torrerix.DDK.IC.CDM
{
    using Mivotor.Torrerix.DDK.IC.CommonV2;
    using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
    using Mivotor.Torrerix.Symbols;
    using System.Globalization;

    /// <summary>
    /// Monitored flow path device contains the flow paths properties (value and binary text) which are used by monitored flow path devices.
    /// Monitored flow path device also has a number, clears the flow paths when its data is cleared
    /// and has a method to send the set flow paths command.
    /// </summary>
    internal abstract class MonitoredDeviceFlowPath<T> : MonitoredDevice<T> where T : Command.MonitoredDeviceCommandsFlowPath
    {
        #region Fields

        public readonly int Number;
        private readonly IIntProperty m_FlowPaths;
        private readonly IStringProperty m_FlowPathsBinary;

        #endregion

        #region Constructor
        /// <summary>
        /// The fixed name gets "_" and the command number appended. For example, fixed name "Tcc"
        /// with Number 1 gives "Tcc_1". With the default prefix flag the properties are then named
        /// Device_Tcc_1_FlowPaths and Device_Tcc_1_FlowPathsBinary.
        /// </summary>
        protected MonitoredDeviceFlowPath(ICDMDriver driver,
                                           IAudit audit,
                                           ICommunication communication,
                                           IDDK ddk,
                                           IDevice device,
                                           string fixedName,
                                           T commands)
            : base(driver,
                   audit,
                   communication,
                   ddk,
                   device,
                   fixedName + "_" + commands.Number.ToString(CultureInfo.InvariantCulture),
                   commands)
        {
            Number = Commands.Number;
            m_FlowPaths = Property.CreateInt(ddk,
                                             device,
                                             m_PropertyNamePrefix + "FlowPaths",
                                             null);
            m_FlowPaths.AuditLevel = AuditLevel.Spy;
            m_FlowPathsBinary = Property.CreateString(ddk,
                                                      device,
                                                      m_PropertyNamePrefix + "FlowPathsBinary",
                                                      null,
                                                      300);
            m_FlowPathsBinary.AuditLevel = AuditLevel.Spy;
            // The status command must be registered in the constructor. MonitoredDevices.Add
            // copies a device's status commands only at the moment the device is added.
            m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_FlowPaths,
                                                                  device,
                                                                  Commands.FlowPaths,
                                                                  OnPropertyChangedFlowPaths));
        }
        #endregion

        #region Public Properties
        public uint FlowPaths
        {
            // Before any value has arrived, the null property reads as 0. The int is cast to uint,
            // so a negative value becomes a high mask; for example, -1 becomes 0xFFFFFFFF.
            get { return (uint)(m_FlowPaths.Value ?? 0); }
        }

        public string FlowPathsBinary
        {
            // Built from FlowPaths on every read. It therefore reflects the current mask even
            // before the status handler has updated m_FlowPathsBinary.
            get { return Property.GetBinaryDisplayText(FlowPaths, 32); }
        }
        #endregion

        #region Public Methods
        public override bool ClearData(Instrument instrument)
        {
            // The base returns false when the device belongs to a different instrument. In that
            // case nothing is cleared and no command is sent.
            if (!base.ClearData(instrument))
            {
                return false;
            }

            // Zero is queued for firmware only after the base has reset the names. m_FlowPaths
            // itself changes only when the status command later reports the new value.
            SendCommandSetFlowPaths(0);

            return true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs after the status command has updated m_FlowPaths. It rebuilds the binary text from
        /// the new mask, stores it and logs both forms.
        /// </summary>
        private void OnPropertyChangedFlowPaths(ushort commandId)
        {
            string binaryDisplayText = FlowPathsBinary;
            m_FlowPathsBinary.Update(binaryDisplayText);
            Log.PropertyChangedBinary(LogName,
                                      m_FlowPaths.Name,
                                      FlowPaths,
                                      binaryDisplayText);
        }
        #endregion

        #region Public Methods


        #region SendCommandSetFlowPaths
        public void SendCommandSetFlowPaths(uint value)
        {
            string binaryDisplayText = Property.GetBinaryDisplayText(value, 32);
            Log.SendCommand(LogName,
                            "SetFlowPaths " +
                            value.ToString(CultureInfo.InvariantCulture) +
                            " = " +
                            binaryDisplayText,
                            null);
            // Only queues the setter command and leaves m_FlowPaths unchanged. In contrast,
            // Instruments.SendCommandSetFlowPathsApproved updates its property at once.
            m_Communication.AddCommand(Commands.FlowPaths.Setter(), value);
        }
        #endregion
        #endregion
    }
}
