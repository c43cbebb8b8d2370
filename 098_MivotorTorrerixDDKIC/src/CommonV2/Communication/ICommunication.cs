/*
 * Contract for the newer command channel: callers queue firmware commands through AddCommand
 * overloads taking bare command info, a property change, typed or raw data, or a response callback
 * with its timing, or send one blocking command with a timeout. It also reports whether it is
 * open.
 */
using Mivotor.Torrerix.Symbols;
using System;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    public interface ICommunication
    {
        bool IsOpened { get; }

        CommunicationLock CommunicationLock { get; set; }

        void AddCommand<TFirmwareType>(IFirmwareCommandInfo commandInfo, SetPropertyEventArgs args);
        void AddCommand(IFirmwareCommandInfo commandInfo);
        void AddCommand(IFirmwareCommandInfo commandInfo, Action<byte[]> commandResponseCallback, CallbackTime callbackTime);
        void AddCommand<TFirmwareType>(CommandData commandData, TFirmwareType data);
        /// <summary>
        /// The new() constraint lets an implementation create a TFirmwareType instance itself.
        /// </summary>
        void AddCommand<TFirmwareType>(IFirmwareCommandInfo commandInfo, TFirmwareType value) where TFirmwareType : new();
        void AddCommand(IFirmwareCommandInfo commandInfo, byte[] value);
        void AddCommand(IFirmwareCommand command);

        string UsbAddress { get; }

        void QueueCmd(IFirmwareCommand command);

        void SendBlockingCommand(IFirmwareCommandInfo commandInfo, FirmwareCalibrationData data, Action<byte[]> commandResponseCallback, bool isDisconnectCommand, TimeSpan timeout);
    }
}
