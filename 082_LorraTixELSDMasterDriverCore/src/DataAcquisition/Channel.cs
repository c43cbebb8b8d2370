/*
 * Holds one acquisition stream's state: a queue of raw packets filled by AcquistionManager, the
 * decoded points waiting to be sent, and the last sample id and running time that
 * SignalsCalculator.CalculateTime advances.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace LorraTix.ELSD.Master.DriverCore.DataAcquisition
{
    public class Channel
    {
        public IChannel SymbolTableChannel;
        public Queue<List<byte[]>> DataAcquisitionContainer { get; set; }
        public bool IsAcquiring { get; set; }
        public string ChannelName { get; set; }
        public int LastId { get; set; }
        public double CurrentAcquisitionTimeMilliseconds { get; set; }

        public List<DataPointEx> SignalList { get; set; }
        public Queue<List<byte[]>> DataAcquisitionContainerTemp { get; set; }

        /// <summary>
        /// Sends all buffered points in one call and then clears the list, so each point goes out
        /// only once.
        /// </summary>
        public void SendaDataToChromeleon()
        {
            SymbolTableChannel.UpdateDataEx(SignalList.ToArray());
            SignalList.Clear();
        }

        public Channel()
        {
            DataAcquisitionContainer = new Queue<List<byte[]>>();
            DataAcquisitionContainerTemp = new Queue<List<byte[]>>();
            SignalList = new List<DataPointEx>();
            // -1 means no sample has been seen yet; CalculateTime then returns the starting time
            // unchanged.
            LastId = -1;
        }

        public override string ToString()
        {
            return ChannelName;
        }
    }
}
