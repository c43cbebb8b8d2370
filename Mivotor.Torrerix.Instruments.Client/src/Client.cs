using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mivotor.Torrerix.Instruments.Server;

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// The state of the connection to an instrument.
    /// </summary>
    public enum Progress
    {
        NotStarted,
        Running,
        Completed,
        Connected = Completed,
        Cooling
    }

    public enum InstrumentRunState
    {
        Idle,
        Ready,
        NotReady,
        Pending,
        Running,
        Acquisition,
        Holding,
        Processing,
        Error,
        Warmup,
        Cooldown,
        PendingCooldown
    }

    /// <summary>
    /// An instrument of an instrument controller. Its run state and queue are those of the last connection or refresh.
    /// </summary>
    public partial interface IInstrument
    {
        string Name { get; }

        /// <summary>
        /// The instrument controller PC.
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// The instrument's URI: "instrument://&lt;controller&gt;/&lt;instrument&gt;".
        /// </summary>
        Uri ApplicationUri { get; }

        InstrumentRunState RunState { get; }

        Progress Connection { get; }

        IQueueControl QueueControl { get; }

        /// <summary>
        /// Connects <paramref name="owner"/> to the instrument; the first owner makes the connection, which
        /// reads the instrument's state from its controller.
        /// </summary>
        Task ConnectAsync(object owner);

        /// <summary>
        /// Ends the connection of <paramref name="owner"/>; the connection closes with its last owner.
        /// </summary>
        Task DisconnectAsync(object owner);
    }

    public partial interface IQueueControl
    {
        Mivotor.Common.Utilities.SafeBindingList<ISequenceQueueUiItem> QueueItems { get; }
    }

    /// <summary>
    /// A sequence in an instrument's queue.
    /// </summary>
    public partial interface ISequenceQueueUiItem
    {
        Uri SequenceUri { get; }

        SequenceQueueItemState RunState { get; }
    }
}
