/*
 * Declares a disposable communication contract: attach to or detach from a Driver, connect,
 * disconnect, send an id with an optional int or string value, and start or stop channels.
 */
using System;
namespace Mivotor.Corona {
    // Defines the interface for Corona_Comm.
    internal interface ICorona_Comm: System.IDisposable {
        void Attach(Driver drv);

        void Detach();

        void Connect();

        void Disconnect();

        void Send(string id);

        void Send(string id, int value);

        void Send(string id, string value);

        void StartChannel(object channel);

        void StopChannel(object channel);

        int DemoOffsetMs();

        string LastID();
    }
}
