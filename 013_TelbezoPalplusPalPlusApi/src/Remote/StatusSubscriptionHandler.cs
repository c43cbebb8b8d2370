using System;

namespace Telbezo.Palplus.PalPlusApi.Remote {
	/// <summary>
	/// Handles receiving new subscription updates for a specific subscription.
	/// </summary>
	internal class StatusSubscriptionHandler {

		/// <summary>
		/// Subscription id.
		/// </summary>
		public int SubscriptionId { get; internal set; }

		/// <summary>
		/// Key used to lookup subscription type.
		/// </summary>
		public StatusSubscriptionData Subscription { get; internal set; }

		/// <summary>
		/// The status address type to use.
		/// </summary>
		public Uri Address { get; internal set; }

	}
}
