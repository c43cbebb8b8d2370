using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// Trays are added one by one and the resulting text is read from Description; Reset clears
    /// earlier trays.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IRackLayoutDescriptionBuilder
    {
        /// <summary>
        /// Call this before building a new layout so that trays from an earlier build are not kept.
        /// </summary>
        void Reset ();
        /// <summary>
        /// Description of the rack layout
        /// </summary>
        string Description { get; }

        /// <summary>
        /// xPos and yPos place the tray; its shape is set afterwards through IShapeInfo.
        /// </summary>
        ITray AddTray	(
						string trayName,
						double xPos, double yPos
						); 
    }
}
