/*
 * Reply to the hardware-options request, named with that request's CommandName and carrying
 * non-empty options text.
 */
namespace Mivotor.Torrerix.IntegralSS
{
	[System.Serializable]
	public class CommandHardwareOptionsResponse : CommandResponse
	{
		public string HardwareOptions { get; set; }

        protected CommandHardwareOptionsResponse()
		{
        }

		public CommandHardwareOptionsResponse(string hardwareOptions)
            : base(CommandHardwareOptions.CommandName)
		{
			if (string.IsNullOrEmpty(hardwareOptions))
				throw new System.ArgumentNullException("hardwareOptions");
			HardwareOptions = hardwareOptions;
		}

		/// <summary>
		/// CheckResult runs before deserialization, so an XML reply that carries an exception
		/// message is rethrown as an exception rather than returned as a response.
		/// </summary>
		public static CommandHardwareOptionsResponse Create(string xmlTextResponse)
		{
			if (string.IsNullOrEmpty(xmlTextResponse))
				throw new System.InvalidOperationException("The driver did not send a response");
			CommandResponse.CheckResult(xmlTextResponse);
			return SerializerXml.Deserialize<CommandHardwareOptionsResponse>(xmlTextResponse);
		}
	}
}
