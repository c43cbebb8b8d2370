/*
 * Enumerates the four placements of a Y axis: left, right, both or none.
 */
namespace GSid
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("c89095a3-e2df-11d3-b932-00104b6c3c97", "GSid.gsidDisplayYEnum")]
    public enum gsidDisplayYEnum
    {
        dyLeft,
        dyRight,
        dyBoth,
        dyNone
    }
}
