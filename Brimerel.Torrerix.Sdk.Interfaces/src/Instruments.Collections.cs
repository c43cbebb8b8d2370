using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;

namespace Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections
{
    /// <summary>A collection that tells when its content changed.</summary>
    public interface INotifyCollection<out T> : IEnumerable<T>
    {
        event EventHandler CollectionModified;
    }

    /// <summary>The online audit trail messages of an instrument.</summary>
    public interface IAuditTrailMessages : IEnumerable<IAuditTrailMessage>
    {
        /// <summary>Raised after the messages changed.</summary>
        event EventHandler Modified;
        int Count { get; }
        IAuditTrailMessage this[int index] { get; }
        int IndexOf(IAuditTrailMessage item);
        bool Contains(IAuditTrailMessage item);
    }

    /// <summary>The items of an instrument's sequence queue.</summary>
    public interface ISequenceQueue : INotifyCollection<ISequenceQueueItem>
    {
        int Count { get; }
        ISequenceQueueItem this[int index] { get; }
        int IndexOf(ISequenceQueueItem item);
    }
}
