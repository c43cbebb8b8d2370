namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration defines the data type of a custom variable.
    /// </summary>   
    public enum CustomVariableType
    {
        /// <summary>
        /// The custom variable has no valid value.
        /// </summary>
        Unknown,

        /// <summary>
        /// The custom variable contains numeric data.
        /// </summary>
        Numeric,

        /// <summary>
        /// The custom variable contains string data.
        /// </summary>
        String,
        // Further names the DDK runtime uses for the types above.
        Number = Numeric,
        Text = String
    }
}
