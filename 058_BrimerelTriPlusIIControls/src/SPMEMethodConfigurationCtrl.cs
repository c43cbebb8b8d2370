/*
 * Binds the module assignments of an SPME method to combo boxes and moves them between the UI and
 * a TriPlusIIMethodData object: four injector ports, the fiber conditioning port, syringe,
 * pre-wash station, agitator and internal standard station. SetData or SetData2 stores the method
 * object, then SetupUI fills every combo from the instrument's module lists and selects the
 * method's current module. GetData writes the selected items' Tag modules back, ValidateData
 * checks the selections against the method's timing and wash settings, and IsModified compares the
 * selected text with the stored module IDs. Combos that SetupCombobox leaves disabled are skipped
 * when reading and when checking for changes. The public entry points log exceptions rather than
 * throwing them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brimerel.GCMS.Controls;
using Brimerel.TriPlusII.DataObjects;
using Brimerel.TriPlusII.Utilities;

namespace Brimerel.TriPlusII.Controls
{
    public partial class SPMEMethodConfigurationCtrl : MethodBaseCtrl
    {
        /// <summary>
        /// Chooses between SetSelectedIndex2 and SetSelectedIndex in SetupUI for port A, the
        /// syringe and an enabled agitator. SetData clears it and SetData2 sets it before each
        /// setup, so a direct SetupUI call reuses whichever value the last of those two calls left.
        /// </summary>
        private bool m_IsUIOverride = false;

        /// <summary>
        /// Builds the designer layout, then lets the outer table panel scroll whenever it is
        /// smaller than the inner panel. The minimum scroll size is the inner panel's size at
        /// construction and is not updated afterwards.
        /// </summary>
        public SPMEMethodConfigurationCtrl()
        {
            InitializeComponent();
            tableLayoutPanel.AutoScroll = true;
            tableLayoutPanel.AutoScrollMinSize = tableLayoutPanel1.Size;
        }

        /// <summary>
        /// Writes the current selections into the stored method object, the one last passed to
        /// SetData or SetData2.
        /// </summary>
        public void GetData()
        {
            GetData(ref m_dataInfo);
        }

        /// <summary>
        /// Store the control selections into the method object
        /// </summary>
        public override void GetData(ref TriPlusIIMethodData dataInfo)
        {
            try
            {
                // Each combo item's Tag carries the module object itself, so the method receives
                // the module instance picked in the list. If reading a selection or casting its
                // Tag throws, the catch logs it; fields already assigned keep their new values and
                // later ones are not written.
                dataInfo.MethodObjects.InjectorPortA_Module = (InjectorModule)comboBoxInjectionTypeA.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortB_Module = (InjectorModule)comboBoxInjectionTypeB.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortC_Module = (InjectorModule)comboBoxInjectionTypeC.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortD_Module = (InjectorModule)comboBoxInjectionTypeD.SelectedItem.Tag;
                // A disabled combo is not read, so the method keeps the module it already had for
                // the fiber conditioning port. The same rule applies to the pre-wash station,
                // agitator and internal standard station below.
                if (comboBoxFiberConditioningPort.Enabled)
                {
                    dataInfo.MethodObjects.FiberConditioningPort_Module = (InjectorModule)comboBoxFiberConditioningPort.SelectedItem.Tag;
                }
                dataInfo.MethodObjects.Syringe_Module = (SyringeModule)comboBoxSyringID.SelectedItem.Tag;
                if (comboBoxPreWashStationID.Enabled)
                {
                    dataInfo.MethodObjects.PreWashStation_Module = (WashStationModule)comboBoxPreWashStationID.SelectedItem.Tag;
                }
                if (comboBoxAgitatorID.Enabled)
                {
                    dataInfo.MethodObjects.Agitator_Module = (AgitatorModule)comboBoxAgitatorID.SelectedItem.Tag;
                }
                if (comboBoxIntStandardStationID.Enabled)
                {
                    dataInfo.MethodObjects.IntStandardStation_Module = (WashStationModule)comboBoxIntStandardStationID.SelectedItem.Tag;
                }
            }
            catch (Exception Ex)
            {
                LogUtility.LogError(Ex);
            }
        }

        /// <summary>
        /// Sets up the control.
        /// </summary>
        public override void SetData(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (dataInfo != null)
                {
                    // m_Init stays raised while SetupUI repopulates the combos and is cleared in
                    // the finally block, even if setup throws.
                    m_Init = true;
                    m_dataInfo = dataInfo;
                    // Plain setup: every selection goes through SetSelectedIndex.
                    m_IsUIOverride = false;
                    SetupUI(dataInfo);
                }
            }
            catch (Exception Ex)
            {
                LogUtility.LogError(Ex);
            }
            finally
            {
                m_Init = false;
            }
        }

        public void SetData2(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (dataInfo != null)
                {
                    m_Init = true;
                    m_dataInfo = dataInfo;
                    // Same as SetData, except that port A, the syringe and an enabled agitator are
                    // selected with SetSelectedIndex2.
                    m_IsUIOverride = true;
                    SetupUI(dataInfo);
                }
            }
            catch (Exception Ex)
            {
                LogUtility.LogError(Ex);
            }
            finally
            {
                m_Init = false;
            }
        }

        /// <summary>
        /// Validates the control data
        /// </summary>
        public override bool ValidateData(bool isOverride, ref string errMsg)
        {
            bool valid = true;
            // A null errMsg selects interactive mode, where each failure is shown in a message
            // box. A non-null errMsg starts out empty and receives the failing message instead.
            if (errMsg != null)
            {
                errMsg = ""; // Initialize Error msg to empty string
            }
            try
            {
                // A disabled control, as SetupUI makes it for a custom method, passes validation
                // without any checks.
                if (!this.Enabled) return true;

                //validate for syringe
                if (false == MethodConfigurationUtility.ValidateSyringe(m_dataInfo, (SyringeModule)comboBoxSyringID.SelectedItem.Tag, ref errMsg))
                {
                    return false;
                }

                // Checks run in a fixed order and the first failure returns false. The internal
                // standard station goes through the shared wash-station helper, which gets the
                // combo and the first injector's station field by reference, the " for
                // Derivatization" suffix, and isOverride.
                if (false == MethodConfigurationUtility.ValidateWashStation(m_dataInfo, ref comboBoxIntStandardStationID, ref m_dataInfo.FirstInjectorData.SMPEIntStandardStation, " for Derivatization", isOverride, ref errMsg))
                {
                    return false;
                }

                // Derivatization needs a real station. The check fails only when the method is
                // connected and not overridden, the adjustment time is positive, a vial is chosen,
                // the combo is enabled and its selected station has type None. For example, an
                // adjustment time of 5 with a chosen vial and a None station returns false.
                if (m_dataInfo.IsConnected && !isOverride &&
                    m_dataInfo.FirstInjectorData.SMPEIntStandardAdjTime > 0 &&
                    m_dataInfo.FirstInjectorData.SMPEIntStandardVial != eSolventSeqNumber.None &&
                    comboBoxIntStandardStationID.Enabled &&
                    ((WashStationModule)comboBoxIntStandardStationID.SelectedItem.Tag).Type == eModuleWashStationType.None)
                {
                    string Msg = ResourceUtility.GetString("ConfigurationCtrl_MissingModuleDerivatization");
                    if (errMsg == null)
                        MessageBox.Show(this, Msg, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        errMsg = Msg;
                    return false;
                }

                //validate module configuration for fiber
                if (m_dataInfo.IsConnected && !isOverride)
                {
                    // A conditioning or pre-conditioning desorb time above zero requires a
                    // conditioning port object, and a null or empty result from
                    // GetConditioningPortObject fails. When both times are 0 this check is
                    // skipped.
                    if (m_dataInfo.FirstInjectorData.SPMEConditioningDesorbTime > 0 || m_dataInfo.FirstInjectorData.SPMEPreConditioningDesorbTime > 0)
                    {
                        if (String.IsNullOrEmpty(m_dataInfo.GetConditioningPortObject()))
                        {
                            string Msg = ResourceUtility.GetString("ConfigurationCtrl_MissingModuleFiber");
                            if (errMsg == null)
                                MessageBox.Show(this, Msg, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            else
                                errMsg = Msg;
                            return false;
                        }
                    }
                }

                // The pre-wash station goes through the same helper as the internal standard
                // station, this time with the pre-wash data's station field.
                if (false == MethodConfigurationUtility.ValidateWashStation(m_dataInfo, ref comboBoxPreWashStationID, ref m_dataInfo.PreWashData.WashStation, " for wash station", isOverride, ref errMsg))
                {
                    return false;
                }

                if (m_dataInfo.IsConnected && !isOverride)
                {
                    // Both pre-wash and post-wash rely on the pre-wash station combo. If either
                    // wash is on and the enabled combo's module has type None, validation fails.
                    if (m_dataInfo.PreWashData.IsWash || m_dataInfo.PostWashData.IsWash)
                    {
                        if (comboBoxPreWashStationID.Enabled && ((WashStationModule)comboBoxPreWashStationID.SelectedItem.Tag).Type == eModuleWashStationType.None)
                        {
                            string Msg = ResourceUtility.GetString("ConfigurationCtrl_MissingModuleWashStation");
                            if (errMsg == null)
                                MessageBox.Show(this, Msg, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            else
                                errMsg = Msg;
                            return false;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // An exception is logged, and the method then returns false.
                LogUtility.LogError(Ex);
                valid = false;
            }
            // Reaching here means every check passed or an exception cleared valid.
            return valid;
        }

        public override void SetupUI(TriPlusIIMethodData dataInfo)
        {
            try
            {
                // Null input leaves the combos untouched.
                if (dataInfo == null) return;

                // Custom methods get a read-only view: the whole control is disabled, which also
                // makes ValidateData return true at once.
                if (dataInfo.IsCustomMethod())
                    this.Enabled = false;
                else
                    this.Enabled = true;

                // Column A
                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeA,
                                                            new InjectorModule(),
                                                            dataInfo.MethodObjects.InjectorPortA_Module,
                                                            dataInfo.InstrumentObjects.Injectors.ToArray());

                // SetupCombobox fills the combo from a blank module, the method's current module
                // and the instrument's injector list, passing the combo by ref. Only port A
                // honours the override flag; ports B to D always use SetSelectedIndex.
                if (m_IsUIOverride)
                    SetSelectedIndex2(ref comboBoxInjectionTypeA, ((InjectorModule)dataInfo.MethodObjects.InjectorPortA_Module).ModuleID());
                else
                    SetSelectedIndex(ref comboBoxInjectionTypeA, ((InjectorModule)dataInfo.MethodObjects.InjectorPortA_Module).ModuleID());

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeB,
                                                            new InjectorModule(),
                                                            dataInfo.MethodObjects.InjectorPortB_Module,
                                                            dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeB, ((InjectorModule)dataInfo.MethodObjects.InjectorPortB_Module).ModuleID());

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeC,
                                                            new InjectorModule(),
                                                            dataInfo.MethodObjects.InjectorPortC_Module,
                                                            dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeC, ((InjectorModule)dataInfo.MethodObjects.InjectorPortC_Module).ModuleID());

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeD,
                                                            new InjectorModule(),
                                                            dataInfo.MethodObjects.InjectorPortD_Module,
                                                            dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeD, ((InjectorModule)dataInfo.MethodObjects.InjectorPortD_Module).ModuleID());

                // Fiber conditioning candidates are gathered in a fixed order: conditioning
                // stations, then arrow conditioning stations, then the injectors, so an injector
                // can also be chosen as the conditioning port.
                List<Module> conditioningStations = new List<Module>();
                foreach (Module i in dataInfo.InstrumentObjects.ConditioningStations)
                {
                    conditioningStations.Add(i);
                }
                foreach (Module ai in dataInfo.InstrumentObjects.ArrowConditioningStations)
                {
                    conditioningStations.Add(ai);
                }
                foreach (Module i in dataInfo.InstrumentObjects.Injectors)
                {
                    conditioningStations.Add(i);
                }

                MethodConfigurationUtility.SetupCombobox(ref comboBoxFiberConditioningPort,
                                                            new InjectorModule(),
                                                            dataInfo.MethodObjects.FiberConditioningPort_Module,
                                                            conditioningStations.ToArray());
                // SetupCombobox decides whether the combo is enabled. A disabled combo shows the
                // localized General_None entry instead of the method's module, and GetData and
                // IsModified then ignore it.
                if (comboBoxFiberConditioningPort.Enabled)
                {
                    SetSelectedIndex(ref comboBoxFiberConditioningPort, ((InjectorModule)dataInfo.MethodObjects.FiberConditioningPort_Module).ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxFiberConditioningPort, ResourceUtility.GetString("General_None"));
                }

                // The syringe combo uses its own setup helper, which receives the whole method
                // object rather than a module list.
                MethodConfigurationUtility.SetupComboboxSyringe(ref comboBoxSyringID,
                                                                    new SyringeModule(),
                                                                    dataInfo.MethodObjects.Syringe_Module,
                                                                    dataInfo);

                if (m_IsUIOverride)
                    SetSelectedIndex2(ref comboBoxSyringID, (dataInfo.MethodObjects.Syringe_Module).ModuleID());
                else
                    SetSelectedIndex(ref comboBoxSyringID, (dataInfo.MethodObjects.Syringe_Module).ModuleID());

                MethodConfigurationUtility.SetupCombobox(ref comboBoxPreWashStationID,
                                                            new WashStationModule(),
                                                            dataInfo.MethodObjects.PreWashStation_Module,
                                                            dataInfo.InstrumentObjects.WashStations.ToArray());
                if (comboBoxPreWashStationID.Enabled)
                {
                    SetSelectedIndex(ref comboBoxPreWashStationID, ((WashStationModule)dataInfo.MethodObjects.PreWashStation_Module).ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxPreWashStationID, ResourceUtility.GetString("General_None"));
                }

                MethodConfigurationUtility.SetupCombobox(ref comboBoxAgitatorID,
                                                            new AgitatorModule(),
                                                            dataInfo.MethodObjects.Agitator_Module,
                                                            dataInfo.InstrumentObjects.Agitators.ToArray());
                // The override selection for the agitator applies only when its combo is enabled.
                if (comboBoxAgitatorID.Enabled)
                {
                    if (m_IsUIOverride)
                        SetSelectedIndex2(ref comboBoxAgitatorID, dataInfo.MethodObjects.Agitator_Module.ModuleID());
                    else
                    SetSelectedIndex(ref comboBoxAgitatorID, dataInfo.MethodObjects.Agitator_Module.ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxAgitatorID, ResourceUtility.GetString("General_None"));
                }

                // Gas wash stations are left out of the internal standard list, while the pre-wash
                // combo above is offered every wash station.
                List<WashStationModule> sorted = new List<WashStationModule>();
                foreach (WashStationModule i in dataInfo.InstrumentObjects.WashStations)
                {
                    if (i.Type != eModuleWashStationType.Gas)
                    {
                        sorted.Add(i);
                    }
                }
                MethodConfigurationUtility.SetupCombobox(ref comboBoxIntStandardStationID,
                                                            new WashStationModule(),
                                                            dataInfo.MethodObjects.IntStandardStation_Module,
                                                            sorted.ToArray());
                if (comboBoxIntStandardStationID.Enabled)
                {
                    SetSelectedIndex(ref comboBoxIntStandardStationID, ((WashStationModule)dataInfo.MethodObjects.IntStandardStation_Module).ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxIntStandardStationID, ResourceUtility.GetString("General_None"));
                }
            }
            catch (Exception Ex)
            {
                // An exception stops setup at the failing combo; the combos after it keep their
                // previous contents.
                LogUtility.LogError(Ex);
            }
        }

        /// <summary>
        /// Check for change in configuration
        /// </summary>
        public override bool IsModified(TriPlusIIMethodData dataInfo)
        {
            // A null method counts as unmodified.
            if (dataInfo == null) return false;
            try
            {
                // Each combo's displayed text is compared with the stored module's ID using
                // String.Compare's default culture-sensitive, case-sensitive rules. The first
                // mismatch returns true, so a change to port A is reported without checking the
                // rest.
                if (String.Compare(comboBoxInjectionTypeA.SelectedItem.Text, ((InjectorModule)dataInfo.MethodObjects.InjectorPortA_Module).ModuleID()) != 0)
                {
                    return true;
                }
                if (String.Compare(comboBoxInjectionTypeB.SelectedItem.Text, ((InjectorModule)dataInfo.MethodObjects.InjectorPortB_Module).ModuleID()) != 0)
                {
                    return true;
                }
                if (String.Compare(comboBoxInjectionTypeC.SelectedItem.Text, ((InjectorModule)dataInfo.MethodObjects.InjectorPortC_Module).ModuleID()) != 0)
                {
                    return true;
                }
                if (String.Compare(comboBoxInjectionTypeD.SelectedItem.Text, ((InjectorModule)dataInfo.MethodObjects.InjectorPortD_Module).ModuleID()) != 0)
                {
                    return true;
                }
                // Disabled combos are skipped here as well, matching GetData, which never writes
                // them.
                if (comboBoxFiberConditioningPort.Enabled && String.Compare(comboBoxFiberConditioningPort.SelectedItem.Text, ((InjectorModule)dataInfo.MethodObjects.FiberConditioningPort_Module).ModuleID()) != 0)
                {
                    return true;
                }
                if (String.Compare(comboBoxSyringID.SelectedItem.Text, dataInfo.MethodObjects.Syringe_Module.ModuleID()) != 0)
                {
                    return true;
                }
                if (comboBoxPreWashStationID.Enabled && String.Compare(comboBoxPreWashStationID.SelectedItem.Text, ((WashStationModule)dataInfo.MethodObjects.PreWashStation_Module).ModuleID()) != 0)
                {
                    return true;
                }
                if (comboBoxAgitatorID.Enabled && String.Compare(comboBoxAgitatorID.SelectedItem.Text, dataInfo.MethodObjects.Agitator_Module.ModuleID()) != 0)
                {
                    return true;
                }
                if (comboBoxIntStandardStationID.Enabled && String.Compare(comboBoxIntStandardStationID.SelectedItem.Text, ((WashStationModule)dataInfo.MethodObjects.IntStandardStation_Module).ModuleID()) != 0)
                {
                    return true;
                }
            }
            catch (Exception Ex)
            {
                // Any exception is logged and reported as no change.
                LogUtility.LogError(Ex);
            }
            return false;
        }
    }
}
