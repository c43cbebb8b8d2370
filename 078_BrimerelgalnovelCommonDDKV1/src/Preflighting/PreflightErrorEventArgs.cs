/*
 * Event data carrying one preflight check exception, set once at construction and read through
 * Error.
 */
using System;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Extras;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting
{
	public class PreflightErrorEventArgs : EventArgs
	{
		#region Constructors

		public PreflightErrorEventArgs(PreflightCheckException ex)
		{
			Error = ex;
		}

		#endregion Constructors

		#region Properties

		public PreflightCheckException Error { get; private set; }

		#endregion Properties
	}
}
