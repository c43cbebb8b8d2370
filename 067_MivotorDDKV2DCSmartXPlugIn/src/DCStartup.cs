/*
 * Builds the SmartX startup settings for one DC device and registers the startup tasks that act on
 * them. The constructor registers a device node and reads which temperature controllers are
 * installed. For each installed controller (column, compartment, reaction coil) it creates a
 * category node and Mode, TemperatureSet and ReadyTempDelta property nodes, and adds tasks gated
 * by that category's Selected flag. Event handlers keep each group's property nodes enabled or
 * disabled from the category's Selected flag and a Mode value of 1.0. DeviceNode must be assigned
 * before any group is built, because every node and task reads it.
 */
using System;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.CommonTasks.SmartXPlugIn;
using Mivotor.DDK.V2.CommonTasks.SmartXPlugIn.Temperature;
using Mivotor.DDK.V2.DC.SmartXPlugIn.Properties;

namespace Mivotor.DDK.V2.DC.SmartXPlugIn
{
    internal class DCStartup
    {
        /// <summary>
        /// Used both to register the device and as the category for every task this class adds.
        /// </summary>
        private const Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.DeviceCategory Category = DeviceCategory.DCHardwareDevice;
        /// <summary>
        /// Only the three ReadyTempDelta nodes get this default; the Mode and TemperatureSet nodes
        /// are created with a null default.
        /// </summary>
        private const double DefaultTemperatureDeltaNone = 0.0;  // For DC - set to zero rather than -1, so SmartX doesn't display a DRC empty box and create if modified

        #region Equilibration node components

        /// <summary>
        /// Set only when the matching controller is installed; the three property nodes of a group
        /// are set only if the device symbol has the matching child property.
        /// </summary>
        private ISmartXCategoryNode m_ColumnUseNode;
        private ISmartXPropertyNode m_ColumnModeNode;
        private ISmartXPropertyNode m_ColumnTemperatureActualNode;
        private ISmartXPropertyNode m_ColumnReadyTempDeltaNode;

        private ISmartXCategoryNode m_CompartmentUseNode;
        private ISmartXPropertyNode m_CompartmentModeNode;
        private ISmartXPropertyNode m_CompartmentTemperatureActualNode;
        private ISmartXPropertyNode m_CompartmentReadyTempDeltaNode;

        private ISmartXCategoryNode m_RCUseNode;
        private ISmartXPropertyNode m_RCModeNode;
        private ISmartXPropertyNode m_RCTemperatureActualNode;
        private ISmartXPropertyNode m_RCReadyTempDeltaNode;

        /// <summary>
        /// Scratch field that each child-property lookup overwrites, so after construction it holds
        /// the result of the last lookup made.
        /// </summary>
        private INumericProperty m_Property;

        #endregion Equilibration node components

        #region Properties

        /// <summary>
        /// Taken from the plug-in's SmartStartup in the constructor; no other code here assigns
        /// them.
        /// </summary>
        private ISmartXSettings Settings { get; set; }

        private ISmartStartup SmartX { get; set; }

        private IStartupTaskCollection Tasks { get; set; }

        private ISymbol DeviceSymbol { get; set; }

