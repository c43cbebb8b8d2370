using System;

using Agilent.Analytical.WS7890.Client;

namespace GC7890Communication
{
    /// <summary>
    /// Location where a sample preparation takes place.
    /// </summary>
    public enum PreparationLocation
    {
        /// <summary>
        /// Values are fixed explicitly, so renumbering them changes what callers that store or
        /// exchange the number receive.
        /// </summary>
        Tray = 0,
        Front = 1,
        Back = 2,
        // the names the driver (040) uses: the sampler's own steps run on the tray, the injector towers left/right
        Injector = Tray,
        Left = Front,
        Right = Back,
    }

    /// <summary>
    /// Autosampler "INIT" command... sets up position, temperature etc.
    /// </summary>
    public class InitSamplePrepTransaction : BaseSamplePrepTransaction
    {
        /// <summary>
        /// The DONE transaction that goes with this INIT. It is held here so that it can be issued
        /// after the last INIT of the series.
        /// </summary>
        public DoneSamplePrepTransaction
            DoneSamplePrepTransaction
            { get; private set; }

        /// <summary>
        /// "INIT" is the command text handed to the base class. onExecutedAction receives the
        /// integer result code of the command.
        /// </summary>
        public InitSamplePrepTransaction(
            Action<int> onExecutedAction,
            PreparationLocation location,
            DoneSamplePrepTransaction doneSampleTransaction
            ) : base(
                onExecutedAction,
                location,
                "INIT")
        {
            DoneSamplePrepTransaction = doneSampleTransaction;
        }
    }

    /// <summary>
    /// Autosampler "DONE" command... must be the last in a series of 
    /// "INIT" commands for different trays / positions.
    /// </summary>
    public class DoneSamplePrepTransaction : BaseSamplePrepTransaction
    {
        /// <summary>
        /// Must come after every INIT of the series. Its location is passed on like any other
        /// sample preparation command.
        /// </summary>
        public DoneSamplePrepTransaction(
            Action<int> onExecutedAction,
            PreparationLocation location) : base(
                onExecutedAction,
                location,
                "DONE") { }
    }
}
