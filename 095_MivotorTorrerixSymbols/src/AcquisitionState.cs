namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration states information about a device's acquisition process.
    /// </summary>   
    public enum AcquisitionState
    {
        /// <summary>
        /// The acquisition is in idle state. 
        /// </summary>
        Idle,

        /// <summary>
        /// The acquisition has started.
        /// </summary>
        Started,

        /// <summary>
        /// The acquisition is running.
        /// </summary>
        Running,

        /// <summary>
        /// The acquisition is finishing up.
        /// </summary>
        Finishing,
        /// <summary>
        /// The acquisition waits for its trigger.
        /// </summary>
        Waiting,
        // Further names the DDK runtime uses for the states above.
        Preparing = Started,
        AcquisitionStarted = Running,
        // a spectral channel counts 1 as running (SpectralChannel.OnAcqOff)
        InsideRun = Started,
        WaitingForTrigger = Waiting
    }
}
