/*
 * Builds a DDK struct on the owning device that holds a read-only last-date string, warning and
 * limit interval values, and optionally an operator name and a grace period, plus an optional
 * reset command. The Has and Is flags must be set between the constructor and Init, because Init
 * reads them to decide which symbols to create. Controller status packages reach each queued
 * Vanquish property through OnStatusChange, and packages for the struct's internal name also
 * refresh the last date and the integer kept from it. At batch preflight end that integer, the
 * limit, warning and grace values and the configured factor decide which audit message, if any, is
 * raised. The reset command checks rights and then sends the user name to the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using System.Globalization;
using Brimerel.Vanquish.Utils.Properties;
using CmHelpers;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// The VanquishModule_IntervalStruct provides a standard struct layout in DDK including symbols to
    /// address the last date of a change, its limits and the reset command
    /// </summary>
    public class VanquishModule_IntervalStruct : IVanquish_Module
    {
        /// <summary>
        /// Read only by Init, so setting it after Init creates no operator symbol.
        /// </summary>
        public bool HasOperator
        {
            get { return m_bHasOperator; }
            set { m_bHasOperator = value; }
        }

        /// <summary>
        /// Read by Init to create the grace symbol, and again at each batch preflight end to choose
        /// between the plain warning and the grace handling.
        /// </summary>
        public bool HasGrace
        {
            get { return m_bHasGrace; }
            set { m_bHasGrace = value; }
        }

        /// <summary>
        /// Selects which user right guards interval changes and whether the reset command needs
        /// MayApproveQualification; Init also uses it to set the limit help text.
        /// </summary>
        public bool IsQualification
        {
            get { return m_bIsQualification; }
            set { m_bIsQualification = value; }
        }

        /// <summary>
        /// Only changes the warning help text, and only when set before Init.
        /// </summary>
        public bool IsService
        {
            get { return m_bIsService; }
            set { m_bIsService = value; }
        }

        /// <summary>
        /// Decides how string properties are encoded before being sent to the instrument controller. Default is EscapeOnly.
        /// </summary>
        public VanquishUtilities.StringEncodingMode EncodingMode
        {
            get { return m_EncodingMode; }
            // Applied to the operator symbol during Init and to the user name each time the reset
            // command runs, so a change after Init affects only the reset.
            set { m_EncodingMode = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="counterCfg">Free text to create struct symbol, help message and identifier</param>
        /// <param name="level">User access level for struct symbol</param>
        /// <param name="limitType">Symbol type to define limits</param>
        public VanquishModule_IntervalStruct(PerformanceIntervalConfig counterCfg,
                                                AuditLevel level,
                                                ITypeDouble limitType)
        {
            // Only used as a template in Init, which reads Minimum.Value and Maximum.Value, so
            // both must be set before Init runs.
            m_limitSymbolType = limitType;
            m_level = level;
            m_perfCounterCfg = counterCfg;
            // Holds every Vanquish property that receives controller status: operator (optional),
            // warning, limit, then grace (optional).
            m_parameterQueue = new Queue<IVanquish_Property>();
            // All four flags start false, so a module with no further setup has neither an
            // operator nor a grace symbol.
            m_bHasOperator = false;
            m_bHasGrace = false;
            m_bIsQualification = false;
            m_bIsService = false;
            m_EncodingMode = VanquishUtilities.StringEncodingMode.EscapeOnly;
        }

        /// <summary>
        /// Init counter struct
        /// </summary>
        /// <param name="driverInfo">Interface to Vanquish driver base including DDK object</param>
        /// <param name="commLink">Communication interface of module</param>
        /// <param name="owner">IDevice object of module</param>
        public void Init(IDriverInfo driverInfo, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            m_DriverInfo = driverInfo;
            m_CommLink = commLink;
            m_DDKDevice = owner;

            // Twelve characters are enough for the date text written into the last-date symbol.
            ITypeString strType = m_DriverInfo.DDK.CreateString(STR_PROP_LENGTH);
            // One double type is shared by the warning, limit and grace symbols, with range,
            // digits and unit copied from the constructor's template.
            ITypeDouble doubleType = m_DriverInfo.DDK.CreateDouble(m_limitSymbolType.Minimum.Value, m_limitSymbolType.Maximum.Value, m_limitSymbolType.Digits);
            doubleType.Unit = m_limitSymbolType.Unit;
            // The value 0 shows as "None"; a limit or warning of 0 also switches off the matching
            // check in OnBatchPreflightEnd, since both must be greater than 0.
            doubleType.AddNamedValue("None", 0.0);

            m_struct = owner.CreateStruct(m_perfCounterCfg.structName, m_perfCounterCfg.structHelp);
            m_prop_LastDate = m_struct.CreateStandardProperty(StandardPropertyID.LastQualification, strType);
            m_prop_LastDate.HelpText = m_perfCounterCfg.structHelp;
            // The last date is never set by users; it changes only through OnStatusChange.
            m_prop_LastDate.Writeable = false;
            m_prop_LastDate.AuditLevel = m_level;
            m_prop_LastDate.AddDateFormatAttribute(EDateFormat.Date);
            m_struct.AuditLevel = m_level;
            // Reading the struct itself therefore returns the last date.
            m_struct.DefaultGetProperty = m_prop_LastDate;

            if (m_bHasOperator)
            {
                // 1. Operator
                IStringProperty symbolOperator = m_struct.CreateStandardProperty(StandardPropertyID.LastQualificationUser, m_DriverInfo.DDK.CreateString(OperatorNameLength));
                symbolOperator.AuditLevel = m_level;
                m_prop_Operator = new Vanquish_PropertyString(symbolOperator);
                if (m_prop_Operator != null)
                {
                    // The operator symbol is created writable, and its string is encoded with the
                    // current EncodingMode.
                    m_prop_Operator.InitSymbol(commLink, m_perfCounterCfg.structInternalName, 2, readOnly : false, encodingMode : m_EncodingMode);
                    m_parameterQueue.Enqueue(m_prop_Operator);
                }
            }
            // 2. Warning and 5. Limit Clone Properties for the Struct
            bool bWriteable = m_perfCounterCfg.canUpdateLimits;
            // The warning is shown in days:hours:minutes:seconds form.
            IDoubleProperty propWarning = m_struct.CreateStandardProperty(StandardPropertyID.QualificationWarningLevel, doubleType);
            propWarning.Writeable = bWriteable;
            propWarning.AddIntervalFormatAttribute(EIntervalFormat.DddColonHhColonMiColonSeManySeconds);
            // The privilege check is attached only when the config allows limit updates; otherwise
            // the symbol cannot be written at all.
            if (propWarning.Writeable == true)
            {
                propWarning.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightChangeIntervalSettings);
            }
            propWarning.AuditLevel = m_level;
            if (m_bIsService)
            {
                propWarning.HelpText = Resources.HID_SerivceWarningLevel;
            }
            // The limit is shown in total hours, minutes and seconds.
            IDoubleProperty propLimit = m_struct.CreateStandardProperty(StandardPropertyID.QualificationIntervalLength, doubleType);
            propLimit.Writeable = bWriteable;
            propLimit.AddIntervalFormatAttribute(EIntervalFormat.TotalHoursMiSe);
            if (propLimit.Writeable == true)
            {
                propLimit.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightChangeIntervalSettings);
            }
            propLimit.AuditLevel = m_level;
            if (m_bIsQualification)
            {
                propLimit.HelpText = Resources.HID_QualificationInterval;
            }

            // 3. Create Vanquish_Parameters for signal updates
            m_prop_Warning = new Vanquish_PropertyDouble(propWarning);
            // The read-only flag mirrors canUpdateLimits, and the config factor scales values
            // exchanged with the controller.
            m_prop_Warning.InitSymbol(commLink, m_perfCounterCfg.structInternalName, 5, !bWriteable, 0, m_perfCounterCfg.factor);
            // Enqueued so OnStatusChange passes it controller updates.
            m_parameterQueue.Enqueue(m_prop_Warning);
            // register to vanquish property events
            m_prop_Warning.ValueToUpdate += new ValueUpdatedEventHandler(OnCheckChangeIntervalPrivileges);

            // Set up like the warning symbol; OnBatchPreflightEnd reads its Property.Value.
            m_prop_Limit = new Vanquish_PropertyDouble(propLimit);
            m_prop_Limit.InitSymbol(commLink, m_perfCounterCfg.structInternalName, 6, !bWriteable, 0, m_perfCounterCfg.factor);
            m_parameterQueue.Enqueue(m_prop_Limit);
            // register to vanquish property events
            m_prop_Limit.ValueToUpdate += new ValueUpdatedEventHandler(OnCheckChangeIntervalPrivileges);

            // Without this symbol, m_prop_GracePeriod stays null, and the grace branch of
            // OnBatchPreflightEnd cannot match.
            if (m_bHasGrace)
            {
                // 4. Clone Grace Period time indicator struct
                IDoubleProperty propGrace = m_struct.CreateStandardProperty(StandardPropertyID.QualificationGracePeriod, doubleType);
                propGrace.AuditLevel = m_level;
                m_prop_GracePeriod = new Vanquish_PropertyDouble(propGrace);
                // Follows the same read-only rule and factor as the warning and limit.
                m_prop_GracePeriod.InitSymbol(commLink, m_perfCounterCfg.structInternalName, 4, !bWriteable, 0, m_perfCounterCfg.factor);
                m_parameterQueue.Enqueue(m_prop_GracePeriod);
                propGrace.AddIntervalFormatAttribute(EIntervalFormat.DddColonHhColonMiColonSeManySeconds);
                // Writeable is not set on the grace symbol here, so the preflight handler is
                // attached only if the created symbol already reports itself writable.
                if (propGrace.Writeable == true)
                {
                    propGrace.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightChangeIntervalSettings);
                }
                // register to vanquish property events
                m_prop_GracePeriod.ValueToUpdate += new ValueUpdatedEventHandler(OnCheckChangeIntervalPrivileges);
            }

            // Define Reset command
            if (!String.IsNullOrEmpty(m_perfCounterCfg.resetCmdName))
            {
                // Created only when a reset command name is configured; otherwise m_cmd_Done stays
                // null and no reset exists.
                m_cmd_Done = m_DDKDevice.CreateCommand(m_perfCounterCfg.resetCmdName, m_perfCounterCfg.resetCmdHelp);
                // Execution sends the reset, while the preflight handler only audits the rights
                // outcome.
                m_cmd_Done.OnCommand += new CommandEventHandler(OnServiceDoneCommand);
                m_cmd_Done.OnPreflightCommand += new CommandEventHandler(OnPreflightServiceDoneCommand);
                m_cmd_Done.AuditLevel = m_level;
            }

            // Subscribed on every Init, whether or not a limit exists; the handler itself skips
            // the check when no limit is set.
            m_DDKDevice.OnBatchPreflightEnd += new BatchPreflightEventHandler(OnBatchPreflightEnd);
        }

        /// <summary>
        /// Empty. Do not use
        /// </summary>
        /// <returns>true</returns>
        public bool Connect()
        {
            // Returns true without doing anything.
            return true;
        }

        /// <summary>
        /// Empty. Do not use
        /// </summary>
        /// <returns>true</returns>
        public bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Empty. Do not use
        /// </summary>
        /// <returns>true</returns>
        public bool ReadyForInject()
        {
            return true;
        }

        /// <summary>
        /// Empty. Do not use
        /// </summary>
        public string ModuleName()
        {
            // Always returns an empty name.
            return "";
        }

        /// <summary>
        /// Return the DDK object for this module.
        /// </summary>
        public IDevice DDKDevice
        {
            get { return m_DDKDevice; }
        }

        /// <summary>
        /// called for signal updates sent from the controller
        /// </summary>
        /// <param name="package">sent command</param>
        public void OnStatusChange(VanquishCommPackage package)
        {
            // No filtering happens here; each queued property receives every package and decides
            // itself whether it applies.
            foreach (IVanquish_Property param in m_parameterQueue)
            {
                if (param != null)
                {
                    param.UpdateParameter(package);
                }
            }

            // Only packages for the struct's own internal name carry the last date.
            if (package.IsStatusFromProperty(m_perfCounterCfg.structInternalName) == true)
            {
                // Parameter 0 is read without decoding, because it is parsed as a number next.
                string lastQualification = VanquishUtilities.GetStringParameterFromResponse(package.Response, 0, VanquishUtilities.StringEncodingMode.None);
                if (m_prop_LastDate != null)
                {
                    try
                    {
                        // An empty value leaves both the stored integer and the date symbol
                        // unchanged.
                        if (!String.IsNullOrEmpty(lastQualification))
                        {
                            // A non-numeric or out-of-range value throws here, and the empty catch
                            // swallows it, leaving the old last date. If formatting throws after
                            // this assignment, the integer is already updated but the date symbol
                            // is not.
                            m_internalLastDate = Convert.ToInt32(lastQualification, CultureInfo.InvariantCulture);
                            m_prop_LastDate.Update(VanquishUtilities.GetDateFormatFromString(lastQualification));
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// No action is taken when a port is revoked.
        /// </summary>
        public void OnRevoked(IPort_User port)
        {
            // not needed here
        }

        public IEnumerable<IVanquish_Module> ChildModules
        {
            // Callers must handle null, since there are no child modules.
            get { return null; }
        }

        /// <summary>
        /// Internal routine: check limit change privileges before applying limits 
        /// </summary>
        /// <param name="args">dummy</param>
        /// <remarks>It is applied to all counters and limits within the module.</remarks>
        private void OnPreflightChangeIntervalSettings(SetPropertyEventArgs args)
        {
            // A missing right is reported as an Error audit message here instead of being
            // rethrown.
            try
            {
                CheckChangeIntervalPrivileges(args.RunContext.UserInfo);
            }
            catch (Exception ex)
            {
                m_DDKDevice.AuditMessage(AuditLevel.Error, ex.Message);
            }
        }

        /// <summary>
        /// Internal routine: check limit change privileges before applying limits 
        /// </summary>
        /// <param name="sender">dummy</param>
        /// <param name="evArgs">dummy</param>
        /// <remarks>It is applied to all counters and limits within the module.</remarks>
        private void OnCheckChangeIntervalPrivileges(object sender, ValueUpdatedEventArgs evArgs)
        {
            // Unlike the preflight path, an exception from the check is not caught here and goes
            // back to whoever raised ValueToUpdate.
            CheckChangeIntervalPrivileges(evArgs.RunContext.UserInfo);
        }

        private void CheckChangeIntervalPrivileges(IUserInfo ui)
        {
            // Non-qualification counters need MayChangePerformanceLimit, and qualification
            // counters need MayChangeQualificationInterval; the message includes the user's name.
            if (m_bIsQualification == false)
            {
                if (ui.MayChangePerformanceLimit == false)
                {
                    throw new Exception(String.Format(AuditTrailMessages.Err_PF_NoUserRights_LimitChange, ui.Name));
                }
            }
            else
            {
                if (ui.MayChangeQualificationInterval == false)
                {
                    throw new Exception(String.Format(AuditTrailMessages.Err_PF_NoUserRights_IntervalChange, ui.Name));
                }
            }
        }

        /// <summary>
        /// Internal routine: Preflight check for limit exceedances. Show warning or throw error depending on currently set grace period
        /// </summary>
        /// <param name="args">Standard batch preflight evnet arguments</param>
        private void OnBatchPreflightEnd(BatchPreflightEventArgs args)
        {
            // The check is skipped when there is no limit, when the limit is 0 or less, or when no
            // last date above 0 has been received.
            if (m_prop_Limit != null)
            {
                if (m_prop_Limit.Property.Value.HasValue)
                {
                    if ((m_prop_Limit.Property.Value.Value > 0) && (m_internalLastDate != null && m_internalLastDate.Value > 0))
                    {
                        // Elapsed seconds are divided by the factor to get limit units. Example:
                        // last date 1000000, now 1360000, factor 3600 gives 360000 s, which is 100
                        // units.
                        int timeSinceLast = VanquishUtilities.SecondsSinceTimeReference - m_internalLastDate.Value;

                        // This is the time remaining before the limit, negative once exceeded.
                        // With limit 120 and 100 elapsed, it is 20.
                        double timeDiffRaw = m_prop_Limit.Property.Value.Value - ((double)timeSinceLast / m_perfCounterCfg.factor);
                        // Due date is the last date plus the limit in seconds, rounded by
                        // Convert.ToInt32: 1000000 + 120*3600 = 1432000. A product beyond the int
                        // range throws here, and nothing catches it.
                        string limitDate = VanquishUtilities.GetDateFormatFromReferenceSeconds(m_internalLastDate.Value + Convert.ToInt32((m_prop_Limit.Property.Value.Value * m_perfCounterCfg.factor)));
                        // Only a strictly greater elapsed time counts as exceeded; an elapsed time
                        // equal to the limit falls to the warning check.
                        if (((double)timeSinceLast / m_perfCounterCfg.factor) > m_prop_Limit.Property.Value.Value)
                        {
                            // Warning/inform prior to grace
                            if (m_bHasGrace == false)
                            {
                                // Without a grace period, exceeding the limit only raises a
                                // warning.
                                string msg = String.Format(AuditTrailMessages.Warn_PF_TimeCounter_LimitExceeded, m_perfCounterCfg.serviceIdentifier, limitDate);
                                string msgId = string.Join(".", m_DriverInfo.DriverID, "Warn_PF_TimeCounter_LimitExceeded", m_struct.Name);
                                m_DDKDevice.AuditMessage(AuditLevel.Warning, msg, msgId);
                            }
                            else
                            {
                                // Check if grace period exists or not
                                if (m_prop_GracePeriod != null && m_prop_GracePeriod.Property.Value.HasValue && ((double)timeSinceLast / m_perfCounterCfg.factor) > m_prop_Limit.Property.Value.Value && ((double)timeSinceLast / m_perfCounterCfg.factor) <= (m_prop_Limit.Property.Value.Value + m_prop_GracePeriod.Property.Value.Value))
                                {
                                    // timeDiffRaw is negative here, so this gives the grace time
                                    // left. Example: limit 120, elapsed 125, grace 10 gives -5 +
                                    // 10 = 5; with elapsed 131 the check above fails and the code
                                    // goes to the after-grace branch.
                                    double timeInGrace = timeDiffRaw + m_prop_GracePeriod.Property.Value.Value;

                                    // Inform during grace
                                    string msg = String.Format(AuditTrailMessages.Warn_PF_TimeCounter_LimitExceededGrace, m_perfCounterCfg.serviceIdentifier, limitDate, timeInGrace);
                                    // The extra text is appended directly, with no separator.
                                    if (!String.IsNullOrEmpty(m_perfCounterCfg.additionalMessage))
                                    {
                                        msg += m_perfCounterCfg.additionalMessage;
                                    }
                                    // The ID joins driver ID, message key and struct name with
                                    // dots, so each struct gets its own message ID.
                                    string msgId = string.Join(".", m_DriverInfo.DriverID, "Warn_PF_TimeCounter_LimitExceededGrace", m_struct.Name);
                                    m_DDKDevice.AuditMessage(AuditLevel.Warning, msg, msgId);
                                }
                                else
                                {
                                    // After grace
                                    //1 check override rights
                                    bool offerOverride = false;
                                    // Only the first batch entry's user is checked; any null on
                                    // this chain leaves offerOverride false, so an error is
                                    // raised.
                                    if (args != null && args.BatchPreflight != null && args.BatchPreflight.Entries != null && args.BatchPreflight.Entries.Count > 0 && args.BatchPreflight.Entries[0] != null && args.BatchPreflight.Entries[0].RunContext != null && args.BatchPreflight.Entries[0].RunContext.UserInfo != null)
                                    {
                                        // account needs right
                                        offerOverride = args.BatchPreflight.Entries[0].RunContext.UserInfo.MayOverrideQualification;
                                    }
                                    // A user with the override right gets a warning naming them;
                                    // otherwise the exceedance is an error.
                                    if (offerOverride)
                                    {
                                        // warning
                                        string strNewMsg = String.Format(AuditTrailMessages.Warn_PF_TimeCounter_LimitExceeded_Override, m_perfCounterCfg.serviceIdentifier, limitDate, args.BatchPreflight.Entries[0].RunContext.UserInfo.Name);
                                        if (!String.IsNullOrEmpty(m_perfCounterCfg.additionalMessage))
                                        {
                                            strNewMsg += m_perfCounterCfg.additionalMessage;
                                        }
                                        string newMsgId = string.Join(".", m_DriverInfo.DriverID, "Warn_PF_TimeCounter_LimitExceeded_Override", m_struct.Name);
                                        m_DDKDevice.AuditMessage(AuditLevel.Warning, strNewMsg, newMsgId);
                                    }
                                    else
                                    {
                                        // error
                                        string msg = String.Format(AuditTrailMessages.Err_PF_TimeCounter_LimitExceeded, m_perfCounterCfg.serviceIdentifier, limitDate);
                                        if (!String.IsNullOrEmpty(m_perfCounterCfg.additionalMessage))
                                        {
                                            msg += m_perfCounterCfg.additionalMessage;
                                        }
                                        string msgId = string.Join(".", m_DriverInfo.DriverID, "Err_PF_TimeCounter_LimitExceeded", m_struct.Name);
                                        m_DDKDevice.AuditMessage(AuditLevel.Error, msg, msgId);
                                    }
                                }
                            }
                        }
                        else if (m_prop_Warning != null)
                        {
                            // Warning prior to warning level
                            if (m_prop_Warning.Property.Value.HasValue && m_prop_Warning.Property.Value.Value > 0)
                            {
                                // Warns once elapsed time enters the last warning span before the
                                // limit. Example: limit 120, warning 30, elapsed 100 gives 100 >
                                // 90, so it warns with 20 left.
                                if (((double)timeSinceLast / m_perfCounterCfg.factor) > (m_prop_Limit.Property.Value.Value - m_prop_Warning.Property.Value.Value))
                                {
                                    string msg = String.Format(AuditTrailMessages.Warn_PF_TimeCounter_Warning, m_perfCounterCfg.serviceIdentifier, timeDiffRaw, limitDate);
                                    string msgId = string.Join(".", m_DriverInfo.DriverID, "Warn_PF_TimeCounter_Warning", m_struct.Name);
                                    m_DDKDevice.AuditMessage(AuditLevel.Warning, msg, msgId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Internal routine: Preflight check for reset commands. Show warning  depending on privileges
        /// </summary>
        /// <param name="args">Standard module command event arguments</param>
        private void OnPreflightServiceDoneCommand(CommandEventArgs args)
        {
            // Any user may reset a non-qualification counter; a qualification counter needs
            // MayApproveQualification, else an error is audited.
            if ((m_bIsQualification == false) || (args.RunContext.UserInfo.MayApproveQualification == true))
            {
                string strMsg = String.Format(AuditTrailMessages.Warn_PF_ResetCounterCommand, m_perfCounterCfg.structName);
                m_DDKDevice.AuditMessage(AuditLevel.Warning, strMsg);
            }
            else
            {
                m_DDKDevice.AuditMessage(AuditLevel.Error, String.Format(AuditTrailMessages.Err_PF_NoUserRights_ApproveQualification, args.RunContext.UserInfo.Name));
            }
        }

        /// <summary>
        /// Internal routine: Reset command.
        /// </summary>
        /// <param name="args">Standard module command event arguments</param>
        /// <remarks>Additionally checks privileges for force reset if qualification counter</remarks>
        private void OnServiceDoneCommand(CommandEventArgs args)
        {
            // Same rule as the preflight; without the right nothing is sent and an error is
            // audited.
            if ((m_bIsQualification == false) || (args.RunContext.UserInfo.MayApproveQualification == true))
            {
                // The encoded user name is wrapped in double quotes and sent as the command's only
                // argument.
                string userName = VanquishUtilities.EncodeString(args.RunContext.UserInfo.Name, m_EncodingMode);
                VanquishCommPackage package = new VanquishCommPackage(m_perfCounterCfg.resetCmdInternalName, "\"" + userName + "\"", OnServiceDoneCommandCallback);
                // The outcome is reported back through OnServiceDoneCommandCallback.
                m_CommLink.TaskSend(package);
            }
            else
            {
                m_DDKDevice.AuditMessage(AuditLevel.Error, String.Format(AuditTrailMessages.Err_PF_NoUserRights_ApproveQualification, args.RunContext.UserInfo.Name));
            }
        }

        /// <summary>
        /// Internal routine: Result handling of reset command.
        /// </summary>
        /// <param name="package">Sent package</param>
        private void OnServiceDoneCommandCallback(VanquishCommPackage package)
        {
            // A null package or an Ok result produces no message.
            if (package != null)
            {
                if (package.Result != Brimerel.Vanquish.Utils.ECommunicationResults.Ok)
                {
                    AuditLevel level = AuditLevel.Error;
                    // Non-Ok results default to an unknown-response error. Only an Error result is
                    // parsed against the firmware error list, which may change both the text and
                    // the audit level.
                    string msg = AuditTrailMessages.Err_UnknownResponse;
                    string id = "generic";
                    if (package.Result == Brimerel.Vanquish.Utils.ECommunicationResults.Error)
                    {
                        ParseErrorMessage.ParseMessage(package.Response, m_CommLink.FirmwareErrorList, out msg, out id, out level);
                    }
                    m_DDKDevice.AuditMessage(level, String.Format(AuditTrailMessages.Err_Reset_IntervalCounter, m_perfCounterCfg.structName, msg));
                }
            }
        }

        private const int STR_PROP_LENGTH = 12;   // date takes 10 digits
        /// <summary>
        /// Length of the string type for the operator symbol.
        /// </summary>
        private const int OperatorNameLength = 32;

        // Local helpers
        private IDriverInfo m_DriverInfo;
        private IVanquish_CommunicationLink m_CommLink;
        private IDevice m_DDKDevice;
        /// <summary>
        /// Filled during Init and read on each status change.
        /// </summary>
        private Queue<IVanquish_Property> m_parameterQueue;

        // Configuration
        private PerformanceIntervalConfig m_perfCounterCfg;
        private ITypeDouble m_limitSymbolType;
        private AuditLevel m_level;

        // Struct and Symbols
        private IStruct m_struct;
        private IStringProperty m_prop_LastDate;
        private Vanquish_PropertyDouble m_prop_Warning;
        private Vanquish_PropertyDouble m_prop_Limit;
        /// <summary>
        /// Null until a valid status package is parsed, and while null the batch preflight check is
        /// skipped.
        /// </summary>
        private int? m_internalLastDate;
        private Vanquish_PropertyDouble m_prop_GracePeriod;
        private Vanquish_PropertyString m_prop_Operator;
        /// <summary>
        /// Null when no reset command name is configured.
        /// </summary>
        private ICommand m_cmd_Done;

        private bool m_bHasOperator;
        private bool m_bHasGrace;
        private bool m_bIsQualification;
        private bool m_bIsService;

        private VanquishUtilities.StringEncodingMode m_EncodingMode;
    }
}
