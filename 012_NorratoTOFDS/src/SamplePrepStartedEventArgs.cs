using System;
namespace Norrato.TOFDS
{
	/// <summary>
	/// Provides event data for the <see cref="ISystemMonitor.SamplePrepStarted">SamplePrepStarted</see> event.
	/// </summary>
	/// <include file='SpectralDataExampleUsage.xml' path='samplePrep/event/data' />
	[Serializable]
	public class SamplePrepStartedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates in instance of the <see cref="SamplePrepStartedEventArgs"/> class with the specified <see cref="Guid"/> sample prep instance identifier.
		/// </summary>
		/// <param name="prepid">The instance identifier of the starting sample prep operation. To be passed back in subsequent callbacks in order to identifier the snapshot often generated.</param>
		public SamplePrepStartedEventArgs(Guid prepid)
		{
			// Stores the identifier exactly as given, with no check against Guid.Empty. Later
			// callbacks pass this value back, so it must stay unchanged for the snapshot to be
			// matched to its run.
			PrepId = prepid;
		}
		/// <summary>
		///	The instance identifier of the starting sample prep operation (snapshot identifier likely)
		/// </summary>
		public Guid PrepId;
	}
}
