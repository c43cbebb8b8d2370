/*
 * Builds the shutdown and standby settings and tasks for a DC device's installed temperature
 * controls: column, compartment and reaction coil heater. The constructor registers one device
 * node in each of the two settings trees. For each installed control it then adds a category node
 * with a gating DCShutdownTask, followed by a setpoint property node with a CoolDown
 * SimplePropertyTask. Each category node's SelectedChanged handler copies its Selected state into
 * the Enabled flag of the matching setpoint node. Shutdown and standby are built side by side with
 * separate node instances that wrap the same device property.
 */
using System;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.CommonTasks.SmartXPlugIn.Temperature;
using Mivotor.DDK.V2.DC.SmartXPlugIn.Properties;

namespace Mivotor.DDK.V2.DC.SmartXPlugIn
{
    /// <summary>
    /// Implementation of the shutdown and standby components for the installed temperature controls.
    /// </summary>
    internal class DCShutdown : ShutdownStandbyComponentBase
    {
        /// <summary>
        /// Scratch slot reused by each Create*Temperature method. After construction it holds
        /// whatever the last lookup returned, which can be null.
        /// </summary>
        private INumericProperty m_Property;

        // Shutdown
        private ISmartXCategoryNode m_ColumnUseNode;
        /// <summary>
        /// These setpoint nodes stay null when the device has no numeric "TemperatureSet" child for
        /// the control, so every handler checks for null before using them.
        /// </summary>
        private ISmartXPropertyNode m_ColumnTemperatureActualNode;
        private ISmartXCategoryNode m_CompartmentUseNode;
        private ISmartXPropertyNode m_CompartmentTemperatureActualNode;
        private ISmartXCategoryNode m_RCUseNode;
        private ISmartXPropertyNode m_RCTemperatureActualNode;

        // Standby
        private ISmartXCategoryNode m_ColumnUseStandby;
        private ISmartXPropertyNode m_ColumnTemperatureActualStandby;
        private ISmartXCategoryNode m_CompartmentUseStandby;
        private ISmartXPropertyNode m_CompartmentTemperatureActualStandby;
        private ISmartXCategoryNode m_RCUseStandby;
        private ISmartXPropertyNode m_RCTemperatureActualStandby;

        /// <summary>
        /// Used only when registering the two device nodes. The tasks pass DeviceCategory.DC
        /// directly, which is the same value.
        /// </summary>
        private const DeviceCategory Category = DeviceCategory.DC;

        private ISymbol DeviceSymbol { get; set; }
        private ISmartShutdown ShutdownComponent { get; set; }
        private ISmartStandby StandbyComponent { get; set; }
        private ISmartXDeviceNode ShutdownDeviceNode { get; set; }
        private ISmartXDeviceNode StandbyDeviceNode { get; set; }
        private InstalledTemperatures InstalledTemperatures { get; set; }
        /// <summary>
        /// The two device nodes must be registered before CreateShutDownStandbyComponents runs,
        /// because it adds children to them.
        /// </summary>
        public DCShutdown(ISmartXPlugIn plugIn) : base(plugIn)
        {
            DeviceSymbol = plugIn.Symbol;
            ShutdownComponent = plugIn.SmartShutdown;
            StandbyComponent = plugIn.SmartStandby;
            ShutdownDeviceNode = ShutdownSettings.RegisterDevice(Category, DeviceSymbol);
            StandbyDeviceNode = StandbySettings.RegisterDevice(Category, DeviceSymbol);
            InstalledTemperatures = new InstalledTemperatures(DeviceSymbol);
            CreateShutDownStandbyComponents();
        }

        /// <summary>
        /// The three blocks run in a fixed order, so each device node's children come out as
        /// category node, then setpoint node, per control. For example, with only the column and
        /// coil heater installed, the children are column category, column setpoint, coil category,
        /// coil setpoint. The compartment fields then stay null.
        /// </summary>
        private void CreateShutDownStandbyComponents()
        {
            if (InstalledTemperatures.ColumnTCInstalled)
            {
                // Create Shutdown Settings
                m_ColumnUseNode = ShutdownComponent.Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "ColumnTemperature"),
                    Resources.CategoryColumnTemperature);
                // The category node is set up before its setpoint node exists. A SelectedChanged
                // raised this early finds a null setpoint node, and the handler does nothing.
                m_ColumnUseNode.SetSelectable(false);
                m_ColumnUseNode.IsAdvancedSetting = false;
                m_ColumnUseNode.SelectedChanged += OnColumnUseNodeSelectedChanged;
                ShutdownDeviceNode.Children.Add(m_ColumnUseNode);
                // The lambda reads m_ColumnUseNode.Selected each time the task is queried, not
                // once here. This makes the task follow later changes to the node's selection.
                ShutdownComponent.Tasks.Add(new DCShutdownTask(DeviceSymbol, InstalledTemperatures.ColumnTCName, () => m_ColumnUseNode.Selected), DeviceCategory.DC);

