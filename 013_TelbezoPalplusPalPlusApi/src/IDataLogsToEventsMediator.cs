using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Interface representing the mediator, who converts DataLog notifications of type "Machine Object Changed"
    /// into C# events so that client programs can evaluate notifications using a PAL++-native API. 
    /// </summary>
    public interface IDataLogsToEventsMediator : IService
    {
        /// <summary>
        /// Event to be raised whenever a DataLog notification of type "Machine Object Changed"
        /// is received by this DataLogs client. All objects that were subscribed to this event
        /// will be notified.
        /// </summary>
        event EventHandler<DataLogMachineObjectEventArgs> MachineObjectChangedDataLogReceive;
    }
}
