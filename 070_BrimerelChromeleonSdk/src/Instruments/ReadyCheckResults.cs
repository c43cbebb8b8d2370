/*
 * Adapts a server ready-check result and its items into SDK types. The result exposes whether the
 * sequence queue was started and a list of items. Each item passes device name, message, source
 * position and source URL through and maps the audit level to the SDK enum.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Instruments.Server;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal class ReadyCheckResults : AdapterItem<Mivotor.Torrerix.Instruments.Server.ReadyCheckResults>, IReadyCheckResults
    {
        public ReadyCheckResults(Mivotor.Torrerix.Instruments.Server.ReadyCheckResults adaptee)
            : base(adaptee)
        {
        }

        /// <summary>
        /// Null until CachedList first runs.
        /// </summary>
        private List<IReadyCheckResultItem> m_CachedList;

        /// <summary>
        /// Built on first access by wrapping each adaptee item once; later calls return the same
        /// list, so changes to the adaptee's items afterwards are not seen.
        /// </summary>
        private IEnumerable<IReadyCheckResultItem> CachedList
        {
            get
            {
                if (this.m_CachedList == null)
                {
                    this.m_CachedList = new List<IReadyCheckResultItem>();
                    foreach (Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem resultItem in this.Adaptee.Items)
                    {
                        this.m_CachedList.Add(new ReadyCheckResultItem(resultItem));
                    }
                }
                return this.m_CachedList;
            }
        }

        public IEnumerable<IReadyCheckResultItem> Items
        {
            get { return this.CachedList; }
        }

        public bool StartedSequenceQueue
        {
            get { return this.Adaptee.StartedSequenceQueue; }
        }
    }

    internal class ReadyCheckResultItem : AdapterItem<Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem>, IReadyCheckResultItem
    {
        public ReadyCheckResultItem(Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem adaptee)
            : base(adaptee)
        {
        }

        public string DeviceName
        {
            get { return this.Adaptee.DeviceName; }
        }

        public Interfaces.Instruments.AuditLevel Level
        {
            // GetSdkWrapper converts the server audit level to the SDK's AuditLevel.
            get { return this.Adaptee.Level.GetSdkWrapper(); }
        }

        public string Message
        {
            get { return this.Adaptee.Message; }
        }

        public string SourcePositionId
        {
            get { return this.Adaptee.SourcePositionId; }
        }

        public Uri SourceUrl
        {
            get { return this.Adaptee.SourceUrl; }
        }
    }
}
