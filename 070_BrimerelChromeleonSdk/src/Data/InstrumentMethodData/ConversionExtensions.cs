/*
 * Converts plug-in data block ids between the SDK's PlugInDataBlockId and the Mivotor type of the
 * same name. Each converter copies the driver id, symbol name and data type id field by field.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodData {
  internal static class ConversionExtensions {
    #region Public Methods

    public static PlugInDataBlockId GetSdkDataBlockId(this Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.PlugInDataBlockId cmId) {
      return new PlugInDataBlockId(cmId.DriverId, cmId.SymbolName, cmId.DataTypeId);
    }

    /// <summary>
    /// This is the inverse of GetSdkDataBlockId, so a round trip through both gives an id with the
    /// same three values.
    /// </summary>
    public static Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.PlugInDataBlockId GetCmDataBlockId(this PlugInDataBlockId sdkId) {
      return new Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.PlugInDataBlockId(sdkId.DriverId, sdkId.SymbolName, sdkId.DataTypeId);
    }

    #endregion
  }
}
