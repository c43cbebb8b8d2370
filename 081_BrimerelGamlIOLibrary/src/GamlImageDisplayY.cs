namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Numeric values match gsidDisplayYEnum, so casting between them keeps meaning.
    /// </summary>
    public enum GamlImageDisplayY 
    {
        DyLeft      = 0,          // Show Y Axis on left
        DyRight     = 1,          // Show Y Axis on right
        DyBoth      = 2,          // Show Y Axis on both left and right
        DyNone      = 3           // Do not show Y Axis
    }
}
