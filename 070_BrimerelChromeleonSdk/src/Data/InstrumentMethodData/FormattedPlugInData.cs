/*
 * Wraps a formattable method data block as the SDK's IFormattedPlugInData by passing three
 * read-only strings straight through to it.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces.FormattedData;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodData
{
    /// <summary>
    /// Nothing is cached here, so every property read returns whatever the wrapped block reports at
    /// that moment.
    /// </summary>
    internal class FormattedPlugInData : AdapterItem<IFormattableMethodDataBlock>, IFormattedPlugInData
    {
        #region Constructors

        public FormattedPlugInData(IFormattableMethodDataBlock adaptee)
            : base(adaptee)
        {
        }

        #endregion
           
        #region IFormattedPlugInData Members

        public string TypeLongDisplayName
        {
            get { return Adaptee.TypeLongDisplayName; }
        }

        public string TypeShortDisplayName
        {
            get { return Adaptee.TypeShortDisplayName; }
        }

        /// <summary>
        /// The XML comes back as-is from the adaptee; it is neither parsed nor checked at this
        /// layer.
        /// </summary>
        public string FormattedXmlData
        {
            get { return Adaptee.FormattedXmlData; }
        }

        #endregion
    }
}
