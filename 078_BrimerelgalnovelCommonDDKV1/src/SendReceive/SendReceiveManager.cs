/*
 * Sends an object as type-tagged XML through the configuration send/receive channel and
 * deserialises the reply as the same type. The lock allows one exchange at a time per manager.
 */
using Mivotor.Torrerix.DDK;

namespace Brimerel.galnovel.CommonDDK.V1.SendReceive
{
	public class SendReceiveManager
	{
		private readonly IConfigSendReceive _configSendReceive;
		private readonly object _lock = new object();

		public SendReceiveManager(IConfigSendReceive configSendReceive)
		{
			_configSendReceive = configSendReceive;
		}

		public T SendMessage<T>(T message)
		{
			var serialized = Serialisation.SerializeObject(message);
			var type = TypeResolver.ConcatenateType(typeof(T), serialized);

			string serialisedReply;
			lock (_lock)
			{
				_configSendReceive.SendReceive(type, out serialisedReply);
			}

			// The reply is deserialised directly, so it must be plain XML of type T with no type
			// prefix.
			return Serialisation.DeserializeObject<T>(serialisedReply);
		}
	}
}
