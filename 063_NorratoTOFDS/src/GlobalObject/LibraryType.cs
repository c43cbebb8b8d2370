namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Library type
    /// </summary>
    public enum LibraryType
    {
        /// <summary>
        /// Numbering starts at 1, so default(LibraryType) is 0, which matches no named value.
        /// </summary>
        None = 1,
        Commercial = 2,
        Custom = 3,
    }
}
