/*
 * Serves as the base for a symbol group that builds firmware commands from its attributed
 * properties and can answer those commands through an emulator. Status commands and the
 * set-property lookup are both created lazily on first use and then cached per instance.
 * EmulateGetAll replays each non-upload status command through EmulateWrite and concatenates the
 * replies. EmulateGetSimulatedChanges feeds one shared static request packet to each callback
 * registered on the emulator helper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    public abstract class SymbolGroup : ISymbolGroup
    {
        /// <summary>
        /// Built once and shared by all groups; the packet bytes and unique id below are read from
        /// this instance during static initialization, so this field must stay declared before
        /// them.
        /// </summary>
        public static readonly IFirmwareCommand GetSimulatedChangesCommand = FirmwareCommand.CreateCommand(new FirmwareCommandInfo(CommandType.Get, 9999, "simulated changes"));

        private static readonly byte[] GetSimulatedChangesCommandPacket = FirmwareCommand.ToBytes(GetSimulatedChangesCommand);

        internal static uint GetSimulatedChangesCommandUniqueId = GetSimulatedChangesCommand.FirmwareCommandInfo.UniqueCommandId;

        private IEnumerable<IFirmwareCommand> m_StatusCommands;

        private EmulatorHelper m_EmulatorHelper = null;
        private Dictionary<IProperty, SetStatusAttribute> m_SetPropertyLookup;

        protected bool UseSmallEndian;

        protected EmulatorHelper EmulatorHelper
        {
            get
            {
                // Created on first access and reused, so all emulation paths of one group share a
                // single helper and its callbacks.
                return m_EmulatorHelper ?? (m_EmulatorHelper = new EmulatorHelper());
            }
        }

        protected bool TryGetPropertyChangeCommand(SetPropertyEventArgs args, out IFirmwareCommand command)
        {
            // Overload that accepts every SetStatusAttribute.
            return TryGetPropertyChangeCommand(args, fw => true, out command);
        }
        protected bool TryGetPropertyChangeCommand(SetPropertyEventArgs args, Func<SetStatusAttribute, bool> predicate, out IFirmwareCommand command)
        {
            command = null;

            if (m_SetPropertyLookup == null)
            {
                // The lookup is built once with the predicate of the first call; later calls reuse
                // it whatever predicate they pass.
                m_SetPropertyLookup = new Dictionary<IProperty, SetStatusAttribute>(FirmwareCommand.CreateSetPropertyLookup(this, predicate));
            }

            if (m_SetPropertyLookup.ContainsKey(args.Property))
            {
                var attribute = m_SetPropertyLookup[args.Property];

                byte[] data;
                // A command is produced only when the property is in the lookup, its attribute is
                // non-null and the converter yields bytes; otherwise command stays null and the
                // method returns false.
                if (attribute != null 
                    &&
                    attribute.StatusBridge.PropertyConverter.TryGetBytesFromProperty(args, out data))
                {
                    command = new FirmwareCommand(attribute.FirmwareCommandInfo, data);
                }
            }

            return command != null;
        }

        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "This is a good name for the property.")]
        public IEnumerable<IFirmwareCommand> StatusCommands
        {
            get
            {
                if (m_StatusCommands == null)
                {
                    DriverHelper.DebugTrace("CreateStatusCommands for {0}", ToString());
                    // Cached after the first read, so CreateStatusCommands runs once per instance
                    // unless it returns null.
                    m_StatusCommands = CreateStatusCommands();
                }

                return m_StatusCommands;
            }
        }

        protected virtual IEnumerable<IFirmwareCommand> CreateStatusCommands()
        {
            return FirmwareCommand.CreatePolledStatusCommands(this);
        }

        public bool EmulateWrite(byte[] input, out byte[] output)
        {
            return EmulateWriteCore(input, out output);
        }

        public byte[] EmulateGetAll()
        {        
            var output = new byte[Communication.Emulator.GetAllBufferSize];  // make it bigger than we need in case we have chunk data in it
            int dataLength = 0;

            // Reads StatusCommands, so the cached sequence is built here if it has not been read
            // yet.
            foreach (var statusCommand in StatusCommands)
            {
                // Upload commands are skipped; each other command is serialized and sent through
                // EmulateWrite, so overrides of EmulateWriteCore shape the result.
                if (statusCommand.FirmwareCommandInfo.CommandType != CommandType.UploadData)
                {
                    var input = FirmwareCommand.ToBytes(statusCommand);
                    byte[] currentOutput;

                    EmulateWrite(input, out currentOutput);

                    if (currentOutput != null)
                    {
                        Array.Copy(currentOutput, 0, output, dataLength, currentOutput.Length);
                        // Replies are packed back to back and together must fit in
                        // GetAllBufferSize, or Array.Copy throws. Example: replies of 10 and 6
                        // bytes give a 16-byte result.
                        dataLength += currentOutput.Length;
                    }
                }
            }

            var resultOutput = new byte[dataLength];
            Array.Copy(output, 0, resultOutput, 0, dataLength);
            return resultOutput;
        }

        /// <summary>
        /// A synthesized get all response with the simulated changes commands.
        /// </summary>
        public byte[] EmulateGetSimulatedChanges()
        {
            var callbacks = this.EmulatorHelper.GetSimulatedChangesCallbacks;
            // Returns null when no callbacks exist, but an empty array when callbacks exist and
            // all of them return null.
            if (callbacks != null)
            {
                var output = new byte[Communication.Emulator.GetSimulatedChangesBufferSize];  // make it bigger than we need in case we have chunk data in it
                int dataLength = 0;

                foreach (var callback in callbacks)
                {
                    var currentOutput = callback(GetSimulatedChangesCommandPacket);

                    if (currentOutput != null)
                    {
                        Array.Copy(currentOutput, 0, output, dataLength, currentOutput.Length);
                        dataLength += currentOutput.Length;
                    }
                }

                var resultOutput = new byte[dataLength];
                Array.Copy(output, 0, resultOutput, 0, dataLength);
                return resultOutput;
            }

            return null;
        }

        protected virtual bool EmulateWriteCore(byte[] input, out byte[] output)
        {
            return EmulatorHelper.TryWrite(input, out output);
        }
    }
}
