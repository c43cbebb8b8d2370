/*
 * Adapts a Mivotor plug-in data block to the SDK's IPlugInDataBlock. It converts the block's id
 * once through GetSdkDataBlockId and exposes the same block as formatted data through
 * FormattedPlugInData.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodData
{
    internal class PlugInDataBlock : AdapterItem<Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.IPlugInDataBlock>, IPlugInDataBlock
    {
        private readonly PlugInDataBlockId m_Id;
        private IFormattedPlugInData m_FormattedData;

        #region Constructors

        public PlugInDataBlock(Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.IPlugInDataBlock adaptee)
            : base(adaptee)
        {
            // The id is converted and cached here, so later reads of Id do not consult the
            // adaptee.
            m_Id = adaptee.DataBlockId.GetSdkDataBlockId();
            m_FormattedData = new FormattedPlugInData(adaptee);
        }

        #endregion


        #region IPlugInDataBlock Members

        /// <summary>
        /// This property is read-only on this interface, and each read returns the adaptee's
        /// current BinaryData.
        /// </summary>
        public byte[] BinaryData
        {
            get { return Adaptee.BinaryData; }
        }

        public PlugInDataBlockId Id
        {
            get { return m_Id; }
        }

        public IFormattedPlugInData FormattedData
        {
            get { return m_FormattedData; }
        }

        #endregion
    }
}