        /// <summary>
        /// Built from the device symbol. Its Installed flags choose which groups exist, and its
        /// Name values prefix the child property paths.
        /// </summary>
        private InstalledTemperatures InstalledTemperatures { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The order matters: Tasks and Settings must be set before RegisterDevice, and DeviceNode
        /// before CreateDCEquilibrationConditions adds children and tasks to it.
        /// </summary>
        public DCStartup(ISmartXPlugIn plugIn, ISymbol symbol)
        {
            DeviceSymbol = symbol;
            SmartX = plugIn.SmartStartup;
            Tasks = SmartX.Tasks;
            Settings = SmartX.Settings;

            // The returned node is the parent of every category and property node that this class
            // creates.
            DeviceNode = Settings.RegisterDevice(Category, symbol);

            InstalledTemperatures = new InstalledTemperatures(DeviceSymbol);

            CreateDCEquilibrationConditions();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Its CanCreateSteps value is part of the condition of every SharedDeviceTask and
        /// SystemWaitTask added here.
        /// </summary>
        internal ISmartXDeviceNode DeviceNode { get; private set; }

        #endregion Properties
        #region Private

        /// <summary>
        /// Runs the same steps for each installed controller: create a non-advanced category node,
        /// hook its SelectedChanged, add it under the device node, build its property nodes, then
        /// add a SharedDeviceTask. The task conditions are lambdas, so Selected and CanCreateSteps
        /// are read each time a task checks them, not when it is added.
        /// </summary>
        void CreateDCEquilibrationConditions()
        {
            // With only the column controller installed, the device node gets one category node
            // plus up to three property nodes, and the compartment and coil fields stay null.
            if (InstalledTemperatures.ColumnTCInstalled)
            {
                m_ColumnUseNode = Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "ColumnTemperature"), Resources.CategoryColumnTemperature);
                m_ColumnUseNode.IsAdvancedSetting = false;
                m_ColumnUseNode.SelectedChanged += OnColumnUseNodeSelectedChanged;
                DeviceNode.Children.Add(m_ColumnUseNode);
                // Must run after m_ColumnUseNode is assigned, because it calls SetSelectable and
                // the selected-changed handler on that node.
                CreateColumnTemperature();
                // Include the column heater if it is active.
                Tasks.Add(new SharedDeviceTask(DeviceSymbol, InstalledTemperatures.ColumnTCName,
                    () => m_ColumnUseNode.Selected && DeviceNode.CanCreateSteps), Category);
            }

            if (InstalledTemperatures.CompartmentTCInstalled)
            {
                m_CompartmentUseNode = Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "CompartmentTemperature"), Resources.CategoryCompartmentTemperature);
                m_CompartmentUseNode.IsAdvancedSetting = false;
                m_CompartmentUseNode.SelectedChanged += OnCompartmentUseNodeSelectedChanged;
                DeviceNode.Children.Add(m_CompartmentUseNode);
                CreateCompartmentTemperature();
                // Include the compartment heater if it is active
                Tasks.Add(new SharedDeviceTask(DeviceSymbol, InstalledTemperatures.CompartmentTCName,
                    () => m_CompartmentUseNode.Selected && DeviceNode.CanCreateSteps), Category);
            }

