/*
 * Edits the module assignments of a TriPlus II ITEX method through seven combo boxes: four
 * injector ports, the syringe, the water removal station and the agitator. SetData or SetData2
 * stores the data object in m_dataInfo, raises m_Init and calls SetupUI. SetupUI fills each combo
 * from the instrument's modules and selects the module the method currently uses. Afterwards
 * GetData copies each selected item's Tag back into MethodObjects, IsModified compares the
 * selected texts against the method's module IDs, and ValidateData checks the syringe and the
 * water removal station. The water removal and agitator combos are read and compared only while
 * they are enabled.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Brimerel.TriPlusII.DataObjects;
using Brimerel.GCMS.Controls;
using Brimerel.TriPlusII.Interfaces;
using Brimerel.TriPlusII.Utilities;
namespace Brimerel.TriPlusII.Controls
{
    /// <summary>
    /// This is the Configuration control for TriPlus ITEX method.
    /// </summary>
    public partial class ITEXMethodConfigurationCtrl  : MethodBaseCtrl
    {
        /// <summary>
        /// Chooses SetSelectedIndex2 instead of SetSelectedIndex in SetupUI, but only for injector
        /// port A, the syringe and the agitator. SetData sets it to false and SetData2 sets it to
        /// true, and it keeps that value until the next of those calls.
        /// </summary>
        private bool m_IsUIOverride;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ITEXMethodConfigurationCtrl()
        {
            InitializeComponent();
            tableLayoutPanel.AutoScroll = true;
            // Must run after InitializeComponent, because the inner panel's size comes from the
            // resources applied there. The outer panel then scrolls whenever the control is
            // smaller than the laid-out group boxes.
            tableLayoutPanel.AutoScrollMinSize = tableLayoutPanel1.Size;
            // Init has an empty body, so this call changes nothing.
            Init();
        }

        public void GetData()
        {
            // Writes into m_dataInfo, which is the object most recently passed to SetData or
            // SetData2.
            GetData(ref m_dataInfo);
        }

        public override void GetData(ref TriPlusIIMethodData dataInfo)
        {
            // Each cast assumes the combo has a selection whose Tag is the matching module type.
            // If any step throws, the exception is only logged, and the assignments already made
            // stay in dataInfo.
            try
            {
                //fill data according to selected values
                dataInfo.MethodObjects.InjectorPortA_Module =
                    (InjectorModule)comboBoxInjectionTypeA.SelectedItem.Tag;

                dataInfo.MethodObjects.InjectorPortB_Module =
                    (InjectorModule)comboBoxInjectionTypeB.SelectedItem.Tag;

                dataInfo.MethodObjects.InjectorPortC_Module =
                    (InjectorModule)comboBoxInjectionTypeC.SelectedItem.Tag;

                dataInfo.MethodObjects.InjectorPortD_Module =
                    (InjectorModule)comboBoxInjectionTypeD.SelectedItem.Tag;

                dataInfo.MethodObjects.Syringe_Module =
                    (SyringeModule)comboBoxSyringID.SelectedItem.Tag;

                // A disabled combo leaves the module already held in dataInfo unchanged.
                // IsModified skips the same disabled combos.
                if (comboBoxWaterRemovalPositionID.Enabled)
                {
                    dataInfo.MethodObjects.WaterRemoval_Module =
                        (WaterRemovalModule)comboBoxWaterRemovalPositionID.SelectedItem.Tag;
                }

                if (comboBoxAgitatorID.Enabled)
                {
                    dataInfo.MethodObjects.Agitator_Module =
                        (AgitatorModule)comboBoxAgitatorID.SelectedItem.Tag;
                }
            }
            catch (Exception exp)
            {
                LogUtility.LogError(exp);
            }
        }

        public override void SetData(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (dataInfo != null)
                {
                    // m_Init stays true while SetupUI runs, and the finally block clears it even
                    // if setup throws.
                    m_Init = true;

                    m_dataInfo = dataInfo;
                    // False makes SetupUI use SetSelectedIndex for every combo.
                    m_IsUIOverride = false;
                    this.SetupUI(dataInfo);
                }
            }
            catch (Exception exp)
            {
                LogUtility.LogError(exp);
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
                    // Identical to SetData except for this flag: port A, the syringe and the
                    // agitator are selected with SetSelectedIndex2.
                    m_IsUIOverride = true;
                    this.SetupUI(dataInfo);
                }
            }
            catch (Exception exp)
            {
                LogUtility.LogError(exp);
            }
            finally
            {
                m_Init = false;
            }
        }

        public override bool ValidateData(bool isOverride, ref string errMsg)
        {
            bool retVal = true;
            // A null errMsg means errors are shown in a message box. A non-null errMsg is cleared
            // here and receives the error text instead.
            if (errMsg != null)
            {
                errMsg = "";
            }
            try
            {
                // SetupUI disables the control for custom methods, so those methods pass without
                // any check.
                if (!Enabled)
                {
                    return true;
                }

                // The syringe is checked first, against the syringe currently selected in the
                // combo. When this check fails, ValidateSyringe has already dealt with errMsg or
                // the message.
                if (!MethodConfigurationUtility.ValidateSyringe(m_dataInfo, (SyringeModule) comboBoxSyringID.SelectedItem.Tag, ref errMsg))
                {
                    return false;
                }

                SyringeModule selectedSyringeModule;
                if (isOverride)
                {
                    selectedSyringeModule = (SyringeModule)comboBoxSyringID.SelectedItem.Tag;
                }
                else
                {
                    selectedSyringeModule = m_dataInfo.MethodObjects.Syringe_Module;
                }

                // The water removal station is required only when the instrument is connected, the
                // call is not an override, and water removal is enabled on the first injector. The
                // check also needs the combo to be enabled. Otherwise no station check is made.
                if (m_dataInfo.IsConnected && !isOverride && m_dataInfo.FirstInjectorData.ItexEnableWaterRemoval)
                {
                    if (comboBoxWaterRemovalPositionID.Enabled)
                    {
                        if (((WaterRemovalModule)comboBoxWaterRemovalPositionID.SelectedItem.Tag).Type ==
                            eModuleWaterRemovalStationType.None)
                        {
                            string errMsg1 = ResourceUtility.GetString("ConfigurationCtrl_MissingModuleWaterRemovalStation");
                            // With a null errMsg the user gets a stop box titled with the device
                            // name; with a non-null errMsg the text is returned to the caller
                            // instead.
                            if (errMsg == null)
                                MessageBox.Show(this,
                                                errMsg1,
                                                GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Stop);
                            else
                                errMsg = errMsg1;

                            return false;
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                LogUtility.LogError(excep);
                // An exception anywhere in validation, such as a combo with no selection, counts
                // as a failure.
                retVal = false;
            }

            return retVal;
        }

        public override void SetupUI(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (dataInfo == null) return;

                // A custom method disables the whole control, which makes ValidateData pass
                // without checks.
                if (dataInfo.IsCustomMethod())
                {
                    Enabled = false;
                }
                else
                {
                    Enabled = true;
                }

                //setup device specific UI
                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeA, new InjectorModule(),
                    dataInfo.MethodObjects.InjectorPortA_Module, dataInfo.InstrumentObjects.Injectors.ToArray());

                // Only port A takes the override path. Ports B to D always use SetSelectedIndex
                // below.
                if (m_IsUIOverride)
                {
                    SetSelectedIndex2(ref comboBoxInjectionTypeA, dataInfo.MethodObjects.InjectorPortA_Module.ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxInjectionTypeA, dataInfo.MethodObjects.InjectorPortA_Module.ModuleID());
                }

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeB, new InjectorModule(),
                    dataInfo.MethodObjects.InjectorPortB_Module,
                    dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeB, dataInfo.MethodObjects.InjectorPortB_Module.ModuleID());


                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeC, new InjectorModule(),
                    dataInfo.MethodObjects.InjectorPortC_Module,
                    dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeC, dataInfo.MethodObjects.InjectorPortC_Module.ModuleID());

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeD, new InjectorModule(),
                    dataInfo.MethodObjects.InjectorPortD_Module,
                    dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeD, dataInfo.MethodObjects.InjectorPortD_Module.ModuleID());

                MethodConfigurationUtility.SetupComboboxSyringe(ref comboBoxSyringID, new SyringeModule(),
                    dataInfo.MethodObjects.Syringe_Module, dataInfo);

                if (m_IsUIOverride)
                {
                    SetSelectedIndex2(ref comboBoxSyringID, dataInfo.MethodObjects.Syringe_Module.ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxSyringID, dataInfo.MethodObjects.Syringe_Module.ModuleID());
                }

                MethodConfigurationUtility.SetupCombobox(ref comboBoxWaterRemovalPositionID, new WaterRemovalModule(),
                    dataInfo.MethodObjects.WaterRemoval_Module,
                    dataInfo.InstrumentObjects.WaterRemovalStations.ToArray());
                // SetupCombobox can leave this combo disabled. When it does, the resource text
                // "General_None" is selected by name. When it stays enabled, the station is
                // matched by its address rather than by its module ID.
                if (comboBoxWaterRemovalPositionID.Enabled)
                {
                    SetSelectedIndexByAddress(ref comboBoxWaterRemovalPositionID, dataInfo.MethodObjects.WaterRemoval_Module);
                }
                else
                {
                    SetSelectedIndex(ref comboBoxWaterRemovalPositionID, ResourceUtility.GetString("General_None"));
                }

                MethodConfigurationUtility.SetupCombobox(ref comboBoxAgitatorID, new AgitatorModule(),
                    dataInfo.MethodObjects.Agitator_Module, dataInfo.InstrumentObjects.Agitators.ToArray());
                // Same pattern as the water removal station, except that an enabled agitator is
                // matched by module ID and honours m_IsUIOverride.
                if (comboBoxAgitatorID.Enabled)
                {
                    if (m_IsUIOverride)
                    {
                        SetSelectedIndex2(ref comboBoxAgitatorID, dataInfo.MethodObjects.Agitator_Module.ModuleID());
                    }
                    else
                    {
                        SetSelectedIndex(ref comboBoxAgitatorID, dataInfo.MethodObjects.Agitator_Module.ModuleID());
                    }
                }
                else
                {
                    SetSelectedIndex(ref comboBoxAgitatorID, ResourceUtility.GetString("General_None"));
                }
            }
            catch (Exception exp)
            {
                LogUtility.LogError(exp);
            }
        }

        /// <summary>
        /// This function determines whether the data object is modified by the 
        /// controls. It compares the data object against the control setting.
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <returns></returns>
        public override bool IsModified(TriPlusIIMethodData dataInfo)
        {
            // A missing data object counts as unmodified.
            if (dataInfo == null)
            {
                return false;
            }

            try
            {
                // Assumes each combo item's text equals its module's ModuleID(). For example, if
                // the selected text is "A1" and the method holds "A2", Compare returns nonzero and
                // the method returns true at once. Later combos are not checked.
                if (0 != String.Compare(comboBoxInjectionTypeA.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortA_Module.ModuleID()))
                {
                    return true;
                }

                if (0 != String.Compare(comboBoxInjectionTypeB.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortB_Module.ModuleID()))
                {
                    return true;
                }

                if (0 != String.Compare(comboBoxInjectionTypeC.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortC_Module.ModuleID()))
                {
                    return true;
                }

                if (0 != String.Compare(comboBoxInjectionTypeD.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortD_Module.ModuleID()))
                {
                    return true;
                }

                if (0 != String.Compare(comboBoxSyringID.SelectedItem.Text, dataInfo.MethodObjects.Syringe_Module.ModuleID()))
                {
                    return true;
                }

                // A disabled combo is never treated as modified, which keeps this in line with
                // GetData.
                if (comboBoxWaterRemovalPositionID.Enabled && 0 != String.Compare(comboBoxWaterRemovalPositionID.SelectedItem.Text, dataInfo.MethodObjects.WaterRemoval_Module.ModuleID()))
                {
                    return true;
                }

                if (comboBoxAgitatorID.Enabled && 0 != String.Compare(comboBoxAgitatorID.SelectedItem.Text, dataInfo.MethodObjects.Agitator_Module.ModuleID()))
                {
                    return true;
                }
            }
            catch (Exception exp)
            {
                // A failure, such as an empty selection, is logged and falls through to report the
                // data as unmodified.
                LogUtility.LogError(exp);
            }

            return false;
        }

        private void Init()
        {
        }
    }
}
