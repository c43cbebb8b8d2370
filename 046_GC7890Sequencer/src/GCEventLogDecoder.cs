/*
 * Turns the instrument status's circular event log into sequencer events, delivering each new
 * entry once. The first call that sees a non-empty log only records where the newest entry sits.
 * Later calls walk forward, with wrap-around, from that stored position to the current newest
 * entry. Along the way, fault, warning and shutdown entries are written to the sequencer's audit
 * trail, and only run-ended entries become FSMEvent values. m_LastIndex is the state carried
 * between calls, so one instance must be polled for the life of one log.
 */
using System;
using System.Collections.Generic;

using Mivotor.Torrerix.Symbols;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;

namespace GC7890Sequencer
{
    internal  class GCEventLogDecoder
    {
        private Sequencer  m_Sequencer=null;
        /// <summary>
        /// Null means the decoder has not yet synchronized with the log. Otherwise it holds the
        /// index of the last entry already handled.
        /// </summary>
        private int?       m_LastIndex = null; 

        internal GCEventLogDecoder(Sequencer sequencer)
        {
            m_Sequencer = sequencer;
        }

        #region Private functions used to interact with the Sequencer

        private void AuditMessage(AuditLevel level, string sMsg)
        {
            // With no sequencer, audit messages are dropped rather than raising an error.
            if (m_Sequencer == null)
            {
                return;
            }
            m_Sequencer.AuditMessage(level, sMsg);
        }

        private int NextIndex(int CurrentIndex, int Boundary)
        {
            // The index wraps to zero at the end of the array; for example, index 3 with Boundary
            // 4 gives 0.
            return (++CurrentIndex) % Boundary;
        }

        #endregion

        internal List<FSMEvent> DecodeGCEventLog(Agilent.Analytical.WS7890.Client.Status GC_Status)
        {
            List<FSMEvent> generatedEventList = new List<FSMEvent>();

            Agilent.Analytical.WS7890.Client.EventUnion[] StatusEventList = GC_Status.Events;

            if (StatusEventList == null)
            {   
                // No GC EventLog
                return generatedEventList;
            }

            // Initial call of this Function
            if (m_LastIndex == null)
            {
                // In this case LastIndex indicates the Tail for the GC circular EventLog
                m_LastIndex = FindLastIndex(StatusEventList);
                // Entries already in the log on the first call are never decoded. If the array is
                // empty, FindLastIndex returns null, so the next call again counts as the first.
                return generatedEventList;
            }

            //
            // 1. Determine Tail of the GC EventLog
            //
            //   *   If head==tail then No NEW Events
            //   *   Else Retrieved New GC Events
            //

            int Tail = FindLastIndex(StatusEventList).Value;
            // The stored index points at an entry that was already handled, so it is treated as
            // the start of the range but is itself skipped.
            int Head = m_LastIndex.Value;

            if (Head == Tail)
            {
                // No new event
                return generatedEventList;
            }
   
            //
            // 2. Process ALL the last new GC EventLog 
            // 

            // *** Pseudo code from Interface Control Document ***
            //
            // Case 1
            //  if head<tail
            //      process(events[head]...events[tail])
            //  end if
            //
            // Case 2
            //  if tail<head
            //      process(events[head]...events[event_size])
            //      process(events[0]...      events[tail])
            //  end if

            while (m_LastIndex != Tail)
            {
                // The index is advanced before the read, so the old head is not processed twice.
                // For example, with head 3, tail 1 and length 4, the loop reads indices 0 and then
                // 1.
                m_LastIndex = NextIndex(m_LastIndex.Value, StatusEventList.Length);
                System.Diagnostics.Trace.WriteLine("Processing index: "+ m_LastIndex);
                FSMEvent? ev = ProcessEvent(StatusEventList[m_LastIndex.Value], GC_Status);
                if (ev != null)
                {
                    generatedEventList.Add(ev.Value);
                }
            }

            return generatedEventList;
        }


        #region Private functions to retrieve information from GS EventLog

        private FSMEvent? ProcessEvent(Agilent.Analytical.WS7890.Client.EventUnion NewEvent, Agilent.Analytical.WS7890.Client.Status GC_Status)
        {
            FSMEvent? ev = null;

            // Event kinds without a case here produce no FSMEvent and no audit message.
            switch (NewEvent.Event)
            {
                case EventNotificationEnum.Fault:
                    {
                        // The result is discarded. This handler, like the warning and shutdown
                        // handlers, only audits and returns null.
                        HandleFaultEvent(NewEvent);
                        break;
                    }
                case EventNotificationEnum.Warn:
                    {
                        HandleWarningEvent(NewEvent);
                        break;
                    }
                case EventNotificationEnum.ShutDown:
                    {
                        ev = this.HandleShutDownEvent(NewEvent);
                        break;
                    }
                case EventNotificationEnum.RunEnded:
                    {
                        ev = this.HandleRunEndedEvent(NewEvent, GC_Status);
                        break;
                    }
            }

            return ev;
        }

