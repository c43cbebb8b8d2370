namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration describes the enumeration scheme of a detector.
    /// </summary> 
    public enum EnumerationScheme
    {
        /// <summary>
        /// No enumeration scheme
        /// </summary>
        None,
        
        /// <summary>
        /// Sawtooth horizontal, stepped updates
        /// </summary>
        SawH,
        
        /// <summary>
        /// Sawtooth vertical, stepped updates
        /// </summary>
        SawV,
        
        /// <summary>
        /// Meandering horizontal, interpolated updates
        /// </summary>
        MeandH,
        
        /// <summary>
        /// Meandering vertical, interpolated updates
        /// </summary>
        MeandV,
        // Further names the DDK runtime uses for the schemes above.
        byRows = SawH,
        byColumns = SawV,
        byRowsSnake = MeandH,
        byColumnsSnake = MeandV,
        // Names the fraction-collector driver (061) uses: along the rows (Y) or columns (X), the Reverse
        // schemes turning back at each row or column.
        Y = SawH,
        X = SawV,
        YReverse = MeandH,
        XReverse = MeandV
    }
}
