namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// <para>List of all entity types.</para>
    /// <para>Use this code for write access only.</para>
    /// </summary>
    public enum SymbolType
    {
        /// <summary>
        /// The collection of symbols.
        /// </summary>
        /// <remarks>This type code is for read access only.</remarks>
        SymbolTable = 0,
        /// <summary>
        /// A symbol representing a device.
        /// </summary>
        Device,
        /// <summary>
        /// The declaration or the instance of a record.
        /// </summary>
        Struct,
        /// <summary>
        /// A floating point value.
        /// </summary>
        DoubleProperty,
        /// <summary>
        /// A 32-bit integer value.
        /// </summary>
        IntProperty,
        /// <summary>
        /// A string.
        /// </summary>
        StringProperty,
        /// <summary>
        /// Access to a device command.
        /// </summary>
        Command,
        /// <summary>
        /// A floating point device parameter.
        /// </summary>
        DoubleParameter,
        /// <summary>
        /// A 32-bit integer device parameter.
        /// </summary>
        IntParameter,
        /// <summary>
        /// A string device parameter.
        /// </summary>
        StringParameter,
        /// <summary>
        /// A device data channel.
        /// </summary>
        Channel,
        /// <summary>
        /// A spectral device data channel.
        /// </summary>
        SpetralChannel,
        /// <summary>
        /// A PDA device data channel.
        /// </summary>
        PDAChannel,
        /// <summary>
        /// The input of a command.
        /// </summary>
        CommandInput,
        /// <summary>
        /// The output of a command.
        /// </summary>
        CommandOutput,
        /// <summary>
        /// The error of a command.
        /// </summary>
        CommandError,
        // Names the DDK runtime uses: the root of the symbols, and the property kinds it writes
        // into the symbol table (its int properties as Property, its string properties as
        // Int64Property).
        Root = SymbolTable,
        Property = IntProperty,
        Int64Property = StringProperty,
        // names the thermal-desorber driver (069) uses
        Int = IntProperty,
        Double = DoubleProperty,
        String = StringProperty
    }
}
