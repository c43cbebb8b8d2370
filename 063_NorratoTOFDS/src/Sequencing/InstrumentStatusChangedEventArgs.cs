/*
 * Event data for an instrument status change, with the instrument name, the new status, simulation
 * and overlap flags, a message and an elapsed value.
 */
using System;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class InstrumentStatusChangedEventArgs : System.EventArgs
    {
        public string Instrument;
        public Norrato.TOFDS.GlobalObject.DPAStatus Status;
        public bool Simulation;
        public bool Overlapped;
        public string Message;
        public double Elapsed;


        public InstrumentStatusChangedEventArgs(string sInstrument, Norrato.TOFDS.GlobalObject.DPAStatus newStatus)
        {
            Instrument = sInstrument;
            Status = newStatus;
            Simulation = false;
            Overlapped = false;
            Message = string.Empty;
            // Elapsed starts at -1 rather than 0 in both constructors.
            Elapsed = -1;
        }

        public InstrumentStatusChangedEventArgs()
        {
            // With no arguments, the data describes an unnamed instrument that is Offline.
            Instrument = String.Empty;
            Status = GlobalObject.DPAStatus.Offline;
            Simulation = false;
            Overlapped = false;
            Message = string.Empty;
            Elapsed = -1;
        }
    }
}
