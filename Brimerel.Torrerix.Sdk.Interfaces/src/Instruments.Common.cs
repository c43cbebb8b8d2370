using System;
using System.Collections.Generic;

namespace Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common
{
    /// <summary>Results of a ready check or of a command sent to an instrument.</summary>
    public interface IReadyCheckResults
    {
        IEnumerable<IReadyCheckResultItem> Items { get; }
        bool StartedSequenceQueue { get; }
    }

    /// <summary>One message of a ready check.</summary>
    public interface IReadyCheckResultItem
    {
        string DeviceName { get; }
        AuditLevel Level { get; }
        string Message { get; }
        string SourcePositionId { get; }
        Uri SourceUrl { get; }
    }
}
