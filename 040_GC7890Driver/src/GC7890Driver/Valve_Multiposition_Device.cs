/*
 * Exposes a multiposition valve through position, BCD-inverted and switching-time symbols.
 * CreateCmSymbols builds them after the base symbols and then registers their properties as
 * shareable. The position is a method event whose labels reuse the gas sampling prefix. BCD
 * inversion and switching time are bound to both the effective and the GC configuration paths and
 * may be set only in manual mode.
 */
namespace GC7890Driver
{
    using System;
    using System.Diagnostics;

    using Agilent.Analytical.WS7890.Client;
    using CmHelpers;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.Symbols.Extensions;
    using GC7890Client;
    using GC7890ConfigHelper;
    using GC7890Driver.Properties;
    using GC7890Helper;

    class Valve_Multiposition_Device : ValveDevice
    {

        #region Members
        protected CmIntSymbol m_Position;
        protected CmBoolSymbol m_BCDInverted;
        protected CmDoubleSymbol m_SwitchingTime;
        #endregion

        #region Constructor
        internal Valve_Multiposition_Device(IDDK ddk, ValveConfig valveConfig, DeviceManager DeviceMgr)
            : base(ddk, valveConfig, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }
            
            try
            {
                CreatePosition();
                CreateBCDInverted();
                CreateStepTime();
                CreateType();
                // Must follow the three creators, since it reads the properties they create.
                CollectSharableSymbols();
            }
            catch (Exception Ex)
            {
                Trace.WriteLine(Ex.Message);
                return false;
            }
            return true;
        }
        #endregion

        #region CreateCmSymbolos
        private void CreatePosition()
        {
            // Arrays are sized by MaxMultiPosition and filled at i - 1 for i from Min to Max: with
            // Min 1 and Max 4, Text holds Gas:1 to Gas:4 and Values holds 1 to 4.
            int[] Values = new int[Config.ExtendedConfiguration.MaxMultiPosition];
            string[] Text = new string[Config.ExtendedConfiguration.MaxMultiPosition];
            for (int i = Config.ExtendedConfiguration.MinMultiPosition; i <= Config.ExtendedConfiguration.MaxMultiPosition; i++)
            {
                Text[i - 1] = Valve_GasSamplingDevice.GasPrefix + ":" + i.ToString();
                Values[i - 1] = i;
            }

            // The labels and their values are passed together with the configured numeric range.
            m_Position = new CmIntSymbol(
                m_DDK,
                m_DdkDevicePointer,
                StandardPropertyID.Position,
                "Position",
                ValveResources.HID_POSITION, 
                Config.ExtendedConfiguration.MinMultiPosition,
                Config.ExtendedConfiguration.MaxMultiPosition,
                string.Empty,
                Text,
                Values);
            string definition = string.Format("GC_Method.GC.Valve[{0}].MultipositionValve.Position", Config.ExtendedConfiguration.Index);
            m_Position.CustomizeSymbol(definition, definition);
            m_Position.CustomizeSymbol(true);
            // Registered as a valve-position event numbered Index + 1, while the method path uses
            // Index itself; it starts at the minimum position.
            m_Position.SemanticType = BaseCmSymbol.semanticType.EVENT;
            m_Position.SetEventInformation(
                EventType.ValvePos,
                Config.ExtendedConfiguration.Index + 1);
            m_Position.InitialUpdate(Config.ExtendedConfiguration.MinMultiPosition);
        }

        private void CreateBCDInverted()
        {
            m_BCDInverted = new CmBoolSymbol(
                m_DDK,
                m_DdkDevicePointer,
                null,
                "BCDInverted",
                GC7890Driver.Properties.ValveResources.HID_BCD_INVERTED, typeof(BoolOnOff));
            // EffectiveConfiguration because overridable
            // GC_Config allways uses EffectiveConfig!!! Workarround for older Chormeleon-Versions!
            string definition = string.Format("Variable.Valve[{0}].BCDInverted", Config.ExtendedConfiguration.Index);
            m_BCDInverted.CustomizeSymbol("EffectiveConfiguration." + definition, "GC_Config." + definition);
            m_BCDInverted.CustomizeSymbol(true);
            // Starts as False.
            m_BCDInverted.InitialUpdate((int)BoolOnOff.False);
        }

        private void CreateStepTime()
        {
            // Held as SwitchingTime but bound to the StepTime configuration entry; it has one
            // decimal in seconds and starts at the configured minimum.
            m_SwitchingTime = new CmDoubleSymbol(
                m_DDK,
                m_DdkDevicePointer,
                null,
                "SwitchingTime",
                GC7890Driver.Properties.ValveResources.HID_SWITCHING_TIME,
                Config.ExtendedConfiguration.MinSwitchingTime,
                Config.ExtendedConfiguration.MaxSwitchingTime,
                1,
                "s",
                "s",
                null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));
            // EffectiveConfiguration because overridable
            // GC_Config allways uses EffectiveConfig!!! Workarround for older Chormeleon-Versions!
            string definition = string.Format("Variable.Valve[{0}].StepTime", Config.ExtendedConfiguration.Index);
            m_SwitchingTime.CustomizeSymbol("EffectiveConfiguration." + definition, "GC_Config." + definition);
            m_SwitchingTime.CustomizeSymbol(true);
            m_SwitchingTime.InitialUpdate(Config.ExtendedConfiguration.MinSwitchingTime);
        }
        #endregion

        #region SharableSymbols
        private void CollectSharableSymbols()
        {
            // The list is rebuilt from empty, so a repeat call does not keep earlier entries.
            SharableSymbols.Clear();

            SharableSymbols.Add(m_BCDInverted.IntProperty,    null);
            SharableSymbols.Add(m_Position.IntProperty,       null);
            SharableSymbols.Add(m_SwitchingTime.DoubleProperty,    null);
        }
        #endregion

        public override void PreflightEndReadyCheck(PreflightEventArgs args)
        {
            base.PreflightEndReadyCheck(args);

            // Position is left settable in any mode; only BCD inversion and switching time are
            // limited to manual mode.
            Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, args, m_BCDInverted.IntProperty);
            Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, args, m_SwitchingTime.DoubleProperty);
        }


    }
}
