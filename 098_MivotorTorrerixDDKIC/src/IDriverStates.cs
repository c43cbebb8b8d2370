namespace Mivotor.Torrerix.DDK.IC
{
    /// <summary>
    /// The simulation and communication states of a driver
    /// </summary>
    public interface IDriverStates
    {
        /// <summary>
        /// True when the driver runs without real hardware.
        /// </summary>
        bool IsSimulated { get; }

        bool IsCommunicating { get; }

        DriverBase.CommunicationStatus CommunicationState { get; }

        /// <summary>
        /// Checks the communication state. Its effect on failure is defined by the implementer.
        /// </summary>
        void CheckIsCommunicating();
    }
}
