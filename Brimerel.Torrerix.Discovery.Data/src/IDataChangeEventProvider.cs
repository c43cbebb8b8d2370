using System;

namespace Brimerel.Torrerix.Discovery.Data
{
    /// <summary>
    /// A source of the discovery server's data changes.
    /// </summary>
    public interface IDataChangeEventProvider
    {
        /// <summary>
        /// Raised for each change the source learns of.
        /// </summary>
        event EventHandler<DataChangeEventArgs> DataChanged;
    }

    /// <summary>
    /// One change: the record that tells what changed, and who changed it.
    /// </summary>
    public class DataChangeEventArgs : EventArgs
    {
        public string DataChangeRecord { get; set; }

        public string Sender { get; set; }
    }
}
