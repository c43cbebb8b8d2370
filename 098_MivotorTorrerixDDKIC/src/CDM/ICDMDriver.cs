using System;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// The interface to the firmware communication
    /// </summary>
    public interface ICDMDriver : IDriverStates
    {
        /// <summary>
        /// Bit mask of approved flow paths.
        /// </summary>
        UInt32 FlowPathsApproved { get; }

        ///<summary>
        ///To check if the communcation is successful.
        /// </summary>
        bool IsCommunicatingPreflightSuccess();

        /// <summary>
        /// Resume the communication
        /// </summary>
        void ResumeCommunicationPreflight(CommandEventArgs args);

        /// <summary>
        /// Resume the communication
        /// </summary>
        void ResumeCommunication(CommandEventArgs args);

        /// <summary>
        /// Approves consumables using data read from a file for the named instrument.
        /// </summary>
        void ExecuteCommandConsumablesApproveFromFile(CommandEventArgs args, String instrumentName);

        /// <summary>
        /// Handles firmware errors thrown by firmware commands
        /// </summary>
        /// <param name="command">the command that encountered an error</param>
        /// <param name="error">the error that the Dx3 spit out</param>
        void HandleFirmwareError(IFirmwareCommand command, FirmwareErrorEx error);
    }
}
