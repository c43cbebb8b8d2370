using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

using CollectionExtensions = Telbezo.Palplus.Base.CollectionExtensions;

namespace Telbezo.Palplus.PalPlusApi.Remote {
    /// <summary>
    /// PalPlus Message Header to store client ids.
    /// </summary>
    internal class PalPlusApiHeader : MessageHeader {
        /// <summary>
        /// Sent in every request and read back by the service-side inspector under key "clientId".
        /// </summary>
        private readonly string clientId;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PalPlusApiHeader(string clientId) {
            this.clientId = clientId;
        }

        /// <summary>
        /// Returns key element.
        /// </summary>
        public string Key 
        {
            get { return clientId; }
        }

        /// <summary>
        /// Message Header name.
        /// </summary>
// ReSharper disable MemberCanBePrivate.Global
        public override string Name 
// ReSharper restore MemberCanBePrivate.Global
        {
            // Name and Namespace must match the lookup in
            // MessageHeaderInspector.AfterReceiveRequest. Otherwise FindHeader returns -1 there.
            get { return "PalPlusApi"; }
        }

        /// <summary>
        /// Message Header namespace.
        /// </summary>
// ReSharper disable MemberCanBePrivate.Global
        public override string Namespace 
// ReSharper restore MemberCanBePrivate.Global
        {
            get { return "http://vendor.example/pal3/api/v1/"; }
        }
        
        /// <summary>
        /// When overridden in a derived class, writes the header contents to the 
        /// <paramref name="writer" /> parameter (excluding element name and attributes).
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlDictionaryWriter" /> that specifies the XML dictionary writer used to write the SOAP envelope.</param>
        /// <param name="messageVersion">The <see cref="T:System.ServiceModel.Channels.MessageVersion" /> that specifies the SOAP version of the message to which this header belongs.</param>
        protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion) {
            writer.WriteElementString("ClientId", Key);
        }

        /// <summary>
        /// Reads the message header.
        /// </summary>
        /// <param name="reader">The <see cref="XmlDictionaryReader" /> object used to instantiate the header.</param>
        /// <returns>The instantiated <see cref="PalPlusApiHeader" /> header.</returns>
        public static PalPlusApiHeader ReadHeader(XmlDictionaryReader reader) {
            // Returns null when no ClientId element exists in that namespace. Callers that read
            // Key straight away then fail.
            return reader.ReadToDescendant("ClientId", "http://vendor.example/pal3/api/v1/") ? new PalPlusApiHeader(reader.ReadElementString()) : null;
        }
    }
}
