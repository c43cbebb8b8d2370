using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Returned by IDevice.CreateInjectHandler; its volume and position property types can be
	/// replaced later through UpdateDataTypes.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IInjectHandler
	{
		/// <summary>
		/// Position and volume take the types that were passed to CreateInjectHandler or
		/// UpdateDataTypes.
		/// </summary>
		IIntProperty PositionProperty { get; }
		IDoubleProperty VolumeProperty { get; }
		ICommand InjectCommand{ get; }
		/// <summary>
		/// Deactivate time table entries for Injection Volume (and Position) if those events are
		/// not fully used anyway by writeTubeInformation api.
		/// </summary>
		void DeactivateSeparateInjectParameterInformationPosts();
		/// <summary>
		/// Reports that the injection has been carried out.
		/// </summary>
		void NotifyInjectResponse();
		/// <summary>
		/// Reports a missing vial together with a message text for the user.
		/// </summary>
		void NotifyMissingVial(string errorMessage);
		IRackLayoutDescriptionBuilder CreateRackLayoutDescriptionBuilder();
		/// <summary>
		/// size is an int given at creation; this interface places no limit on it.
		/// </summary>
		IRackLayoutDescriptionProperty CreateRackLayoutDescriptionProperty(int size);

		/// <summary>
		/// Update types of assigned properties
		/// </summary>
		/// <param name="tInjectionVolume">Type for injection volume</param>
		/// <param name="tInjectionPosition">Type for injection position</param>
		void UpdateDataTypes(ITypeDouble tInjectionVolume, ITypeInt tInjectionPosition);
	}
}
