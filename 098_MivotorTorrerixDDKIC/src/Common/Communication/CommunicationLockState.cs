namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// All possible communication lock states
    /// </summary>
    public enum CommunicationLockState
    {
        /// <summary>
        /// Ignored, Locked or Finished, with Ignored as the default.
        /// </summary>
        Ignored,
        Locked,
        Finished
    }
}
