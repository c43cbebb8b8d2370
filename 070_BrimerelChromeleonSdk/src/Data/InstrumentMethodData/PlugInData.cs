using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.InstrumentMethodEditor.DDK;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.PlatformExtensions;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData;
using Brimerel.Torrerix.Sdk.Interfaces.Devices;
using CmIMethod = Mivotor.Torrerix.InstrumentMethod.Interfaces.IMethod;
using CmPlugInDataBlockId = Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.PlugInDataBlockId;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodData
{
    /// <summary>
    /// Exposes the plug-in data blocks of an instrument method. Blocks are read live from the
    /// method's data, and each one is wrapped through the object mapper.
    /// </summary>
    internal class PlugInData : AdapterItem<CmIMethod>, IPlugInData
    {
        /// <summary>
        /// Maps method data blocks to SDK blocks using MapCmDataBlock. A result of null means the
        /// block is not a plug-in block. RemoveDataInternal evicts entries from this mapper after
        /// removing a block.
        /// </summary>
        private readonly CachingObjectMapper<Mivotor.Torrerix.InstrumentMethod.Interfaces.IMethodDataBlock, IPlugInDataBlock> m_ObjectMapper;

        public PlugInData(CmIMethod adaptee) : base(adaptee)
        {
            m_ObjectMapper = new CachingObjectMapper<Mivotor.Torrerix.InstrumentMethod.Interfaces.IMethodDataBlock, IPlugInDataBlock>(MapCmDataBlock);
            DataBlockHandler = new MethodDataBlockHandler();
        }

        #region Implementation of IPlugInData
        /// <summary>
        /// Data block handler
        /// </summary>
        public MethodDataBlockHandler DataBlockHandler { get; private set; }
        #endregion

        #region Implementation of IEnumerable<IPlugInDataBlock>
        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<IPlugInDataBlock> GetEnumerator()
        {
            // Re-reads the method data on every call, so blocks added or removed through the
            // method itself show up. Blocks that map to null are skipped.
            return Adaptee.MethodData
                .Select(adaptee => m_ObjectMapper.GetAdapter(adaptee))
                .Where(adapter => adapter != null)
                .GetEnumerator();
        }
        #endregion

        #region Implementation of IEnumerable
        /// <summary>Returns an enumerator that iterates through a collection.</summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Implementation of IInstrumentAgnosticData

        /// <summary>
        /// Searches for a data block that matches the requested block-id.
        /// </summary>
        /// <param name="blockId">The plug-in data block ID.</param>
        /// <returns>Returns found object, otherwise returns null.</returns>
        public IPlugInDataBlock FindData(PlugInDataBlockId blockId)
        {
            // A null id yields null here, while SetData throws for the same input.
            if (blockId == null)
                return null;

            // Linear scan over all mapped blocks. If several blocks share an id, the first one
            // wins.
            return this.FirstOrDefault(bl => bl.Id.Equals(blockId));
        }

        /// <summary>
        /// Sets a data item.
        /// </summary>
        /// <param name="blockId">The plug-in data block ID.</param>
        /// <param name="binaryData">The binary data, which gets set.</param>
        /// <returns>Returns a IPlugInDataBlock object containing the set data.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// blockId is null
        /// - or -
        /// binaryData is null
        /// </exception>
        /// <exception cref="Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException">Error while writing data.</exception>
        public IPlugInDataBlock SetData(PlugInDataBlockId blockId, byte[] binaryData)
        {
            if (blockId == null)
                throw new ArgumentNullException(nameof(blockId));
            if (binaryData == null)
                throw new ArgumentNullException(nameof(binaryData));

            try
            {
                var cmDataBlockId = blockId.GetCmDataBlockId();
                // Whether a block already exists decides between updating it and creating new
                // blocks.
                var existingSdkDataBlock = FindData(blockId);
                IPlugInDataBlock returnValue;
                
                // If a plug in data block exists, update it without recreating new blocks
                // Otherwise, create new plug in data blocks using the data block handler.
                if (existingSdkDataBlock != null)
                {
                    // Current-format blocks are updated in place by the handler, and the same
                    // adapter instance is returned.
                    if (existingSdkDataBlock is PlugInDataBlock)
                    {
                        var existingCmDataBlock = (existingSdkDataBlock as PlugInDataBlock).Adaptee;
                        DataBlockHandler.UpdateCombinedDataBlock(Adaptee, existingCmDataBlock, binaryData);
                        returnValue = existingSdkDataBlock;
                    }
                    else if (existingSdkDataBlock is LegacyPlugInDataBlock)
                    {
                        var legacyPlugInDataBlock = existingSdkDataBlock as LegacyPlugInDataBlock;
                        var formattableDataBlock = legacyPlugInDataBlock.FormattableMethodDataBlock;
                        // Legacy blocks get a freshly created formattable block instead of an
                        // in-place update.
                        var newFormattableDataBlock = DataBlockHandler.CreateLegacyFormattableDataBlock(Adaptee,
                            cmDataBlockId, binaryData);
                        // The new block is written to the method before the adapter is touched. If
                        // the write throws, the adapter keeps its old data and formattable block.
                        Adaptee.MethodData.SetData(newFormattableDataBlock);
                        legacyPlugInDataBlock.BinaryData = binaryData;
                        legacyPlugInDataBlock.FormattableMethodDataBlock = newFormattableDataBlock;
                        
                        returnValue = existingSdkDataBlock;
                    }
                    else
                        throw new InvalidOperationException("Unsupported data block type");
                }
                else
                {
                    // The handler may return null entries, and those are not written. The first
                    // entry is the block handed back to the caller.
                    var newBlocks = DataBlockHandler.CreateNewPlugInDataBlocks(Adaptee, cmDataBlockId, binaryData);
                    foreach (var bl in newBlocks.Where(bl => bl != null))
                        Adaptee.MethodData.SetData(bl);
                    returnValue = m_ObjectMapper.GetAdapter(newBlocks[0]);
                }
                
                return returnValue;
            }
            catch (DDKHostException e)
            {
                // Host errors get logged and rethrown as PlugInLoadException. Every other failure,
                // including an unsupported block type, is wrapped in SdkException by the next
                // clause.
                Logger.Error(
                    $"Error while loading the plug-in that is associated with data block with id {blockId.ToString()}.");
                throw new PlugInLoadException(e);
            }
            catch (Exception e)
            {
                throw new SdkException($"Error while setting data block with id {blockId.ToString()}.", e);
            }
        }

        /// <summary>
        /// Removes a data item.
        /// </summary>
        /// <param name="blockId">The plug-in data block ID.</param>
        /// <returns>Returns true if a data block was found at the requested block id and removed, otherwise false.</returns>
        public bool RemoveData(PlugInDataBlockId blockId)
        {
            // A null id yields false rather than throwing.
            if (blockId == null)
                return false;

            try
            {
                return RemoveDataInternal(blockId);
            }
            catch (Exception e)
            {
                // Every failure during removal surfaces as SdkException with the original as inner
                // exception.
                throw new SdkException($"Error while removing data block with id {blockId.ToString()}.", e);
            }
        }

        private bool RemoveDataInternal(PlugInDataBlockId blockId)
        {
            var cmDataBlock = FindData(blockId);
            if (cmDataBlock == null)
                return false;

            // A legacy block pairs a binary block with a formattable block, so both are removed.
            // The formattable part may be absent.
            if (cmDataBlock is LegacyPlugInDataBlock)
            // Legacy data block - also remove the legacy formattable data block
            {
                var legFormattableDataBlock = (cmDataBlock as LegacyPlugInDataBlock).FormattableMethodDataBlock;
                if (legFormattableDataBlock != null)
                    Adaptee.MethodData.RemoveData(legFormattableDataBlock);
            }

            // The adapter is removed from the method and then evicted from the mapper, so a later
            // block with the same identity gets a new adapter.
            var cmMethodDataBlock = (cmDataBlock as PlugInDataBlock)?.Adaptee ?? (cmDataBlock as AdapterItem<Mivotor.Torrerix.InstrumentMethod.Interfaces.IMethodDataBlock>).Adaptee;
            Adaptee.MethodData.RemoveData(cmMethodDataBlock);
            m_ObjectMapper.RemoveItem(cmMethodDataBlock);

            return true;
        }

        /// <summary>
        /// Maps a IMethodDataBlock to SDK IPlugInDataBlock
        /// </summary>
        /// <param name="cmDataBlock">The method data block to map.</param>
        /// <returns>The SDK data block, or null if the block is not a plug-in data block.</returns>
        private IPlugInDataBlock MapCmDataBlock(Mivotor.Torrerix.InstrumentMethod.Interfaces.IMethodDataBlock cmDataBlock)
        {
            // Try to find a binary data block first (legacy)

            if (cmDataBlock is Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.IPlugInBinaryDataBlock)
            {
                // The binary check runs before the general plug-in check, so a block matching both
                // is always treated as legacy. A binary block without a driver id is not exposed.
                var driverId = Mivotor.Torrerix.InstrumentMethod.Implementation.BinaryPlugInDataBlockHelper.GetBinaryDataBlockDriverId(cmDataBlock.ID);
                if (driverId == null)
                    return null;

                // May come back null, which RemoveDataInternal allows for.
                var formattableDataBlock = Mivotor.Torrerix.InstrumentMethod.Implementation.BinaryPlugInDataBlockHelper.FindLegacyFormattableDataBlock(Adaptee.MethodData, cmDataBlock.ID);

                return new LegacyPlugInDataBlock(cmDataBlock as Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.IPlugInBinaryDataBlock,
                    formattableDataBlock, driverId);
            }
            
            // Plug-in Data Block
            if (cmDataBlock is Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.IPlugInDataBlock)
            {
                return new PlugInDataBlock(cmDataBlock as Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks.IPlugInDataBlock);
            }

            // Any other block type is not a plug-in block. It maps to null and is filtered out by
            // GetEnumerator.
            return null;
        }
        #endregion
    }
}
