/*
 * Represents an ALS sampler as a device in the host through the DDK. The CreateDevice factory
 * picks a class from the tray model string. CreateCmSymbols then builds the device node, three
 * identity properties, the StopInject command and, when a BCR is configured, the UseBCR switch.
 * The identity properties start with demo text until OnConnectionEstablished overwrites them from
 * the instrument's effective configuration. OnNewStatus reacts only when the ALS failure state
 * changes. CompareConfig checks the stored configuration against the one the instrument reports
 * and raises an alarm for each mismatch.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890ConfigHelper;
using GC7890Communication;
using GC7890Client;
using GC7890Helper;
using Agilent.Analytical.WS7890.Client;
using System.Diagnostics;

using CmPN = GC7890Driver.CmCommonProperties.StringPropertyID;
using Symbols = Mivotor.Torrerix.Symbols;
using System.Net.Sockets;
using GC7890Toolbox;

namespace GC7890Driver
{
    /// <summary>
    /// Base sampler device, also used as-is for any model without its own subclass; subclasses call
    /// base.CreateCmSymbols first and then adjust the result.
    /// </summary>
    class SamplerDevice : CmDevice
    {
        /// <summary>
        /// Value list for the UseBCR symbol: Off is 0 and On is 1, so an int written to the symbol
        /// selects the matching entry.
        /// </summary>
        protected enum EnableEnum
        {
            Off = 0,
            On = 1,
        }

        protected Mivotor.Torrerix.Symbols.IStringProperty m_FirmwareVersion;
        protected Mivotor.Torrerix.Symbols.IStringProperty m_ModelNumber;
        protected Mivotor.Torrerix.Symbols.IStringProperty m_SerialNumber;
        protected Mivotor.Torrerix.Symbols.ICommand m_StopInjectCmd;
        protected CmBoolSymbol m_UseBCR;
        /// <summary>
        /// Null until the first status arrives; after that it holds the last ALS failure state
        /// seen, so OnNewStatus acts only on transitions.
        /// </summary>
        protected ALSStatusRunState? m_LastFailureState;

        /// <summary>
        /// The cast throws InvalidCastException if the extended configuration is not a
        /// GC7890ConfigHelper.ExtendedConfig.
        /// </summary>
        internal override GC7890Client.TimebaseLocation InstalledOnTimebase
        {
            get { return ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument; }
        }

        /// <summary>
        /// Returns null when the sampler is not installed, so callers must check the result.
        /// "G2614A" gets its own subclass, "G4514A" and "G4520A" share Sampler_7693A_Device, and an
        /// empty or unlisted model falls back to the plain SamplerDevice.
        /// </summary>
        public static SamplerDevice CreateDevice(IDDK ddk, GC7890ConfigHelper.SamplerConfig SamplerCfg, DeviceManager DeviceMgr)
        {
            if (SamplerCfg.ExtendedConfiguration.Installed == false)
                return null;

            switch (SamplerCfg.TrayConfiguration.FixedConfiguration.Model)
            {
                case "G2614A":
                    return new Sampler_G2614A_Device(ddk, SamplerCfg, DeviceMgr);
                case "G4514A":
                case "G4520A":
                    return new Sampler_7693A_Device(ddk, SamplerCfg, DeviceMgr);
                case "":
                default:
                    return new SamplerDevice(ddk, SamplerCfg, DeviceMgr);
            }
        }
        
        protected SamplerDevice(IDDK ddk, GC7890ConfigHelper.SamplerConfig SamplerCfg, DeviceManager DeviceMgr)
            : base(ddk, SamplerCfg, DeviceMgr)
        {
        }

        /// <summary>
        /// Builds this device's symbols after the base ones; any exception is traced and turned
        /// into false, leaving the device partly built.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if(base.CreateCmSymbols( ParentDevice) == false)
                return false;

            try
            {
                m_DdkDevicePointer = base.CreateDevice(this.Config.ExtendedConfiguration.DeviceName,
                                                       Properties.SamplerResources.HID_SAMPLER,
                                                       this.Config.ExtendedConfiguration.InstalledOnInstrument);

                // Called right after the DDK device exists and before any symbol is attached to
                // it.
                SetOwner();

                m_FirmwareVersion = CmCommonProperties.CreateStringProperty(m_DDK, m_DdkDevicePointer, CmPN.FIRMWARE_VERSION);
                m_ModelNumber = CmCommonProperties.CreateStringProperty(m_DDK, m_DdkDevicePointer, CmPN.MODEL_NUMBER);
                m_SerialNumber = CmCommonProperties.CreateStringProperty(m_DDK, m_DdkDevicePointer, CmPN.SERIAL_NUMBER);

                // Placeholders until OnConnectionEstablished writes the controller firmware,
                // controller model and tray manufacturing ID.
                m_FirmwareVersion.Update(Properties.Resources.MSG_DEMO_FIRMWARE);
                m_ModelNumber.Update(Properties.Resources.MSG_DEMO_MODEL);
                m_SerialNumber.Update(Properties.Resources.MSG_DEMO_SERIAL);

                CreateStopInjectCmd();
                if (Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled)
                {
                    CreateUseBCR();
                }

                // Must run last, because it reads m_StopInjectCmd and m_UseBCR, which the two
                // steps above create.
                CollectSharableSymbols();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        internal SamplerConfig Config
        {
            // The "as" cast yields null rather than throwing when m_Config holds another config
            // type.
            get { return this.m_Config as SamplerConfig; }
        }

        private void CreateStopInjectCmd()
        {
            m_StopInjectCmd = m_DdkDevicePointer.CreateCommand("StopInject", global::GC7890Driver.Properties.InjectorResources.HID_STOP_INJECT_CMD);
            // Audit level, so each use of the command is recorded in the audit trail.
            m_StopInjectCmd.AuditLevel = AuditLevel.Audit;
            m_StopInjectCmd.OnCommand += new CommandEventHandler(m_StopInjectCmd_OnCommand);
        }

        private void CollectSharableSymbols()
        {
            // Clearing first keeps a second call from adding the same symbols twice.
            SharableSymbols.Clear();

            SharableSymbols.Add(m_StopInjectCmd, null);

            if (Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled)
            {
                // Uses the same BCRInstalled test as CreateCmSymbols, so m_UseBCR is only
                // dereferenced when it was created.
                SharableSymbols.Add(m_UseBCR.IntProperty, null);
            }
        }

        private void CreateUseBCR()
        {
            m_UseBCR = new CmBoolSymbol(m_DDK,
                                        m_DdkDevicePointer,
                                        null,
                                        "UseBCR",
                                        Properties.SamplerResources.HID_USE_BCR,
                                        typeof(EnableEnum));
            m_UseBCR.CustomizeSymbol(true);

            string url = "GC_Method.Sampler.Tray.UseBarcodeReader";
            m_UseBCR.CustomizeSymbol(url, url);
            // Convert.ToInt32(false) is 0, so the switch starts at EnableEnum.Off.
            m_UseBCR.InitialUpdate(Convert.ToInt32(false));
        }


        #region Reveiver & Receiver Helper

        internal override void OnNewStatus(GC7890Communication.Transaction_HandleGCStatusRequest StatusTransaction)
        {
            ALSStatus ALSStatus = StatusTransaction.GC_Status.ALS;

            #region Receiver Help

            // The first status only records a baseline, so a failure already present at startup is
            // not reported.
            if (m_LastFailureState.HasValue == false)
            {
                m_LastFailureState = ALSStatus.FailureState;
                return;
            }

            // Same state as last time means the code was already handled; only transitions go on.
            if ((m_LastFailureState.Value == ALSStatus.FailureState) == true)
                return;

            // The state is stored before the switch, so a given failure is reported once per
            // transition, not once per status message.
            m_LastFailureState = ALSStatus.FailureState;

            switch (ALSStatus.FailureCode)
            {
                // Codes 0 and 105 are ignored.
                case 0:
                case 105:
                    return;

                case 104:
                    // Code 104 aborts the current sample through the DDK, with the
                    // ERR_VIAL_NOT_FOUND text.
                    m_DdkDevicePointer.AbortSample(Properties.SamplerResources.ERR_VIAL_NOT_FOUND);
                    return;

                default:
                    // Other codes raise an alarm with the decoded error text and write the full
                    // ALS status to the audit trail under the same format.
                    AuditMessage( AuditLevel.Alarm,
                                  string.Format(Properties.SamplerResources.ERR_ALS_ERROR_CODE,
                                                SamplerErrorCode.GetErrorString(ALSStatus.FailureCode)));

                    AuditMessage( AuditLevel.Audit,
                                  string.Format(Properties.SamplerResources.ERR_ALS_ERROR_CODE,
                                               ALSStatus.ToString()));
                    return;
            }

            #endregion
        }

        #endregion
        
        /// <summary>
        /// After connecting, replaces the demo identity values with the controller's firmware
        /// revision and model and the tray's ManufacturingID. A missing controller or tray leaves
        /// those properties as they were.
        /// </summary>
        internal override bool OnConnectionEstablished()
        {
            bool retVal = base.OnConnectionEstablished();
            ALSControllerInfo controller = null;
            controller = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.Controller;
            if(controller!= null)
            {
                m_FirmwareVersion.Update(controller.FirmwareRev);
                m_ModelNumber.Update(controller.Model);
            }

            ALSTrayInfo tray = null;
            tray = m_DeviceManager.StatusManager.GetGCConfig().Fixed.ALS.Tray;

            if (tray != null)
            {
                m_SerialNumber.Update(tray.ManufacturingID);
            }
            return retVal;
        }

        public override bool CompareConfig(GC7890ConfigHelper.ConfigManager configManager)
        {
            // Starts from the base result and uses &= afterwards, so one failed check makes the
            // result false while the later checks still run and raise their own alarms.
            bool bconfigGood = base.CompareConfig(configManager);
            GC7890ConfigHelper.SamplerConfig samplerconfig = configManager.GetSamplerConfig();

            if((samplerconfig != null) && (samplerconfig.ExtendedConfiguration.Installed == true))
            {
                bconfigGood &= ConfigCompareHelper.CheckModelName(m_DdkDevicePointer,
                    Config.ControllerConfiguration.ExtendedConfiguration.Model,
                    samplerconfig.ControllerConfiguration.ExtendedConfiguration.Model,
                    Properties.Resources.DEVICE);

                // The controller check alarms when the instrument reports the controller as not
                // installed, whatever the model comparison returned.
                if (samplerconfig.ControllerConfiguration.ExtendedConfiguration.Installed == false)
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Alarm,Properties.SamplerResources.ERR_CONTROLLER_NOT_INSTALLED);
                    bconfigGood = false;
                }

                // Tray checks run only when the stored configuration says a tray is installed.
                if (Config.TrayConfiguration.ExtendedConfiguration.Installed)
                {
                    bconfigGood &= ConfigCompareHelper.CheckModelName(m_DdkDevicePointer,
                                              Config.TrayConfiguration.ExtendedConfiguration.Model,
                                              samplerconfig.TrayConfiguration.ExtendedConfiguration.Model,
                                              Properties.Resources.DEVICE);

                    if (samplerconfig.TrayConfiguration.ExtendedConfiguration.Installed == false)
                    {
                        m_DdkDevicePointer.AuditMessage(AuditLevel.Alarm, Properties.SamplerResources.ERR_TRAY_NOT_INSTALLED);
                        bconfigGood = false;
                    }
                }

                // Alarms only when a BCR is configured here but the instrument's fixed
                // configuration reports none; the opposite case passes.
                if ((Config.TrayConfiguration.ExtendedConfiguration.BCRInstalled == true) &&
                    (samplerconfig.TrayConfiguration.FixedConfiguration.BCRPresent == false))
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Alarm, Properties.SamplerResources.ERR_BCR_NOT_INSTALLED);
                    bconfigGood = false;
                }
            }
            else
            {
                // A missing sampler config, or one marked not installed, fails the comparison
                // outright.
                m_DdkDevicePointer.AuditMessage(AuditLevel.Alarm, Properties.Resources.ERR_DEVICE_NOT_INSTALLED);
                bconfigGood = false;
            }
            return bconfigGood;
        }


        /// <summary>
        /// Sends HALT_INJECT only after the instrument confirms this client holds ownership. A
        /// failed ownership query or a "no" produces a standard audit message and nothing is sent.
        /// </summary>
        void m_StopInjectCmd_OnCommand(CommandEventArgs args)
        {
            Transaction_HasOwnership ownership = new Transaction_HasOwnership();
            ownership.SendTransaction();

            if (ownership.TransactionStatus != TransactionStatus.OK)
            {
                AuditMessage(AuditLevel.Standard, global::GC7890Driver.Properties.MainResources.MSG_UNKNOWN_OWNERSHIP);
                return;
            }

            if (ownership.HasOwnership == false)
            {
                AuditMessage(AuditLevel.Standard, global::GC7890Driver.Properties.MainResources.MSG_MISSING_OWNERSHIP);
                return;
            }

            Transaction_GC_Command sender = new Transaction_GC_Command(Transaction_GC_Command.Type.HALT_INJECT);
            sender.SendTransaction();
        }
    }


    /// <summary>
    /// Same as SamplerDevice except for the device help text.
    /// </summary>
    class Sampler_G2614A_Device : SamplerDevice
    {
        public Sampler_G2614A_Device(IDDK ddk, GC7890ConfigHelper.SamplerConfig SamplerCfg, DeviceManager DeviceMgr)
            : base(ddk, SamplerCfg, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if(base.CreateCmSymbols( ParentDevice) == false)
                return false;

            try
            {
                // Overwrites the help text the base set through CreateDevice, so it has to follow
                // base.CreateCmSymbols.
                m_DdkDevicePointer.HelpText = Properties.SamplerResources.HID_SAMPLER7683;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }


            return true;
        }
    }
}
