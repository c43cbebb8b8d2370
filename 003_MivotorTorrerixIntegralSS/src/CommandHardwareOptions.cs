/*
 * Hardware-options request: the fixed command name HardwareOptions, the simulation flag from
 * CommandRequest, and a USB address, all round-tripped through XML.
 */
namespace Mivotor.Torrerix.IntegralSS
{
	[System.Serializable]
	public class CommandHardwareOptions : CommandRequest
	{
		static public readonly string CommandName = "HardwareOptions";

		public string UsbAddress { get; set; }

		protected CommandHardwareOptions()
		{
        }

		public CommandHardwareOptions(bool isSimulated, string usbAddress )
			: base(CommandName, isSimulated)
		{
			UsbAddress = usbAddress;
		}

		/// <summary>
		/// Rebuilds a request from XML text; null or empty text throws before any parsing.
		/// </summary>
		public static CommandHardwareOptions Create(string xmlTextRequest)
		{
			if (string.IsNullOrEmpty(xmlTextRequest))
				throw new System.InvalidOperationException("The driver configuration did not send a request");
			return SerializerXml.Deserialize<CommandHardwareOptions>(xmlTextRequest);
		}
	}
}
