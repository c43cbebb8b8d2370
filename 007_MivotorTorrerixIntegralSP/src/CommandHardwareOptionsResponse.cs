using System;

namespace Mivotor.Torrerix.IntegralSP
{
    /// <summary>
    /// Response to the request Hardware Options.
    /// </summary>
    [Serializable]
    public class CommandHardwareOptionsResponse : CommandResponse
    {
        #region Public methods
            /// <summary>
            /// Initialize an instance of a fresh CommandHardwareOptionsResponse class.
            /// It is Protected just to avoid direct calls.
            /// </summary>
            protected CommandHardwareOptionsResponse()
            {
                // 'Protected' has the same behavior as 'Public'
                //   as long as the command class is in a different assembly
                //
                // Important: the constructor must be exposed at least as 'Protected'
                //   to keep serialization working on .NET 4 !
            }

            /// <summary>
            /// Initialize an instance of a fresh CommandHardwareOptionsResponse class.
            /// </summary>
            /// <param name="hardwareOptions"></param>
            public CommandHardwareOptionsResponse(string hardwareOptions)
            : base(CommandHardwareOptions.CommandName)
            {
                // A normal response must carry options; null and empty both throw. Faults travel
                // as CommandExceptionResponse instead.
                if (string.IsNullOrEmpty(hardwareOptions))
                    throw new ArgumentNullException("hardwareOptions");
                HardwareOptions = hardwareOptions;
            }

            /// <summary>
            /// Create a CommandHardwareOptionsResponse instance from its serialized text.
            /// </summary>
            /// <param name="xmlTextResponse">
            /// The <see cref="CommandHardwareOptionsResponse"/> serialized text.
            /// </param>
            /// <returns>CommandHardwareOptionsResponse instance.</returns>
            public static CommandHardwareOptionsResponse Create(string xmlTextResponse)
            {
                // Null and empty are reported as a missing response before CheckResult parses
                // anything.
                if (string.IsNullOrEmpty(xmlTextResponse))
                    throw new InvalidOperationException("The driver did not send a response");

                // Important: this must be done at the very beginning of every Create() method !!
                CheckResult(xmlTextResponse);

                // Reached only when CheckResult found no exception message, so the text is a
                // normal response. Its root must match this type for XmlSerializer to accept it.
                return SerializerXml.Deserialize<CommandHardwareOptionsResponse>(xmlTextResponse);
            }
        #endregion
        
        #region  Public properties
            /// <summary>
            /// Set by the constructor or by the serializer. The protected constructor leaves it
            /// null.
            /// </summary>
            public string HardwareOptions { get; set; }
        #endregion
    }
}
