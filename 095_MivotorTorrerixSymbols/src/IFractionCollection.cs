using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Defines the interface that a fraction collector driver must be able to handle
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IFractionCollection : IDevice
	{
		/// <summary>
		/// Sets the number of tubes placed on the racks
		/// </summary>
		/// <param name="totalNumberOnRacks">Total number of tubes palced on the racks</param>
		void SetTotalNumberOnRacks( Int32 totalNumberOnRacks );

		/// <summary>
		/// Sets the number of tubes that this fraction collector supports
		/// </summary>
		/// <param name="totalNumberInstalled">Total number of installed tubes. The maximum is the current count of tubes in this configuration</param>
		void SetTotalNumberInstalled( Int32 totalNumberInstalled );

		/// <summary>
		/// Sets the volume of the needle in the fraction collector
		/// </summary>
		void SetNeedleVolume( double needleVolume );

		/// <summary>
		/// Tells chromeleon, which tube in the fraction collection is currently being used 
		/// during preflight.
		/// </summary>
		/// <param name="currentTubeNumber">Current tube number in the fraction coollection</param>
		void PreflightSetCurrentTubeNumber( IRunContext runContext, Int32 currentTubeNumber );

		/// <summary>
		/// Tells chromeleon, which tube in the fraction collection is currently being used
		/// during the excecution phase.
		/// </summary>
		/// <param name="currentTubeNumber">Current tube number in the fraction coollection</param>
		void SetCurrentTubeNumber( Int32 currentTubeNumber );

		/// <summary>
		/// The S variant of the handler returns the current tube as a position string instead of a
		/// number.
		/// </summary>
		event FractionCollectionEventHandlerS OnGetCurrentTubeNumberAsPositionString;
		/// <summary>
		/// Start and end of collection and tube switches are separate events, so a driver can react
		/// to each on its own.
		/// </summary>
		event FractionCollectionEventHandler OnStartCollect;
		event FractionCollectionEventHandler OnEndCollect;
		event FractionCollectionEventHandler OnSwitchTube;

		/// <summary>
		/// Builds the rack layout text through trays and tube groups; the result is read from
		/// Description.
		/// </summary>
		IRackLayoutDescriptionBuilder CreateRackLayoutDescriptionBuilder();
	}
}
