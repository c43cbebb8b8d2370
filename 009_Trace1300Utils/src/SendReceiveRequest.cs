/*
 * XML-serializable request record carrying a request type, success flag, error id, configuration
 * and demo file names, with a read-only ErrorMessage derived from ErrorId.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace Trace1300Utils
{
    [Serializable]
    public class SendReceiveRequest
    {
        public SendReceiveRequestType RequestType { get; set; }
        public bool Success { get; set; }
        public string ErrorId { get; set; }
        public Trace1300Config Config { get; set; }
        public List<string> DemoFileNames { get; set; }

        public string ErrorMessage
        {
            // Looks ErrorId up in the SendReceiveErrors resources, and an empty ErrorId gives an
            // empty string; having only a getter, this property is left out of the XML.
            get { return string.IsNullOrEmpty(ErrorId) ? string.Empty : SendReceiveErrors.ResourceManager.GetString(ErrorId); }
        }
    }
}
