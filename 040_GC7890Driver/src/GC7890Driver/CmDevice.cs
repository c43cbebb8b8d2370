using System;
using System.Collections.Generic;
using System.Linq;
using GC7890Client;
using GC7890ConfigHelper;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;
using GC7890Communication;
using GC7890Driver.Properties;
using GC7890Helper;
using GC7890Toolbox;
using Agilent.Analytical.WS7890.Client;
using CmHelpers;

namespace GC7890Driver
{
    /// <summary>
    /// Base for driver devices; each subclass reports which timebase it sits on, and symbols with
    /// an Unknown timebase are treated as shared across all timebases of the GC.
    /// </summary>
    internal abstract class CmDevice : ICmDevice
    {
        protected IDDK m_DDK = null;
        protected DeviceConfig m_Config;
        protected DeviceManager m_DeviceManager;
        protected IDevice m_DdkDevicePointer = null;
        protected IDevice m_DdkOwnerDevice = null;
        /// <summary>
        /// Filled by subclasses with symbols whose parameters are shared among timebases;
        /// IsSharingPossible only compares when this is non-empty.
        /// </summary>
        private Dictionary<ISymbol, IParameter[]> m_SharableSymbols = new Dictionary<ISymbol, IParameter[]>();

        abstract internal TimebaseLocation InstalledOnTimebase { get;}


        internal DeviceManager DeviceManager
        {
            get { return m_DeviceManager; }
        }

        public IDevice DdkDevicePointer
        {
            get { return m_DdkDevicePointer; }
        }

        public Dictionary<ISymbol, IParameter[]> SharableSymbols
        {
            get { return m_SharableSymbols; }
        }


        public CmDevice(IDDK ddk, DeviceConfig DeviceCfg, DeviceManager DeviceMgr)
        {
            m_DDK = ddk;
            m_Config = DeviceCfg;
            m_DeviceManager = DeviceMgr;
        }

        /// <summary>
        /// Only records the owner; derived classes create their own device and call SetOwner
        /// afterwards. Returns false and leaves the owner unset when no parent is given.
        /// </summary>
        public virtual bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (null == ParentDevice)
                return false;
            m_DdkOwnerDevice = ParentDevice;
            return true;
        }

        /// <summary>
        /// Does nothing until m_DdkDevicePointer has been created, so call it after CreateDevice
        /// has filled that field.
        /// </summary>
        protected void SetOwner()
        {
            if (null == m_DdkDevicePointer)
                return;
            m_DdkDevicePointer.SetOwner(m_DdkOwnerDevice);
        }

        protected string SymbolUnitPressure
        {
            get { return DeviceManager.GetDeviceManager.SymbolUnitPressure; }
        }

        protected string SymbolUnitTemperature
        {
            get { return DeviceManager.GetDeviceManager.SymbolUnitTemperature; }
        }

        protected string SymbolUnitFlow
        {
            get { return DeviceManager.GetDeviceManager.SymbolUnitFlow; }
        }

        protected string SymbolUnitDistance
        {
            get { return DeviceManager.GetDeviceManager.SymbolUnitDistance; }
        }

        /// <summary>
        /// Requires m_DdkDevicePointer to be set; called before device creation it dereferences
        /// null.
        /// </summary>
        protected void AuditMessage(AuditLevel Level, string sMsg)
        {
            m_DdkDevicePointer.AuditMessage(Level, sMsg);
        }

        protected void AuditMessage(string sMsg)
        {
            AuditMessage(AuditLevel.Always, sMsg);
        }

        /// <summary>
        /// An instrument map of 0 means no restriction, so the device is created for every
        /// instrument; any other value limits it to the instruments whose bits are set.
        /// </summary>
        protected IDevice CreateDevice(string deviceName, string helpText, TimebaseLocation installedOnInstrument)
        {
            long lInstrumentMap = m_DeviceManager.GetInstrumentMap(installedOnInstrument);
            IDevice pDevice = null;
            if( 0 == lInstrumentMap)
                pDevice = (IDevice)(m_DDK.CreateDevice(deviceName, helpText));
            else
                pDevice = (IDevice)(m_DDK.CreateDeviceOnInstrument(deviceName, helpText, lInstrumentMap));
            return pDevice;
        }

