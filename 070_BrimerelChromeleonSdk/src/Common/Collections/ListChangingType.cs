/*
 * Lists the kinds of pending list change, from a reset to single-item edits.
 */
namespace Brimerel.Torrerix.Sdk.Common.Collections
{
    #region ListChangingType

    internal enum ListChangingType
    {
        Reset,
        ItemAdding,
        ItemDeleting,
        ItemMoving,
        ItemChanging
    }
    #endregion
}
