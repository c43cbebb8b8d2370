using Mivotor.Common.LogicUtil.TrayLayout;

using Brimerel.Torrerix.Sdk.Common;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    /// <summary>
    /// Exposes a tray layout position through the SDK interface. Every property reads straight from
    /// the wrapped position.
    /// </summary>
    internal class RackPosition : AdapterItem<Mivotor.Common.LogicUtil.TrayLayout.RackPosition>, Interfaces.Instruments.IRackPosition
    {
        public RackPosition(Mivotor.Common.LogicUtil.TrayLayout.RackPosition adaptee)
            : base(adaptee)
        {
        }

        /// <summary>
        /// Name of the tray this position belongs to.
        /// </summary>
        public string TrayName
        {
            get { return this.Adaptee.TrayName; }
        }

        /// <summary>
        /// Name of the position.
        /// </summary>
        public string TubeName
        {
            get { return this.Adaptee.TubeName; }
        }

        /// <summary>
        /// Prefix of the position.
        /// </summary>
        public string PositionPrefix
        {
            get { return this.Adaptee.PositionPrefix; }
        }

        /// <summary>
        /// This delegates so the text matches that of the wrapped position.
        /// </summary>
        public override string ToString()
        {
            return this.Adaptee.ToString();
        }
    }
}
