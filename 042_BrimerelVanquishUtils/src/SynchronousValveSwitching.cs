using System;
using System.Collections.Generic;
using System.Globalization;
using Brimerel.PAQ.Utils;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Manager class used to organize the syncronous switching of two valves with a shared communication link.
    /// </summary>
    public class SynchronousValveSwitching
    {
        /// <summary>
        /// Public constructor of the switching
        /// </summary>
        /// <param name="owner">Device utilizing this syncronous switching.</param>
        /// <param name="commLink">The communication link used to communicate with the device.</param>
        /// <param name="commandNameFirmware">The firmware command used to write the syncronous switching commanr.</param>
        public SynchronousValveSwitching(IDevice owner,IVanquish_CommunicationLink commLink,string commandNameFirmware)
        {
            m_DDKDevice = owner;
            m_CommLink = commLink;
            m_CommandNameFirmware = commandNameFirmware;

            // This dictionary also serves as the lock for m_Values and both request flags.
            m_ValveIndicies = new Dictionary<VanquishModule_Valve,int>();
            // Stays null until the first AddValve. SetValue and UpdateValue return early for
            // unknown valves, so they never touch it before then.
            m_Values = null;

            // SetValue only collects requests. The combined command goes out on the owner's sync
            // event.
            m_DDKDevice.OnSync+=new  RuntimeEventHandler(OnOwnerDeviceSync);
        }

        #region public functions

        /// <summary>
        /// Adds a valve to the syncronous valve switching module.
        /// </summary>
        /// <param name="valveModule">The valve module that should syncronously switch.</param>
        /// <param name="valveIndex">The valve index number in the firmware method string.</param>
        /// <remarks>A switching ie send request is not generated when calling this function.</remarks>
        public void AddValve(VanquishModule_Valve valveModule,int valveIndex)
        {
            lock (m_ValveIndicies)
            {

                // Adding the same valve again only moves it to the new index, and its old slot
                // keeps its value.
                m_ValveIndicies[valveModule] = valveIndex;
                if (m_Values == null)
                {
                    // Sized to the highest index plus one, with 0xff marking a position not yet
                    // known. Example: a first valve at index 2 gives {0xff, 0xff, 0xff}.
                    m_Values = new int[valveIndex + 1];
                    for (int i = 0; i < m_Values.Length; i++)
                    {
                        m_Values[i] = 0xff;
                    }
                } else if (valveIndex >= m_Values.Length) {
                    // Grows to the new highest index and keeps the known values. Example: length 3
                    // and index 4 give length 5, with slots 3 and 4 at 0xff.
                    int[] newValues = new int[valveIndex + 1];
                    System.Array.Copy(m_Values, newValues, m_Values.Length);
                    for (int i= m_Values.Length;i<newValues.Length;i++) 
                    {
                        newValues[i] =0xff;
                    }
                    m_Values=newValues;
                }

                // try to set current value for the valve
                if (valveModule.CurrentValvePosition.HasValue)
                {
                   // Without a known current position the slot stays 0xff, which holds back every
                   // send until SetValue or UpdateValue fills it.
                   m_Values[valveIndex] = valveModule.CurrentValvePosition.Value;
                }

                // set syncronous switching module in valve module
                valveModule.SynchronousSwitching = this;

                // Any pending request is dropped, and the next SetValue with a change raises it
                // again.
                m_SendRequested = false;
            }
        }

        /// <summary>
        /// Sets the new target value for a given valve module.
        /// </summary>
        /// <param name="valveModule">Valve module for which a target value should be set.</param>
        /// <param name="value">Target value to be set.</param>
        /// <param name="logNewValue">Flag that indicates if the new target value should be shown in the log.</param>
        /// <returns>True if the value was accepted.</returns>
        public bool SetValue(VanquishModule_Valve valveModule, int value, bool logNewValue)
        {
            lock (m_ValveIndicies)
            {
                if (!m_ValveIndicies.ContainsKey(valveModule)) { return false; }
                int valveIndex = m_ValveIndicies[valveModule];

                if (valveIndex >= m_Values.Length) { return false; }
                // 0xff is reserved as the unknown marker and cannot be a target.
                if (value == 0xff) { return false; }

                // A send is wanted only when the slot changes from a known position. Setting a
                // slot that was 0xff stores the value but does not send.
                m_SendRequested = m_SendRequested || ((m_Values[valveIndex] != value) && (m_Values[valveIndex] != 0xff));

                m_Values[valveIndex] = value;

                // The command lists every slot, so no send is requested while any slot is still
                // 0xff. Example: {1, 0xff} blocks the send until the second valve is known.
                valveIndex = 0;
                while (valveIndex < m_Values.Length)
                {
                    if (m_Values[valveIndex] == 0xff)
                    {
                        m_SendRequested = false;
                    }

                    valveIndex++;
                }

                // This flag is only set here and stays set until the next send, so one logged
                // change makes the whole combined command logged.
                if (logNewValue)
                {
                    m_LogRequested = true;
                }

            }

            return true;
        }

        /// <summary>
        /// Updates value of given valve module with the actual reported firmware value.
        /// </summary>
        /// <param name="valveModule">Valve module for which a value should be updated.</param>
        /// <param name="value">Actual value to be updated.</param>
        public void UpdateValue(VanquishModule_Valve valveModule,int value)
        {
            lock(m_ValveIndicies)
            {
                if (!m_ValveIndicies.ContainsKey(valveModule)) { return ; }
                int valveIndex= m_ValveIndicies[valveModule];

                if (valveIndex>=m_Values.Length) { return; }

                // Records the position reported by the firmware without requesting a send. Any
                // value is accepted, so writing 0xff here blocks sending again.
                m_Values[valveIndex]=value;
            }

        }

        #endregion

        /// <summary>
        /// called before any sync chromeleon instrument.
        /// </summary>
        /// <param name="args"></param>
        private void OnOwnerDeviceSync(RuntimeEventArgs args)
        {
            // Nothing is sent unless a SetValue call changed a known position since the last send.
            if (m_SendRequested)
            {
                lock (m_ValveIndicies)
                {

                    // Builds name=v0,v1,... With command name X and values {1, 2, 0} this gives
                    // "X=1,2,0".
                    string valveCommand = m_CommandNameFirmware;

                    for (int i = 0; i < m_Values.Length; i++)
                    {
                        if (i == 0)
                        {
                            valveCommand = valveCommand + string.Format("={0}", m_Values[i]);
                        }
                        else
                        {
                            valveCommand = valveCommand + string.Format(",{0}", m_Values[i]);
                        }
                    }

                    // results should be logged into "Errors and Warnings" via VanquishModule_Valve "OnCmd..Callback"
                    m_CommLink.TaskSend(
                        m_LogRequested 
                        ? new VanquishCommPackage(valveCommand, new VanquishCommandCallback(OnSetValvePositionsDoLog))
                        : new VanquishCommPackage(valveCommand, new VanquishCommandCallback(OnSetValvePositionsNoLog)));

                    // Both flags are cleared once the package is queued, not when the reply
                    // arrives. A failed reply does not raise them again.
                    m_SendRequested = false;
                    m_LogRequested = false;
                }
            }
        }


        #region private classes functions

        /// <summary>
        /// valve result callback, to indicate if the new valve position are logged int the event log
        /// </summary>
        private void OnSetValvePositionsDoLog(VanquishCommPackage cmd)
        {
            // The log choice is fixed by which callback is attached, because m_LogRequested is
            // reset right after queuing and may be set again before the reply arrives.
            OnSetValvePositions(cmd, true);
        }

        /// <summary>
        /// valve result callback, to indicate if the new valve position are logged int the event log
        /// </summary>
        private void OnSetValvePositionsNoLog(VanquishCommPackage cmd)
        {
            OnSetValvePositions(cmd, false);
        }

        
        /// <summary>
        /// general valve result callback, to indicate if the new valve position are logged int the event log
        /// </summary>
        /// <param name="cmd">reply from the instrument</param>
        /// <param name="bLogValue">indicate if the target valve position change was logged before and should be confirmed with the actual value of the operation</param>
        private void OnSetValvePositions(VanquishCommPackage cmd, bool bLogValue)
        {
            // Every valve in the group is told the outcome, since one command switched all of
            // them. Results other than Error, Busy and Ok are not passed on to the valves.
            if (cmd.Result == ECommunicationResults.Error)
            {
                // On error each valve gets 0xff as its position, the unknown marker.
                foreach (VanquishModule_Valve commValve in m_ValveIndicies.Keys)
                {
                    // tell valve module that the switch valve command failed.
                    commValve.UpdateValvePositionFromSyncCommand(this, false, 0xff, bLogValue);
                }

                // log the mapped firmware error message, if any,
                // and always step a generic error message.
                string fwError;
                string fwErrorMsg;
                AuditLevel fwErrorLevel;
                // The mapped firmware message is logged only when ParseMessage recognises the
                // reply. The generic message below is logged either way.
                if (ParseErrorMessage.ParseMessage(cmd.Response,
                                                    m_CommLink.FirmwareErrorList,
                                                    out fwError,
                                                    out fwErrorMsg,
                                                    out fwErrorLevel))
                {
                    m_DDKDevice.AuditMessage(fwErrorLevel, fwError);
                }

                m_DDKDevice.AuditMessage(AuditLevel.Error, string.Format(AuditTrailMessages.Err_internal_CouldNotSetParameter, m_CommandNameFirmware));
            } else if (cmd.Result == ECommunicationResults.Busy )
            {
                // valve state is busy, thats no error ... skip!
                foreach (VanquishModule_Valve commValve in m_ValveIndicies.Keys)
                {
                    // tell valve module that the valve is busy.
                    commValve.UpdateValvePositionFromSyncCommand(this, true,0xff, bLogValue);
                }
            }
            else if (cmd.Result == ECommunicationResults.Ok)
            {
                // evaluate the result of the valve switching....
                string[] rxArray = VanquishUtilities.GetStringParametersFromResponse(cmd.Response, VanquishUtilities.StringEncodingMode.None);

                // The reply is read by position, so each valve takes the entry at its own index.
                foreach (VanquishModule_Valve commValve in m_ValveIndicies.Keys)
                {
                    int valveIndex = m_ValveIndicies[commValve];
                    // A reply with fewer entries than the index reports 0xff. An entry that fails
                    // to parse reports 0, because TryParse resets its output on failure.
                    int value=0xff;
                    if (valveIndex<rxArray.Length) {
                        int.TryParse(rxArray[valveIndex], NumberStyles.Any, CultureInfo.InvariantCulture, out value);
                    }

                    // tell valve module that the valve switching was successfull and set, if its also the log request was successfull
                    commValve.UpdateValvePositionFromSyncCommand(this, false, value, bLogValue);
                    
                }
            }
        }
        #endregion
        #region private class data
        private readonly IDevice m_DDKDevice;
        private readonly IVanquish_CommunicationLink m_CommLink;
        private readonly string m_CommandNameFirmware;

        private readonly Dictionary<VanquishModule_Valve, int> m_ValveIndicies;
        private int[] m_Values;
        private bool m_SendRequested;
        private bool m_LogRequested;
        #endregion
    }
}
