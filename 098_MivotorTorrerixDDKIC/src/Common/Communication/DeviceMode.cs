namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// The type of communication provider supported
    /// </summary>
    public enum DeviceMode
    {
        /// <summary>
        /// Real hardware, or Virtual, which emulates it.
        /// </summary>
        Real,
        Virtual,
    }
}
