using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Data
{
    /// <summary>Carries why a data item is being disposed (IDataItem.DataDisposing/DataDisposed).</summary>
    public class DisposeEventArgs : EventArgs
    {
        public DisposeEventArgs(DisposeReason reason)
        {
            Reason = reason;
        }

        /// <summary>Why the item is disposed.</summary>
        public DisposeReason Reason { get; private set; }
    }
}
