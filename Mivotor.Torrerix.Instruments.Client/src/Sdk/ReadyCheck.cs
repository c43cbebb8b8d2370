using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.Symbols.Interfaces;

namespace Mivotor.Torrerix.Instruments.Server
{
    /// <summary>
    /// One finding of a ready check (or of running a command, a property change or a method): what is wrong,
    /// how bad it is, and where it comes from.
    /// </summary>
    public class ReadyCheckResultItem
    {
        public ReadyCheckResultItem(string message, AuditLevel level)
            : this(message, level, null, null)
        {
        }

        public ReadyCheckResultItem(string message, AuditLevel level, Uri sourceUrl)
            : this(message, level, sourceUrl, null)
        {
        }

        public ReadyCheckResultItem(string message, AuditLevel level, Uri sourceUrl, string deviceName)
        {
            Message = message;
            Level = level;
            SourceUrl = sourceUrl;
            DeviceName = deviceName;
        }

        public string Message { get; private set; }

        public AuditLevel Level { get; private set; }

        public Uri SourceUrl { get; private set; }

        public string DeviceName { get; private set; }

        /// <summary>
        /// The queue position (sequence injection) the finding is about; null when none.
        /// </summary>
        public string SourcePositionId { get; set; }

        public override string ToString()
        {
            return Level + ": " + Message;
        }
    }

    /// <summary>
    /// The findings of a ready check; the action ran when no finding is an error (nor a warning, unless
    /// warnings were to be ignored).
    /// </summary>
    public class ReadyCheckResults
    {
        public ReadyCheckResults(IEnumerable<ReadyCheckResultItem> items)
            : this(items, false)
        {
        }

        public ReadyCheckResults(IEnumerable<ReadyCheckResultItem> items, bool startedSequenceQueue)
        {
            Items = (items ?? Enumerable.Empty<ReadyCheckResultItem>()).ToList().AsReadOnly();
            StartedSequenceQueue = startedSequenceQueue;
        }

        public IList<ReadyCheckResultItem> Items { get; private set; }

        /// <summary>
        /// Whether the checked action started the instrument's sequence queue.
        /// </summary>
        public bool StartedSequenceQueue { get; private set; }

        /// <summary>
        /// Whether a finding stops the action: an error always, a warning unless warnings are ignored.
        /// </summary>
        public static bool Blocks(ReadyCheckResultItem item, bool ignoreWarnings)
        {
            return item.Level == AuditLevel.Error || item.Level == AuditLevel.Fatal || item.Level == AuditLevel.Severe
                   || (!ignoreWarnings && (item.Level == AuditLevel.Warn || item.Level == AuditLevel.Alert));
        }
    }
}