        /// <summary>
        /// Same instrument map rule as CreateDevice: 0 creates the channel everywhere, otherwise
        /// only on the mapped instruments.
        /// </summary>
        protected IChannel CreateChannel(string ChannelName, string helpText, IType signalType, TimebaseLocation installedOnInstrument)
        {
            long lInstrumentMap = m_DeviceManager.GetInstrumentMap(installedOnInstrument);
            IChannel pChannel = null;
            if (0 == lInstrumentMap)
                pChannel = (IChannel)(m_DDK.CreateChannel(ChannelName, helpText, signalType));
            else
                pChannel = (IChannel)(m_DDK.CreateChannelOnInstrument(ChannelName, helpText, signalType, lInstrumentMap));
            return pChannel;
        }

        /*! \brief Bundle the process of assigning all our timed data to the Workstation method.
         * Reads out the member variables of objects of this class and fills the parameters 
         * of the class CPreflightData. This data is forwarded to the device manager which itself 
         * hands it to the using timebase drivers, so nothing what is hidden inside the timebases 
         * is visible to the device manager.
         *  
         * PreflightData contains:
         *  - PreflightEventArguments - pointer to PreflightEventArgs, delivered from Chromeleon 6.8
         *  - GC_Method - pointer to GC7890 method
         *  - SAmplerRunContext - pointer to sampler's RunContext
         *  - StartTime - timing indicator in the method, for this class not used
         */
        internal virtual void PrepareMethod(PreflightData Data)
        {
            return;
        }

        /*! Interface method for passing a status packet coming from the GC.
         *  Is used in the auto-prep implementations for the timebases.
        */
        internal virtual void OnNewStatus(Transaction_HandleGCStatusRequest StatusTransaction)
        {
            return;
        }

        /*! Interface method being called whenever connection to the GC is established.
         *  At that time all GC parameters are being read out from chromeleon and written
         *  to the GC. The values of the chromeleon symbols are also synchronized to the
         *  GC values, but only if there's some value != ZERO in the chromeleon symbol.
        */
        internal virtual bool OnConnectionEstablished()
        {
            return true;
        }

        /*! Called when instrument method is loaded, supports configuration checking.*/
        public virtual bool CompareConfig(ConfigManager configManager)
        {
            DdkDevicePointer.AuditMessage(AuditLevel.Method, Resources.HID_CHECK_CONFIG);
            return true;
        }

        /*! Called when instrument method is preflighted. This callback method 
         *  succeeds the PrepareMethod() callbacks to the API class.*/
        public virtual void PreflightEndSemanticCheck(PreflightEventArgs args)
        {
            return;
        }

        /*! Called on instrument ready check during preflight. The limitation
         *  to timed events only is due to the slow switch-on to direct 
         *  electrical ready inputs. ReadyCheck is only getting called for
         *  timed events.*/
        public virtual void PreflightEndReadyCheck(PreflightEventArgs args)
        {
            return;
        }

        /*! Called on instrument pre-exec check during preflight. This callback
         *  is to give the GC the chance to refine / correct the method if needed. 
         *  It is also the last event in the preflight cycle.*/
        public virtual void PreflightEndPreExecCheck(PreflightEventArgs args)
        {
            return;
        }

        /// <summary>
        /// Devices bound to a specific timebase always allow sharing; only GC-wide devices (Unknown
        /// timebase) check whether the method changed one of their sharable parameters.
        /// </summary>
        internal virtual bool IsSharingPossible(CompareProgramEventHandlerArgs args)
        {
            bool bSharingPossible = true;
            if( TimebaseLocation.Unknown == InstalledOnTimebase)
            { //this is a symbol, related to GC as a whole. It is shared among all timebases.
                 if (SharableSymbols.Count > 0)
                {// check if any of the sharable parameters had been changed by the method
                    bSharingPossible = Preflighting.CompareSharable(SharableSymbols, args);
                }
                 else
                     bSharingPossible = true;
            }

            return bSharingPossible;
        }

    }
}
