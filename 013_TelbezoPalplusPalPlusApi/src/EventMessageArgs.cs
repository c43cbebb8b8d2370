/*
 * Wraps a published EventMessage for the EventBroker.Published event.
 */
using System;

namespace Telbezo.Palplus.PalPlusApi
{
	public class EventMessageArgs : EventArgs
	{
		public EventMessageArgs(EventMessage message)
		{
			this.EventMessage = message;
		}
		public EventMessage EventMessage { get; private set; }
	}
}