        private FSMEvent? HandleFaultEvent(Agilent.Analytical.WS7890.Client.EventUnion NewEvent)
        {
            FSMEvent? ev = null;
            // An item that is not a WFSType is skipped without any audit message.
            Agilent.Analytical.WS7890.Client.WFSType CM_Fault = NewEvent.Item as WFSType;
            if (CM_Fault != null)
            {
                int EventCode = CM_Fault.Event;

                // The entry's code selects a format string from the translator table, and the
                // entry's value is filled into it. A second message then marks the entry as a
                // fault, at error level.
                AuditMessage(AuditLevel.Message, String.Format(GCEventLogTranslator.Table[EventCode], CM_Fault.Value));
                AuditMessage(AuditLevel.Error, Properties.SequencerResources.ERR_FAULT_EVENT);
            }

            return ev;
        }
        private FSMEvent? HandleWarningEvent(Agilent.Analytical.WS7890.Client.EventUnion NewEvent)
        {
            FSMEvent? ev = null;
            Agilent.Analytical.WS7890.Client.WFSType CM_Fault = NewEvent.Item as WFSType;
            if (CM_Fault != null)
            {
                int EventCode = CM_Fault.Event;

                // Same two-message pattern as faults, except that the warning notice is logged at
                // message level rather than error level.
                AuditMessage(AuditLevel.Message, String.Format(GCEventLogTranslator.Table[EventCode], CM_Fault.Value));
                AuditMessage(AuditLevel.Message, Properties.SequencerResources.ERR_WARNING_EVENT);
            }
            return ev;
        }
        private FSMEvent? HandleShutDownEvent(Agilent.Analytical.WS7890.Client.EventUnion NewEvent)
        {
            FSMEvent? ev = null;
            Agilent.Analytical.WS7890.Client.WFSType CM_Fault = NewEvent.Item as WFSType;
            if (CM_Fault != null)
            {
                int EventCode = CM_Fault.Event;

                AuditMessage(AuditLevel.Message, String.Format(GCEventLogTranslator.Table[EventCode], CM_Fault.Value));
                // A shutdown is audited at error level but returns no FSMEvent, since ev is never
                // assigned.
                AuditMessage(AuditLevel.Error, Properties.SequencerResources.ERR_SHUTDOWN_EVENT);
            }
            return ev;
        }

        private FSMEvent? HandleRunEndedEvent(Agilent.Analytical.WS7890.Client.EventUnion NewEvent, Agilent.Analytical.WS7890.Client.Status GC_Status)
        {
            // ALS failure code reported when the operation was cancelled by an ALS request
            const int AlsOperationCancelledByAlsRequest = 104;

            FSMEvent? ev = null;

            // Check if the Run has been ended due to "Stop'ed by user"
            Agilent.Analytical.WS7890.Client.EventUnionRunEnded CM_RunEnded = NewEvent.Item as EventUnionRunEnded;

            // An item of any other type yields no event.
            if (CM_RunEnded != null)
            {
                // Verify if RunEnded was due to "Stopped by user"
                if (CM_RunEnded.StopKeyPressed)
                {
                    // A run stopped because of an ALS cancel request raises no event
                    if (GC_Status.ALS == null || GC_Status.ALS.FailureCode != AlsOperationCancelledByAlsRequest)
                    {
                        // An event is raised when no ALS status is present or its failure code
                        // differs from the cancel code. A stop caused by an ALS cancel request
                        // yields nothing.
                        ev = FSMEvent.GC_EVENLOG_RUNENDED_STOPINVOKED;
                    }
                }
                else 
                {
                    ev = FSMEvent.GC_EVENLOG_RUNENDED_NORMALLY;
                }
            }

            return ev;
        }   

        private int? FindLastIndex(Agilent.Analytical.WS7890.Client.EventUnion[] StatusEventList)
        {
            if (StatusEventList == null)
            {
                return null;
            }
            if (StatusEventList.Length == 0)
            {
                return null;
            }

            // Every entry is compared with entry 0, not with its neighbour. With timestamps 50,
            // 60, 10, 20, the first entry older than entry 0 is at index 2, so 1 is returned as
            // the newest position.
            uint LastTimeStamp = StatusEventList[0].TimeStamp;

            for (int Ndx = 0; Ndx < StatusEventList.Length; Ndx++)
            {
                if (StatusEventList[Ndx].TimeStamp < LastTimeStamp)
                {
                    // Index 0 can never match here, because its timestamp equals itself, so the
                    // result is never negative.
                    return (Ndx - 1);
                }
            }

            // Last 
            return (StatusEventList.Length-1);
  
        }
        #endregion

    }
}
