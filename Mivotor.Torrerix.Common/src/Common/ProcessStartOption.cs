namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// What a second start of a program asks of the instance already running.
    /// </summary>
    public enum ProcessStartOption
    {
        /// <summary>Show the running instance's main window in front.</summary>
        BringToFront,
    }
}
