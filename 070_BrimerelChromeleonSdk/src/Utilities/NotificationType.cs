namespace Brimerel.Torrerix.Sdk.Utilities
{
    #region NotificationType

    /// <summary>
    /// Says whether a notification concerns a single item's properties or a whole list.
    /// </summary>
    internal enum NotificationType
    {
        /// <summary>
        /// Data item object changed.
        /// </summary>
        Property,
        /// <summary>
        /// Data list changed.
        /// </summary>
        List
    }
    #endregion
}
