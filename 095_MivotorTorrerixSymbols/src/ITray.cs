using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Returned by IRackLayoutDescriptionBuilder.AddTray; tubes are added through tube groups.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface ITray : IShapeInfo
	{
		/// <summary>
		/// Adds an empty group; tubes are placed into it afterwards.
		/// </summary>
		ITubesGroup AddTubesGroup();

		/// <summary>
		/// Shut down visualize of inner trays. Substitute trays that have been defined as part of the original outer layout will still be used.
		/// </summary>
		void SupressVisualisation();

		/// <summary>
		/// Without a centre, the rotation centre is whatever the implementation uses by default.
		/// </summary>
		void Rotate	( double degrees );
        /// <summary>
        /// Rotates around the point given.
        /// </summary>
        void Rotate	( double degrees,
					  double rotationCenterX,
					  double rotationCenterY );
		/// <summary>
		/// Colour is given as three doubles plus a line width; their range is not fixed here.
		/// </summary>
		void SetBorderStyle( 
						double lineWidth, 
						double red, 
						double green, 
						double blue 
						);
        /// <summary>
        /// Same colour components as for the border.
        /// </summary>
        void SetFillColor(	
						double red, 
						double green, 
						double blue 
						);

		/// <summary>
		/// Set a tray prefix
		/// </summary>
		void AddPositionPrefix(string prefix);
	}
}
