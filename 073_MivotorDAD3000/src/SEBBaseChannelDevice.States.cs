namespace Mivotor.DAD3000
{
    internal partial class SEBBaseChannelDevice
    {
        /// <summary>The values of the channel's AcquisitionState property under the names the SEB channels test.</summary>
        protected enum AcquisitionState
        {
            Idle = Mivotor.Torrerix.Symbols.AcquisitionState.Idle,
            Preparing = Mivotor.Torrerix.Symbols.AcquisitionState.Started,
            Running = Mivotor.Torrerix.Symbols.AcquisitionState.Running,
            Finishing = Mivotor.Torrerix.Symbols.AcquisitionState.Finishing,
            Waiting = Mivotor.Torrerix.Symbols.AcquisitionState.Waiting,
            ManualDataCollection = Running,
            WaitingForEvent = Waiting,
            Stabilizing = Waiting,
            Paused = Waiting
        }
    }
}
