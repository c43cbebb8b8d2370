/*
 * Limits how often audit messages reach the device, separately for each named category.
 * RegisterCategory sets a minimum interval for a category. LogAuditMessage forwards a message only
 * when more than that interval has passed since the category's last forwarded message; otherwise
 * it only counts the message as discarded. When a message is forwarded, a summary of the discard
 * count goes out first, then the message, and then the timestamp and count are reset. One lock
 * guards the dictionary and all per-category state, and a category must be registered before
 * anything is logged to it.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.Vanquish.Utils
{
    public class AuditMessageRecorder
    {
        public AuditMessageRecorder(IDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            m_Device = device;
            m_CategoryTimeSpanDict = new Dictionary<string, TimeAndDataStorage>();
        }

        public void LogAuditMessage(AuditLevel level, string category, string message)
        {
            // The lookup, the interval check and the counter updates all run under the same lock,
            // so two callers cannot both pass NeedToLog for one category before the timestamp is
            // updated.
            lock (m_Lock)
            {
                if (m_CategoryTimeSpanDict.ContainsKey(category) == false)
                {
                    throw new InvalidOperationException("Category does not exists");
                }

                TimeAndDataStorage timeAndDateStorage = m_CategoryTimeSpanDict[category];

                if (timeAndDateStorage.NeedToLog())
                {
                    // The summary is sent before every forwarded message, even when the count is
                    // zero. It always uses AuditLevel.Unsigned rather than the caller's level.
                    m_Device.AuditMessage(AuditLevel.Unsigned, 
                        String.Format("For log category {0} {1} messages were discarded.", 
                        category, timeAndDateStorage.DiscardedMessagesCount));
                    m_Device.AuditMessage(level, message);

                    // Masking clears the sign bit, so the stored value stays in 0..int.MaxValue.
                    // This is the same range NeedToLog subtracts from.
                    timeAndDateStorage.LastAuditMessgeLogTickCount = Environment.TickCount & int.MaxValue;
                    timeAndDateStorage.DiscardedMessagesCount = 0;
                }
                else
                {
                    timeAndDateStorage.DiscardedMessagesCount++;
                }
            }
        }

        public void RegisterCategory(string category, TimeSpan timeSpan)
        {
            lock (m_Lock)
            {
                if (m_CategoryTimeSpanDict.ContainsKey(category))
                {
                    throw new InvalidOperationException("Category already exists");
                }

                m_CategoryTimeSpanDict.Add(category, new TimeAndDataStorage(timeSpan));
            }
        }

        public void UnregisterCategory(string category)
        {
            lock (m_Lock)
            {
                if (m_CategoryTimeSpanDict.ContainsKey(category))
                {
                    m_CategoryTimeSpanDict.Remove(category);
                }
            }
        }

        private class TimeAndDataStorage
        {
            internal TimeAndDataStorage(TimeSpan timeSpan)
            {
                TimeSpanMs = timeSpan.TotalMilliseconds;

                // A start value of -1 makes the first elapsed value the masked tick count plus
                // one. The first message is therefore forwarded once that exceeds the interval.
                LastAuditMessgeLogTickCount = -1;
                DiscardedMessagesCount = 0;
            }

            private double TimeSpanMs
            {
                get;
                set;
            }

            internal long LastAuditMessgeLogTickCount
            {
                get;
                set;
            }

            internal long DiscardedMessagesCount
            {
                get;
                set;
            }

            internal bool NeedToLog()
            {
                // When the masked tick count wraps, adding 2^31 restores the true distance.
                // Example: last stored 2147483000, now 500 gives -2147482500, plus 2147483648,
                // which is 1148 ms.
                long elapsed = (Environment.TickCount & int.MaxValue) - LastAuditMessgeLogTickCount;
                if (elapsed < 0)
                {
                    elapsed += (long)int.MaxValue + 1;
                }

                // The comparison is strict: with a 1000 ms interval, an elapsed value of exactly
                // 1000 is still discarded.
                return elapsed > TimeSpanMs;
            }
        }

        #region Fields
        /// <summary>
        /// Maps a category name to its interval, last-forward tick and discard count. Names are
        /// compared with the default string comparer, so they are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, TimeAndDataStorage> m_CategoryTimeSpanDict;
        private readonly object m_Lock = new object();
        private IDevice m_Device;
        #endregion Fields

    }
}
