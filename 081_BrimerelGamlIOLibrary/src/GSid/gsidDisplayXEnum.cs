/*
 * Enumerates the four placements of an X axis: top, bottom, both or none.
 */
namespace GSid
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("c89095a3-e2df-11d3-b932-00104b6c3c97", "GSid.gsidDisplayXEnum")]
    public enum gsidDisplayXEnum
    {
        dxTop,
        dxBottom,
        dxBoth,
        dxNone
    }
}
