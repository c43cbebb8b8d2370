/*
 * Builds the smart startup, shutdown and standby settings for one device from its symbol tree.
 * Initialize registers the device under the startup settings and creates its startup components.
 * It then constructs ShutdownStandbyComponent, whose constructor registers the device under the
 * shutdown and standby settings and builds the device components straight away. PlugIn's static
 * helpers read child structures whose InternalName has the form index:name to find temperature
 * structures, module numbers, valves, channels and columns. ShutdownStandbyDeviceComponent uses
 * these helpers to add a temperature-control node and a shutdown task for each temperature
 * structure, plus CC threshold nodes for standby and for shutdown.
 */
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.VTCC.SmartXPlugIn.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mivotor.DDK.V2.VTCC.SmartXPlugIn
{
    /// <summary>
    /// Marks the driver ID that this plug-in class is associated with.
    /// </summary>
    [DriverID("Brimerel.Vanquish.TCC")]
    public class PlugIn : IInitSmartXPlugIn
    {

        public PlugIn()
        {
        }

        /// <summary>
        /// Startup is built before shutdown and standby. The ShutdownStandbyComponent is created
        /// only for what its constructor does, so the instance is not kept.
        /// </summary>
        public void Initialize(ISmartXPlugIn plugIn)
        {
            ISymbol plugInDeviceSymbol = plugIn.Symbol;
            // The returned node is the parent of every startup component created for this device.
            ISmartXDeviceNode deviceNode = plugIn.SmartStartup.Settings.RegisterDevice(DeviceCategory.Device, plugInDeviceSymbol);
            (new StartupComponent(plugIn.SmartStartup, plugInDeviceSymbol, deviceNode)).CreateComponents();

            new ShutdownStandbyComponent(plugIn);
        }

        /// <summary>
        /// Lazily yields the Temperature child of each structure whose name after ':' is CC, PCC,
        /// PREH.A or PREH.B. A structure is skipped if its InternalName is empty, its prefix does
        /// not parse, it has another name, or it has no Temperature struct. Because this is an
        /// iterator, each enumeration walks the symbol tree again.
        /// </summary>
        internal static IEnumerable<IStruct> GetTemperatureStructs(ISymbol plugInDeviceSymbol)
        {
            foreach (ISymbol symbol in plugInDeviceSymbol.ChildrenOfType(SymbolType.Structure))
            {
                if (symbol.Child("InternalName") is IStringProperty nameProperty && nameProperty.Value.Length > 0)
                {
                    string internalModuleName = nameProperty.Value;
                    int index = internalModuleName.IndexOf(':');
                    // InternalName is expected as "<module index>:<name>", e.g. "1:CC" gives
                    // module index 1 and name "CC". A value without ':' gives index -1, and
                    // the symbol is skipped.
                    if (index >= 0 && int.TryParse(internalModuleName.Substring(0, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out int moduleIndex))
                    {
                        // Keeps only the name after the first ':', so "2:PREH.A" leaves "PREH.A".
                        internalModuleName = internalModuleName.Substring(index + 1);
                        if (internalModuleName == "CC" ||
                            internalModuleName == "PCC" ||
                            internalModuleName == "PREH.A" ||
                            internalModuleName == "PREH.B")
                        {
                            if (symbol.Child("Temperature") is IStruct temperatureStruct)
                                yield return temperatureStruct;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the parent structure's module name to a localized label. A missing parent, an empty
        /// or missing InternalName, an unparsable prefix or an unknown name gives an empty string.
        /// </summary>
        internal static string GetTemperatureDisplayName(ISymbol temperatureStruct)
        {
            string displayName = string.Empty;
            if (temperatureStruct.Parent != null)
            {
                if (temperatureStruct.Parent.Child("InternalName") is IStringProperty innerNameProperty && innerNameProperty.Value.Length > 0)
                {
                    string internalModuleName = innerNameProperty.Value;
                    int index = internalModuleName.IndexOf(':');
                    if (int.TryParse(internalModuleName.Substring(0, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out int moduleIndex))
                    {
                        internalModuleName = internalModuleName.Substring(index + 1);
                        switch (internalModuleName)
                        {
                            case "CC":
                                displayName = Resources.StartupSettingCompartmentTempCtrl;
                                break;
                            case "PCC":
                                displayName = Resources.StartupSettingCoolerTempCtrl;
                                break;
                            case "PREH.A":
                                displayName = Resources.StartupSettingPreheaterLeftTempControl;
                                break;
                            case "PREH.B":
                                displayName = Resources.StartupSettingPreheaterRightTempControl;
                                break;
                        }
                    }
                }
            }
            return displayName;
        }

        /// <summary>
        /// Returns the part of the parent's InternalName after the first ':', so "1:CC" gives "CC".
        /// A value without ':' makes index -1, and Substring(0) then returns the whole value.
        /// Unlike the other helpers, this one does not parse the prefix.
        /// </summary>
        internal static string GetInternalName(ISymbol temperatureStruct)
        {
            string internalName = string.Empty;
            if (temperatureStruct.Parent != null)
            {
                if (temperatureStruct.Parent.Child("InternalName") is IStringProperty innerNameProperty && innerNameProperty.Value.Length > 0)
                {
                    internalName = innerNameProperty.Value;
                    int index = internalName.IndexOf(':');
                    internalName = internalName.Substring(index + 1);
                }
            }
            return internalName;
        }

        /// <summary>
        /// Yields only the channel children whose audit level is Advanced or higher in the
        /// AuditLevel ordering.
        /// </summary>
        internal static IEnumerable<ISymbol> GetChannels(ISymbol deviceSymbol)
        {
            foreach (ISymbol symbol in deviceSymbol.ChildrenOfType(SymbolType.Channel))
                if (symbol.AuditLevel >= AuditLevel.Advanced)
                    yield return symbol;
        }

        /// <summary>
        /// Reports whether any structure has an integer prefix above zero and returns at the first
        /// match. "1:CC" makes the result true, while a device whose modules all use "0:" is not
        /// combined.
        /// </summary>
        internal static bool IsCombinedConfiguration(ISymbol plugInDeviceSymbol)
        {
            foreach (ISymbol symbol in plugInDeviceSymbol.ChildrenOfType(SymbolType.Structure))
            {
                if (symbol.Child("InternalName") is IStringProperty nameProperty && nameProperty.Value.Length > 0)
                {
                    string internalModuleName = nameProperty.Value;
                    int index = internalModuleName.IndexOf(':');
                    if (index >= 0 && int.TryParse(internalModuleName.Substring(0, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out int moduleIndex) && moduleIndex > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Turns the zero-based prefix into a one-based module number for labels, so "0:CC" gives 1
        /// and "1:PCC" gives 2. A result of 0 means there is no parent, no InternalName or an
        /// unparsable prefix.
        /// </summary>
        internal static int GetModuleIndex(ISymbol temperatureStruct)
        {
            if (temperatureStruct.Parent != null)
            {
                if (temperatureStruct.Parent.Child("InternalName") is IStringProperty innerNameProperty && innerNameProperty.Value.Length > 0)
                {
                    string internalModuleName = innerNameProperty.Value;
                    int index = internalModuleName.IndexOf(':');
                    if (int.TryParse(internalModuleName.Substring(0, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out int moduleIndex))
                    {
                        return moduleIndex + 1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns true only when AutoColumnSelection holds a value greater than zero and a numeric
        /// CurrentColumn property exists. A missing value, or a value of zero or less, gives false.
        /// </summary>
        internal static bool UseCurrentColumnProperty(ISymbol plugInDeviceSymbol)
        {
            if (plugInDeviceSymbol.Child("AutoColumnSelection") is INumericProperty colSelectionModeProperty && colSelectionModeProperty.Value.HasValue)
            {
                if (colSelectionModeProperty.Value.Value > 0 && plugInDeviceSymbol.Child("CurrentColumn") is INumericProperty)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Parses index:name the same way as GetTemperatureStructs, but yields the CurrentPosition
        /// property of the UpperValve and LowerValve structures.
        /// </summary>
        internal static IEnumerable<IProperty> GetValves(ISymbol plugInDeviceSymbol)
        {
            foreach (ISymbol symbol in plugInDeviceSymbol.ChildrenOfType(SymbolType.Structure))
            {
                if (symbol.Child("InternalName") is IStringProperty nameProperty && nameProperty.Value.Length > 0)
                {
                    string internalModuleName = nameProperty.Value;
                    int index = internalModuleName.IndexOf(':');
                    if (index >= 0 && int.TryParse(internalModuleName.Substring(0, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out int _))
                    {
                        internalModuleName = internalModuleName.Substring(index + 1);
                        if (internalModuleName == "UpperValve" || internalModuleName == "LowerValve")
                        {
                            if (symbol.Child("CurrentPosition") is IProperty property)
                                yield return property;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects structures by their children rather than by InternalName: any structure with
        /// both an ActiveColumn and a SystemPressure child qualifies.
        /// </summary>
        internal static IEnumerable<ISymbol> GetColumns(ISymbol plugInDeviceSymbol)
        {
            foreach (ISymbol symbol in plugInDeviceSymbol.ChildrenOfType(SymbolType.Structure))
            {
                ISymbol colNameProperty = symbol.Child("ActiveColumn");
                ISymbol pressureProperty = symbol.Child("SystemPressure");
                if(colNameProperty != null && pressureProperty != null)
                    yield return symbol;
            }
        }
    }
    /// <summary>
    /// Registers the device twice, once under the shutdown settings and once under the standby
    /// settings, and builds the device components in the constructor. ShutdownSettings and
    /// StandbySettings are inherited, so they are used only after base(plugIn) has run.
    /// </summary>
    internal class ShutdownStandbyComponent : ShutdownStandbyComponentBase
    {
        public ShutdownStandbyComponent(ISmartXPlugIn plugIn) :
             base(plugIn)
        {
            ISmartXDeviceNode shutdownDeviceNode = this.ShutdownSettings.RegisterDevice(DeviceCategory.Device, plugIn.Symbol);
            ISmartXDeviceNode standbyDeviceNode = this.StandbySettings.RegisterDevice(DeviceCategory.Device, plugIn.Symbol);
            (new ShutdownStandbyDeviceComponent(plugIn, plugIn.Symbol, shutdownDeviceNode, standbyDeviceNode)).CreateComponents();
        }
    }

    internal class ShutdownStandbyDeviceComponent : ShutdownStandbyDeviceBase
    {
        public ShutdownStandbyDeviceComponent(ISmartXPlugIn plugIn, ISymbol deviceSymbol, ISmartXSettingsNode shutdownParentSettingsNode, ISmartXSettingsNode standbyParentSettingsNode) :
            base(plugIn, deviceSymbol, shutdownParentSettingsNode, standbyParentSettingsNode)
        {
        }

        /// <summary>
        /// Makes two passes over the temperature structures. The first pass builds the standby
        /// temperature-control nodes, one shutdown task for each structure, and the standby CC
        /// threshold.
        /// </summary>
        public override void CreateComponents()
        {
            // Computed once, so every label in both passes makes the same choice about the module
            // prefix.
            bool isCombinedConfiguration = PlugIn.IsCombinedConfiguration(this.DeviceSymbol);
            foreach (IStruct temperatureStruct in PlugIn.GetTemperatureStructs(this.DeviceSymbol))
            {
                // A structure whose parent has no numeric TempCtrl property gets nothing in this
                // pass, not even the shutdown task.
                if (((ISymbol)temperatureStruct).Parent.Child("TempCtrl") is INumericProperty tempCtrlProperty)
                {
                    string internalName = PlugIn.GetInternalName(temperatureStruct);
                    string tempCtrlNodeName = string.Empty;
                    // Keyed on GetInternalName, so the prefix does not have to parse here. An
                    // unknown name leaves the label empty.
                    switch (internalName)
                    {
                        case "CC":
                            tempCtrlNodeName = Resources.StartupSettingCompartmentTempCtrl;
                            break;
                        case "PCC":
                            tempCtrlNodeName = Resources.StartupSettingCoolerTempCtrl;
                            break;
                        case "PREH.A":
                            tempCtrlNodeName = Resources.StartupSettingPreheaterLeftTempControl;
                            break;
                        case "PREH.B":
                            tempCtrlNodeName = Resources.StartupSettingPreheaterRightTempControl;
                            break;
                    }
                    // In a combined configuration, the label is prefixed by formatting
                    // StartupSettingModuleNo with the one-based module number. A prefix of "0:"
                    // formats as module 1.
                    if (isCombinedConfiguration)
                        tempCtrlNodeName = string.Format(Resources.StartupSettingModuleNo, PlugIn.GetModuleIndex(temperatureStruct)) + tempCtrlNodeName;

                    var temperatureCtrlComponent = new TemperatureControlComponent(this.Standby, tempCtrlProperty, temperatureStruct, this.StandbyParentNode, DeviceCategory.Device, false);
                    temperatureCtrlComponent.TempCtrlNode.DisplayName = tempCtrlNodeName;
                    temperatureCtrlComponent.TempCtrlNode.HelpText = tempCtrlProperty.HelpText;

                    // The lambda is passed instead of its result, so the task can check later
                    // whether the shutdown node can create steps. The task is built with the
                    // constant 0 and the name of the Disable stage.
                    var standbyTemperatureToDefaultTask = new ConstantValueTask(() => { return this.ShutdownParentNode.CanCreateSteps; },
                        tempCtrlProperty, 0, SmartShutdownStage.Disable.ToString());
                    this.ShutdownTasks.Add(standbyTemperatureToDefaultTask, DeviceCategory.Device);

                    // Only the CC structure gets a standby threshold. It uses the Temperature
                    // struct's own Value property.
                    if (internalName == "CC")
                    {
                        if (((ISymbol)temperatureStruct).Child("Value") is INumericProperty tempCtrlValueProperty)
                        {
                            string thresholdCategoryName = Resources.ShutdownCategoryTemperatureThreshold;
                            if (isCombinedConfiguration)
                                thresholdCategoryName = string.Format(Resources.StartupSettingModuleNo, PlugIn.GetModuleIndex(temperatureStruct)) + thresholdCategoryName;

                            // The standby threshold is linked to the TempNominalNode of the
                            // control component just built. The shutdown threshold in the second
                            // pass passes null there instead.
                            var temperatureThresholdComponent = new TemperatureThresholdComponent(this.Standby, ((ISymbol)temperatureStruct).Parent, this.StandbyParentNode, temperatureCtrlComponent.TempNominalNode, tempCtrlValueProperty);
                            temperatureThresholdComponent.CategoryNode.DisplayName = thresholdCategoryName;
                        }
                    }
                }
            }

            // The second pass adds the shutdown thresholds for CC structures. It does not check
            // for TempCtrl, so a CC structure without that property still gets a shutdown
            // threshold.
            foreach (IStruct temperatureStruct in PlugIn.GetTemperatureStructs(this.DeviceSymbol))
            {
                if (PlugIn.GetInternalName(temperatureStruct) == "CC")
                {
                    if (((ISymbol)temperatureStruct).Child("Value") is INumericProperty tempCtrlValueProperty)
                    {
                        string thresholdCategoryName = Resources.ShutdownCategoryTemperatureThreshold;
                        if (isCombinedConfiguration)
                            thresholdCategoryName = string.Format(Resources.StartupSettingModuleNo, PlugIn.GetModuleIndex(temperatureStruct)) + thresholdCategoryName;

                        var temperatureThresholdComponent = new TemperatureThresholdComponent(this.Shutdown, ((ISymbol)temperatureStruct).Parent, this.ShutdownParentNode, null, tempCtrlValueProperty);
                        temperatureThresholdComponent.CategoryNode.DisplayName = thresholdCategoryName;
                    }
                }
            }
        }
    }
}
