/*
 * Lets a user pick which instrument modules a method uses: four injector ports, a fiber
 * conditioning port, a syringe, a pre-wash station, an agitator, a heatex stirrer and an internal
 * standard station, each in its own combo box. SetData or SetData2 stores the method data in
 * m_dataInfo, sets the override flag and calls SetupUI, which fills every combo from the
 * instrument's module lists and selects the method's current module. GetData writes the selected
 * items' Tag objects back into the method, ValidateData checks the choices against method
 * settings, and IsModified compares the displayed selections with the method's module IDs.
 * Disabled combo boxes are skipped by GetData and IsModified and are shown as "None" by SetupUI,
 * except the four injector ports and the syringe, which are always handled.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Brimerel.TriPlusII.DataObjects;
using Brimerel.TriPlusII.Utilities;

namespace Brimerel.TriPlusII.Controls
{
    /// <summary>
    /// 
    /// </summary>
    public partial class SPMEArrowMethodConfigurationCtrl : Brimerel.TriPlusII.Controls.MethodBaseCtrl
    {
        #region Constructor

        /// <summary>
        /// 
        /// </summary>
        public SPMEArrowMethodConfigurationCtrl()
        {
            // Must run before the lines below, because it creates tableLayoutPanel and
            // tableLayoutPanel1.
            InitializeComponent();

            // The outer panel scrolls so the inner layout is not clipped when the control is
            // smaller than it.
            tableLayoutPanel.AutoScroll = true;
            // The minimum scroll area is the inner panel's size read once here, after
            // InitializeComponent has applied its resource layout; later size changes of the inner
            // panel do not update it.
            this.tableLayoutPanel.AutoScrollMinSize = this.tableLayoutPanel1.Size;
        }

        #endregion

        #region Interfaces

        /// <summary>
        /// 
        /// </summary>
        public void GetData()
        {
            // Writes into m_dataInfo, the object stored by the last SetData or SetData2, so one of
            // those must be called first; before that m_dataInfo is null, and the resulting
            // exception is caught and logged by the overload.
            GetData(ref m_dataInfo);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataInfo"></param>
        public override void GetData(ref TriPlusIIMethodData dataInfo)
        {
            // Assignments run in order, so if one throws (for example a combo with no selected
            // item, or a Tag of another type) the earlier ones stay applied, the later ones are
            // skipped, and the error is only logged.
            try
            {
                // Each item's Tag holds the module object the item was built from, and the cast
                // must match that module type; the four injector ports are written whether or not
                // their combo boxes are enabled.
                dataInfo.MethodObjects.InjectorPortA_Module = (InjectorModule)this.comboBoxInjectionTypeA.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortB_Module = (InjectorModule)this.comboBoxInjectionTypeB.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortC_Module = (InjectorModule)this.comboBoxInjectionTypeC.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortD_Module = (InjectorModule)this.comboBoxInjectionTypeD.SelectedItem.Tag;

                // A disabled combo leaves the method's existing module unchanged instead of
                // writing its "None" selection.
                if (this.comboBoxFiberConditioningPort.Enabled) dataInfo.MethodObjects.FiberConditioningPort_Module = (InjectorModule)this.comboBoxFiberConditioningPort.SelectedItem.Tag;

                // The syringe is always written, like the injector ports.
                dataInfo.MethodObjects.Syringe_Module = (SyringeModule)this.comboBoxSyringID.SelectedItem.Tag;

                if (this.comboBoxPreWashStationID.Enabled) dataInfo.MethodObjects.PreWashStation_Module = (WashStationModule)this.comboBoxPreWashStationID.SelectedItem.Tag;

                if (this.comboBoxAgitatorID.Enabled) dataInfo.MethodObjects.Agitator_Module = (AgitatorModule)this.comboBoxAgitatorID.SelectedItem.Tag;

                if (this.comboBoxHeatexStirrerID.Enabled) dataInfo.MethodObjects.HeatexStirrer_Module = (HeatexStirrerModule)this.comboBoxHeatexStirrerID.SelectedItem.Tag;

                if (this.comboBoxIntStandardStationID.Enabled) dataInfo.MethodObjects.IntStandardStation_Module = (WashStationModule)this.comboBoxIntStandardStationID.SelectedItem.Tag;
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataInfo"></param>
        public override void SetData(TriPlusIIMethodData dataInfo)
        {
            try
            {
                // A null argument is ignored, so m_dataInfo and the combo boxes keep their
                // previous state.
                if (dataInfo != null)
                {
                    // m_Init stays true for the whole SetupUI call and is cleared in the finally
                    // block even when SetupUI throws.
                    m_Init = true;

                    // The caller's object itself is stored, so a later parameterless GetData
                    // writes the selections into this same object.
                    m_dataInfo = dataInfo;
                    // Normal mode: SetupUI selects every existing module with SetSelectedIndex.
                    m_IsUIOverride = false;

                    SetupUI(dataInfo);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
                // Resetting here keeps m_Init from staying true after an exception.
                m_Init = false;
            }
        }

        /// <summary>
        /// Override解决方案
        /// </summary>
        /// <param name="dataInfo"></param>
        public void SetData2(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (dataInfo != null)
                {
                    m_Init = true;

                    m_dataInfo = dataInfo;
                    // Override mode: SetupUI uses SetSelectedIndex2 for injector port A, the
                    // syringe, the agitator and the heatex stirrer; the other combo boxes still
                    // use SetSelectedIndex.
                    m_IsUIOverride = true;
                    this.SetupUI(dataInfo);
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
                m_Init = false;
            }
        }
        

        /// <summary>
        /// 
        /// </summary>
        /// <param name="isOverride"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public override bool ValidateData(bool isOverride, ref string errMsg)
        {
            // Stays true unless an exception is caught; each failed check returns false directly.
            bool ok = true;

            // A null errMsg means the caller wants message boxes; a non-null one is cleared so it
            // can carry back an error text, and it is also passed on to the utility checks.
            if (errMsg != null) errMsg = "";

            // Checks run in a fixed order and the first failure returns: syringe, internal
            // standard station, internal standard adjust time, fiber conditioning port, wash
            // station, then pre/post wash.
            try
            {
                // SetupUI disables the control for custom methods, so those methods pass without
                // any check.
                if (!this.Enabled)
                {
                    // Returns before any combo box or m_dataInfo is read.
                    return true;
                }

                //验证sampling/methode Syringe
                if (!MethodConfigurationUtility.ValidateSyringe(m_dataInfo, (SyringeModule)this.comboBoxSyringID.SelectedItem.Tag, ref errMsg)) return false;

                //验证形碳化存储/清洗
                if (!MethodConfigurationUtility.ValidateWashStation(m_dataInfo, ref comboBoxIntStandardStationID, ref m_dataInfo.FirstInjectorData.SMPEIntStandardStation, " for Derivatization", isOverride, ref errMsg)) return false;

                //验证当前Station是否是None, 但m_dataInfo.FirstInjectorData.SMPEIntStandardAdjTime > 0
                if (m_dataInfo.IsConnected && !isOverride && m_dataInfo.FirstInjectorData.SMPEIntStandardAdjTime > 0 && m_dataInfo.FirstInjectorData.SMPEIntStandardVial != eSolventSeqNumber.NONE
                    && comboBoxIntStandardStationID.Enabled && ((WashStationModule)comboBoxIntStandardStationID.SelectedItem.Tag).Type == eModuleWashStationType.NONE)
                {
                    // Reached only when the instrument is connected, this is not an override, the
                    // adjust time is above 0, a vial other than NONE is chosen, and the enabled
                    // station combo has a station of type NONE; this dialog is shown even when
                    // errMsg is non-null.
                    string msgInfo = ResourceUtility.GetString("ConfigurationCtrl_MissingModuleDerivatization");

                    // The dialog title is the device name derived from the configured TriPlus
                    // type.
                    MessageBox.Show(this, msgInfo, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Returns false without writing errMsg.
                    return false;
                }

                //验证FiberConditionPort
                if (m_dataInfo.IsConnected && !isOverride && m_dataInfo.FirstInjectorData.SPMEConditioningDesorbTime > 0 && string.IsNullOrEmpty(m_dataInfo.GetConditioningPortObject()))
                {
                    // Reached when connected, not in override mode, the conditioning desorb time
                    // is above 0, and GetConditioningPortObject returns null or an empty string.
                    string msgInfo = ResourceUtility.GetString("ConfigurationCtrl_MissingModuleFiber");

                    MessageBox.Show(this, msgInfo, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Like the internal standard check, this reports only through the dialog.
                    return false;
                }


                //验证清洗
                if (!MethodConfigurationUtility.ValidateWashStation(m_dataInfo, ref comboBoxPreWashStationID, ref m_dataInfo.PreWashData.WashStation, " for wash station", isOverride, ref errMsg))
                {
                    // The failure text, if any, comes from the utility through errMsg.
                    return false;
                }

                //验证当前Station是否是None, 但是 prewash / postwash 选中
                if (m_dataInfo.IsConnected && !isOverride)
                {
                    // Only applies when pre-wash or post-wash washing is turned on; both use the
                    // one pre-wash station combo.
                    if (m_dataInfo.PreWashData.IsWash || m_dataInfo.PostWashData.IsWash)
                    {
                        // A disabled combo skips the check; a missing selected item throws here
                        // and ends up as false in the catch block.
                        if (comboBoxPreWashStationID.Enabled && ((WashStationModule) comboBoxPreWashStationID.SelectedItem.Tag).Type == eModuleWashStationType.NONE)
                        {
                            // A resource key, translated only when the message is produced.
                            const string msgInfo = "ConfigurationCtrl_MissingModuleWashStation";

                            // This is the one check here that honours errMsg: a dialog when it is
                            // null, the translated text otherwise.
                            if (errMsg == null)
                                MessageBox.Show(this, ResourceUtility.GetString(msgInfo), GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            else
                            {
                                errMsg = ResourceUtility.GetString(msgInfo);
                            }

                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a combo without a selection, makes validation fail after
                // logging.
                LogUtility.LogError(ex);
                // Reports failure without setting errMsg.
                ok = false;
            }

            // True only if every check passed and nothing threw.
            return ok;
        }

       

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataInfo"></param>
        public override void SetupUI(TriPlusIIMethodData dataInfo)
        {
            // Any exception is logged in the catch block; combo boxes set up before the failure
            // keep their new content and later ones are left as they were.
            try
            {
                // A null argument leaves the UI unchanged.
                if (dataInfo == null) return;

                // Custom methods get a disabled control, which also makes ValidateData accept them
                // unchecked.
                if (dataInfo.IsCustomMethod())
                {
                    // Only Enabled is changed here; the combo boxes below are still filled.
                    this.Enabled = false;
                }
                else
                {
                    this.Enabled = true;
                }

                //1. Injector
                //1.1 Setup List
                List<Module> listModule = new List<Module>();

                // Only injectors of type ARROW are offered, and the same list feeds ports A to D.
                foreach (var injector in dataInfo.InstrumentObjects.Injectors)
                {
                    // Each of ports A to D gets the same candidate set.
                    if (injector.Type == eInjectorType.ARROW)
                        listModule.Add(injector);
                }

                // Each call is given a fresh blank module of the combo's type, the method's
                // current module as a Module, and the candidate array.
                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeA, new InjectorModule(), (Module) dataInfo.MethodObjects.InjectorPortA_Module, listModule.ToArray());

                // Port A is the only injector port that uses SetSelectedIndex2 in override mode;
                // B, C and D always use SetSelectedIndex.
                if (m_IsUIOverride)
                    SetSelectedIndex2(ref comboBoxInjectionTypeA,dataInfo.MethodObjects.InjectorPortA_Module.ModuleID());
                else
                    SetSelectedIndex(ref comboBoxInjectionTypeA,dataInfo.MethodObjects.InjectorPortA_Module.ModuleID());


                // Port B is set up from the same ARROW-only list as port A.
                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeB, new InjectorModule(), (Module)dataInfo.MethodObjects.InjectorPortB_Module, listModule.ToArray());
                // Selection matches the method's module ID for port B.
                SetSelectedIndex(ref comboBoxInjectionTypeB, dataInfo.MethodObjects.InjectorPortB_Module.ModuleID());


                // Port C uses the same candidates.
                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeC, new InjectorModule(), (Module)dataInfo.MethodObjects.InjectorPortC_Module, listModule.ToArray());
                // Selection matches the method's module ID for port C.
                SetSelectedIndex(ref comboBoxInjectionTypeC, dataInfo.MethodObjects.InjectorPortC_Module.ModuleID());

                // Port D uses the same candidates.
                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeD, new InjectorModule(), (Module)dataInfo.MethodObjects.InjectorPortD_Module, listModule.ToArray());
                // Selection matches the method's module ID for port D.
                SetSelectedIndex(ref comboBoxInjectionTypeD, dataInfo.MethodObjects.InjectorPortD_Module.ModuleID());

                //2. FiberConditioningPort
                List<Module> list = new List<Module>();

                // Conditioning port candidates come first, followed by the ARROW injectors.
                foreach (var item in dataInfo.InstrumentObjects.ArrowConditioningStations)
                {
                    // Conditioning stations are added in instrument order.
                    list.Add(item);
                }

                // With 2 conditioning stations and 1 ARROW injector, the array passed on has 3
                // entries, the stations in positions 0 and 1 and the injector in position 2.
                foreach (var item in listModule)
                {
                    // The ARROW injectors are appended after the conditioning stations.
                    list.Add(item);
                }

                // The blank module is an InjectorModule even though the list also holds
                // conditioning stations.
                MethodConfigurationUtility.SetupCombobox(ref comboBoxFiberConditioningPort, new InjectorModule(), (Module)dataInfo.MethodObjects.FiberConditioningPort_Module, list.ToArray());

                // Enabled is read after SetupCombobox has run, and GetData and IsModified read the
                // same state.
                if (this.comboBoxFiberConditioningPort.Enabled)
                {
                    // An enabled combo selects the method's stored module.
                    SetSelectedIndex(ref comboBoxFiberConditioningPort, dataInfo.MethodObjects.FiberConditioningPort_Module.ModuleID());
                }
                else
                {
                    // A disabled combo shows the localized "None" entry instead of the method's
                    // module.
                    SetSelectedIndex(ref comboBoxFiberConditioningPort, ResourceUtility.GetString("General_None"));
                }

                //3. Syringe
                MethodConfigurationUtility.SetupComboboxSyringe(ref comboBoxSyringID, new SyringeModule(), (Module)dataInfo.MethodObjects.Syringe_Module, dataInfo);

                // The syringe follows the same override rule as injector port A;
                // SetupComboboxSyringe receives the whole method data rather than a candidate
                // list.
                if (m_IsUIOverride)
                    SetSelectedIndex2(ref comboBoxSyringID,dataInfo.MethodObjects.Syringe_Module.ModuleID());
                else
                    SetSelectedIndex(ref comboBoxSyringID,dataInfo.MethodObjects.Syringe_Module.ModuleID());

                //4. prewashtation
                MethodConfigurationUtility.SetupCombobox(ref comboBoxPreWashStationID, new WashStationModule(), (Module)dataInfo.MethodObjects.PreWashStation_Module, dataInfo.InstrumentObjects.WashStations.ToArray());

                // Every wash station is offered here, including fixed ones.
                if (this.comboBoxPreWashStationID.Enabled)
                {
                    // An enabled combo selects the method's stored pre-wash station.
                    SetSelectedIndex(ref this.comboBoxPreWashStationID, dataInfo.MethodObjects.PreWashStation_Module.ModuleID());
                }
                else
                {
                    // A disabled combo shows the localized "None" entry.
                    SetSelectedIndex(ref this.comboBoxPreWashStationID, ResourceUtility.GetString("General_None"));
                }


                //5. Agitator
                MethodConfigurationUtility.SetupCombobox(ref comboBoxAgitatorID, new AgitatorModule(), (Module)dataInfo.MethodObjects.Agitator_Module, dataInfo.InstrumentObjects.Agitators.ToArray());

                // The override choice only applies while the combo is enabled.
                if (this.comboBoxAgitatorID.Enabled)
                {
                    // SetSelectedIndex2 is used only in override mode.
                    if (m_IsUIOverride)
                        SetSelectedIndex2(ref this.comboBoxAgitatorID, dataInfo.MethodObjects.Agitator_Module.ModuleID());
                    else
                        SetSelectedIndex(ref this.comboBoxAgitatorID, dataInfo.MethodObjects.Agitator_Module.ModuleID());
                }
                else
                {
                    // A disabled combo shows the localized "None" entry.
                    SetSelectedIndex(ref this.comboBoxAgitatorID, ResourceUtility.GetString("General_None"));
                }


                //6. HeatexStirrer
                MethodConfigurationUtility.SetupCombobox(ref comboBoxHeatexStirrerID, new HeatexStirrerModule(), (Module)dataInfo.MethodObjects.HeatexStirrer_Module, dataInfo.InstrumentObjects.HeatexStirrers.ToArray());

                // Same pattern as the agitator: the override choice applies only while the combo
                // is enabled.
                if (this.comboBoxHeatexStirrerID.Enabled)
                {
                    // SetSelectedIndex2 is used only in override mode.
                    if(m_IsUIOverride)
                        SetSelectedIndex2(ref this.comboBoxHeatexStirrerID, dataInfo.MethodObjects.HeatexStirrer_Module.ModuleID());
                    else
                        SetSelectedIndex(ref this.comboBoxHeatexStirrerID, dataInfo.MethodObjects.HeatexStirrer_Module.ModuleID());
                }
                else
                {
                    // A disabled combo shows the localized "None" entry.
                    SetSelectedIndex(ref this.comboBoxHeatexStirrerID, ResourceUtility.GetString("General_None"));
                }

                // Unlike the pre-wash list, this one leaves out fixed wash stations.
                List<WashStationModule> stationList = new List<WashStationModule>();
                //7. SPMEIntStandardStation
                foreach (var item in dataInfo.InstrumentObjects.WashStations)
                {
                    // Stations of type FIXED are never offered for the internal standard.
                    if (item.Type != eModuleWashStationType.FIXED)
                        stationList.Add(item);
                }

                // The candidates come from the filtered station list.
                MethodConfigurationUtility.SetupCombobox(ref comboBoxIntStandardStationID, new WashStationModule(), (Module)dataInfo.MethodObjects.IntStandardStation_Module, stationList.ToArray());

                // Enabled is read after SetupCombobox has run.
                if (this.comboBoxIntStandardStationID.Enabled)
                {
                    // An enabled combo selects the method's stored station.
                    SetSelectedIndex(ref this.comboBoxIntStandardStationID, dataInfo.MethodObjects.IntStandardStation_Module.ModuleID());
                }
                else
                {
                    // A disabled combo shows the localized "None" entry.
                    SetSelectedIndex(ref this.comboBoxIntStandardStationID, ResourceUtility.GetString("General_None"));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not passed on.
                LogUtility.LogError(ex);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <returns></returns>
        public override bool IsModified(TriPlusIIMethodData dataInfo) //确定此窗体和Ctrl是否发生修改，若检测到说明，则提示是否保存!!
        {
            // A null argument counts as unmodified.
            if (dataInfo == null) return false;
            // Any exception is logged and the method falls through to report no change.
            try
            {
                // Compares the displayed text of each selected item with the module's ID string,
                // using a case-sensitive String.Compare, and returns at the first mismatch; a
                // combo showing "B" for a module whose ID is "A" reports a change.
                if (string.Compare(this.comboBoxInjectionTypeA.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortA_Module.ModuleID()) != 0)
                    return true;

                // The port B text is compared with its stored module ID.
                if (String.Compare(comboBoxInjectionTypeB.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortB_Module.ModuleID()) != 0)
                    return true;

                // The port C text is compared with its stored module ID.
                if (String.Compare(comboBoxInjectionTypeC.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortC_Module.ModuleID()) != 0)
                    return true;

                // The port D text is compared with its stored module ID.
                if (String.Compare(comboBoxInjectionTypeD.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortD_Module.ModuleID()) != 0)
                    return true;

                // Disabled combo boxes are not compared, matching what GetData writes.
                if (this.comboBoxFiberConditioningPort.Enabled && String.Compare(comboBoxFiberConditioningPort.SelectedItem.Text, dataInfo.MethodObjects.FiberConditioningPort_Module.ModuleID()) != 0)
                    return true;

                // The syringe is always compared, like the injector ports.
                if (String.Compare(comboBoxSyringID.SelectedItem.Text, dataInfo.MethodObjects.Syringe_Module.ModuleID()) != 0)
                    return true;

                // Skipped while the pre-wash combo is disabled.
                if (this.comboBoxPreWashStationID.Enabled && String.Compare(comboBoxPreWashStationID.SelectedItem.Text, dataInfo.MethodObjects.PreWashStation_Module.ModuleID()) != 0)
                    return true;

                // Skipped while the agitator combo is disabled.
                if (this.comboBoxAgitatorID.Enabled && String.Compare(comboBoxAgitatorID.SelectedItem.Text, dataInfo.MethodObjects.Agitator_Module.ModuleID()) != 0)
                    return true;

                // Skipped while the heatex stirrer combo is disabled.
                if (this.comboBoxHeatexStirrerID.Enabled && String.Compare(comboBoxHeatexStirrerID.SelectedItem.Text, dataInfo.MethodObjects.HeatexStirrer_Module.ModuleID()) != 0)
                    return true;

                // Skipped while the internal standard combo is disabled.
                if (this.comboBoxIntStandardStationID.Enabled && String.Compare(comboBoxIntStandardStationID.SelectedItem.Text, dataInfo.MethodObjects.IntStandardStation_Module.ModuleID()) != 0)
                    return true;
            }
            catch (Exception ex)
            {
                // For example, a combo with no selected item throws here, and after logging the
                // method reports no change.
                LogUtility.LogError(ex);
            }

            // Reached when every compared selection matches or an exception was caught.
            return false;
        }

        #endregion

        #region Member

        // 当前窗体是否是Batch/Sequence的快速法优化程序UI？
        private bool m_IsUIOverride;

        #endregion
    }
}
