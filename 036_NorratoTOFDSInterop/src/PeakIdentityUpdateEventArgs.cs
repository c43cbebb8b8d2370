/*
 * Carries peak identities, a retention time, window bounds, a parameter id and two flags for an
 * identity update; both flags start false.
 */
using System;

namespace Norrato.TOFDS.Interop
{
	[Serializable]
	public class PeakIdentityUpdateEventArgs
	{
		public PeakIdentity[] Identities;
		public double RT;
		public double LeftWindow;
		public double RightWindow;
		public Guid ParamId;
		public bool UpdateList;
		public bool SelectResult;

		public PeakIdentityUpdateEventArgs(PeakIdentity[] identities)
		{
			this.UpdateList = false;
			this.Identities = identities;
			SelectResult = false;
		}
	}
}