            if (InstalledTemperatures.CoilHeaterInstalled)
            {
                m_RCUseNode = Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "RCTemperature"), Resources.CategoryReactionCoilHeater);
                m_RCUseNode.IsAdvancedSetting = false;
                m_RCUseNode.SelectedChanged += OnRCUseNodeSelectedChanged;
                DeviceNode.Children.Add(m_RCUseNode);
                CreateRCTemperature();
                // Include the Reaction Coil heater if it is active
                Tasks.Add(new SharedDeviceTask(DeviceSymbol, InstalledTemperatures.CoilHeaterName,
                    () => m_RCUseNode.Selected && DeviceNode.CanCreateSteps), Category);
            }
        }

        /// <summary>
        /// Looks up three child properties named ColumnTCName plus ".Mode", ".TemperatureSet" and
        /// ".ReadyTempDelta"; for a name of Col the paths would be Col.Mode, Col.TemperatureSet and
        /// Col.ReadyTempDelta. Each property found becomes a node with a ModeSetup task. Mode and
        /// TemperatureSet take their value from the method, and ReadyTempDelta takes the zero
        /// default.
        /// </summary>
        internal void CreateColumnTemperature()
        {
            // Create temperature nodes
            string propertyName = InstalledTemperatures.ColumnTCName + ".Mode";
            // The as cast yields null when the child is missing or is not a numeric property, and
            // the block is then skipped.
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_ColumnModeNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingMode, null);
                m_ColumnModeNode.UseMethodValue = true;
                m_ColumnModeNode.Value.PropertyChanged += OnColumnModeValuePropertyChanged;
                AddNodeTask(m_ColumnModeNode);
            }
            propertyName = InstalledTemperatures.ColumnTCName + ".TemperatureSet";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_ColumnTemperatureActualNode = Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal, null);
                m_ColumnTemperatureActualNode.UseMethodValue = true;
                AddNodeTask(m_ColumnTemperatureActualNode);
            }
            propertyName = InstalledTemperatures.ColumnTCName + ".ReadyTempDelta";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_ColumnReadyTempDeltaNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingReadyTempDelta, DefaultTemperatureDeltaNone);
                // With UseMethodValue false, this node starts from DefaultTemperatureDeltaNone
                // instead of the method's value.
                m_ColumnReadyTempDeltaNode.UseMethodValue = false;
                AddNodeTask(m_ColumnReadyTempDeltaNode);

                propertyName = InstalledTemperatures.ColumnTCName + ".TemperatureState";
                // The wait condition reads the TemperatureSet node's Enabled flag when the task is
                // checked, so it tracks the selected and Mode logic in the handlers below.
                Tasks.Add(new SystemWaitTask(DeviceSymbol, propertyName,
                    () => DeviceNode.CanCreateSteps && m_ColumnTemperatureActualNode.Enabled), Category);

                // Only make the use column temperature node available if it has a valid method binding.
                m_ColumnUseNode.SetSelectable(!String.IsNullOrEmpty(m_ColumnModeNode.Value.BindingValue));
                // Called directly with null arguments to apply the initial enabled state. Without
                // this call, the property nodes keep their default state until the first selection
                // or Mode change.
                OnColumnUseNodeSelectedChanged(this, null);
            }
        }

        // Create compartment temperature nodes
        private void CreateCompartmentTemperature()
        {
            string propertyName = InstalledTemperatures.CompartmentTCName + ".Mode";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_CompartmentModeNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingMode, null);
                m_CompartmentModeNode.UseMethodValue = true;
                m_CompartmentModeNode.Value.PropertyChanged += OnCompartmentModeValuePropertyChanged;
                AddNodeTask(m_CompartmentModeNode);
            }
            propertyName = InstalledTemperatures.CompartmentTCName + ".TemperatureSet";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_CompartmentTemperatureActualNode = Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal, null);
                m_CompartmentTemperatureActualNode.UseMethodValue = true;
                AddNodeTask(m_CompartmentTemperatureActualNode);
            }
            propertyName = InstalledTemperatures.CompartmentTCName + ".ReadyTempDelta";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_CompartmentReadyTempDeltaNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingReadyTempDelta, DefaultTemperatureDeltaNone);
                m_CompartmentReadyTempDeltaNode.UseMethodValue = false;
                AddNodeTask(m_CompartmentReadyTempDeltaNode);

                // Only make the use compartment temperature node available if it has a valid method binding.
                m_CompartmentUseNode.SetSelectable(!String.IsNullOrEmpty(m_CompartmentModeNode.Value.BindingValue));
                // The handler runs before the wait task is added here, but the task condition is
                // read later, so this order has no effect on the task.
                OnCompartmentUseNodeSelectedChanged(this, null);

                propertyName = InstalledTemperatures.CompartmentTCName + ".TemperatureState";
                // Waits on the compartment TemperatureState property while the compartment
                // TemperatureSet node is enabled and the device can create steps.
                Tasks.Add(new SystemWaitTask(DeviceSymbol, propertyName,
                    () => DeviceNode.CanCreateSteps && m_CompartmentTemperatureActualNode.Enabled), Category);
            }
        }

        // Create RC temperature nodes.
        private void CreateRCTemperature()
        {
            // Create temperature nodes
            string propertyName = InstalledTemperatures.CoilHeaterName + ".Mode";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_RCModeNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingMode, null);
                m_RCModeNode.UseMethodValue = true;
                m_RCModeNode.Value.PropertyChanged += OnRCModeValuePropertyChanged;
                AddNodeTask(m_RCModeNode);
            }
            propertyName = InstalledTemperatures.CoilHeaterName + ".TemperatureSet";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_RCTemperatureActualNode = Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal, null);
                m_RCTemperatureActualNode.UseMethodValue = true;
                AddNodeTask(m_RCTemperatureActualNode);
            }
            propertyName = InstalledTemperatures.CoilHeaterName + ".ReadyTempDelta";
            m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
            if (m_Property != null)
            {
                m_RCReadyTempDeltaNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingReadyTempDelta, DefaultTemperatureDeltaNone);
                m_RCReadyTempDeltaNode.UseMethodValue = false;
                AddNodeTask(m_RCReadyTempDeltaNode);

                // Only make the use RC temperature node available if it has a valid method binding.
                m_RCUseNode.SetSelectable(!String.IsNullOrEmpty(m_RCModeNode.Value.BindingValue));
                OnRCUseNodeSelectedChanged(this, null);

                propertyName = InstalledTemperatures.CoilHeaterName + ".TemperatureState";
                // Same as the other groups: waits on the coil TemperatureState property while its
                // TemperatureSet node is enabled and the device can create steps.
                Tasks.Add(new SystemWaitTask(DeviceSymbol, propertyName,
                    () => DeviceNode.CanCreateSteps && m_RCTemperatureActualNode.Enabled), Category);
            }
        }
        /// <summary>
        /// The Mode node follows Selected directly, while the other two nodes need Selected and a
        /// Mode of 1.0. For example, Selected true with Mode 0 enables Mode and disables
        /// TemperatureSet and ReadyTempDelta.
        /// </summary>
        private void OnColumnUseNodeSelectedChanged(object sender, EventArgs e)
        {
            // Set the advanced node values based on the Column node Selected value
            m_ColumnModeNode.Enabled = m_ColumnUseNode.Selected;

            EnableColumnTemperatureComponents(m_ColumnUseNode.Selected && m_ColumnModeNode.ValueAsDouble == 1.0);
        }

        /// <summary>
        /// TemperatureSet is null-checked because its node exists only if the property was found.
        /// </summary>
        private void EnableColumnTemperatureComponents(bool enabled)
        {
            if (m_ColumnTemperatureActualNode != null)
                m_ColumnTemperatureActualNode.Enabled = enabled;
            m_ColumnReadyTempDeltaNode.Enabled = enabled;
        }

        /// <summary>
        /// Same rule as the column group: Mode follows Selected, and the other nodes need Selected
        /// and a Mode of 1.0.
        /// </summary>
        private void OnCompartmentUseNodeSelectedChanged(object sender, EventArgs e)
        {
            // Set the advanced node values based on the Compartment node Selected value
            m_CompartmentModeNode.Enabled = m_CompartmentUseNode.Selected;

            EnableCompartmentTemperatureComponents(m_CompartmentUseNode.Selected && m_CompartmentModeNode.ValueAsDouble == 1.0);
        }
        private void EnableCompartmentTemperatureComponents(bool enabled)
        {
            if (m_CompartmentTemperatureActualNode != null)
                m_CompartmentTemperatureActualNode.Enabled = enabled;
            m_CompartmentReadyTempDeltaNode.Enabled = enabled;
        }

        /// <summary>
        /// Same rule for the reaction coil group.
        /// </summary>
        private void OnRCUseNodeSelectedChanged(object sender, EventArgs e)
        {
            // Set the advanced node values based on the RC node Selected value
            m_RCModeNode.Enabled = m_RCUseNode.Selected;

            EnableRCTemperatureComponents(m_RCUseNode.Selected && m_RCModeNode.ValueAsDouble == 1.0);
        }

        private void EnableRCTemperatureComponents(bool enabled)
        {
            if (m_RCTemperatureActualNode != null)
                m_RCTemperatureActualNode.Enabled = enabled;
            m_RCReadyTempDeltaNode.Enabled = enabled;
        }

        /// <summary>
        /// Reacts only to changes of the Value property. Mode being Enabled stands in for the
        /// category being selected, because the selected handler sets it from Selected.
        /// </summary>
        private void OnColumnModeValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                // Enable the column components if mode = ON, and the Mode node is enabled not read-only, 
                // otherwise disable them
                EnableColumnTemperatureComponents(
                    m_ColumnModeNode.ValueAsDouble == 1.0 && m_ColumnModeNode.Enabled);
                // The category's default selection follows whether the Mode node has a non-empty
                // method binding, the same test used for SetSelectable at creation.
                m_ColumnUseNode.UpdateDefaultSelected(!String.IsNullOrEmpty(m_ColumnModeNode.Value.BindingValue));
            }
        }

        /// <summary>
        /// Mirrors the column handler: it reacts only to Value changes and uses the Mode node's
        /// Enabled flag as the selection test.
        /// </summary>
        private void OnCompartmentModeValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                // Enable the compartment components if mode = ON, and the Mode node is enabled 
                // not read-only, otherwise disable them
                EnableCompartmentTemperatureComponents(
                    m_CompartmentModeNode.ValueAsDouble == 1.0 && m_CompartmentModeNode.Enabled);
                m_CompartmentUseNode.UpdateDefaultSelected(!String.IsNullOrEmpty(m_CompartmentModeNode.Value.BindingValue));
            }
        }

        /// <summary>
        /// Unlike the column and compartment handlers, this one tests the category's Selected flag
        /// directly. After the selected handler has run, this gives the same result as Mode being
        /// Enabled.
        /// </summary>
        private void OnRCModeValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                // Enable the RC components if mode = ON, and the RC node is selected, 
                // otherwise disable them
                EnableRCTemperatureComponents(
                    m_RCModeNode.ValueAsDouble == 1.0 && m_RCUseNode.Selected);
                m_RCUseNode.UpdateDefaultSelected(!String.IsNullOrEmpty(m_RCModeNode.Value.BindingValue));
            }
        }

        /// <summary>
        /// Property nodes go directly under the device node, not under their category node. Each
        /// one gets a SimplePropertyTask tied to the ModeSetup stage by that stage's name string.
        /// </summary>
        private void AddNodeTask(ISmartXPropertyNode node)
        {
            DeviceNode.Children.Add(node);

            Tasks.Add(new SimplePropertyTask(node, SmartStartupStage.ModeSetup.ToString()), Category);
        }
        #endregion Private
    }
}
