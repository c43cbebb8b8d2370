/*
 * Three-stage browse sequence: Begin, then Poll, then End.
 */
namespace Brimerel.Vanquish.Utils.Controls
{
    public enum BrowseState
    {
        Begin,
        Poll,
        End
    }
}
