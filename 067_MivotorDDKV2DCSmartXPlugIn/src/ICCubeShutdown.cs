/*
 * Adds an IC cube's temperature setting to the SmartX shutdown and standby settings trees and to
 * their task lists. The constructor registers the device symbol under the Column category in both
 * trees. Only for the device names "Cube1_TC" or "Cube2_TC" does it then build a category node and
 * a temperature property node in each tree. Each temperature node starts disabled and takes its
 * value from the method; a SelectedChanged handler enables it while its category node is selected.
 * Each temperature node is also wrapped in a task at the RunStop stage, and any other device name
 * leaves both device nodes without children from this class.
 */
using System;
using Mivotor.DDK.V2.CommonTasks.SmartXPlugIn;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Resources = Mivotor.DDK.V2.DC.SmartXPlugIn.Properties.Resources;

namespace Mivotor.DDK.V2.DC.SmartXPlugIn {
	/// <summary>
	/// One instance serves one cube, chosen by the device name passed in; the fields for the other
	/// cube stay null.
	/// </summary>
	internal class ICCubeShutdown : ShutdownStandbyComponentBase {
		#region Private variables 

		/// <summary>
		/// Temperature nodes in the shutdown tree, one per cube; only the one matching the device
		/// name is created.
		/// </summary>
		private ISmartXPropertyNode m_Cube1TemperatureActualNode;
		private ISmartXPropertyNode m_Cube2TemperatureActualNode;

		private ISmartXPropertyNode m_Cube1TemperatureStandby;
		private ISmartXPropertyNode m_Cube2TemperatureStandby;

		/// <summary>
		/// Category nodes whose Selected state is copied into Enabled on the matching temperature
		/// node.
		/// </summary>
		private ISmartXCategoryNode m_Cube1UseNode;
		private ISmartXCategoryNode m_Cube2UseNode;

		private ISmartXCategoryNode m_Cube1UseStandby;
		private ISmartXCategoryNode m_Cube2UseStandby;

		/// <summary>
		/// Reassigned during construction: first to the device's Mode child, then to TemperatureSet
		/// inside a matching cube branch.
		/// </summary>
		private INumericProperty m_Property = null;
		private readonly String m_deviceName;

		/// <summary>
		/// Used both to register the device nodes and to file every task this class adds.
		/// </summary>
		private const DeviceCategory  Category = DeviceCategory.Column;
		#endregion

		#region Properties

		private ISymbol DeviceSymbol { get; set; }

		private ISmartShutdown ShutdownComponent { get; set; }

		private ISmartStandby StandbyComponent { get; set; }

		private ISmartXDeviceNode ShutdownDeviceNode { get; set; }

		private ISmartXDeviceNode StandbyDeviceNode { get; set; }

		#endregion

		#region Public methods

		public ICCubeShutdown(ISmartXPlugIn plugIn, ISymbol symbol, String deviceName) : base(plugIn) {
			DeviceSymbol = symbol;
			ShutdownComponent = plugIn.SmartShutdown;
			StandbyComponent = plugIn.SmartStandby;

			m_deviceName = deviceName;

			// ShutdownSettings and StandbySettings come from the base class; the returned device
			// nodes are the parents of all nodes created below.
			ShutdownDeviceNode = ShutdownSettings.RegisterDevice(Category, DeviceSymbol);
			StandbyDeviceNode = StandbySettings.RegisterDevice(Category, DeviceSymbol);

			// Runs last because it adds children to the device nodes and uses the components
			// assigned above; called earlier, it would find them null.
			CreateICCubeComponents();
		}

		#endregion

		#region Private methods

		private void CreateICCubeComponents() {
			String propertyName = m_deviceName + ".Mode";
			m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;

			// This is an exact, case-sensitive string comparison, so a name such as "cube1_tc" or
			// "Cube3_TC" matches neither branch and creates no nodes or tasks.
			if (m_deviceName == "Cube1_TC") {
				// Create UseCube1 node for selection of shutdown for cube1 
                m_Cube1UseNode = ShutdownComponent.Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "UseCube1"),
                                                                                Resources.CategoryUseCube1);
                m_Cube1UseNode.SetSelectable(false);
                m_Cube1UseNode.IsAdvancedSetting = false;
                ShutdownDeviceNode.Children.Add(m_Cube1UseNode);
                // The matching temperature node stays at the Enabled = false set below until this
                // handler fires on a selection change, whatever the category node's initial
                // Selected state is.
                m_Cube1UseNode.SelectedChanged += new EventHandler(OnCube1UseNodeSelectedChanged);

				// Create Standby node for selection of standby for cube1 
                m_Cube1UseStandby = StandbyComponent.Settings.CreateCategoryNode(
                                                            new SettingsID(DeviceSymbol, "UseStandbyCube1"),
                                                            Resources.CategoryUseCube1);
                m_Cube1UseStandby.SetSelectable(false);
                m_Cube1UseStandby.IsAdvancedSetting = false;
                StandbyDeviceNode.Children.Add(m_Cube1UseStandby);
                m_Cube1UseStandby.SelectedChanged += new EventHandler(OnCube1UseStandbySelectedChanged);

