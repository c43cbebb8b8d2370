/*
 * Builds the smart-startup settings and tasks for one device symbol. CreateComponents first adds
 * the wake-up, temperature-control and acquisition tasks. It then asks
 * PlugIn.UseCurrentColumnProperty to pick one of two ways to select a column: a single
 * current-column property, or one property per valve plus a checkbox per column container. Every
 * creation method reads the DeviceSymbol and DeviceNode set in the constructor, so both must be
 * assigned before CreateComponents runs. New settings nodes are appended to DeviceNode's children,
 * and each task is registered in Tasks under the Selection category.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents;
using Mivotor.DDK.V2.VTCC.SmartXPlugIn.Properties;

namespace Mivotor.DDK.V2.VTCC.SmartXPlugIn
{
    /// <summary>
    /// The startup component of a complete TCC device.
    /// </summary>
    class StartupComponent : StartupDeviceBase
    {
        /// <summary>
        /// Every task registered by this class is filed under this one category.
        /// </summary>
        private const DeviceCategory Category = DeviceCategory.Selection;

        private ISymbol DeviceSymbol { get; set; }
        /// <summary>
        /// Receives the parentSettingsNode from the constructor; the current-column, valve and
        /// column-category nodes are appended to its Children.
        /// </summary>
        private ISmartXSettingsNode DeviceNode { get; set; }

        public StartupComponent(
            ISmartStartup startup, 
            ISymbol deviceSymbol, 
            ISmartXSettingsNode parentSettingsNode) : 
            base(startup)
        {
            DeviceSymbol = deviceSymbol;
            DeviceNode = parentSettingsNode;
        }

        public override void CreateComponents()
        {
            CreateGeneralComponents();
            CreateTemperatureComponents();
            CreateChannelComponents();

            // The early return skips the valve and column methods, so the current-column setting
            // and the per-valve/per-column settings are never created together.
            if (PlugIn.UseCurrentColumnProperty(DeviceSymbol))
            {
                CreateCurrentColumnComponents();
                return;
            }

            CreateValveComponents();
            CreateColumnComponents();
        }

        /// <summary>
        /// Creates general components for the device
        /// </summary>
        private void CreateGeneralComponents()
        {
            // The wake-up task is added only when DeviceWakeUpTask.CanUseTask accepts this device
            // symbol.
            if (DeviceWakeUpTask.CanUseTask(DeviceSymbol))
            {
                Tasks.Add(new DeviceWakeUpTask(DeviceSymbol, DeviceNode),
                          Category);
            }
        }

        /// <summary>
        /// Creates the components for HT-Control
        /// </summary>
        private void CreateTemperatureComponents()
        {
            // Evaluated once for the device and reused for every temperature struct in the loop.
            bool isCombinedDevice = PlugIn.IsCombinedConfiguration(DeviceSymbol);

            foreach (IStruct temperature in 
                     PlugIn.GetTemperatureStructs(DeviceSymbol))
            {
                // TempCtrl is looked up on the struct's parent, not on the struct itself; a struct
                // whose parent has no numeric TempCtrl child is skipped and gets no task.
                if (temperature.Parent.Child(SymbolName.TempCtrl) 
                    is INumericProperty tempCtrl)
                {
                    var internalName = PlugIn.GetInternalName(temperature);
                    var ovenName = string.Empty;
                    // An internal name matching none of the four constants leaves ovenName as the
                    // empty string, so the display name is empty or, on a combined device, only
                    // the module prefix.
                    switch (internalName)
                    {
                        case InternalModuleName.Compartment:
                            ovenName = 
                        Resources.StartupSettingCompartmentTempCtrl;
                            break;
                        case InternalModuleName.PostColumnCooler:
                            ovenName = 
                        Resources.StartupSettingCoolerTempCtrl;
                            break;
                        case InternalModuleName.PreHeaterLeft:
                            ovenName = 
                        Resources.StartupSettingPreheaterLeftTempControl;
                            break;
                        case InternalModuleName.PreHeaterRight:
                            ovenName =
                        Resources.StartupSettingPreheaterRightTempControl;
                            break;
                    }
                    // On a combined configuration, the StartupSettingModuleNo format is filled
                    // with the struct's module index and placed before the oven name, so otherwise
                    // identical ovens on different modules get distinct labels.
                    if (isCombinedDevice)
                    {
                        ovenName = string.Format(
                            Resources.StartupSettingModuleNo,
                            PlugIn.GetModuleIndex(temperature)) + 
                            ovenName; 
                    }

                    // Nominal is read with an 'as' cast, so a missing or non-numeric Nominal child
                    // passes null into its description.
                    var tempCtrlSettings = new TemperatureControlDescription
                    {
                        TempCtrl = new NumericPropertyDescription
                            (tempCtrl,
                            Resources.StartupSettingTemperatureControl),

                        Nominal = new NumericPropertyDescription
                            ((temperature.Child(SymbolName.Nominal) 
                            as INumericProperty),
                            Resources.StartupSettingTemperatureNominal),
                    };

                    var lowerLimit = 
                temperature.Child(SymbolName.LowerLimit) as INumericProperty;
                    // A limit is described only when it exists and its AuditLevel is above Full;
                    // otherwise LowerLimit stays unset, and the upper limit below follows the same
                    // rule.
                    if (lowerLimit != null && 
                        lowerLimit.AuditLevel > AuditLevel.Full)
                    {
                        tempCtrlSettings.LowerLimit = 
                            new NumericPropertyDescription(
                            lowerLimit,
                            Resources.StartupSettingTempLowerLimit);
                    }

                    var upperLimit = 
                temperature.Child(SymbolName.UpperLimit) as INumericProperty;     
                    if (upperLimit != null && 
                        upperLimit.AuditLevel > AuditLevel.Full)
                    {
                        tempCtrlSettings.UpperLimit = 
                            new NumericPropertyDescription(
                            upperLimit,
                            Resources.StartupSettingTempUpperLimit);
                    }

                    // Like TempCtrl, ReadyTempDelta is read from the temperature struct's parent.
                    tempCtrlSettings.ReadyTempDelta = 
                        new NumericPropertyDescription(
                        (temperature.Parent.Child(
                            SymbolName.ReadyTempDelta) 
                            as INumericProperty),
                        Resources.StartupSettingReadyTempDelta);

                    var settingsNode = 
                            new TemperatureControlSettings(
                                SmartX, DeviceNode, tempCtrlSettings);

                    // Replaces the display name of the TempCtrl setting with the oven-specific
                    // name built above.
                    settingsNode.TempCtrl.DisplayName = 
                    ovenName;

                    settingsNode.TempCtrl.IsAdvancedSetting = false;
                    settingsNode.TempCtrl.HelpText =
                    tempCtrl.HelpText;

                    // Temperature-control tasks are limited to StartupScope.OperationOnly.
                    Tasks.Add(new OvenTemperatureControlTask(
                        settingsNode, DeviceSymbol),
                        Category, StartupScope.OperationOnly);
                }
            }
        }

        /// <summary>
        /// Creates the components for the channels
        /// </summary>
        private void CreateChannelComponents()
        {
            // One AcquisitionTask is added per channel, with no scope argument, unlike the
            // temperature tasks.
            foreach (ISymbol channel in 
                     PlugIn.GetChannels(DeviceSymbol))
            {
                ((ISmartXTaskCollection)Tasks).Add(new AcquisitionTask(
                    DeviceNode,
                    channel),
                    Category);
            }
        }

        /// <summary>
        /// Creates the components for the current column
        /// </summary>
        private void CreateCurrentColumnComponents()
        {
            // Nothing is created when the device has no numeric CurrentColumn child.
            if (DeviceSymbol.Child(SymbolName.CurrentColumn) 
                is INumericProperty currentColumn)
            {
                var name = Resources.StartupSettingCurrentColumn;
                var settingsNode = Settings.CreatePropertyNode(
                                                currentColumn,
                                                name, 
                                                null);
                settingsNode.HelpText = 
                    Resources.HelpTextActiveColumn;

                // The node is attached under the device node before the task that wraps it is
                // registered.
                DeviceNode.Children.Add(settingsNode);

                Tasks.Add(new SimplePropertyTask(
                        settingsNode,
                        SmartStartupStage.Startup.ToString()),
                    Category, StartupScope.OperationOnly);
            }
        }

        /// <summary>
        /// Creates the components for the valves
        /// </summary>
        private void CreateValveComponents()
        {
            foreach (IProperty valve in PlugIn.GetValves(DeviceSymbol))
            {
                // Each valve setting is labelled by filling the valve-position format with the
                // name of the valve's parent symbol.
                var name = string.Format(Resources.StartupSettingValvePosition,
                                         valve.Parent.Name);
                var settingsNode = 
                    Settings.CreatePropertyNode(valve, name, null);
                DeviceNode.Children.Add(settingsNode);

                Tasks.Add(new SimplePropertyTask(
                        settingsNode,
                        SmartStartupStage.Startup.ToString()),
                    Category, StartupScope.OperationOnly);
            }
        }

        /// <summary>
        /// Creates the components for the columns
        /// </summary>
        private void CreateColumnComponents()
        {
            // The columns are copied into a list so their count can be checked first; an empty
            // sequence creates no category node and no column tasks.
            var columnContainerSymbols = 
                new List<ISymbol>(PlugIn.GetColumns(DeviceSymbol));

            if (columnContainerSymbols.Count > 0)
            {
                // The category ID combines the device symbol with the fixed key
                // "ActiveColumnCategory".
                var parentSettingsNode = Settings.CreateCategoryNode(
                    new SettingsID(DeviceSymbol, 
                        "ActiveColumnCategory"),
                    Resources.StartupSettingActiveColumn);
                parentSettingsNode.HelpText = Resources.HelpTextActiveColumn;
                DeviceNode.Children.Add(parentSettingsNode);

                foreach (ISymbol columnContainerSymbol in 
                         columnContainerSymbols)
                {
                    // Each column container contributes its ActiveColumn child, and the resulting
                    // setting is named after the container.
                    var column = 
                    columnContainerSymbol.Child(SymbolName.ActiveColumn)
                    as IProperty;

                    var columnSettingsNode = Settings.CreatePropertyNode(
                                column,
                                columnContainerSymbol.Name, 
                                null);

                    // A cleared checkbox maps to 0.0 and a ticked one to 1.0, so toggling a column
                    // writes 0 or 1 into its ActiveColumn property.
                    columnSettingsNode.UncheckedValue = 0.0;
                    columnSettingsNode.CheckedValue = 1.0;

                    // Column settings are nested under the category node rather than added
                    // directly to the device node, and their tasks are added without the
                    // OperationOnly scope.
                    parentSettingsNode.Children.Add(columnSettingsNode);

                    ((ISmartXTaskCollection)Tasks).Add(new SimplePropertyTask(
                                    columnSettingsNode,
                                    SmartStartupStage.Startup.ToString()),
                              Category);
                }
            }
        }
    }
}
