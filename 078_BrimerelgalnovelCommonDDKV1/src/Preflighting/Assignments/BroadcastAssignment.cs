/*
 * Wraps a broadcast program step; with no symbol, its DeviceName is null and symbol-name lookups
 * find nothing.
 */
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments
{
	public class BroadcastAssignment : Assignment
	{
		public BroadcastAssignment(IBroadcastStep broadcastStep)
			: base(null, broadcastStep.Retention)
		{
			Broadcast = broadcastStep.Broadcast;
		}

		public Broadcast Broadcast { get; private set; }
	}
}