                // Create Standby Settings
                m_ColumnUseStandby = StandbyComponent.Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "ColumnTemperature"),
                    Resources.CategoryColumnTemperature);
                m_ColumnUseStandby.SetSelectable(false);
                m_ColumnUseStandby.IsAdvancedSetting = false;
                m_ColumnUseStandby.SelectedChanged += OnColumnUseStandbySelectedChanged;
                StandbyDeviceNode.Children.Add(m_ColumnUseStandby);
                StandbyComponent.Tasks.Add(new DCShutdownTask(DeviceSymbol, InstalledTemperatures.ColumnTCName, () => m_ColumnUseStandby.Selected), DeviceCategory.DC);

                // Runs after both category nodes exist. The setpoint nodes it creates start
                // disabled whatever the current selection is.
                CreateColumnTemperature();
            }
            if (InstalledTemperatures.CompartmentTCInstalled)
            {
                // Create Shutdown Settings
                m_CompartmentUseNode = ShutdownComponent.Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "CompartmentTemperature"),
                    Resources.CategoryCompartmentTemperature);
                m_CompartmentUseNode.SetSelectable(false);
                m_CompartmentUseNode.IsAdvancedSetting = false;
                m_CompartmentUseNode.SelectedChanged += OnCompartmentUseNodeSelectedChanged;
                ShutdownDeviceNode.Children.Add(m_CompartmentUseNode);
                ShutdownComponent.Tasks.Add(new DCShutdownTask(DeviceSymbol, InstalledTemperatures.CompartmentTCName, () => m_CompartmentUseNode.Selected), DeviceCategory.DC);

                // Create Standby Settings
                m_CompartmentUseStandby = StandbyComponent.Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "CompartmentTemperature"),
                    Resources.CategoryCompartmentTemperature);
                m_CompartmentUseStandby.SetSelectable(false);
                m_CompartmentUseStandby.IsAdvancedSetting = false;
                m_CompartmentUseStandby.SelectedChanged += OnCompartmentUseStandbySelectedChanged;
                StandbyDeviceNode.Children.Add(m_CompartmentUseStandby);
                StandbyComponent.Tasks.Add(new DCShutdownTask(DeviceSymbol, InstalledTemperatures.CompartmentTCName, () => m_CompartmentUseStandby.Selected), DeviceCategory.DC);

                CreateCompartmentTemperature();
            }
            if (InstalledTemperatures.CoilHeaterInstalled)
            {
                // Create Shutdown Settings
                m_RCUseNode = ShutdownComponent.Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "RCTemperature"),
                    Resources.CategoryReactionCoilHeater);
                m_RCUseNode.SetSelectable(false);
                m_RCUseNode.IsAdvancedSetting = false;
                m_RCUseNode.SelectedChanged += OnRCUseNodeSelectedChanged;
                ShutdownDeviceNode.Children.Add(m_RCUseNode);
                ShutdownComponent.Tasks.Add(new DCShutdownTask(DeviceSymbol, InstalledTemperatures.CoilHeaterName, () => m_RCUseNode.Selected), DeviceCategory.DC);

                // Create Standby Settings
                m_RCUseStandby = StandbyComponent.Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "RCTemperature"),
                    Resources.CategoryReactionCoilHeater);
                m_RCUseStandby.SetSelectable(false);
                m_RCUseStandby.IsAdvancedSetting = false;
                m_RCUseStandby.SelectedChanged += OnRCUseStandbySelectedChanged;
                StandbyDeviceNode.Children.Add(m_RCUseStandby);
                StandbyComponent.Tasks.Add(new DCShutdownTask(DeviceSymbol, InstalledTemperatures.CoilHeaterName, () => m_RCUseStandby.Selected), DeviceCategory.DC);

                CreateRCTemperature();
            }
        }

        /// <summary>
        /// Builds the lookup path by appending ".TemperatureSet" to the control name, for example
        /// "X" becomes "X.TemperatureSet". If the child is missing or is not an INumericProperty,
        /// the as-cast gives null and no setpoint nodes or CoolDown tasks are made. The category
        /// nodes and their DCShutdownTasks still remain.
        /// </summary>
        internal void CreateColumnTemperature()
        {
            string path = InstalledTemperatures.ColumnTCName + ".TemperatureSet";
            m_Property = DeviceSymbol.Child(path) as INumericProperty;
            if (m_Property != null)
            {
                m_ColumnTemperatureActualNode =
                    ShutdownComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                // Starts disabled. Only OnColumnUseNodeSelectedChanged turns it on, and only when
                // the category node is selected.
                m_ColumnTemperatureActualNode.Enabled = false;
                m_ColumnTemperatureActualNode.UseMethodValue = true;
                // Adds the node to the shutdown tree and registers its CoolDown task in a single
                // call.
                AddShutdownTask(m_ColumnTemperatureActualNode);

                // Wraps the same m_Property as the shutdown node, but as a separate standby node
                // with its own Enabled state.
                m_ColumnTemperatureActualStandby =
                    StandbyComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                m_ColumnTemperatureActualStandby.Enabled = false;
                m_ColumnTemperatureActualStandby.UseMethodValue = true;
                AddStandbyTask(m_ColumnTemperatureActualStandby);
            }
        }

        /// <summary>
        /// Same steps as CreateColumnTemperature, using the compartment control's name and fields.
        /// </summary>
        private void CreateCompartmentTemperature()
        {
            string path = InstalledTemperatures.CompartmentTCName + ".TemperatureSet";
            m_Property = DeviceSymbol.Child(path) as INumericProperty;
            if (m_Property != null)
            {
                m_CompartmentTemperatureActualNode =
                    ShutdownComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                m_CompartmentTemperatureActualNode.Enabled = false;
                m_CompartmentTemperatureActualNode.UseMethodValue = true;
                AddShutdownTask(m_CompartmentTemperatureActualNode);

                m_CompartmentTemperatureActualStandby =
                    StandbyComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                m_CompartmentTemperatureActualStandby.Enabled = false;
                m_CompartmentTemperatureActualStandby.UseMethodValue = true;
                AddStandbyTask(m_CompartmentTemperatureActualStandby);
            }
        }

        /// <summary>
        /// Same steps as CreateColumnTemperature, using the coil heater's name and fields. Setting
        /// UseMethodValue before Enabled here does not change the result.
        /// </summary>
        private void CreateRCTemperature()
        {
            string path = InstalledTemperatures.CoilHeaterName + ".TemperatureSet";
            m_Property = DeviceSymbol.Child(path) as INumericProperty;
            if (m_Property != null)
            {
                m_RCTemperatureActualNode =
                    ShutdownComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                m_RCTemperatureActualNode.UseMethodValue = true;
                m_RCTemperatureActualNode.Enabled = false;
                AddShutdownTask(m_RCTemperatureActualNode);

                m_RCTemperatureActualStandby =
                    StandbyComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                m_RCTemperatureActualStandby.Enabled = false;
                m_RCTemperatureActualStandby.UseMethodValue = true;
                AddStandbyTask(m_RCTemperatureActualStandby);
            }
        }

        #region Event handlers

        /// <summary>
        /// Each handler mirrors its own category node's Selected into the Enabled flag of its own
        /// setpoint node. Shutdown and standby handlers never touch each other's nodes.
        /// </summary>
        private void OnColumnUseNodeSelectedChanged(object sender, EventArgs e)
        {
            if (m_ColumnTemperatureActualNode != null)
                m_ColumnTemperatureActualNode.Enabled = m_ColumnUseNode.Selected;
        }

        private void OnColumnUseStandbySelectedChanged(object sender, EventArgs e)
        {
            if (m_ColumnTemperatureActualStandby != null)
                m_ColumnTemperatureActualStandby.Enabled = m_ColumnUseStandby.Selected;
        }

        private void OnCompartmentUseNodeSelectedChanged(object sender, EventArgs e)
        {
            if (m_CompartmentTemperatureActualNode != null)
                m_CompartmentTemperatureActualNode.Enabled = m_CompartmentUseNode.Selected;
        }

        private void OnCompartmentUseStandbySelectedChanged(object sender, EventArgs e)
        {
            if (m_CompartmentTemperatureActualStandby != null)
                m_CompartmentTemperatureActualStandby.Enabled = m_CompartmentUseStandby.Selected;
        }

        /// <summary>
        /// The null check covers a coil heater that is installed but has no numeric TemperatureSet
        /// property.
        /// </summary>
        private void OnRCUseNodeSelectedChanged(object sender, EventArgs e)
        {
            if (m_RCTemperatureActualNode != null)
                m_RCTemperatureActualNode.Enabled = m_RCUseNode.Selected;
        }

        private void OnRCUseStandbySelectedChanged(object sender, EventArgs e)
        {
            if (m_RCTemperatureActualStandby != null)
                m_RCTemperatureActualStandby.Enabled = m_RCUseStandby.Selected;
        }

        #endregion

        /// <summary>
        /// Places the setpoint node directly under the device node as a sibling of its category
        /// node, not as its child. It then registers a task that applies the node's value in the
        /// stage named by SmartShutdownStage.CoolDown.
        /// </summary>
        private void AddShutdownTask(ISmartXPropertyNode node)
        {
            ShutdownDeviceNode.Children.Add(node);
            ShutdownComponent.Tasks.Add(
                new SimplePropertyTask(node,
                    SmartShutdownStage.CoolDown.ToString()),
                DeviceCategory.DC);
        }

        /// <summary>
        /// The standby task is also keyed to the SmartShutdownStage.CoolDown stage name, matching
        /// the shutdown side.
        /// </summary>
        private void AddStandbyTask(ISmartXPropertyNode node)
        {
            StandbyDeviceNode.Children.Add(node);
            StandbyComponent.Tasks.Add(
                new SimplePropertyTask(node,
                    SmartShutdownStage.CoolDown.ToString()),
                DeviceCategory.DC);
        }
    }
}
