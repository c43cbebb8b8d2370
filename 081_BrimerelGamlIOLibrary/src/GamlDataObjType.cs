namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Kinds of data object; 0 is reserved for Undefined so a default instance reads as unset.
    /// </summary>
    public enum GamlDataObjType 
    {
        Undefined   = 0,       // Undefined value
        XData       = 1,       // X Axis Data
        AltXData    = 2,       // Alternate X Data
        YData       = 3,       // Y Axis Data
        Coordinate  = 4        // Coordinate Data
    }
}
