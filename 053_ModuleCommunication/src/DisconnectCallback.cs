using System;

namespace ModuleCommunication
{

    /// <summary>
    /// Delegate definiton for callback methods which will be called after module
    /// communication has disconnected.
    /// </summary>
    public delegate void DisconnectCallback();
}
