/*
 * Windows Forms control that lets the user pick the instrument modules a liquid method uses:
 * injectors for ports A to D, a syringe, pre-wash, solvent and internal standard stations, a rack,
 * and primary and secondary cooled trays. SetData or SetData2 stores the method data and calls
 * SetupUI. SetupUI uses the injection mode and tray type to decide which station combos are
 * enabled or visible, then fills every combo from the instrument's module lists. GetData copies
 * the selected items' Tag modules back into the stored data, IsModified compares the shown text
 * with each module's ModuleID, and ValidateData checks the syringe and stations. GetData and
 * IsModified skip disabled station and tray combos, so they depend on the Enabled states SetupUI
 * left behind.
 */
namespace Brimerel.TriPlusII.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using Brimerel.TriPlusII.DataObjects;
    using Brimerel.TriPlusII.Utilities;

    /// <summary>
    /// Configuration control for liquid methods.
    /// </summary>
    public class LiquidMethodConfigurationCtrl : MethodBaseCtrl
    {
        /// <summary>
        /// Set to true by SetData2 and to false by SetData. SetupUI reads it to choose
        /// SetSelectedIndex2 over SetSelectedIndex for injector port A, the syringe, and the
        /// pre-wash, internal standard, solvent and rack combos. Ports B to D and both cooled trays
        /// always use SetSelectedIndex.
        /// </summary>
        private bool m_IsUIOverride;

        /// <summary>
        /// Builds the designer controls and then lays the rack combo over the internal standard
        /// station combo. Each branch of SetupUI leaves exactly one of the two visible, so they
        /// take turns using one slot in the internal standard group box.
        /// </summary>
        public LiquidMethodConfigurationCtrl()
        {
            // required method for Designer support - do not modify
            // the contents of this method with the code editor.
            InitializeComponent();
            
            //move comboBoxRackID into the same space of comboBoxIntStandardStationID
            comboBoxRackID.Location = comboBoxIntStandardStationID.Location;
            comboBoxRackID.Size = comboBoxIntStandardStationID.Size;


            // The scroll minimum is the inner panel's size at construction time. If the outer
            // panel is smaller, scrollbars appear. The minimum does not follow later changes to
            // tableLayoutPanel1's size.
            tableLayoutPanel.AutoScroll = true;
            tableLayoutPanel.AutoScrollMinSize = tableLayoutPanel1.Size;
        }

        #region Public Methods
        /// <summary>
        /// Get default data.
        /// </summary>
        public void GetData()
        {
            // Passes the stored m_dataInfo by ref, so the selections are written into the same
            // object that was last handed to SetData or SetData2.
            GetData(ref m_dataInfo);
        }

        /// <summary>
        /// Copy the selected modules into the method data.
        /// </summary>
        /// <param name="dataInfo"></param>
        public override void GetData(ref TriPlusIIMethodData dataInfo)
        {
            // Each step casts SelectedItem.Tag. If a combo has no selection, or its Tag is another
            // type, the exception is logged and the remaining assignments are skipped. Modules
            // assigned before the failure keep their new values, and later ones keep their old
            // values.
            try
            {
                //LC
                dataInfo.MethodObjects.InjectorPortA_Module = (InjectorModule)this.comboBoxInjectionTypeA.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortB_Module = (InjectorModule)this.comboBoxInjectionTypeB.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortC_Module = (InjectorModule)this.comboBoxInjectionTypeC.SelectedItem.Tag;
                dataInfo.MethodObjects.InjectorPortD_Module = (InjectorModule)this.comboBoxInjectionTypeD.SelectedItem.Tag;
                dataInfo.MethodObjects.Syringe_Module = (SyringeModule)this.comboBoxSyringID.SelectedItem.Tag;
                // A disabled combo shows the General_None text set by SetupUI. Skipping it keeps
                // the module already stored in the data instead of writing that placeholder item.
                if (this.comboBoxPreWashStationID.Enabled)
                {
                    dataInfo.MethodObjects.PreWashStation_Module = (WashStationModule)this.comboBoxPreWashStationID.SelectedItem.Tag;
                }
                if (this.comboBoxIntStandardStationID.Enabled)
                {
                    dataInfo.MethodObjects.IntStandardStation_Module = (WashStationModule)this.comboBoxIntStandardStationID.SelectedItem.Tag;
                }
                // The rack combo and the internal standard combo share one slot. SetupUI enables
                // at most one of them, so at most one of these two modules is written.
                if (this.comboBoxRackID.Enabled)
                {
                    dataInfo.MethodObjects.Rack_Module = (RackModule)this.comboBoxRackID.SelectedItem.Tag;
                }
                if (this.comboBoxSolventStationID.Enabled)
                {
                    dataInfo.MethodObjects.SolventStation_Module = (WashStationModule)this.comboBoxSolventStationID.SelectedItem.Tag;
                }
                if (this.comboBoxPrimaryTrayID.Enabled)
                {
                    dataInfo.MethodObjects.PrimaryCooledTray_Module = (CooledTrayModule)this.comboBoxPrimaryTrayID.SelectedItem.Tag;
                }
                if (this.comboBoxSecondaryTrayID.Enabled)
                {
                    dataInfo.MethodObjects.SecondaryCooledTray_Module = (CooledTrayModule)this.comboBoxSecondaryTrayID.SelectedItem.Tag;
                }
            }
            catch (System.Exception exc)
            {
                LogUtility.LogError(exc);
            }
        }

     
         /// <summary>
        /// Set data as default.
        /// </summary>
        /// <param name="dataInfo"></param>
        public override void SetData(TriPlusIIMethodData dataInfo)
        {
            try
            {
                // A null argument is ignored, so the previous data and the current UI stay as they
                // were.
                if (dataInfo != null)
                {
                    // m_Init stays true for the whole SetupUI call. The finally block clears it
                    // even when SetupUI throws and the exception is logged here.
                    this.m_Init = true;
                    this.m_dataInfo = dataInfo;
                    // This flag is the only difference from SetData2. It makes SetupUI use
                    // SetSelectedIndex for every combo.
                    this.m_IsUIOverride = false;
                    SetupUI(dataInfo);
                }
            }
            catch (System.Exception exc)
            {
                LogUtility.LogError(exc);
            }
            finally
            {
                this.m_Init = false;
            }
        }

        /// <summary>
        /// Set data as override.
        /// </summary>
        /// <param name="dataInfo"></param>
        public void SetData2(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (dataInfo != null)
                {
                    this.m_Init = true;
                    this.m_dataInfo = dataInfo;
                    // Marks the load as an override, so SetupUI uses SetSelectedIndex2 for port A,
                    // the syringe, the stations and the rack.
                    this.m_IsUIOverride = true;
                    SetupUI(dataInfo);
                }
            }
            catch (System.Exception exc)
            {
                LogUtility.LogError(exc);
            }
            finally
            {
                this.m_Init = false;
            }
        }

        /// <summary>
        /// Check the value validation for override,when will override comboBoxSyringID
        /// </summary>
        /// <param name="isOverride"></param>
        /// <returns></returns>
        public override bool ValidateData(bool isOverride, ref String errMsg)
        {
            // Only the catch block changes result. Every failed check returns false directly.
            bool result = true;
              // The caller picks how errors are reported. A null errMsg stays null and makes the
              // mismatch paths below show message boxes. A non-null errMsg is cleared here and
              // later receives the mismatch text.
              if (errMsg != null)
               errMsg = "";
            try
            {
                // SetupUI disables the control for custom methods. In that state no check runs and
                // the data counts as valid.
                if (Enabled == false) //Custom method will not consider
                    return true;

                //validation for syringe
                if (!MethodConfigurationUtility.ValidateSyringe(this.m_dataInfo, (SyringeModule)this.comboBoxSyringID.SelectedItem.Tag, ref errMsg))
                {
               
                    return false;
                }

                //Check if the syringe user selected is match to first injector
                SyringeModule tempSyringe = null;
                // An override compares the syringe currently chosen in the combo. A save compares
                // the syringe already stored in the method objects.
                if (isOverride)
                {
                    tempSyringe = (SyringeModule)this.comboBoxSyringID.SelectedItem.Tag;
                }
                else
                {
                    tempSyringe = this.m_dataInfo.MethodObjects.Syringe_Module;
                }

                // The volume and needle comparisons apply only in GCQ working mode with a real
                // syringe. Otherwise control goes straight to the station checks.
                if (tempSyringe.Type != eSyringeType.NoHardware && this.m_dataInfo.WorkingMode == eWorkingMode.GCQ)
                {
                    // The volume is rounded to two decimals before an exact comparison with the
                    // first injector's stored value. For example, with a stored value of 10, a
                    // volume of 9.996 rounds to 10.00 and passes, while 9.994 rounds to 9.99 and
                    // counts as a mismatch.
                    double curSyringVolume = Math.Round(tempSyringe.Volume, 2);
                    if (this.m_dataInfo.FirstInjectorData.SyringeVolume != curSyringVolume)
                    {
                        // On an override the user is asked whether to overwrite. Yes writes the
                        // rounded volume into FirstInjectorData and goes on to the needle check.
                        // No returns false and changes nothing.
                        if (isOverride)//Override Action
                        {
                            string msg = string.Format(ResourceUtility.GetString("ConfigurationCtrl_SyringeMismatchOverwrite"),
                                        this.m_dataInfo.FirstInjectorData.SyringeVolume, curSyringVolume);
                            // The message box is owned by this control, and its title is the
                            // device name for the configured TriPlus type.
                            if (System.Windows.Forms.MessageBox.Show(this, msg, GenericUtilities.GetDeviceName(this.m_dataInfo.Configuration.TriPlusType),
                                System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            {
                                return false;
                            }
                            this.m_dataInfo.FirstInjectorData.SyringeVolume = curSyringVolume;
                        }
                        else//Save action
                        {
                            // A save never changes the data. It reports the mismatch and then
                            // returns false.
                            string msg = "";
                            // A null errMsg means the caller wants a message box. Otherwise the
                            // formatted text goes back through errMsg and no dialog is shown.
                            if (errMsg == null)
                            {
                                msg = string.Format(ResourceUtility.GetString("ConfigurationCtrl_SyringeMismatch"),
                                this.m_dataInfo.FirstInjectorData.SyringeVolume, curSyringVolume);
                                System.Windows.Forms.MessageBox.Show(this, msg, GenericUtilities.GetDeviceName(this.m_dataInfo.Configuration.TriPlusType),
                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                msg = string.Format(ResourceUtility.GetString("ConfigurationCtrl_SyringeMismatch"),
                                this.m_dataInfo.FirstInjectorData.SyringeVolume, curSyringVolume);
                                errMsg = msg;
                            }
                       

                            return false;
                        }
                    }

                    // The needle length uses the same rounding and branches as the volume. It is
                    // reached only if the volume matched or the user accepted overwriting it.
                    double curSyringLength = Math.Round(tempSyringe.Length, 2);
                    if (this.m_dataInfo.FirstInjectorData.SyringeNeedleLength != curSyringLength)
                    {
                        if (isOverride)//Override Action
                        {
                            string msg = string.Format(ResourceUtility.GetString("ConfigurationCtrl_SyringeMismatchNeedleOverwrite"), this.m_dataInfo.FirstInjectorData.SyringeNeedleLength, curSyringLength);
                            if (System.Windows.Forms.MessageBox.Show(this, msg, GenericUtilities.GetDeviceName(this.m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            {
                                return false;
                            }
                            // Stores the rounded needle length, so a later validation of the same
                            // selection finds a match and does not prompt again.
                            this.m_dataInfo.FirstInjectorData.SyringeNeedleLength = curSyringLength;
                        }
                        else//Save action
                        {
                            string msg = "";
                            if (errMsg == null)
                            {
                                msg = string.Format(ResourceUtility.GetString("ConfigurationCtrl_SyringeMismatchNeedle"), this.m_dataInfo.FirstInjectorData.SyringeNeedleLength, curSyringLength);
                                System.Windows.Forms.MessageBox.Show(this, msg, GenericUtilities.GetDeviceName(this.m_dataInfo.Configuration.TriPlusType), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                msg = string.Format(ResourceUtility.GetString("ConfigurationCtrl_SyringeMismatchNeedle"), this.m_dataInfo.FirstInjectorData.SyringeNeedleLength, curSyringLength);
                                errMsg = msg;
                            }
                           
                            return false;
                           
                        }
                    }
                }

                //validation for PreWash station
                if (!MethodConfigurationUtility.ValidateWashStation(this.m_dataInfo, ref this.comboBoxPreWashStationID, ref this.m_dataInfo.PreWashData.WashStation, " for wash station", isOverride,ref errMsg))
                {
                 
                    return false;
                }

                //validation for Solvent station
                if (!MethodConfigurationUtility.ValidateWashStation(this.m_dataInfo, ref this.comboBoxSolventStationID, ref this.m_dataInfo.SolventStation, " for Solvent station", isOverride,ref errMsg))
                {
                   
                    return false;
                }

                //validation for Int. Std. station
                if (!MethodConfigurationUtility.ValidateWashStationForIntStd(this.m_dataInfo, ref this.comboBoxIntStandardStationID, ref this.m_dataInfo.TrayType, " for Int. Std. station", isOverride,ref errMsg))
                {
                    
                    return false;
                }
            }
            catch (System.Exception exc)
            {
                // Any exception, for example a combo with no selection or a null stored syringe,
                // is logged and turned into a false result instead of being passed to the caller.
                LogUtility.LogError(exc);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// SetupUI.
        /// </summary>
        /// <param name="dataInfo"></param>
       
        public override void SetupUI( TriPlusIIMethodData dataInfo)
        {            
            try
            {
                // A null argument returns without touching any control.
                if (dataInfo == null)
                    return;

                // If it is a custom method disable the control
                if (dataInfo.IsCustomMethod())
                 
                {
                    //Empty and custom Method will not showComboxbox
                    Enabled = false;
                }
                else
                {
                    // Disabling the control also disables its child controls. ValidateData relies
                    // on this Enabled value to skip all checks for custom methods.
                    Enabled = true;
                }

                // These defaults hold for any injection mode not matched below: solvent combo off,
                // rack combo visible but disabled, internal standard combo hidden and disabled.
                comboBoxSolventStationID.Enabled = false;
                comboBoxRackID.Visible = true;
                comboBoxRackID.Enabled = false;
                comboBoxIntStandardStationID.Enabled = false;
                comboBoxIntStandardStationID.Visible = false;

                //Enable the station combos according to the injection mode
                if (dataInfo.InjectionMode == "InjectionMode_Internal_Standard_Double" ||
                    dataInfo.InjectionMode == "InjectionMode_Internal_Standard_Post")
                {
                    // With an internal tray, the rack combo takes the shared slot and is enabled.
                    // With any other tray type, the internal standard station combo replaces it.
                    if (dataInfo.TrayType == TrayType.Internal)
                    {
                        comboBoxSolventStationID.Enabled = false;
                        comboBoxRackID.Visible = true;
                        comboBoxRackID.Enabled = true;
                        comboBoxIntStandardStationID.Enabled = false;
                        comboBoxIntStandardStationID.Visible =false;
                    }
                    else
                    {
                        //otherwise the internal standard station combo is enabled
                        comboBoxSolventStationID.Enabled = false;
                        // The rack combo is hidden here so that it does not cover the internal
                        // standard combo it was placed over in the constructor.
                        comboBoxRackID.Visible = false;
                        comboBoxRackID.Enabled = false;
                        comboBoxIntStandardStationID.Enabled = true;
                        comboBoxIntStandardStationID.Visible = true;
                    }
                }
                else if (dataInfo.InjectionMode == "InjectionMode_Enrichment_Needle_Solvent_Wash" ||
                         dataInfo.InjectionMode == "InjectionMode_Needle_Solvent_Wash" ||
                         dataInfo.InjectionMode == "InjectionMode_Solvent_Flush_Post" ||
                         dataInfo.InjectionMode == "InjectionMode_Solvent_Flush_Double")
                {
                    //solvent modes enable the solvent station combo
                    comboBoxSolventStationID.Enabled = true;
                    // Solvent modes leave the rack visible but disabled, so GetData and IsModified
                    // ignore it.
                    comboBoxRackID.Visible = true;
                    comboBoxRackID.Enabled = false;
                    comboBoxIntStandardStationID.Enabled = false;
                    comboBoxIntStandardStationID.Visible = false;
                }

                //LC
                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeA, new InjectorModule(), dataInfo.MethodObjects.InjectorPortA_Module, dataInfo.InstrumentObjects.Injectors.ToArray());
                // Only port A, among the injector combos, uses the override selection. Ports B to
                // D always use SetSelectedIndex.
                if (this.m_IsUIOverride)
                {
                    SetSelectedIndex2(ref comboBoxInjectionTypeA, dataInfo.MethodObjects.InjectorPortA_Module.ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxInjectionTypeA, dataInfo.MethodObjects.InjectorPortA_Module.ModuleID());
                }

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeB, new InjectorModule(), dataInfo.MethodObjects.InjectorPortB_Module, dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeB, dataInfo.MethodObjects.InjectorPortB_Module.ModuleID());

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeC, new InjectorModule(), dataInfo.MethodObjects.InjectorPortC_Module, dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeC, dataInfo.MethodObjects.InjectorPortC_Module.ModuleID());

                MethodConfigurationUtility.SetupCombobox(ref comboBoxInjectionTypeD, new InjectorModule(), dataInfo.MethodObjects.InjectorPortD_Module, dataInfo.InstrumentObjects.Injectors.ToArray());
                SetSelectedIndex(ref comboBoxInjectionTypeD, dataInfo.MethodObjects.InjectorPortD_Module.ModuleID());

                // The syringe combo uses its own setup helper, which receives the whole method
                // data instead of just a module list.
                MethodConfigurationUtility.SetupComboboxSyringe(ref comboBoxSyringID, new SyringeModule(), dataInfo.MethodObjects.Syringe_Module, dataInfo);
                if (this.m_IsUIOverride)
                {
                    SetSelectedIndex2(ref comboBoxSyringID, dataInfo.MethodObjects.Syringe_Module.ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxSyringID, dataInfo.MethodObjects.Syringe_Module.ModuleID());
                }

                //WashData
                MethodConfigurationUtility.SetupCombobox(ref comboBoxPreWashStationID, new WashStationModule(), dataInfo.MethodObjects.PreWashStation_Module, dataInfo.InstrumentObjects.WashStations.ToArray());
                // This method does not change the pre-wash combo's Enabled state, so this branch
                // depends on the state the combo already has.
                if (this.comboBoxPreWashStationID.Enabled)
                {
                    if (this.m_IsUIOverride)
                    {
                        SetSelectedIndex2(ref comboBoxPreWashStationID, dataInfo.MethodObjects.PreWashStation_Module.ModuleID());
                    }
                    else
                    {
                        SetSelectedIndex(ref comboBoxPreWashStationID, dataInfo.MethodObjects.PreWashStation_Module.ModuleID());
                    }
                }
                else
                {
                    // A disabled combo shows the General_None resource text instead of the
                    // method's module.
                    SetSelectedIndex(ref comboBoxPreWashStationID, ResourceUtility.GetString("General_None"));
                }


                // Collects every wash station whose type is not Liquid. The internal standard and
                // solvent combos use this list, while the pre-wash combo uses all wash stations.
                // An instrument with only Liquid stations gives both combos an empty list.
                List<WashStationModule> internalWashStationList = new List<WashStationModule>();
                foreach (WashStationModule wash in dataInfo.InstrumentObjects.WashStations)
                {
                    if (wash.Type != eModuleWashStationType.Liquid)
                        internalWashStationList.Add(wash);
                }
                //InternalStandardStation
                MethodConfigurationUtility.SetupCombobox(ref comboBoxIntStandardStationID, new WashStationModule(), dataInfo.MethodObjects.IntStandardStation_Module, internalWashStationList.ToArray());
                // The Enabled flags were set from the injection mode above, so those settings must
                // come before these fill steps. Reversing the order would select items based on
                // the previous method's states.
                if (this.comboBoxIntStandardStationID.Enabled)
                {
                    if (this.m_IsUIOverride)
                    {
                        SetSelectedIndex2(ref comboBoxIntStandardStationID, dataInfo.MethodObjects.IntStandardStation_Module.ModuleID());
                    }
                    else
                    {
                        SetSelectedIndex(ref comboBoxIntStandardStationID, dataInfo.MethodObjects.IntStandardStation_Module.ModuleID());
                    }
                }
                else
                {
                    SetSelectedIndex(ref comboBoxIntStandardStationID, ResourceUtility.GetString("General_None"));
                }

                //SolventStation
                MethodConfigurationUtility.SetupCombobox(ref comboBoxSolventStationID, new WashStationModule(), dataInfo.MethodObjects.SolventStation_Module, internalWashStationList.ToArray());
                if (this.comboBoxSolventStationID.Enabled)
                {
                    if (this.m_IsUIOverride)
                    {
                        SetSelectedIndex2(ref comboBoxSolventStationID, dataInfo.MethodObjects.SolventStation_Module.ModuleID());
                    }
                    else
                    {
                        SetSelectedIndex(ref comboBoxSolventStationID, dataInfo.MethodObjects.SolventStation_Module.ModuleID());
                    }
                }
                else
                {
                    SetSelectedIndex(ref comboBoxSolventStationID, ResourceUtility.GetString("General_None"));
                }

                //TrayData
                MethodConfigurationUtility.SetupCombobox(ref comboBoxRackID, new RackModule(), dataInfo.MethodObjects.Rack_Module, dataInfo.InstrumentObjects.Trays.ToArray());
                if (this.comboBoxRackID.Enabled)
                {
                    if (this.m_IsUIOverride)
                    {
                        SetSelectedIndex2(ref comboBoxRackID, dataInfo.MethodObjects.Rack_Module.ModuleID());
                    }
                    else
                    {
                        SetSelectedIndex(ref comboBoxRackID, dataInfo.MethodObjects.Rack_Module.ModuleID());
                    }
                }
                else
                {
                    SetSelectedIndex(ref comboBoxRackID, ResourceUtility.GetString("General_None"));
                }
                // This method does not set the cooled tray combos' Enabled state, and they have no
                // override selection variant.
                MethodConfigurationUtility.SetupCombobox(ref comboBoxPrimaryTrayID, new CooledTrayModule(), dataInfo.MethodObjects.PrimaryCooledTray_Module, dataInfo.InstrumentObjects.CooledTrays.ToArray());
                if (this.comboBoxPrimaryTrayID.Enabled)
                {
                    SetSelectedIndex(ref comboBoxPrimaryTrayID, dataInfo.MethodObjects.PrimaryCooledTray_Module.ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxPrimaryTrayID, ResourceUtility.GetString("General_None"));
                }
                MethodConfigurationUtility.SetupCombobox(ref comboBoxSecondaryTrayID, new CooledTrayModule(), dataInfo.MethodObjects.SecondaryCooledTray_Module, dataInfo.InstrumentObjects.CooledTrays.ToArray());
                if (this.comboBoxSecondaryTrayID.Enabled)
                {
                    SetSelectedIndex(ref comboBoxSecondaryTrayID, dataInfo.MethodObjects.SecondaryCooledTray_Module.ModuleID());
                }
                else
                {
                    SetSelectedIndex(ref comboBoxSecondaryTrayID, ResourceUtility.GetString("General_None"));
                }
            }
            catch (System.Exception exc)
            {
                // An exception leaves the combos partly filled. It is only logged.
                LogUtility.LogError(exc);
            }
        }

        /// <summary>
        /// Check the value modified or not.
        /// </summary>
        /// <returns>Return true if modified, else return false.</returns>
        public override bool IsModified(TriPlusIIMethodData dataInfo)
        {
            // Null method data is reported as unmodified.
            if (dataInfo == null)
            {
                return false;
            }
            try
            {
                // Compares the displayed text with the stored ModuleID using string.Compare, which
                // is case- and culture-sensitive. The method returns true at the first difference,
                // so later combos are not examined.
                if (string.Compare(this.comboBoxInjectionTypeA.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortA_Module.ModuleID()) != 0)
                {
                    return true;
                }
                if (string.Compare(this.comboBoxInjectionTypeB.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortB_Module.ModuleID()) != 0)
                {
                    return true;
                }
                if (string.Compare(this.comboBoxInjectionTypeC.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortC_Module.ModuleID()) != 0)
                {
                    return true;
                }
                if (string.Compare(this.comboBoxInjectionTypeD.SelectedItem.Text, dataInfo.MethodObjects.InjectorPortD_Module.ModuleID()) != 0)
                {
                    return true;
                }
                if (string.Compare(this.comboBoxSyringID.SelectedItem.Text, dataInfo.MethodObjects.Syringe_Module.ModuleID()) != 0)
                {
                    return true;
                }
                // Disabled combos show General_None, so they are left out of the comparison.
                // Otherwise they would always count as modified.
                if (this.comboBoxPreWashStationID.Enabled)
                {
                    if (string.Compare(this.comboBoxPreWashStationID.SelectedItem.Text, dataInfo.MethodObjects.PreWashStation_Module.ModuleID()) != 0)
                    {
                        return true;
                    }
                }


                if (this.comboBoxIntStandardStationID.Enabled)
                {
                    if (string.Compare(this.comboBoxIntStandardStationID.SelectedItem.Text, dataInfo.MethodObjects.IntStandardStation_Module.ModuleID()) != 0)
                    {
                        return true;
                    }
                }

                // Only the enabled one of the rack combo and the internal standard combo, which
                // share a slot, takes part in the comparison.
                if (this.comboBoxRackID.Enabled)
                {
                    if (string.Compare(this.comboBoxRackID.SelectedItem.Text, dataInfo.MethodObjects.Rack_Module.ModuleID()) != 0)
                    {
                        return true;
                    }
                }

                if (this.comboBoxSolventStationID.Enabled)
                {

                    if (string.Compare(this.comboBoxSolventStationID.SelectedItem.Text, dataInfo.MethodObjects.SolventStation_Module.ModuleID()) != 0)
                    {
                        return true;
                    }
                }

                if (this.comboBoxPrimaryTrayID.Enabled)
                {

                    if (string.Compare(this.comboBoxPrimaryTrayID.SelectedItem.Text, dataInfo.MethodObjects.PrimaryCooledTray_Module.ModuleID()) != 0)
                    {
                        return true;
                    }
                }

                if (this.comboBoxSecondaryTrayID.Enabled)
                {
                    if (string.Compare(this.comboBoxSecondaryTrayID.SelectedItem.Text, dataInfo.MethodObjects.SecondaryCooledTray_Module.ModuleID()) != 0)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception exc)
            {
                // After an exception the method falls through to false, so a failure reads as "not
                // modified".
                LogUtility.LogError(exc);
            }

            return false;
        }
        #endregion


        #region override methods
        /// <summary>
        /// See <see cref="System.Windows.Forms.UserControl.Dispose(Boolean)" />.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; 
        /// otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The components container exists only if the designer created one, hence the null
            // check before disposing it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion



        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiquidMethodConfigurationCtrl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxSecondaryTrayID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxPrimaryTrayID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBoxInternalStandardStation = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxIntStandardStationID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxRackID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.labelSolventStation = new System.Windows.Forms.Label();
            this.comboBoxSolventStationID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.labelStation = new System.Windows.Forms.Label();
            this.groupBoxWashStation = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBoxPreWashStationID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxSyringID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.labelSyringID = new System.Windows.Forms.Label();
            this.groupBoxInjectors = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxInjectionTypeD = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeC = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeB = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeA = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxInternalStandardStation.SuspendLayout();
            this.groupBoxWashStation.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBoxInjectors.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxInternalStandardStation, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxWashStation, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxInjectors, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxSecondaryTrayID);
            this.groupBox2.Controls.Add(this.comboBoxPrimaryTrayID);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label12);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // comboBoxSecondaryTrayID
            // 
            this.comboBoxSecondaryTrayID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxSecondaryTrayID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxSecondaryTrayID, "comboBoxSecondaryTrayID");
            this.comboBoxSecondaryTrayID.Name = "comboBoxSecondaryTrayID";
            this.comboBoxSecondaryTrayID.SelectedIndex = -1;
            // 
            // comboBoxPrimaryTrayID
            // 
            this.comboBoxPrimaryTrayID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxPrimaryTrayID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxPrimaryTrayID, "comboBoxPrimaryTrayID");
            this.comboBoxPrimaryTrayID.Name = "comboBoxPrimaryTrayID";
            this.comboBoxPrimaryTrayID.SelectedIndex = -1;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.label11.UseMnemonic = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.label12.UseMnemonic = false;
            // 
            // groupBoxInternalStandardStation
            // 
            this.groupBoxInternalStandardStation.Controls.Add(this.label13);
            this.groupBoxInternalStandardStation.Controls.Add(this.label9);
            this.groupBoxInternalStandardStation.Controls.Add(this.comboBoxIntStandardStationID);
            this.groupBoxInternalStandardStation.Controls.Add(this.comboBoxRackID);
            this.groupBoxInternalStandardStation.Controls.Add(this.labelSolventStation);
            this.groupBoxInternalStandardStation.Controls.Add(this.comboBoxSolventStationID);
            this.groupBoxInternalStandardStation.Controls.Add(this.labelStation);
            resources.ApplyResources(this.groupBoxInternalStandardStation, "groupBoxInternalStandardStation");
            this.groupBoxInternalStandardStation.Name = "groupBoxInternalStandardStation";
            this.groupBoxInternalStandardStation.TabStop = false;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // comboBoxIntStandardStationID
            // 
            this.comboBoxIntStandardStationID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxIntStandardStationID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxIntStandardStationID, "comboBoxIntStandardStationID");
            this.comboBoxIntStandardStationID.Name = "comboBoxIntStandardStationID";
            this.comboBoxIntStandardStationID.SelectedIndex = -1;
            // 
            // comboBoxRackID
            // 
            this.comboBoxRackID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxRackID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxRackID, "comboBoxRackID");
            this.comboBoxRackID.Name = "comboBoxRackID";
            this.comboBoxRackID.SelectedIndex = -1;
            // 
            // labelSolventStation
            // 
            resources.ApplyResources(this.labelSolventStation, "labelSolventStation");
            this.labelSolventStation.Name = "labelSolventStation";
            // 
            // comboBoxSolventStationID
            // 
            this.comboBoxSolventStationID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxSolventStationID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxSolventStationID, "comboBoxSolventStationID");
            this.comboBoxSolventStationID.Name = "comboBoxSolventStationID";
            this.comboBoxSolventStationID.SelectedIndex = -1;
            // 
            // labelStation
            // 
            resources.ApplyResources(this.labelStation, "labelStation");
            this.labelStation.Name = "labelStation";
            this.labelStation.UseMnemonic = false;
            // 
            // groupBoxWashStation
            // 
            this.groupBoxWashStation.Controls.Add(this.label8);
            this.groupBoxWashStation.Controls.Add(this.label10);
            this.groupBoxWashStation.Controls.Add(this.comboBoxPreWashStationID);
            this.groupBoxWashStation.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBoxWashStation, "groupBoxWashStation");
            this.groupBoxWashStation.Name = "groupBoxWashStation";
            this.groupBoxWashStation.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.UseMnemonic = false;
            // 
            // comboBoxPreWashStationID
            // 
            this.comboBoxPreWashStationID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxPreWashStationID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxPreWashStationID, "comboBoxPreWashStationID");
            this.comboBoxPreWashStationID.Name = "comboBoxPreWashStationID";
            this.comboBoxPreWashStationID.SelectedIndex = -1;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.UseMnemonic = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.comboBoxSyringID);
            this.groupBox4.Controls.Add(this.labelSyringID);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxSyringID
            // 
            this.comboBoxSyringID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxSyringID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxSyringID, "comboBoxSyringID");
            this.comboBoxSyringID.Name = "comboBoxSyringID";
            this.comboBoxSyringID.SelectedIndex = -1;
            // 
            // labelSyringID
            // 
            resources.ApplyResources(this.labelSyringID, "labelSyringID");
            this.labelSyringID.Name = "labelSyringID";
            this.labelSyringID.UseMnemonic = false;
            // 
            // groupBoxInjectors
            // 
            this.groupBoxInjectors.Controls.Add(this.label1);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeD);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeC);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeB);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeA);
            this.groupBoxInjectors.Controls.Add(this.label6);
            this.groupBoxInjectors.Controls.Add(this.label5);
            this.groupBoxInjectors.Controls.Add(this.label4);
            this.groupBoxInjectors.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBoxInjectors, "groupBoxInjectors");
            this.groupBoxInjectors.Name = "groupBoxInjectors";
            this.groupBoxInjectors.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxInjectionTypeD
            // 
            this.comboBoxInjectionTypeD.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeD.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeD, "comboBoxInjectionTypeD");
            this.comboBoxInjectionTypeD.Name = "comboBoxInjectionTypeD";
            this.comboBoxInjectionTypeD.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeC
            // 
            this.comboBoxInjectionTypeC.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeC.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeC, "comboBoxInjectionTypeC");
            this.comboBoxInjectionTypeC.Name = "comboBoxInjectionTypeC";
            this.comboBoxInjectionTypeC.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeB
            // 
            this.comboBoxInjectionTypeB.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeB.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeB, "comboBoxInjectionTypeB");
            this.comboBoxInjectionTypeB.Name = "comboBoxInjectionTypeB";
            this.comboBoxInjectionTypeB.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeA
            // 
            this.comboBoxInjectionTypeA.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeA.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeA, "comboBoxInjectionTypeA");
            this.comboBoxInjectionTypeA.Name = "comboBoxInjectionTypeA";
            this.comboBoxInjectionTypeA.SelectedIndex = -1;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // LiquidMethodConfigurationCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "LiquidMethodConfigurationCtrl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxInternalStandardStation.ResumeLayout(false);
            this.groupBoxInternalStandardStation.PerformLayout();
            this.groupBoxWashStation.ResumeLayout(false);
            this.groupBoxWashStation.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBoxInjectors.ResumeLayout(false);
            this.groupBoxInjectors.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer component container, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Outer panel that holds tableLayoutPanel1 in cell 0,0. The constructor turns on its
        /// scrolling.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// Inner layout with five rows: injectors in row 0, groupBox4 in row 1, the wash station
        /// group in row 2, the internal standard group in row 3 and groupBox2 in row 4.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Holds comboBoxSyringID with labelSyringID and label2.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label labelSyringID;
        /// <summary>
        /// Holds the four injector port combos and their labels.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxInjectors;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Holds comboBoxPreWashStationID with label7, label8 and label10.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxWashStation;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Holds the solvent station combo and the shared slot used by the rack and internal
        /// standard combos.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxInternalStandardStation;
        private System.Windows.Forms.Label labelStation;
        /// <summary>
        /// Selects the syringe that ValidateData compares against the first injector's volume and
        /// needle length.
        /// </summary>
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxSyringID;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeB;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeA;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeD;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeC;
        /// <summary>
        /// Filled from all of the instrument's wash stations. It is used only while enabled.
        /// </summary>
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxPreWashStationID;
        /// <summary>
        /// Filled from non-Liquid wash stations and enabled only in the four solvent injection
        /// modes.
        /// </summary>
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxSolventStationID;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Holds the primary and secondary cooled tray combos with label11 and label12.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxSecondaryTrayID;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxPrimaryTrayID;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label labelSolventStation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Enabled and visible only in the internal standard modes when the tray type is not
        /// Internal.
        /// </summary>
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxIntStandardStationID;
        /// <summary>
        /// Placed over comboBoxIntStandardStationID by the constructor. It is enabled only in the
        /// internal standard modes with an Internal tray.
        /// </summary>
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxRackID;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label9;
        #endregion

    }


}
