namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Numeric values are fixed at 0 to 3 and follow the same order as gsidDisplayXEnum, so a cast
    /// between them keeps meaning.
    /// </summary>
    public enum GamlImageDisplayX
    {
        DxTop       = 0,          // Show X Axis on top
        DxBottom    = 1,          // Show X Axis on bottom
        DxBoth      = 2,          // Show X Axis on both top and bottom
        DxNone      = 3           // Do not show X Axis
    }
}
