/*
 * Builds the symbols of an inlet run either by pressure or by flow, and checks them at preflight.
 * After the base symbols, it adds a mode selector and two structs, Pressure and Flow. Each struct
 * holds a measured Value and a Nominal setpoint, and each nominal setpoint is attached to its own
 * on/off control. The semantic check pairs each control with its setpoint. The ready check lists
 * the nominal pressure for pressure mode only and the nominal flow for flow mode only.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using GC7890Driver.Properties;
using System.Diagnostics;


namespace GC7890Driver
{
	internal class Inlet_PCM_Device : InletDevice
	{
        protected CmIntSymbol m_Mode = null;
        
        /// <summary>
        /// Struct created by CreatePress; its default get property is the measured value and its
        /// default set property is the nominal setpoint.
        /// </summary>
        protected IStruct m_PressStructInlet = null;
        protected CmDoubleSymbol m_PressValInlet = null;
        protected CmDoubleSymbol m_PressNomInlet = null;
        protected CmOnOffSymbol m_PressCtrlInlet = null;

        protected IStruct m_FlowStructInlet = null;
        protected CmDoubleSymbol m_FlowValInlet = null;
        protected CmDoubleSymbol m_FlowNomInlet = null;
        protected CmOnOffSymbol m_FlowCtrlInlet = null;
        
        public Inlet_PCM_Device(IDDK ddk, GC7890ConfigHelper.InletConfig InletCfg, DeviceManager DeviceMgr)
            : base(ddk, InletCfg, DeviceMgr)
		{
		}

        #region Initialize Symbols
        
        /// <summary>
        /// Returns false if the base fails. The pressure Attach needs CreatePressCtrl to have run
        /// and the flow Attach needs CreateFlowCtrl, because each uses that control's callback.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
		{
            #region Create Body of Symbols
            if (!base.CreateCmSymbols(ParentDevice))
                return false;
			#endregion

            #region Create Specific Symbols

            try
            {
                CreateMode();
                CreatePress();
                CreatePressCtrl();
                m_PressNomInlet.Attach(new DependendPropertyCallback(m_PressCtrlInlet.OnPropertyCallback_OnOff), Agilent.Analytical.WS7890.Client.OnOffState.On);
                CreateFlow();
                CreateFlowCtrl();
                m_FlowNomInlet.Attach(new DependendPropertyCallback(m_FlowCtrlInlet.OnPropertyCallback_OnOff), Agilent.Analytical.WS7890.Client.OnOffState.On);

                // Set last, so an exception in any step above skips it and the method returns
                // false.
                m_TypeID.InitialUpdate((int)Agilent.Analytical.WS7890.Client.GCModuleTypeID.PCM);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
            #endregion

            return true;
		}

        /// <summary>
        /// Two modes, with the limits taken from the first and last entries of ModeVal, so
        /// Pressure_nit must stay first and Flow last.
        /// </summary>
        private void CreateMode()
        {
            string[] ModeText = { "Pressure",
                                  "Flow"};

            int[] ModeVal = { (int)Agilent.Analytical.WS7890.Client.ControlMode.Pressure_nit,
                              (int)Agilent.Analytical.WS7890.Client.ControlMode.Flow};

            m_Mode = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "Mode", InletResources.HID_PCM_MODE,
                                            ModeVal[0], ModeVal[ModeVal.Length - 1], "", ModeText, ModeVal);

            m_Mode.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.ControlMode",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.ControlMode");
            m_Mode.CustomizeSymbol(true);
            // Starting in pressure mode means the ready check lists the nominal pressure, not the
            // nominal flow, until the mode changes.
            m_Mode.InitialUpdate((int)Agilent.Analytical.WS7890.Client.ControlMode.Pressure_nit);
        }

        private void CreatePress()
        {
            // The struct is created before its members because both symbols are constructed inside
            // it.
            m_PressStructInlet = m_DdkDevicePointer.CreateStruct("Pressure", InletResources.HID_PRESS);
            m_PressValInlet = new CmDoubleSymbol(m_DDK, m_PressStructInlet, StandardPropertyID.Value, "Value", InletResources.HID_PRESSVAL, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinPressure, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxPressure,
                4, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            // The measured value gets a single status path, whereas the nominal gets the same
            // method path twice.
            m_PressValInlet.CustomizeSymbol("GC_Status.Inlet[" + m_StrPos + "].EPC.PressureActual");

            m_PressNomInlet = new CmDoubleSymbol(m_DDK, m_PressStructInlet, StandardPropertyID.Nominal, "Nominal", InletResources.HID_PRESSNOM, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinPressure, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxPressure,
                4, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_PressNomInlet.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Pressure.InitialValue",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Pressure.InitialValue");
            m_PressNomInlet.CustomizeSymbol(true);
            // Reading the struct yields the measured pressure, while writing it goes to the
            // nominal setpoint; this has to follow both constructors so the properties exist.
            m_PressStructInlet.DefaultGetProperty = m_PressValInlet.DoubleProperty;
            m_PressStructInlet.DefaultSetProperty = m_PressNomInlet.DoubleProperty;
            m_PressValInlet.InitialUpdate(0);
            m_PressNomInlet.InitialUpdate(0);
        }
        
        private void CreatePressCtrl()
        {
            m_PressCtrlInlet = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "PressCtrl",
                InletResources.HID_PRESSCTRL);

            // FlowCtrl is given this same TotalFlowState path, so both on/off controls point at
            // one method setting.
            m_PressCtrlInlet.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState");

            m_PressCtrlInlet.CustomizeSymbol(true);
            m_PressCtrlInlet.InitialUpdate((int)Agilent.Analytical.WS7890.Client.OnOffState.Off);
        }

        private void CreateFlow()
        {
            // Same layout as the pressure struct, with MinFlow and MaxFlow as the limits of both
            // members.
            m_FlowStructInlet = m_DdkDevicePointer.CreateStruct("Flow", InletResources.HID_FLOW);
            m_FlowValInlet = new CmDoubleSymbol(m_DDK, m_FlowStructInlet, StandardPropertyID.Value, "Value", InletResources.HID_FLOWVAL, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinFlow, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxFlow,
                3, SymbolUnitFlow, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_FlowValInlet.CustomizeSymbol("GC_Status.Inlet[" + m_StrPos + "].EPC.FlowActual");

            m_FlowNomInlet = new CmDoubleSymbol(m_DDK, m_FlowStructInlet, StandardPropertyID.Nominal, "Nominal", InletResources.HID_FLOWNOM, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinFlow, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxFlow,
                3, SymbolUnitFlow, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_FlowNomInlet.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlow",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlow");
            m_FlowNomInlet.CustomizeSymbol(true);
            m_FlowStructInlet.DefaultGetProperty = m_FlowValInlet.DoubleProperty;
            m_FlowStructInlet.DefaultSetProperty = m_FlowNomInlet.DoubleProperty;
            m_FlowValInlet.InitialUpdate(0);
            m_FlowNomInlet.InitialUpdate(0);
        }

        private void CreateFlowCtrl()
        {
            m_FlowCtrlInlet = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "FlowCtrl",
                InletResources.HID_FLOWCTRL);

            m_FlowCtrlInlet.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState");

            m_FlowCtrlInlet.CustomizeSymbol(true);
            m_FlowCtrlInlet.InitialUpdate((int)Agilent.Analytical.WS7890.Client.OnOffState.Off);
        }
        #endregion

        #region Device Overrides
        protected override int NumberOfSupportedTemperatureRamps()
        {
            return 3;
        }

        /// <summary>
        /// The base semantic check is not invoked here. Each call pairs an on/off control's
        /// IntProperty with a nominal value: temperature, then pressure, then flow.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_TempCtrl.IntProperty, m_TempNom.DoubleProperty);
            Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_PressCtrlInlet.IntProperty, m_PressNomInlet.DoubleProperty);
            Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_FlowCtrlInlet.IntProperty, m_FlowNomInlet.DoubleProperty);
        }

        /// <summary>
        /// Nominal pressure is listed for Pressure_nit only and nominal flow for Flow only. For
        /// example, with Mode = Flow, the pressure setpoint is outside its list. The base ready
        /// check is not called.
        /// </summary>
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_PressNomInlet.DoubleProperty, m_Mode.IntProperty,
                new int[] { (int)Agilent.Analytical.WS7890.Client.ControlMode.Pressure_nit });

            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_FlowNomInlet.DoubleProperty, m_Mode.IntProperty,
                new int[] { (int)Agilent.Analytical.WS7890.Client.ControlMode.Flow, });
        }
        #endregion
    }
}
