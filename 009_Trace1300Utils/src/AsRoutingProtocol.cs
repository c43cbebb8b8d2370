/*
 * Holds one request or reply record that is turned into XML and back through
 * XmlSerializerDeserializer. Each constructor fills a different shape of record: a request with
 * payload and id, a connection status report, an exception report, an error code report, or a
 * success flag with a response. Serialize and Deserialize swallow any exception and return an
 * empty string or null instead, so callers must test for those values.
 */
using System;
using System.Xml.Serialization;

namespace Trace1300Utils
{
    [Serializable]
    public class AsRoutingProtocol
    {
        public bool GcIsRunning { get; set; }
        public string Data { get; set; }
        public string ExceptionMessage { get; set; }
        public bool IsGcConnected { get; set; }
        public ErrorCode ErrorCode { get; set; }
        public ConnectionStatus ConnectedStatus { get; set; }
        public bool RequestSuccessful { get; set; }
        public Guid? RequestId { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the object in Deserialize.
        /// </summary>
        public AsRoutingProtocol()
        {
        }

        public AsRoutingProtocol(string request, Guid requestId)
        {
            Data = request;
            RequestSuccessful = false;
            ExceptionMessage = string.Empty;
            RequestId = requestId;
        }

        public AsRoutingProtocol(ConnectionStatus connectionStatus)
        {
            RequestSuccessful = true;
            ConnectedStatus = connectionStatus;
            // CommunicationIssue still counts as connected; every other status leaves
            // IsGcConnected false.
            IsGcConnected = connectionStatus == ConnectionStatus.Connected ||
                            connectionStatus == ConnectionStatus.CommunicationIssue;
        }

        public AsRoutingProtocol(Exception exp)
        {
            RequestSuccessful = false;
            ErrorCode = Trace1300Utils.ErrorCode.ExceptionOccurred;
            // A null exception still yields an exception record, with an empty ExceptionMessage.
            ExceptionMessage = (exp != null) ? exp.Message : string.Empty;
            IsGcConnected = true;
        }

        public AsRoutingProtocol(ErrorCode errorCode)
        {
            RequestSuccessful = false;
            ErrorCode = errorCode;
            // Only GcNotConnected marks the link as down; any other error code keeps IsGcConnected
            // true.
            IsGcConnected = errorCode != Trace1300Utils.ErrorCode.GcNotConnected;
        }

        public AsRoutingProtocol(bool success, string response)
        {
            RequestSuccessful = success;
            Data = response;
            IsGcConnected = true;
        }

        public string Serialize()
        {
            try
            {
                string asRoutingRequestString = XmlSerializerDeserializer.Serialize(this, true);
                return asRoutingRequestString;
            }
            catch (Exception)
            {
            }

            // Reached only when serialization throws, so an empty string means failure.
            return string.Empty;
        }

        public static AsRoutingProtocol Deserialize(string xml)
        {
            try
            {
                AsRoutingProtocol routingProtocolObj = XmlSerializerDeserializer.Deserialize<AsRoutingProtocol>(xml);
                return routingProtocolObj;
            }
            catch (Exception)
            {
            }

            // Null means the XML could not be read as an AsRoutingProtocol.
            return null;
        }
    }
}
