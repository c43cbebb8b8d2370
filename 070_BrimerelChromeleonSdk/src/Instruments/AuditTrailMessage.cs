/*
 * Adapts an instrument log item into the SDK's audit-trail message. Time, retention time, message,
 * device, id and overlap flag come straight from the log item, and level and category are mapped
 * to SDK enums through GetSdkWrapper. The property, gradient and resource members do not read the
 * log item and return fixed empty strings or null.
 */
using System;

using Mivotor.Torrerix.Instruments.Client;

using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal class AuditTrailMessage : Common.AdapterItem<IInstrumentLogItem>, Interfaces.Instruments.IAuditTrailMessage
    {
        public AuditTrailMessage(IInstrumentLogItem adaptee)
            : base(adaptee)
        {
        }

        /// <summary>
        /// Always empty; like the other property, gradient and resource members, it returns a fixed
        /// value regardless of the wrapped item.
        /// </summary>
        public string PropertyName
        {
            get { return string.Empty; }
        }

        public string PropertyValue
        {
            get { return string.Empty; }
        }

        public string PropertyUnit
        {
            get { return string.Empty; }
        }

        public string GradientEndValue
        {
            get { return string.Empty; }
        }

        public double? GradientDuration
        {
            get { return default(double?); }
        }

        public DateTimeOffset Time
        {
            get { return this.Adaptee.Time; }
        }

        public double? RetentionTime
        {
            get { return this.Adaptee.RetentionTime; }
        }

        public Brimerel.Torrerix.Sdk.Interfaces.Instruments.AuditLevel Level
        {
            get { return this.Adaptee.Level.GetSdkWrapper(); }
        }

        public string Message
        {
            get { return this.Adaptee.Message; }
        }

        public bool IsOverlapped
        {
            // Exposes the item's OverlappedItem flag under the SDK name IsOverlapped.
            get { return this.Adaptee.OverlappedItem; }
        }

        public Brimerel.Torrerix.Sdk.Interfaces.Instruments.AuditTrailMessageCategory Category
        {
            get { return this.Adaptee.ItemType.GetSdkWrapper(); }
        }

        public string Device
        {
            get { return this.Adaptee.Device; }
        }

        public string Id
        {
            get { return this.Adaptee.Id; }
        }

        public string ResourceId
        {
            get { return string.Empty; }
        }
    }
}
