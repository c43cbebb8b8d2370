/*
 * Exposes a predictive-performance counter as a struct on a DDK device, with a read-only Value,
 * writable Warning and UpperControl limits, a read-only change-date string and an optional reset
 * command. Init must run before anything else: it creates these properties, binds the change date
 * and both limits to fields 0, 5 and 6 of the counter's internal structure, and queues them so
 * that OnStatusChange can refresh them from incoming packages. OnStatusChange also caches two
 * readings, the value at the last reset and the current value of a checked property, and publishes
 * their difference as Value. Limit edits and the reset command are audited in preflight, and at
 * the end of batch preflight Value is compared against the limits.
 */
using CmHelpers;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// A limit struct for predictive performance with two Double properties,
    /// and an OnDone command.
    /// </summary>
    public class VanquishModule_LimitStruct : IVanquish_Module
    {
        private IDriverInfo m_DriverInfo;
        private IVanquish_CommunicationLink m_CommLink;
        private IDevice m_DDKDevice;
        /// <summary>
        /// Holds the symbol-bound properties; OnStatusChange hands every status package to each
        /// entry, in the order Init queued them.
        /// </summary>
        private Queue<IVanquish_Property> m_parameterQueue;
        /// <summary>
        /// Supplies names, help texts, internal symbol names, the scaling factor, the counter type
        /// and the wear-part text used throughout this class.
        /// </summary>
        private PerformanceCounterConfig m_perfCounterCfg;

        //FOR CHROMELEON
        //The internal, but non-visible double type
        private ITypeDouble m_symbolType;
        //Audit level for all elements
        private AuditLevel m_level;

        //The struct container
        private IStruct m_struct;
        //The Value
        private IDoubleProperty m_prop_Value;
        //The Warning
        private Vanquish_PropertyDouble m_prop_Warning;
        //The Limit
        private Vanquish_PropertyDouble m_prop_Limit;
        //The Change Date
        private Vanquish_PropertyString m_prop_ChangeDate;
        //The "Done" command for reset
        private ICommand m_cmd_Done;

        //The last reset value
        private double? m_valueLastReset;
        //The current system value
        private double? m_currentValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="counterCfg">Counter configuration</param>
        /// <param name="level">Audit level for the compound</param>
        /// <param name="symbolType">Internal physical unit converter</param>
        public VanquishModule_LimitStruct(
            PerformanceCounterConfig counterCfg,
            AuditLevel level,
            ITypeDouble symbolType)
        {
            // Only stores the arguments; nothing is created on the device until Init runs.
            m_symbolType = symbolType;
            m_level = level;
            m_perfCounterCfg = counterCfg;
            m_parameterQueue = new Queue<IVanquish_Property>();
        }

        #region IVanquish_Module

        /// <summary>
        /// Initialize the property definitions in Chromeleon and connect to
        /// the Vanquish communication platform.
        /// </summary>
        /// <param name="driverInfo"></param>
        /// <param name="commLink"></param>
        /// <param name="owner"></param>
        public void Init(IDriverInfo driverInfo, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            m_DriverInfo = driverInfo;
            m_CommLink = commLink;
            m_DDKDevice = owner;

            //Create the same double symbol converter in a different environment, otherwise it will throw an exception
            //because we won't be able to save any new value.
            ITypeDouble currentValueUnits = m_symbolType;
            // The copy keeps the range, digits and unit of the given type, so the Off value added
            // below appears only on the two limit properties, while Value keeps the original type
            // in currentValueUnits.
            ITypeDouble dblSymType = m_DriverInfo.DDK.CreateDouble(m_symbolType.Minimum.Value, m_symbolType.Maximum.Value, m_symbolType.Digits);
            dblSymType.Unit = m_symbolType.Unit;
            //Add the Off-option that allows disabling the wear level
            dblSymType.AddNamedValue("Off", 0);

            // The change date is a 12-character string property that users cannot write, audited
            // at the compound's level.
            IStringProperty changeDate = m_DDKDevice.CreateProperty(
                m_perfCounterCfg.lastDateName,
                m_perfCounterCfg.lastDateHelp,
                m_DriverInfo.DDK.CreateString(12)
            );
            changeDate.Writeable = false;
            changeDate.AuditLevel = m_level;

            m_prop_ChangeDate = new Vanquish_PropertyString(changeDate);
            if (m_prop_ChangeDate != null)
            {
                // Bound read-only to field 0 of a prefixed form of the struct's internal name;
                // queueing it means each status package can refresh it.
                m_prop_ChangeDate.InitSymbol(commLink, @"<T>" + m_perfCounterCfg.structInternalName, index: 0, readOnly: true);
                m_parameterQueue.Enqueue(m_prop_ChangeDate);
                AttachCMPredPerformanceAttributes.AddDateFormatAttribute(m_prop_ChangeDate.Property, EDateFormat.StandardDateFormat);
            }

            //Create the structure object for performance stuffs
            m_struct = owner.CreateStruct(m_perfCounterCfg.structName, m_perfCounterCfg.structHelp);
            m_struct.AuditLevel = m_level;

            //Create the "Value" property
            IDoubleProperty valueProp = m_struct.CreateStandardProperty(StandardPropertyID.Value, currentValueUnits);
            valueProp.HelpText = m_perfCounterCfg.structHelp;
            valueProp.Writeable = false;
            valueProp.AuditLevel = m_level;
            // Marks Value with the configured counter type, the same type that sets the comparison
            // direction in OnBatchPreflightEnd.
            AttachCMPredPerformanceAttributes.AddCounterTypeAttribute(valueProp, m_perfCounterCfg.type);
            //Set this property as the default property for evaluation purposes such as "locked" icon etc..
            m_struct.DefaultGetProperty = valueProp;
            m_prop_Value = valueProp;

            //Create the "WarningLevel" property
            IDoubleProperty warningProp = m_struct.CreateStandardProperty(StandardPropertyID.Warning, dblSymType);
            warningProp.Writeable = true;
            warningProp.AuditLevel = m_level;

            //Create the "UpperControlLevel" property
            IDoubleProperty upperControlProp = m_struct.CreateStandardProperty(StandardPropertyID.UpperControl, dblSymType);
            upperControlProp.Writeable = true;
            upperControlProp.AuditLevel = m_level;

            //Create the Vanquish property for warning level, interfacing with its Chromeleon Symbol
            m_prop_Warning = new Vanquish_PropertyDouble(warningProp);
            // Warning maps to field 5 of the counter's internal structure, scaled by the
            // configured factor with no offset.
            m_prop_Warning.InitSymbol(commLink, m_perfCounterCfg.structInternalName, index: 5, readOnly: false, offset: 0.0, factor: m_perfCounterCfg.factor);
            m_parameterQueue.Enqueue(m_prop_Warning);
            //Add the validator for preflight
            m_prop_Warning.PreflightValueToUpdate += PerfLimits_PreflightValueToUpdate;

            m_prop_Limit = new Vanquish_PropertyDouble(upperControlProp);
            // UpperControl maps to field 6 of the same structure. Both limits share one preflight
            // handler, which only audits missing user rights.
            m_prop_Limit.InitSymbol(commLink, m_perfCounterCfg.structInternalName, index: 6, readOnly: false, offset: 0.0, factor: m_perfCounterCfg.factor);
            m_parameterQueue.Enqueue(m_prop_Limit);
            //Add the validator
            m_prop_Limit.PreflightValueToUpdate += PerfLimits_PreflightValueToUpdate;

            //Create the "Done" command for resetting the counter in Vanquish
            if (string.IsNullOrEmpty(m_perfCounterCfg.resetCmdName))
                m_cmd_Done = null;
            else
            {
                // The command exists only when a reset name is configured; otherwise m_cmd_Done
                // stays null and neither handler is attached.
                m_cmd_Done = m_DDKDevice.CreateCommand(m_perfCounterCfg.resetCmdName, m_perfCounterCfg.resetCmdHelp);
                m_cmd_Done.AuditLevel = m_level;
                m_cmd_Done.OnCommand += OnServiceDoneCommand;
                m_cmd_Done.OnPreflightCommand += OnPreflightServiceDoneCommand;
            }

            //Attach to the batch-preflight end-event to finalize checkings on limits
            m_DDKDevice.OnBatchPreflightEnd += OnBatchPreflightEnd;
        }

        /// <summary>
        /// A connect request per module
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            // Connect, Disconnect and ReadyForInject always report success, because this module
            // has nothing of its own to open or prepare.
            return true;
        }

        /// <summary>
        /// A disconnect request per module
        /// </summary>
        /// <returns></returns>
        public bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Request from CMDRV to get ready for inject
        /// </summary>
        /// <returns></returns>
        public bool ReadyForInject()
        {
            return true;
        }

        /// <summary>
        /// Return the module name, mainly for logging purposes
        /// </summary>
        /// <returns></returns>
        public string ModuleName()
        {
            // Always returns an empty string.
            return "";
        }

        /// <summary>
        /// DDK device exposure towards the driver (IVanquish_Module_Control)
        /// </summary>
        public IDevice DDKDevice
        {
            get { return m_DDKDevice; }
        }

        /// <summary>
        /// Update request for each module got from the device state thread
        /// </summary>
        /// <param name="package"></param>
        public void OnStatusChange(VanquishCommPackage package)
        {
            // Every queued property receives each package, whichever property the package comes
            // from.
            foreach (IVanquish_Property par in m_parameterQueue)
            {
                if (par != null)
                    par.UpdateParameter(package);
            }

            if (package.IsStatusFromProperty(m_perfCounterCfg.structInternalName))
            {
                // Field 3 of the counter's own structure response is the reading at the last
                // reset; dividing it by the factor puts it on the same scale as the limits.
                int? lastResetValue = VanquishUtilities.GetIntParameterFromResponse(package.Response, index: 3);
                m_valueLastReset = lastResetValue != null ? (double)(lastResetValue.Value / m_perfCounterCfg.factor) : (double?)null;
            }
            else if (package.IsStatusFromProperty(m_perfCounterCfg.checkedPropertyInternalName))
            {
                int? currentValue = VanquishUtilities.GetIntParameterFromResponse(package.Response);
                // Both cached readings persist between packages, so Value is recomputed on every
                // call from the latest of each. For example, a current reading of 500 and a
                // last-reset reading of 380 give a Value of 120, and Value becomes null while
                // either reading is still missing.
                m_currentValue = currentValue != null ? (double)(currentValue.Value / m_perfCounterCfg.factor) : (double?)null;
            }

            //Calculate now the subtraction for RdOnly value, if we have both
            if (m_currentValue != null && m_valueLastReset != null)
                m_prop_Value.Update(m_currentValue - m_valueLastReset);
            else
                m_prop_Value.Update((double?)null);
        }

        /// <summary>
        /// Port revocation needs no action for this module.
        /// </summary>
        public void OnRevoked(IPort_User port) { }

        public IEnumerable<IVanquish_Module> ChildModules
        {
            // Returns null rather than an empty sequence, since the counter has no child modules.
            get { return null; }
        }

        #endregion

        #region :private

        /// <summary>
        /// Event handler for the end of the batch preflight. Audits when the counter value
        /// exceeds the limit or the warning level.
        /// </summary>
        /// <param name="args"></param>
        private void OnBatchPreflightEnd(BatchPreflightEventArgs args)
        {
            // Checks for the final warning settings, we don't want warning "kicks in" before limit
            //
            if (m_prop_Value != null && m_prop_Value.Value != null)
            {
                // A Main counter trips when it rises above a limit; any other type trips when it
                // falls below one. For example, with a multiplier of -1, a Value of 20 and a limit
                // of 50 give -20 > -50, so the limit audit is raised.
                double multiplier = m_perfCounterCfg.type == PredPerfCounterType.Main ? 1.0 : -1.0;
                // A missing limit, or one at or below zero (which includes the Off value 0), skips
                // both checks, so the warning is never evaluated without an active limit.
                if (m_prop_Limit != null && m_prop_Limit.Property.Value != null && m_prop_Limit.Property.Value > 0.0)
                {
                    //
                    // Limit check
                    // ----------------
                    if (multiplier * m_prop_Value.Value > multiplier * m_prop_Limit.Property.Value)
                    {
                        // The message is filled with the struct name, the Value and the limit
                        // (each followed by Value's unit), and the wear part.
                        string msg = string.Format(AuditTrailMessages.Err_PF_PredPerf_Counter_Limit,
                                                    m_perfCounterCfg.structName,
                                                    (m_prop_Value.Value.Value.ToString() + " " + m_prop_Value.DataType.Unit),
                                                    (m_prop_Limit.Property.Value.Value.ToString() + " " + m_prop_Value.DataType.Unit),
                                                    m_perfCounterCfg.wearPart);
                        // The audit key joins the driver ID, the message id and the struct name
                        // with dots.
                        m_DDKDevice.AuditMessage(AuditLevel.Warning, msg,
                                                    string.Join(".", new string[] { m_DriverInfo.DriverID, "Err_PF_PredPerf_Counter_Limit", m_struct.Name }));
                        // Returning here means a run yields at most one audit, and an exceeded
                        // limit takes precedence over the warning.
                        return;
                    }
                    //
                    //  Warning limit check
                    //------------------------------
                    if (m_prop_Warning != null && m_prop_Warning.Property.Value != null && m_prop_Warning.Property.Value > 0.0
                        && multiplier * m_prop_Value.Value > multiplier * m_prop_Warning.Property.Value)
                    {
                        // This is reached only when the limit is not exceeded; a warning level at
                        // or below zero is ignored.
                        string msg = string.Format(AuditTrailMessages.Warn_PF_PredPerf_Counter_Limit,
                                                    m_perfCounterCfg.structName,
                                                    (m_prop_Value.Value.Value.ToString() + " " + m_prop_Value.DataType.Unit),
                                                    (m_prop_Limit.Property.Value.Value.ToString() + " " + m_prop_Value.DataType.Unit),
                                                    m_perfCounterCfg.wearPart);
                        m_DDKDevice.AuditMessage(AuditLevel.Warning, msg,
                                                    string.Join(".", new string[] { m_DriverInfo.DriverID, "Warn_PF_PredPerf_Counter_Limit", m_struct.Name }));
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Event handler for OnPreflightDone
        /// </summary>
        /// <param name="args"></param>
        private void OnPreflightServiceDoneCommand(CommandEventArgs args)
        {
            // Preflight of the reset command only writes a warning audit naming the struct.
            string auditText = string.Format(AuditTrailMessages.Warn_PF_ResetCounterCommand, m_perfCounterCfg.structName);
            m_DDKDevice.AuditMessage(AuditLevel.Warning, auditText);
        }

        /// <summary>
        /// Event handler function for the warning and error-limit properties as they require special
        /// plausibility checking
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void PerfLimits_PreflightValueToUpdate(object sender, ValueUpdatedEventArgs args)
        {
            // Both limit properties route here, so the same rights check applies to Warning and
            // UpperControl.
            CheckChangeLimitPrivileges(args.RunContext.UserInfo);
        }

        /// <summary>
        /// Perform the "Done" command
        /// </summary>
        /// <param name="args"></param>
        private void OnServiceDoneCommand(CommandEventArgs args)
        {
            // The package carries the running user's name in double quotes as its parameter and is
            // sent through the link; its outcome arrives later in OnServiceDoneCommandCallback.
            VanquishCommPackage comPackage = new VanquishCommPackage(m_perfCounterCfg.resetCmdInternalName,
            "\"" + args.RunContext.UserInfo.Name + "\"", OnServiceDoneCommandCallback);
            m_CommLink.TaskSend(comPackage);
        }

        /// <summary>
        /// Call-back for the "Done" command to audit some warnings and/or errors
        /// </summary>
        /// <param name="package"></param>
        private void OnServiceDoneCommandCallback(VanquishCommPackage package)
        {
            // Nothing is audited for a null package or an Ok result.
            if (package != null && package.Result != ECommunicationResults.Ok)
            {
                AuditLevel level = AuditLevel.Error;

                // These defaults cover results other than Ok and Error; for an Error result, the
                // firmware error list supplies the message and the audit level instead.
                string message = AuditTrailMessages.Err_UnknownResponse;
                string messageType = "generic";
                if (package.Result == ECommunicationResults.Error)
                {
                    ParseErrorMessage.ParseMessage(package.Response, m_CommLink.FirmwareErrorList, out message, out messageType, out level);
                }
                m_DDKDevice.AuditMessage(level, string.Format(AuditTrailMessages.Err_Reset_LimitCounter, m_perfCounterCfg.wearPart, message));
            }
        }

        /// <summary>
        /// Check the rights on limit changes
        /// </summary>
        /// <param name="ui"></param>
        private void CheckChangeLimitPrivileges(IUserInfo ui)
        {
            // A user without the performance-limit permission gets a Security-level audit entry
            // naming that user; the method itself neither throws nor returns a result.
            if (!ui.MayChangePerformanceLimit)
            {
                m_DDKDevice.AuditMessage(AuditLevel.Security, string.Format(AuditTrailMessages.Err_PF_NoUserRights_LimitChange, ui.Name));
            }
        }

        #endregion
    }
}
