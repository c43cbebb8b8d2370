namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// Pair of firmware command codes for reading and writing a value.
    /// </summary>
    public interface IFirmwareCommandData
    {
        /// <summary>
        /// Gets the Get command
        /// </summary>
        ushort Getter { get; }

        /// <summary>
        /// Gets the Set command
        /// </summary>
        ushort Setter { get; }
    }
}
