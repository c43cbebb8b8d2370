/*
 * Contract for a disposable command channel that opens, queues or executes commands and closes,
 * exposing its lock and USB address.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public interface ICommunication : IDisposable
    {
        CommunicationLock CommunicationLock { get; set; }

        string UsbAddress { get; }

        bool ExecuteStatusCommands { set; }

        bool Open();
        void Close();
        void Add(params Command[] cmds);
        bool Execute(Command cmd);
    }
}
