using System;

namespace Mivotor.Torrerix.IntegralSP
{
    /// <summary>
    /// Request Hardware Options.
    /// </summary>
    [Serializable]
    public class CommandHardwareOptions : CommandRequest
    {
        #region Private
            /// <summary>
            /// Shared with CommandHardwareOptionsResponse, which uses it as its own name, so a
            /// request and its response carry the same Name.
            /// </summary>
            public static readonly string CommandName = "HardwareOptions";
        #endregion

        #region Public methods
            /// <summary>
            /// Initialize an instance of a fresh CommandHardwareOptions class.
            /// It is Protected just to avoid direct calls.
            /// </summary>
            protected CommandHardwareOptions()
            {
            }

            /// <summary>
            /// Initialize an instance of a fresh CommandHardwareOptions class.
            /// </summary>
            /// <param name="isSimulated"></param>
            /// <param name="usbAddress"></param>
            public CommandHardwareOptions(bool isSimulated, string usbAddress)
            : base(CommandName, isSimulated)
            {
                // Not checked, so it may be null or empty.
                UsbAddress = usbAddress;
            }

            /// <summary>
            /// Create a CommandHardware instance from its serialized text.
            /// </summary>
            /// <param name="xmlTextRequest">
            /// The <see cref="CommandHardwareOptions"/> serialized text.
            /// </param>
            /// <returns>CommandHardware instance.</returns>
            public static CommandHardwareOptions Create(string xmlTextRequest)
            {
                // Null and empty are both reported as a missing request, before any XML parsing is
                // attempted.
                if (string.IsNullOrEmpty(xmlTextRequest))
                    throw new InvalidOperationException("The driver configuration did not send a request");
                return SerializerXml.Deserialize<CommandHardwareOptions>(xmlTextRequest);
            }
        #endregion

        #region Public properties
            /// <summary>
            /// Plain get/set so XmlSerializer writes and reads it as an element.
            /// </summary>
            public string UsbAddress { get; set; }
        #endregion
    }
}
