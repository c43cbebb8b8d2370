/*
 * Declares how an instrument method exposes plug-in data: a set of blocks, each holding raw bytes
 * and a readable XML rendering. Each block is keyed by an identifier made of a driver, a symbol
 * and a data type. PlugInDataBlockId has value equality over its three strings, so it can serve as
 * the lookup key for FindData, SetData and RemoveData.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData
{
    /// <summary>The plug-in data blocks of an instrument method.</summary>
    public interface IPlugInData : IEnumerable<IPlugInDataBlock>
    {
        IPlugInDataBlock FindData(PlugInDataBlockId blockId);
        IPlugInDataBlock SetData(PlugInDataBlockId blockId, byte[] binaryData);
        bool RemoveData(PlugInDataBlockId blockId);
    }

    /// <summary>One plug-in data block.</summary>
    public interface IPlugInDataBlock
    {
        byte[] BinaryData { get; }
        PlugInDataBlockId Id { get; }
        IFormattedPlugInData FormattedData { get; }
    }

    /// <summary>A plug-in data block as readable XML.</summary>
    public interface IFormattedPlugInData
    {
        string TypeLongDisplayName { get; }
        string TypeShortDisplayName { get; }
        string FormattedXmlData { get; }
    }

    /// <summary>Identifies a plug-in data block by driver, symbol and data type.</summary>
    public sealed class PlugInDataBlockId : IEquatable<PlugInDataBlockId>
    {
        /// <summary>Creates the identifier.</summary>
        public PlugInDataBlockId(string driverId, string symbolName, string dataTypeId)
        {
            DriverId = driverId;
            SymbolName = symbolName;
            DataTypeId = dataTypeId;
        }

        public string DriverId { get; }
        public string SymbolName { get; }
        public string DataTypeId { get; }

        /// <summary>
        /// Compares the three strings ordinally and case-sensitively, and two nulls in the same
        /// field count as equal. The class has no == operator overload, so == between two ids still
        /// compares references.
        /// </summary>
        public bool Equals(PlugInDataBlockId other) =>
            other != null && DriverId == other.DriverId && SymbolName == other.SymbolName && DataTypeId == other.DataTypeId;

        public override bool Equals(object obj) => Equals(obj as PlugInDataBlockId);

        /// <summary>
        /// Multiplies by 397 before each XOR. If the three string hashes were 1, 2 and 3, the
        /// result would be (397 ^ 2) * 397 ^ 3 = 158400. An id with all fields null hashes to 0.
        /// </summary>
        public override int GetHashCode() =>
            ((DriverId?.GetHashCode() ?? 0) * 397 ^ (SymbolName?.GetHashCode() ?? 0)) * 397 ^ (DataTypeId?.GetHashCode() ?? 0);
    }
}
