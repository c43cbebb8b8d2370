/*
 * Tracks diagnostics progress per instrument ID behind one lock. Broadcast handling adds an entry
 * when diagnostics starts and removes it when the instrument goes idle or diagnostics stops.
 * AddStartInformation and Stop query the entry, then register, compare and clear the start
 * command. The entry must exist before the lookup methods run, because they index the dictionary
 * directly.
 */
namespace Mivotor.Torrerix.DDK.Implementation
{
    using System;
    using System.Collections.Generic;

    using Mivotor.Torrerix.Symbols;

    internal class DiagnosticsState
    {
        internal class State
        {
            public ICommand StartCommand { get; set; }
            /// <summary>
            /// Stays true after RemoveStartCommand clears StartCommand. Only removing the whole
            /// entry resets it, so a second AddStartInformation in the same diagnostics run is
            /// refused.
            /// </summary>
            public bool AddStartInformationCalled { get; set; }
        }

        /// <summary>
        /// A key being present means diagnostics is running on that instrument.
        /// </summary>
        private readonly Dictionary<RunContext_InstrumentID, State> m_States = new Dictionary<RunContext_InstrumentID, State>(2);        
        private readonly object m_StatesLockObj = new Object();

        internal bool DiagnosticsIsRunningOnRTK(RunContext_InstrumentID id)
        {
            lock (this.m_StatesLockObj)
            {
                return this.m_States.ContainsKey(id);
            }
        }

        internal bool AddStartInformationAlreadyCalled(RunContext_InstrumentID id)
        {
            lock (this.m_StatesLockObj)
            {
                // Precondition: an entry exists for id, otherwise the indexer throws
                // KeyNotFoundException. Callers check DiagnosticsIsRunningOnRTK first.
                return this.m_States[id].StartCommand != null;
            }
        }

        internal bool AddStartInformationWasCalled(RunContext_InstrumentID id)
        {
            lock (this.m_StatesLockObj)
            {
                return this.m_States[id].AddStartInformationCalled;
            }
        }

        internal void AddStartCommand(ICommand startCommand)
        {
            // The key is the owning device's instrument map cast to an ID. This matches the cast
            // used by the diagnostics calls, so both resolve to the same entry.
            var id = (RunContext_InstrumentID)DiagnosticsImpl.GetOwnerDevice(startCommand).InstrumentMap;
            lock (this.m_StatesLockObj)
            {
                if (!this.m_States.ContainsKey(id))
                {
                    throw new Exception(string.Format("AddStartCommand: No matching instrument found for the start command {0}.", startCommand.Name));
                }
                this.m_States[id].StartCommand = startCommand;
                this.m_States[id].AddStartInformationCalled = true;
            }
        }

        internal void ThrowIfStartStopDoNotMatch(ICommand startCommand)
        {
            var id = (RunContext_InstrumentID)DiagnosticsImpl.GetOwnerDevice(startCommand).InstrumentMap;

            ICommand actualStartCommand;
            lock (this.m_StatesLockObj)
            {
                actualStartCommand = this.m_States[id].StartCommand;
            }
            // Reference comparison: Stop must pass the very command object that AddStartCommand
            // registered.
            if (actualStartCommand != startCommand)
            {
                throw new InvalidOperationException(string.Format("Command for AddStartInformation and Stop do not match ({0} <> {1})", actualStartCommand.Name, startCommand.Name));
            }
        }

        internal void RemoveStartCommand(ICommand startCommand)
        {
            var id = (RunContext_InstrumentID)DiagnosticsImpl.GetOwnerDevice(startCommand).InstrumentMap;
            lock (this.m_StatesLockObj)
            {
                if (!this.m_States.ContainsKey(id))
                {
                    throw new Exception(string.Format("RemoveStartCommand: No matching instrument found for the start command {0}.", startCommand.Name));
                }
                // Only the command is cleared. The entry and its AddStartInformationCalled flag
                // remain until a broadcast removes the entry.
                this.m_States[id].StartCommand = null;                
            }
        }

        internal void AddInstrumentOnBroadcast(RunContext_InstrumentID id)
        {
            lock (this.m_StatesLockObj)
            {
                if (this.m_States.ContainsKey(id))
                {
                    // A repeated start broadcast is tolerated while no start command is
                    // registered. The existing entry and its flag are kept.
                    if (this.m_States[id].StartCommand != null)
                    {
                        throw new Exception("An additional DiagnosticsStarted broadcast has been detected. This must not have been happened at this time.");
                    }
                }
                else
                {
                    this.m_States.Add(id, new State());
                }
            }
        }

        internal void RemoveInstrumentOnBroadcast(RunContext_InstrumentID id)
        {
            lock (this.m_StatesLockObj)
            {
                // Removing a missing key does nothing, so repeated idle or stopped broadcasts are
                // harmless.
                this.m_States.Remove(id);
            }
        }
    }
}