				// Get variable TemperatureSet and create node for shutdown 
				propertyName = m_deviceName + ".TemperatureSet";
				// The same TemperatureSet property backs both the shutdown node and the standby
				// node for this cube.
				m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
				m_Cube1TemperatureActualNode =
				    ShutdownComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal,
				                                                  null);
				m_Cube1TemperatureActualNode.Enabled = false;
				m_Cube1TemperatureActualNode.UseMethodValue = true;
				AddShutdownTask(m_Cube1TemperatureActualNode);

				// Create temperature node for standby cube1 
				m_Cube1TemperatureStandby = StandbyComponent.Settings.CreatePropertyNode(m_Property,
                                                                Resources.SettingTemperatureNominal, null);
				AddStandbyTask(m_Cube1TemperatureStandby);
				m_Cube1TemperatureStandby.UseMethodValue = true;
				m_Cube1TemperatureStandby.Enabled = false;
			}
			else if (m_deviceName == "Cube2_TC") {
				// Create UseCube2 node for selection of shutdown for cube2 
				m_Cube2UseNode = ShutdownComponent.Settings.CreateCategoryNode(
					new SettingsID(DeviceSymbol, "UseCube2"), Resources.CategoryUseCube2);
                m_Cube2UseNode.SetSelectable(false);
                m_Cube2UseNode.IsAdvancedSetting = false;
				ShutdownDeviceNode.Children.Add(m_Cube2UseNode);
                m_Cube2UseNode.SelectedChanged += new EventHandler(OnCube2UseNodeSelectedChanged);

				// Create Standby node for selection of standby for cube2 
                m_Cube2UseStandby = StandbyComponent.Settings.CreateCategoryNode(
					new SettingsID(DeviceSymbol, "UseStandbyCube2"), Resources.CategoryUseCube2);
                m_Cube2UseStandby.SetSelectable(false);
                m_Cube2UseStandby.IsAdvancedSetting = false;
                StandbyDeviceNode.Children.Add(m_Cube2UseStandby);
                m_Cube2UseStandby.SelectedChanged += new EventHandler(OnCube2UseStandbySelectedChanged);

				// Get variable TemperatureSet and create node for shutdown 
				propertyName = m_deviceName + ".TemperatureSet";
				m_Property = DeviceSymbol.Child(propertyName) as INumericProperty;
				m_Cube2TemperatureActualNode =
				    ShutdownComponent.Settings.CreatePropertyNode(m_Property, Resources.SettingTemperatureNominal,
				                                                  null);
				AddShutdownTask(m_Cube2TemperatureActualNode);
				m_Cube2TemperatureActualNode.Enabled = false;
				m_Cube2TemperatureActualNode.UseMethodValue = true;

				// Create temperature node for standby cube2 
				m_Cube2TemperatureStandby = StandbyComponent.Settings.CreatePropertyNode(m_Property,
                                                            Resources.SettingTemperatureNominal, null);
				AddStandbyTask(m_Cube2TemperatureStandby);
				m_Cube2TemperatureStandby.Enabled = false;
				m_Cube2TemperatureStandby.UseMethodValue = true;
			}
		}

		/// <summary>
		/// Each handler copies its category node's Selected flag into Enabled, so selecting
		/// "UseCube1" enables the cube 1 shutdown temperature and deselecting it disables the
		/// temperature again.
		/// </summary>
		private void OnCube1UseNodeSelectedChanged(object sender, EventArgs e) {
			m_Cube1TemperatureActualNode.Enabled = m_Cube1UseNode.Selected;                
		}

		private void OnCube2UseNodeSelectedChanged(object sender, EventArgs e) {
			m_Cube2TemperatureActualNode.Enabled = m_Cube2UseNode.Selected;
		}

		private void OnCube1UseStandbySelectedChanged(object sender, EventArgs e) {
			m_Cube1TemperatureStandby.Enabled = m_Cube1UseStandby.Selected;
		}

		private void OnCube2UseStandbySelectedChanged(object sender, EventArgs e) {
			m_Cube2TemperatureStandby.Enabled = m_Cube2UseStandby.Selected;
		}

		/// <summary>
		/// Adds the node to the shutdown tree and registers a task that applies it at the RunStop
		/// stage, filed under Category.
		/// </summary>
		private void AddShutdownTask(ISmartXPropertyNode node) {
			ShutdownDeviceNode.Children.Add(node);
            // The stage is passed as the enum member's name, so the string is "RunStop".
            ShutdownComponent.Tasks.Add(new SimplePropertyTask(node, SmartShutdownStage.RunStop.ToString()), Category);
		}

		private void AddStandbyTask(ISmartXPropertyNode node) {
			StandbyDeviceNode.Children.Add(node);
            // Standby tasks also take their stage name from SmartShutdownStage.RunStop, the same
            // value used for shutdown tasks.
            StandbyComponent.Tasks.Add(new SimplePropertyTask(node, SmartShutdownStage.RunStop.ToString()), Category);
		}

		#endregion
	}
}
