using System.Linq;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting
{
	/// <summary>
	/// Represents a preflight message resulting from performing a check before applying a pre-program list. The preflight message 
	/// consists of a device name, a channel name, a symbol, a notification message and an audit level. The symbol can be any symbol the driver needs displayed.
	/// Example:
	///		Symbol: Command.Bounce
	///		Message: Command is bouncing
	/// </summary>
	public class PreflightMessage
	{
		#region Constructors

		#region PreflightMessage(string, string, string, string, AuditLevel) 
		/// <summary>
		/// Initializes a new instance of the <see cref="PreflightMessage"/> class.
		/// </summary>
		/// <param name="deviceName">Name of the device.</param>
		/// <param name="channelName">Name of the channel.</param>
		/// <param name="symbol">The symbol.</param>
		/// <param name="message">The message.</param>
		/// <param name="auditLevel">The audit level</param>
		public PreflightMessage(string deviceName, string channelName, string symbol, string message, AuditLevel auditLevel)
		{
			DeviceName = deviceName;
			ChannelName = channelName;
			Symbol = symbol;
			Message = message;
			AuditLevel = auditLevel;
		}

		#endregion
		#endregion

		#region Properties

		/// <summary>
		/// Gets the symbol name that failed the preflight check.
		/// </summary>
		/// <value>The symbol.</value>
		public string Symbol { get; private set; }

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message { get; private set; }

		/// <summary>
		/// Gets the audit level.
		/// </summary>
		/// <value>The audit level.</value>
		public AuditLevel AuditLevel { get; private set; }
		#endregion
		public string ChannelName { get; private set; }

		public string DeviceName { get; private set; }

		public string AuditMessage
		{
			get
			{
				var channelSymbol = new string[] { DeviceName, ChannelName, Symbol };
				// Null parts are skipped but empty strings are kept, so "Dev", null, "Flow" gives
				// "Dev.Flow" with the message after it.
				var auditSignalName = string.Join(".", channelSymbol.Where(i => i != null).ToArray());
				if (string.IsNullOrEmpty(auditSignalName))
				{
					return Message;
				}
				return auditSignalName + ": " + Message;
			}
		}
	}
}
