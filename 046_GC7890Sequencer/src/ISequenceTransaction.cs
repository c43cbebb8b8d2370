/*
 * Defines the transaction messages that are posted to the Sequencer's queue. Each subclass fixes
 * its ETransaction tag through the protected base constructor and carries the payload that the
 * handler for that tag reads: GC status, broadcast arguments, sample source and index, valve
 * position, or preflight data. The inject and emergency-failed messages carry only the tag.
 * Sequencer.DeCodeTransaction switches on eTransaction and casts to the matching subclass, so each
 * tag must stay paired with its own subclass.
 */
using GC7890Communication;
using GC7890Helper;
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.Symbols;

namespace GC7890Sequencer
{
    /// <summary>
    /// Base of every sequencer message; eTransaction is the only thing the dispatcher inspects
    /// before it casts to the concrete type.
    /// </summary>
    public class SequenceBaseTransaction : ISequenceTransaction  
    {
        protected ETransaction m_ETransaction;

        public ETransaction eTransaction
        {
            get { return m_ETransaction; }
        }
  
        /// <summary>
        /// Only derived classes can set the tag, so every instance is created with a tag that
        /// matches its subclass.
        /// </summary>
        protected SequenceBaseTransaction(ETransaction transaction)
        {
            m_ETransaction = transaction;
        } 

        /// <summary>
        /// Private, so no instance can be built without a tag.
        /// </summary>
        private SequenceBaseTransaction()
        { 
        }
    }

    public class SequenceStatusTransaction : SequenceBaseTransaction
    {
        protected Transaction_HandleGCStatusRequest m_StatusInfo;

        public Transaction_HandleGCStatusRequest GC_StatusInfo
        {
            get { return m_StatusInfo; }
        }
        /// <summary>
        /// Decoded by DeCodeGCStatus, which compares this status with the previous one to derive
        /// state machine events.
        /// </summary>
        public SequenceStatusTransaction(Transaction_HandleGCStatusRequest statusInfo) : base(ETransaction.NEW_STATUS)
        {
            m_StatusInfo = statusInfo; 
        }    
    }

    public class SequenceInjectTransaction : SequenceBaseTransaction
    {
        /// <summary>
        /// Carries no data; the dispatcher only counts it as an inject command and raises
        /// CM_INJECT.
        /// </summary>
        public SequenceInjectTransaction() : base(ETransaction.INJECT)
        {
        }
    }

    public class SequenceBroadCastTransaction : SequenceBaseTransaction
    {
        private BroadcastEventArgs m_BroadCastArgs;
        
        public BroadcastEventArgs BroadCastArgs
        {
            get { return m_BroadCastArgs; }
        }
        /// <summary>
        /// Only the Broadcast kind and InstrumentID of these arguments are read by
        /// DeCodeCmBroadcast.
        /// </summary>
        public SequenceBroadCastTransaction(BroadcastEventArgs broadCastArgs) : base(ETransaction.BROADCAST)
        {
            m_BroadCastArgs = broadCastArgs;
        }
    }
    public class SequenceSampleDataTransaction : SequenceBaseTransaction
    {
        private StartRequestSampleSource m_SampleSource;
        private int m_SampleIndex;
        public StartRequestSampleSource SampleSource
        {
            get { return m_SampleSource; }
        }
        public int SampleIndex
        {
            get { return m_SampleIndex; }
        }
        /// <summary>
        /// The sample index indexes four-element arrays in the Sequencer, so only 0 to 3 are valid;
        /// index 2 is handled as the gas slot.
        /// </summary>
        public SequenceSampleDataTransaction(StartRequestSampleSource sampleSource, int sampleIndex):base(ETransaction.SAMPLE_DATA)
        {
            m_SampleSource = sampleSource;
            m_SampleIndex = sampleIndex;           
        }
    }

    public class SequenceMultiPositionValveTransaction : SequenceBaseTransaction
    {
        private uint m_Position;

        public uint Position
        {
            get { return m_Position; }
        }

        /// <summary>
        /// The position is copied into the pending start request, and no state machine event is
        /// raised for it.
        /// </summary>
        public SequenceMultiPositionValveTransaction(uint position) : base(ETransaction.MULTI_POS_VAVLE)
        {
            m_Position = position;
        }
    }

    public class SequencePreflightTransaction : SequenceBaseTransaction
    {
        PreflightData m_preflightData;

        public PreflightData Preflight_Data
        {
            get { return m_preflightData; }
        }

        public SequencePreflightTransaction(PreflightData preflightData) : base(ETransaction.PREFLIGHT_DATA)
        {
            m_preflightData = preflightData;
        }
    }

    public class SequenceEmergencyCalledTransaction : SequenceBaseTransaction
    {
        PreflightData m_preflightData;

        public PreflightData Preflight_Data
        {
            get { return m_preflightData; }
        }

        /// <summary>
        /// Each of these messages is appended to an emergency list, and the inject counters are
        /// rebuilt from the whole list.
        /// </summary>
        public SequenceEmergencyCalledTransaction(PreflightData preflightData) : base(ETransaction.EMERGENCY_CALLED)
        {
            m_preflightData = preflightData;
        }
    }

    public class SequenceEmergencyFailedTransaction : SequenceBaseTransaction
    {
        /// <summary>
        /// Posted by the Sequencer's five-second emergency timer when it elapses.
        /// </summary>
        public SequenceEmergencyFailedTransaction() : base(ETransaction.EMERGENCY_FAILED)
        {
        }
    }
}
