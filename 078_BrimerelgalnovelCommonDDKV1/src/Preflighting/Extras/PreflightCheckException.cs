/*
 * Serializable exception wrapping a preflight message of error level or higher; its Message is the
 * plain text, while PreflightMessage keeps device, channel and symbol.
 */
using System;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Extras
{
	[Serializable]
	public class PreflightCheckException : Exception
	{
		public PreflightCheckException(string deviceName, string channelName, string symbol, string message, AuditLevel auditLevel)
			: this(new PreflightMessage(deviceName, channelName, symbol, message, auditLevel))
		{
		}

		private PreflightCheckException(PreflightMessage message)
			: base(message.Message)
		{
			// Levels below Error are refused, so every instance carries Error or a higher level.
			if (message.AuditLevel < AuditLevel.Error)
				throw new InvalidOperationException("A PreflightException cannot be created if the AuditLevel is below error.");
			PreflightMessage = message;
		}

		public PreflightMessage PreflightMessage { get; private set; }
	}
}
