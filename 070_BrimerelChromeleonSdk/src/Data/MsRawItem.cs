/*
 * Adapts an MS raw data item to the SDK. The metadata and file header adapters are created lazily
 * and cached, while each GetSpectrum call wraps a new spectrum. Binary data writing is delegated
 * to the wrapped item. RetrieveFilePathAsync runs on a background task: it reloads the item by its
 * Url through the SDK item factory, then asks the raw file server behind the item's database
 * connection where the file is located.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Properties;
using Mivotor.Torrerix.Data.Common.RawFileService;
using Mivotor.Torrerix.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class MsRawItem : DataItem<Mivotor.Torrerix.Data.IMSRawItem>, IMsRawItem
    {
        private MsRawMetadata m_MetadataAdapter;
        private MsFileHeader m_MsFileHeaderAdapter;

        public MsRawItem(Mivotor.Torrerix.Data.IMSRawItem adaptee)
        {
            Initialize(adaptee);
        }

        public IMsRawMetadata Metadata
        {
            get
            {
                if (m_MetadataAdapter == null)
                {
                    m_MetadataAdapter = new MsRawMetadata(Adaptee.Metadata);
                }

                return m_MetadataAdapter;
            }
        }

        public Task<string> RetrieveFilePathAsync()
        {
            return Task<string>.Factory.StartNew(() =>
            {
                IMsRawItem item;
                // Looks the item up again through the item factory rather than using this
                // instance. A failed lookup throws inside the task, so it reaches the caller as a
                // faulted task carrying an SdkException.
                if (CmSdk.GetItemFactory().TryGetItem(Url, out item) == false)
                {
                    throw new SdkException(ImplResources.MsRawItemLoadFailed);
                }

                MsRawItem adapter = item as MsRawItem;
                if (adapter == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                // Both casts must succeed, because the file id, hash, transaction id and raw file
                // server all come from these concrete types. If either cast fails, the task faults
                // with an internal error.
                DbConnectionAdapter connectionAdapter = ((Mivotor.Torrerix.Data.DataItem)adapter.Adaptee).ConnectionAdapter as DbConnectionAdapter;
                MSRawItem msRawItem = adapter.Adaptee as MSRawItem;
                if (msRawItem == null || connectionAdapter == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                // The file is identified by data source name, file id and raw file hash, and is
                // looked up within the item's file transaction. Only the returned Location becomes
                // the task's result.
                using (new RawFileOperationScope())
                {
                    FileIdentification fileId = new FileIdentification(connectionAdapter.DataSourceInfo.Name, msRawItem.FileId, msRawItem.RawFileHash, FileIdentification.FileTypeEx.TorrerixFile);
                    Guid fileTransactionId = ((Mivotor.Torrerix.Data.DataItem)msRawItem).FileTransactionId;
                    return connectionAdapter.RawFileServerClient.GetFileInfo(fileId, fileTransactionId, true, false).Location;
                }
            });
        }

        public IMsFileHeader FileHeader
        {
            get
            {
                if (m_MsFileHeaderAdapter == null)
                {
                    m_MsFileHeaderAdapter = new MsFileHeader(Adaptee.FileHeader);
                }

                return m_MsFileHeaderAdapter;
            }
        }

        public IMassSpectrum GetSpectrum(int scanNumber)
        {
            return new MassSpectrum(Adaptee.GetSpectrum(scanNumber));
        }

        public void WriteBinaryDataTo(BinaryWriter writer)
        {
            ((Mivotor.Torrerix.Data.ISerializableBinaryData)this.Adaptee).WriteBinaryDataTo(writer);
        }
    }
}
