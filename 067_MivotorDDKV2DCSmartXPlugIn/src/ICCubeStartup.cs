/*
 * Builds the startup settings and tasks for one temperature-controlled cube channel, either
 * "Cube1_TC" or "Cube2_TC", chosen by the device name the constructor receives. The constructor
 * takes the startup services from the plug-in, registers the device under the heater/cooler
 * category, and then builds a selectable "use" node plus three property nodes: mode, nominal
 * temperature and ready delta. Each property node is added under the device node and wrapped in a
 * property task. The event handlers keep enablement consistent: the use node's selection enables
 * the mode node, and the two temperature nodes are enabled only while the use node is selected and
 * the mode value equals 1.0. Shared-access and wait tasks read that same node state through
 * lambdas each time they are evaluated. Any other device name leaves the registered device node
 * without children.
 */
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.CommonTasks.SmartXPlugIn;
using Mivotor.DDK.V2.DC.SmartXPlugIn.Properties;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Mivotor.DDK.V2.DC.SmartXPlugIn
{
    internal class ICCubeStartup
    {
        #region Fields
        /// <summary>
        /// Default for the ready-delta nodes, passed to CreatePropertyNode when either channel is
        /// built.
        /// </summary>
        private const double DefaultTemperatureDeltaNone = 0.0;

        private readonly string m_deviceName;
        /// <summary>
        /// Used both to register the device and for every task this class adds.
        /// </summary>
        private const DeviceCategory Category = DeviceCategory.HeaterCooler;

        /// <summary>
        /// Only the fields of the channel that matches m_deviceName are assigned; the other
        /// channel's fields stay null.
        /// </summary>
        private ISmartXCategoryNode m_Cube1UseNode;
        private ISmartXPropertyNode m_Cube1ModeNode, m_Cube1TemperatureActualNode, m_Cube1ReadyTempDeltaNode;

        private ISmartXCategoryNode  m_Cube2UseNode;
        private ISmartXPropertyNode m_Cube2ModeNode, m_Cube2TemperatureActualNode, m_Cube2ReadyTempDeltaNode;

        /// <summary>
        /// Reused as scratch storage: it first holds the "&lt;device&gt;.Mode" property, and each
        /// branch then overwrites it. The Cube2 branch depends on the value set by the first
        /// lookup.
        /// </summary>
        private INumericProperty m_Property;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// The order matters. Settings and Tasks must be set before RegisterDevice, and DeviceNode
        /// must exist before CreateICCubeComponent, because AddTask adds children to it.
        /// </summary>
        public ICCubeStartup(ISmartXPlugIn plugIn, ISymbol symbol, string deviceName)
        {
            DeviceSymbol = symbol;
            SmartX = plugIn.SmartStartup;
            Tasks = SmartX.Tasks;
            Settings = SmartX.Settings;

            m_deviceName = deviceName;
            DeviceNode = Settings.RegisterDevice(Category, symbol);

            CreateICCubeComponent();
        }
        #endregion Constructors

        #region Properties
        private ISmartXSettings Settings { get; set;}

        private ISmartStartup SmartX {  get; set; }

        private IStartupTaskCollection Tasks { get; set;}

        internal ISmartXDeviceNode DeviceNode { get; private set; }

        private ISymbol DeviceSymbol { get; set;}
#endregion Properties

        #region Methods
        private void CreateICCubeComponent()
        {
            var name = m_deviceName + ".Mode";
            // The as cast gives null when the child is missing or is not numeric.
            m_Property = this.DeviceSymbol.Child(name) as INumericProperty;

            // An exact, case-sensitive match. Only "Cube1_TC" and "Cube2_TC" build anything.
            if (m_deviceName == "Cube1_TC")
            {
                m_Cube1UseNode = this.Settings.CreateCategoryNode(new SettingsID(this.DeviceSymbol, "UseCube1"), Resources.CategoryUseCube1);
                m_Cube1UseNode.IsAdvancedSetting = false;
                m_Cube1UseNode.SelectedChanged += new EventHandler(OnCube1UseNodeSelectedChanged);
                this.DeviceNode.Children.Add(m_Cube1UseNode);

                name = m_deviceName + ".Mode";
                // Both branches use this mode node the same way. Its value drives enablement in
                // the handlers, and whether its binding value is empty decides whether the use
                // node is selectable.
                m_Cube1ModeNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingMode);
                m_Cube1ModeNode.Value.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnCube1ModeValuePropertyChanged);
                m_Cube1ModeNode.UseMethodValue = true;
                AddTask(m_Cube1ModeNode);

                name = m_deviceName + ".TemperatureSet";
                this.m_Property = this.DeviceSymbol.Child(name) as INumericProperty;
                this.m_Cube1TemperatureActualNode = Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                this.m_Cube1TemperatureActualNode.UseMethodValue = true;
                AddTask(this.m_Cube1TemperatureActualNode);

                name = m_deviceName + ".ReadyTempDelta";
                this.m_Property = this.DeviceSymbol.Child(name) as INumericProperty;
                this.m_Cube1ReadyTempDeltaNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingReadyTempDelta, DefaultTemperatureDeltaNone);
                this.m_Cube1ReadyTempDeltaNode.UseMethodValue = false;
                AddTask(this.m_Cube1ReadyTempDeltaNode);

                // The lambda runs when steps are created, so it sees the current selection. The
                // task is active only if the device can create steps, the use node is selected and
                // the temperature node is enabled, which the handlers allow only when mode equals
                // 1.0.
                this.Tasks.Add(new SharedDeviceTask(this.DeviceSymbol, "Cube1_TC", () => this.DeviceNode.CanCreateSteps && this.m_Cube1UseNode.Selected && this.m_Cube1TemperatureActualNode.Enabled), Category);

                // Adds a wait on the channel's TemperatureState symbol, gated by the same
                // condition as the shared-access task.
                this.Tasks.Add(new SystemWaitTask(this.DeviceSymbol, "Cube1_TC.TemperatureState", () => this.DeviceNode.CanCreateSteps && this.m_Cube1UseNode.Selected && this.m_Cube1TemperatureActualNode.Enabled), Category);

                // A mode with no binding value makes the channel unselectable.
                this.m_Cube1UseNode.SetSelectable(!string.IsNullOrEmpty(this.m_Cube1ModeNode.Value.BindingValue));
                // Applies the initial enablement directly rather than waiting for a
                // SelectedChanged event.
                OnCube1UseNodeSelectedChanged(this, null);
            }
            else if (this.m_deviceName == "Cube2_TC")
            {
                m_Cube2UseNode = this.Settings.CreateCategoryNode(new SettingsID(this.DeviceSymbol, "UseCube2"), Resources.CategoryUseCube2);
                m_Cube2UseNode.IsAdvancedSetting = false;
                m_Cube2UseNode.SelectedChanged += new EventHandler(OnCube2UseNodeSelectedChanged);
                DeviceNode.Children.Add(m_Cube2UseNode);

                // m_Property still holds "Cube2_TC.Mode" from the lookup at the top of the method.
                m_Cube2ModeNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingMode);
                m_Cube2ModeNode.Value.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnCube2ModeValuePropertyChanged);
                m_Cube2ModeNode.UseMethodValue = true;
                AddTask(m_Cube2ModeNode);

                name = m_deviceName + ".TemperatureSet";
                m_Property = this.DeviceSymbol.Child(name) as INumericProperty;
                m_Cube2TemperatureActualNode = Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal);
                m_Cube2TemperatureActualNode.UseMethodValue = true;
                AddTask(m_Cube2TemperatureActualNode);

                name = m_deviceName + ".ReadyTempDelta";
                this.m_Property = this.DeviceSymbol.Child(name) as INumericProperty;
                m_Cube2ReadyTempDeltaNode = Settings.CreatePropertyNode(m_Property, Resources.StartupSettingReadyTempDelta, DefaultTemperatureDeltaNone);
                m_Cube2ReadyTempDeltaNode.UseMethodValue = false;
                AddTask(m_Cube2ReadyTempDeltaNode);

                this.Tasks.Add(new SharedDeviceTask(this.DeviceSymbol, "Cube2_TC", () => this.DeviceNode.CanCreateSteps && this.m_Cube2UseNode.Selected && this.m_Cube2TemperatureActualNode.Enabled), Category);

                this.Tasks.Add(new SystemWaitTask(this.DeviceSymbol, "Cube2_TC.TemperatureState", () => this.DeviceNode.CanCreateSteps && this.m_Cube2UseNode.Selected && this.m_Cube2TemperatureActualNode.Enabled), Category);

                m_Cube2UseNode.SetSelectable(!string.IsNullOrEmpty(this.m_Cube2ModeNode.Value.BindingValue));
                OnCube2UseNodeSelectedChanged(this, null);
            }
        }

        /// <summary>
        /// Examples: selected with mode 1.0 enables mode, temperature and delta. Selected with mode
        /// 0.0 enables only mode. Not selected disables all three.
        /// </summary>
        private void OnCube1UseNodeSelectedChanged(object sender, EventArgs e)
        {

            m_Cube1ModeNode.Enabled = m_Cube1UseNode.Selected;

            bool IsTemperatureControlModuleMode = m_Cube1UseNode.Selected && m_Cube1ModeNode.ValueAsDouble == 1.0;
            EnableCube1TeperatireComponents(IsTemperatureControlModuleMode);
        }

        private void OnCube2UseNodeSelectedChanged(object sender, EventArgs e)
        {
            this.m_Cube2ModeNode.Enabled = this.m_Cube2UseNode.Selected;

            bool IsTemperatureControlModuleMode = this.m_Cube2UseNode.Selected && this.m_Cube2ModeNode.ValueAsDouble == 1.0;
            EnableCube2TeperatireComponents(IsTemperatureControlModuleMode);
        }

        /// <summary>
        /// Handles only changes to "Value". It recomputes temperature enablement and resets the use
        /// node's default selection to whether a binding value exists.
        /// </summary>
        private void OnCube1ModeValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                this.EnableCube1TeperatireComponents(this.m_Cube1ModeNode.ValueAsDouble == 1.0
                                               && this.m_Cube1UseNode.Selected);

                this.m_Cube1UseNode.UpdateDefaultSelected(!string.IsNullOrEmpty(this.m_Cube1ModeNode.Value.BindingValue));
            }
        }

        private void OnCube2ModeValuePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                EnableCube2TeperatireComponents(this.m_Cube2ModeNode.ValueAsDouble == 1.0 && this.m_Cube2UseNode.Selected);
                this.m_Cube2UseNode.UpdateDefaultSelected(!string.IsNullOrEmpty(this.m_Cube2ModeNode.Value.BindingValue));
            }
        }
        
        /// <summary>
        /// The nominal temperature and ready-delta nodes are always switched together.
        /// </summary>
        void EnableCube1TeperatireComponents(bool enabled)
        {
            m_Cube1TemperatureActualNode.Enabled = enabled;
            m_Cube1ReadyTempDeltaNode.Enabled = enabled;
        }

        void EnableCube2TeperatireComponents(bool enabled)
        {
            m_Cube2TemperatureActualNode.Enabled = enabled;
            m_Cube2ReadyTempDeltaNode.Enabled = enabled;
        }


        /// <summary>
        /// Nodes are attached to the device node, not to the use node. Each gets a
        /// SimplePropertyTask in the FlowConditions stage, named by the enum's ToString.
        /// </summary>
        private void AddTask(ISmartXPropertyNode node)
        {
            this.DeviceNode.Children.Add(node);

            this.Tasks.Add(new SimplePropertyTask(node, SmartStartupStage.FlowConditions.ToString()), Category);
        }
#endregion Methods
    }
}
