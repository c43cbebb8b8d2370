/*
 * Presents an older binary data block, which carries its id as one string, as an SDK
 * IPlugInDataBlock. The constructor builds a PlugInDataBlockId from the driver id and the block's
 * own id. When a formattable block is given, it also attaches formatted data by wrapping that
 * block in FormattedPlugInData. Binary data is read and written live on the wrapped block, while
 * the id is fixed at construction.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Mivotor.Torrerix.InstrumentMethod.Interfaces.FormattedData;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData;
using IPlugInBinaryDataBlock = Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.IPlugInBinaryDataBlock;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodData
{
    internal class LegacyPlugInDataBlock : AdapterItem<IMethodDataBlock>, IPlugInDataBlock
    {
        /// <summary>
        /// Built once in the constructor with a null symbol name, so later changes to the adaptee's
        /// id are not reflected here.
        /// </summary>
        private PlugInDataBlockId m_Id;
        private FormattedPlugInData m_FormattedData;

        #region Constructors

        public LegacyPlugInDataBlock(IPlugInBinaryDataBlock adaptee, IFormattableMethodDataBlock formattableDataBlock, string driverId)
            : base(adaptee)
        {
            FormattableMethodDataBlock = formattableDataBlock;
            m_Id = new PlugInDataBlockId(driverId, null, StripDriverId(adaptee.ID, driverId));

            if (formattableDataBlock != null)
            {
                m_FormattedData = new FormattedPlugInData(formattableDataBlock);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The formattable block is not stored directly; it lives only inside m_FormattedData.
        /// Setting null therefore also makes FormattedData return null.
        /// </summary>
        public IFormattableMethodDataBlock FormattableMethodDataBlock {
          get {
            if (m_FormattedData != null) {
              return m_FormattedData.Adaptee;
            }
            else {
              return null;
            }
          }
          set {
            if (value == null) {
              m_FormattedData = null;
            }
            else {
              m_FormattedData = new FormattedPlugInData(value);
            }
          }
        }

        #endregion

        #region IPlugInDataBlock Members

        public byte[] BinaryData
        {
            get { return TypedAdaptee.Data; }
            // Writes go straight to the wrapped block's Data array.
            set { TypedAdaptee.Data = value; }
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

        #region Private Methods

        /// <summary>
        /// The constructor only accepts an IPlugInBinaryDataBlock, so this cast gives back that
        /// same object.
        /// </summary>
        private IPlugInBinaryDataBlock TypedAdaptee
        {
            get { return Adaptee as IPlugInBinaryDataBlock; }
        }

        /// <summary>
        /// Drops a leading "driverId." prefix including the dot. With driver id "D1", "D1.Flow"
        /// becomes "Flow", while "Flow" or "D2.Flow" come back unchanged.
        /// </summary>
        private static string StripDriverId(string dataItemId, string driverId)
        {
            if (dataItemId.StartsWith(driverId + "."))
            {
                return dataItemId.Remove(0, driverId.Length + 1);
            }
            return dataItemId;
        }

        #endregion
    }
}
