/*
 * Exposes instrument method parameters as DDK properties and turns program steps back into a
 * filled-in method. Init explores a fresh method once per method mode, toggling bool and enum
 * parameters to discover entries, applies name, unit, range and removal fix-ups, then creates each
 * entry's property on the main device or on a per-mode device. BuildMethod picks the mode from the
 * first Inject or ExecuteMethod step and sets parameters in passes until nothing changes;
 * GetMethodValuesFromSample adds per-sample values. TransferredToRun copies run values into the
 * properties and audits differences from the sent method. The mode list and per-mode device table
 * share one lock.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GcUtils.Defines;
using Norrato.TOFDS.Instrument;
using Norrato.TOFDS.TracerUtils;
using Norrato.ThermalDesorber.Properties;
using Norrato.ThermalDesorber.Symbols;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using static Norrato.TOFDS.Instrument.BonanzaTDInstrument;

namespace Norrato.ThermalDesorber.Handlers
{
    internal class MethodPropertyHandler
    {
        /// <summary>
        /// Supplies the configuration, the DDK, and the main device that receives every audit
        /// message and exposes the sequence, inject and method handlers used below;
        /// ConfigurationContainsKori is also read from it by the fix-ups.
        /// </summary>
        internal LanroVio Driver { get; private set; }

        /// <summary>
        /// Device given by the caller. Entries without a method mode get their DDK properties here,
        /// every per-mode device is owned by it, and only Inject commands on this device count when
        /// DetermineMethodMode looks for the run's command step.
        /// </summary>
        internal IDevice DDKDevice { get; private set; }

        internal IDDK DDK { get; private set; }

        /// <summary>
        /// Shared entry collection. Entries are found by method mode plus BonanzaName or
        /// ChromeleonName, by BonanzaKey, or by their DDK property; Init adds, renames and removes
        /// entries in it, and the build and run code afterwards only reads it.
        /// </summary>
        internal PropertyCollection Properties { get; private set; }

        /// <summary>
        /// One created device per MethodMode, filled on first request by GetDeviceForMethodMode and
        /// not emptied here. It is read and written only inside lock (m_Sync).
        /// </summary>
        private readonly Dictionary<MethodMode, IDevice> m_MethodModeDevices = new Dictionary<MethodMode, IDevice>();
        /// <summary>
        /// Method modes in the order their MethodMode enum values were explored.
        /// DetermineMethodModeForInject uses the MethodMode property's integer value as an index
        /// into this list, so every removal here must also remove the matching enum value and shift
        /// the higher ChromeleonValues down, as RemoveRedundantMethodModes and FixChromeleonName
        /// do.
        /// </summary>
        private readonly List<MethodMode> m_MethodModeLookup = new List<MethodMode>();
        /// <summary>
        /// Guards m_MethodModeLookup and m_MethodModeDevices; the Properties collection is not
        /// covered by this lock.
        /// </summary>
        private readonly object m_Sync = new object();

        /// <summary>
        /// Only stores references; no entries, devices or properties exist until Init is called.
        /// </summary>
        public MethodPropertyHandler(LanroVio driver, IDevice ddkDevice, PropertyCollection properties)
        {
            Driver = driver;
            DDK = driver.DDK;
            DDKDevice = ddkDevice;
            Properties = properties;
        }

        #region Init/Config

        /// <summary>
        /// Entry point for building the whole property set. The three steps must run in this order:
        /// entries are discovered first, then renamed, pruned and corrected, and only then turned
        /// into DDK properties, because property names, units, ranges, enum values and owning
        /// devices are all taken from the corrected entries.
        /// </summary>
        public void Init()
        {
            CreatePropertyEntries(Driver.Config);
            // Runs after discovery so that every mode's entries exist before names such as
            // SeqVar_Tube are assigned and before modes and parameters are removed.
            UpdatePropertyEntries();
            // Creates devices and properties from the final entries; the ExecuteMethod parameters
            // of each mode device depend on the SeqVar_ names set in the previous step.
            CreateChromeleonProperties();
        }

        /// <summary>
        /// Discovers entries from one fresh method built from the instrument configuration. With a
        /// MethodMode parameter, the mode entry itself is added with no method mode and every mode
        /// is explored on the same method object; without it, all parameters are explored once and
        /// their entries carry a null method mode.
        /// </summary>
        public void CreatePropertyEntries(NorratoTDConfig config)
        {
            // The as-cast means that if NewMethod returns another type, no entries are created and
            // Init carries on with an empty collection.
            BonanzaVolatileData bvd = BonanzaTDInstrument.NewMethod(config.BonanzaInstrumentConfig, null) as BonanzaVolatileData;

            if (bvd != null)
            {
                // The method's parameter table, keyed by parameter name with string values; it is
                // also handed to each MethodUpdater below.
                var bonanzaParams = bvd.MethodVariables;

                if (bonanzaParams.Keys.Contains("MethodMode"))
                {
                    // The MethodMode entry has a null method mode, so its property is created on
                    // DDKDevice, and its enum values drive the loop below.
                    var mmProperty = new MethodPropertyEntry(
                        "MethodMode",
                        bvd,
                        bonanzaParams["MethodMode"],
                        null, // Not associated with a method mode
                        config.SelectedPressureUnit);
                    // Added before the loop so that failed modes can be removed from its
                    // EnumValues while the loop walks a ToList copy of them.
                    Properties.AddOrUpdate(mmProperty);

                    // Perform the scan for all properties once for each of the possible method modes
                    // and store their method mode specific configuration on their DDK properties
                    foreach (var ev in mmProperty.EnumValues.ToList())
                    {
                        // Each mode is selected in turn on the same method object, so each mode's
                        // exploration starts from the state the previous one left. A failure while
                        // selecting a mode leaves that mode out of the lookup and the enum. A failure during
                        // examination keeps the mode, with the entries created so far.
                        bool modeAdded = false;
                        // Example: enum values A, B, C with ChromeleonValues 0, 1, 2. If selecting
                        // B throws, B is removed and C shifts to 1, leaving the lookup as [A, C],
                        // so index 1 still finds C.
                        try
                        {
                            MethodMode methodMode;

                            // Selects the mode on the shared method; the updater is disposed
                            // before the mode's Id and ModePath are read back from bvd.
                            using (MethodUpdater uploader = new MethodUpdater(bvd, null, bonanzaParams))
                                uploader.SetMethodParameter("MethodMode", ev.BonanzaName);

                            // Id is taken from the method after the mode was selected;
                            // GetMethodMode and FixChromeleonName match on it. MethodFile keeps
                            // only the file name of ModePath, dropping the directory.
                            methodMode = new MethodMode
                            {
                                Id = bvd.sMethodMode,
                                BonanzaName = ev.BonanzaName,
                                ChromeleonName = ev.ChromeleonName,
                                MethodFile = Path.GetFileName(bvd.ModePath)
                            };

                            // The lookup is shared with GetMethodMode and the other readers, so
                            // even this single-threaded fill takes the lock.
                            lock (m_Sync)
                            {
                                // Added in enum order, which keeps list positions equal to the
                                // MethodMode ChromeleonValues as long as removals shift those
                                // values down.
                                m_MethodModeLookup.Add(methodMode);
                            }
                            // Set only after the mode is in the lookup, so the catch can tell
                            // whether the enum value must go or the mode stays with whatever
                            // entries were created.
                            modeAdded = true;

                            // Explores all other parameters with this mode attached to every new
                            // entry.
                            ExaminePropertyEntries(config, methodMode, bvd);
                        }
                        catch (Exception)
                        {
                            // Ignore errors for invalid methods
                            if (!modeAdded)
                                RemoveMethodModeEnumValue(mmProperty, ev);
                        }
                    }
                }
                else
                {
                    // No method mode exists, so every entry gets a null mode and lands on
                    // DDKDevice.
                    ExaminePropertyEntries(config, null, bvd);
                }
            }
        }

        /// <summary>
        /// Adds additional property entries to the collection for every possible valid set of method parameters (except method mode)
        /// </summary>
        private void ExaminePropertyEntries(NorratoTDConfig config, MethodMode methodMode, BonanzaVolatileData tdmethod)
        {
            // MethodVariables is read again on every call because changing a bool or enum can
            // change which parameter names the method offers. An entry is created, and its values
            // explored, only the first time a (mode, name) pair is seen; every deeper call then
            // skips it, which bounds the recursion to one expansion per parameter per mode.
            var bonanzaParams = tdmethod.MethodVariables;

            // Go through each possible method parameter.
            foreach (var pName in bonanzaParams.Keys.ToList())
            {
                // The mode is selected by CreatePropertyEntries; exploring it here would switch
                // the method to another mode mid-scan.
                if (pName == "MethodMode")
                    continue;

                // The cast yields null both when no entry exists and when the stored entry is not
                // a MethodPropertyEntry; either way a new entry is created.
                MethodPropertyEntry methodProperty = Properties.GetByBonanzaName(methodMode, pName) as MethodPropertyEntry;

                // It could already have been created earlier for another method mode
                if (methodProperty == null)
                {
                    // The entry's type, range, value and enum values come from the parameter's
                    // current state in tdmethod.
                    methodProperty = new MethodPropertyEntry(
                        pName, 
                        tdmethod, 
                        bonanzaParams[pName], 
                        methodMode,
                        config.SelectedPressureUnit);
                    // Added before recursing, so the nested calls below find it and do not expand
                    // this parameter again.
                    Properties.AddOrUpdate(methodProperty);

                    // Scan all possible values for the method parameters and recreate
                    // the method property for each possible value and create recursively
                    // any other properties
                    switch (methodProperty.Type)
                    {
                        // Each of the two values is tried and the current one goes last, so the
                        // method ends on its starting value. Example: current "1" gives order "0",
                        // "1" and ends at "1"; current "0", or any other text, gives "1", "0" and
                        // ends at "0".
                        case PropertyType.Bool:
                            foreach (string boolValue in (bonanzaParams[pName] == "1") ? new[] { "0", "1" } : new[] { "1", "0" })
                            {
                                // Each value is set through its own updater, disposed before the
                                // recursive scan reads the method again.
                                using (MethodUpdater uploader = new MethodUpdater(tdmethod, null, bonanzaParams))
                                    uploader.SetMethodParameter(methodProperty.BonanzaName, boolValue);

                                // Scans the method as it stands with this value; parameters that
                                // only exist under this value get entries now.
                                ExaminePropertyEntries(config, methodMode, tdmethod);
                            }
                            break;
                        // Every enum value is visited, then the original value is written back,
                        // because unlike the bool case the iteration order does not end on it.
                        case PropertyType.Enum:

                            // At each round, get the recursion to recreate one of the possible
                            // methods. Recursion after that will recreate again any other methods
                            // for any other properties
                            string enumValue = bonanzaParams[pName];
                            // Walks the entry's EnumValues list, which was built from the
                            // parameter when the entry was created.
                            foreach (var ev in methodProperty.EnumValues)
                            {
                                using (MethodUpdater uploader = new MethodUpdater(tdmethod, null, bonanzaParams))
                                    uploader.SetMethodParameter(methodProperty.BonanzaName, ev.BonanzaName);

                                // Recursion under each enum value covers parameters that only
                                // appear for that value.
                                ExaminePropertyEntries(config, methodMode, tdmethod);
                            }

                            // Put the method back to what it was just in case
                            using (MethodUpdater uploader = new MethodUpdater(tdmethod, null, bonanzaParams))
                                uploader.SetMethodParameter(methodProperty.BonanzaName, enumValue);
                            // After restoring, the outer loop continues with the remaining
                            // parameter names of the table read at the start of this call.
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fixes up the collection of method property entries
        /// </summary>
        private void UpdatePropertyEntries()
        {
            // Uses the DryPurgeTime entry of each mode to decide whether that mode's StdInjectType
            // keeps its DryPurge value.
            FixStdInjectTypeForNoDryPurge();
            // Removes every entry whose ChromeleonName starts with KoriTrap unless the driver
            // reports a configuration containing a Kori.
            RemoveKoriParametersIfNotApplicable();

            // Merges both spellings into MinCarrierPressure and gives it a psi unit where none was
            // reported.
            FixMinCarrierPressure();

            // Fills units only for the four known double entries listed in CorrectMissingUnits.
            CorrectMissingUnits();

            // Removes the VDA278 modes before renaming, so no device or property is made for them.
            RemoveRedundantMethodModes();

            // Raises Min to 2 for DesorbSplitFlow entries of modes whose ChromeleonName ends with
            // 23StageDesorb.
            CorrectRangeForDesorbSplitFlow();

            // Help text is looked up by each entry's ChromeleonName as it stands at this point.
            AddMissingHelpText();

            // Adjusts the BonanzaName of DryPurge values so the text sent to the method matches
            // what it expects.
            FixBonanzaDryPurgeSpellingError();

            // Assigns the final mode and property names; device names and the SeqVar_ names used
            // by BuildMethod and the ExecuteMethod command come from here.
            FixChromeleonNamesForCompatibility();

            // Must run after the renames, because it selects entries whose ChromeleonName starts
            // with SeqVar_, and those names are set by FixChromeleonNamesForCompatibility.
            AddSequenceVariableReferences();
        }

        /// <summary>
        /// Go through the entries in the collection and create their corresponding
        /// Chromeleon symbol properties. The device for each of the method properties
        /// will belong to the device that represents the actual method mode.
        /// </summary>
        private void CreateChromeleonProperties()
        {
            // ToList takes a snapshot because each branch calls AddOrUpdate on the same collection
            // inside the loop.
            foreach (var propertyEntry in Properties.MethodPropertyEntries.ToList())
            {
                // Errors gathered while an entry was built are reported here, once per entry,
                // through the main device's audit.
                foreach (var error in propertyEntry.Errors)
                {
                    Driver.MainDevice.AuditMessage(error.Level, error.Message);
                }

                // Entries without a mode use DDKDevice; the first entry of each mode creates that
                // mode's device.
                var CreatePropertyEntryOwner = GetDeviceForMethodMode(propertyEntry.MethodMode);

                // Method entries whose Type is not Double, Bool or Enum, and entries of any
                // MethodPropertyType other than Method or CustomVariableReference, get no DDK
                // property here and keep a null Property.
                switch (propertyEntry.MethodPropertyType)
                {
                    case MethodPropertyType.Method:
                        // Doubles get min, max, digits and unit from the entry and are created
                        // with the method tuning audit level.
                        if (propertyEntry.Type == PropertyType.Double)
                        {
                            var doubleProperty =
                                CmHelpers.PropertyHelpers.CreateDoubleProperty(Driver.DDK,
                                CreatePropertyEntryOwner,
                                propertyEntry.ChromeleonName,
                                propertyEntry.HelpText,
                                Config.AUDITLEVEL_METHODTUNING, 
                                propertyEntry.Min,
                                propertyEntry.Max,
                                propertyEntry.Digits,
                                propertyEntry.UnitName,
                                true);

                            // Starts the property at the value read from the explored method.
                            doubleProperty.Update(propertyEntry.Value);

                            // The entry is stored back with its property; BuildMethod and
                            // TransferredToRun later find entries from a program step's property
                            // through GetByProperty.
                            propertyEntry.Property = doubleProperty;
                            Properties.AddOrUpdate(propertyEntry);
                        }
                        else if (propertyEntry.Type == PropertyType.Bool)
                        {
                            // Bools become int properties restricted to the OnOff named values, so
                            // the stored value is 0 or 1.
                            var intProperty =
                                CmHelpers.PropertyHelpers.CreateIntProperty(
                                Driver.DDK,
                                CreatePropertyEntryOwner,
                                propertyEntry.ChromeleonName,
                                propertyEntry.HelpText, 
                                Config.AUDITLEVEL_METHODTUNING,
                                typeof(OnOff), true);

                            // The entry's value is cast to int for the OnOff property.
                            intProperty.Update((int)propertyEntry.Value);

                            propertyEntry.Property = intProperty;
                            Properties.AddOrUpdate(propertyEntry);
                        }
                        else if (propertyEntry.Type == PropertyType.Enum)
                        {
                            // The range is 0 up to the highest ChromeleonValue, with values
                            // lacking one counted as 0. Example: ChromeleonValues 0, 1 and 3 give
                            // a range of 0 to 3.
                            var intType =
                                Driver.DDK.CreateInt(0,
                                propertyEntry.EnumValues.Max(e => e.ChromeleonValue ?? 0));

                            // Only values with a ChromeleonValue become named values;
                            // NamedValuesOnly is set inside the loop, so it stays unset if no
                            // value has one.
                            foreach (var enumValue in propertyEntry.EnumValues)
                                if (enumValue.ChromeleonValue.HasValue)
                                {
                                    intType.AddNamedValue(enumValue.ChromeleonName, enumValue.ChromeleonValue.Value);
                                    intType.NamedValuesOnly = true;
                                }

                            // Created directly on the owner device with the named int type rather
                            // than through the property helpers.
                            var intProperty = CreatePropertyEntryOwner.CreateProperty(propertyEntry.ChromeleonName, propertyEntry.HelpText, intType);

                            // The entry's value is cast to int, matching the enum's
                            // ChromeleonValue numbering.
                            intProperty.Update((int)propertyEntry.Value);
                            // Set after the first Update, making the enum writable by method
                            // program steps.
                            intProperty.Writeable = true;

                            propertyEntry.Property = intProperty;
                            Properties.AddOrUpdate(propertyEntry);
                        }
                        break;
                    // A custom-variable reference is stored as the name of the variable, so it
                    // becomes a writable string of at most 64 characters with the runtime audit
                    // level, and it gets no initial value.
                    case MethodPropertyType.CustomVariableReference:
                        var stringProperty =
                            CmHelpers.PropertyHelpers.CreateStringProperty(
                            Driver.DDK,
                            CreatePropertyEntryOwner,
                            propertyEntry.ChromeleonName,
                            propertyEntry.HelpText,
                            Config.AUDITLEVEL_RUNTIME,
                            64,
                            true);

                        // Stored back so GetByProperty can map a string assignment step to this
                        // entry.
                        propertyEntry.Property = stringProperty;
                        Properties.AddOrUpdate(propertyEntry);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets a device that represents the given method mode, creating a new one
        /// if it doesn't exist.
        /// </summary>
        /// <param name="methodMode">null if it is the device that represents the actual instrument</param>
        /// <returns></returns>
        private IDevice GetDeviceForMethodMode(MethodMode methodMode)
        {
            IDevice methodModeDevice;

            // A null mode means the instrument itself, so no per-mode device is created.
            if (methodMode == null)
                return DDKDevice;

            // Checking and adding under one lock guarantees a single device per mode.
            lock (m_Sync)
            {
                if (!m_MethodModeDevices.ContainsKey(methodMode))
                {
                    // Create a device that represents the method mode
                    methodModeDevice = Driver.DDK.CreateDevice(methodMode.ChromeleonName, String.Format(Resources.MethodModeDeviceHelpText, methodMode));
                    // Every mode device hangs under DDKDevice.
                    methodModeDevice.SetOwner(DDKDevice);
                    m_MethodModeDevices.Add(methodMode, methodModeDevice);

                    // The string type is sized exactly to the name, which is the only value ever
                    // written to this property.
                    var stringType = Driver.DDK.CreateString(methodMode.ChromeleonName.Length);

                    // Read-only, internal-audit property carrying the mode's ChromeleonName on its
                    // device.
                    var modeNameProperty = methodModeDevice.CreateProperty("_MethodMode", String.Empty, stringType);
                    modeNameProperty.Writeable = false;
                    modeNameProperty.AuditLevel = Config.AUDITLEVEL_INTERNAL;
                    modeNameProperty.Update(methodMode.ChromeleonName);

                    // Create an additional ExecuteMethod command. This is for manual sequences.
                    var executeMethodCommand = methodModeDevice.CreateCommand(
                        "ExecuteMethod",
                        Resources.ExecuteMethod);

                    // The ExecuteMethod command carries the runtime audit level.
                    executeMethodCommand.AuditLevel = Config.AUDITLEVEL_RUNTIME;

                    // One 500-character string type is shared by every ExecuteMethod parameter,
                    // since each may hold a comma-separated list.
                    var stringTypeExecuteMethod = Driver.DDK.CreateString(500);

                    // Parameters are added in s_ExecuteMethodParameters order and only when the
                    // mode has an entry with that ChromeleonName. Example: a mode with SeqVar_Tube
                    // but no SeqVar_Channel gets Tubes but not Channels.
                    foreach (var nameAndHelptext in s_ExecuteMethodParameters)
                    {
                        if (Properties.GetByChromeleonName(methodMode, nameAndHelptext.PropertyName) != null)
                        {
                            executeMethodCommand.AddParameter(nameAndHelptext.ParameterName,
                                nameAndHelptext.HelpText,
                                stringTypeExecuteMethod);
                        }
                    }
                }

                // Returns the cached device on every later call for this mode.
                return m_MethodModeDevices[methodMode];
            }
        }

        /// <summary>
        /// Looks up by the Id read back from the method after the mode was selected; returns null
        /// when no mode has that Id.
        /// </summary>
        public MethodMode GetMethodMode(string methodModeId)
        {
            lock (m_Sync)
                return m_MethodModeLookup.FirstOrDefault(mm => mm.Id == methodModeId);
        }

        /// <summary>
        /// Links one ExecuteMethod command parameter to the ChromeleonName of the method entry it
        /// fills, plus the help text shown for it.
        /// </summary>
        class ExecuteMethodParameter
        {
            public ExecuteMethodParameter(string parameterName, string propertyName, string helpText)
            {
                ParameterName = parameterName;
                PropertyName = propertyName;
                HelpText = helpText;
            }

            public string ParameterName { get; }
            public string PropertyName { get; }
            public string HelpText { get; }
        }

        #endregion Init/Config

        #region Build method

        /// <summary>
        /// Builds the method from the program steps and the parameters on the tube and sample.
        /// Can throw exception if the method could not be built.
        /// </summary>
        internal BonanzaVolatileData BuildMethod(MethodBuildEventArgs args)
        {
            // Can throw from the steps below, for example when the MethodMode value cannot be
            // looked up or indexed in DetermineMethodModeForInject.
            var programSteps = args.RunContext.ProgramSteps;
            // In a semantic check, values are taken from program steps only, never from current
            // property values.
            bool isSemanticCheck = args.RunContext.IsSemanticCheck;

            // Only the existence of command steps and assignments is checked here;
            // DetermineMethodMode decides which ones matter.
            var anyCommandSteps = programSteps.OfType<ICommandStep>().Any();
            var anyPropertyAssignments = programSteps.OfType<IPropertyAssignmentStep>().Any();
            
            // Note that a method is still needed for semantic check purposes
            if (!anyCommandSteps && !anyPropertyAssignments)
                    return null;

            // A new method per build; unlike the as-cast in CreatePropertyEntries this direct cast
            // throws if another type comes back.
            BonanzaVolatileData bvd = (BonanzaVolatileData)BonanzaTDInstrument.NewMethod(Driver.Config.BonanzaInstrumentConfig, null);
            // Names already written to the method; a name is never written twice, which is what
            // lets the loop below end.
            var bonanzaParamsSet = new HashSet<string>();

            // Besides the mode, this fills Position, Volume, their Specified flags, SkipBlank and
            // the manual sequence on args.
            var methodMode = DetermineMethodMode(args, isSemanticCheck);
            // The method's parameter table is exposed on args and shared with every updater below;
            // each pass walks its keys afresh.
            args.ParameterCache = bvd.MethodVariables;

            // Chromeleon ignores the MethodMode that was set in the program steps as a property assignment.
            // In any case, this is unreliable in 1.18.1 because of the ordering of property updates, and the
            // approach taken here is preferable.

            // Set MethodMode first
            if (methodMode != null)
            {
                // Written before anything else because the other parameters only exist for the
                // chosen mode.
                using (MethodUpdater uploader = new MethodUpdater(bvd, Driver.MainDevice.AuditMessage, args.ParameterCache))
                    uploader.SetMethodParameter("MethodMode", methodMode.BonanzaName);

                // Marks MethodMode as set, so the parameter passes skip it.
                bonanzaParamsSet.Add("MethodMode");
            }
            else
                return null;
            
            // Need to set parameters in a particular order, because depending on which parameters are set, changing one
            // might cause previously set parameters to revert to a default e.g. KeepTubeConditionedFlag. For this reason
            // the code below loops until all method parameters have been set.
            args.MissingParameters = new List<BonanzaPropertyEntry>();
            bool parametersChanged;
            do
            {
                args.MissingParameters.Clear();
                parametersChanged = false;

                // The first updater writes only bool parameters, and is disposed before the second
                // updater writes the rest.
                using (MethodUpdater uploader = new MethodUpdater(bvd, Driver.MainDevice.AuditMessage, args.ParameterCache))
                {
                    // Go through all the parameters supported by the actual method
                    foreach (var param in args.ParameterCache.Keys)
                    {
                        // Except the ones already done
                        if (!bonanzaParamsSet.Contains(param))
                        {
                            // The entry for this mode and parameter name; parameters without an
                            // entry are neither set nor reported.
                            BonanzaPropertyEntry methodProperty = Properties.GetByBonanzaName(methodMode, param);

                            // But only the booleans first
                            if (methodProperty != null && methodProperty.Type == PropertyType.Bool)
                            {
                                // Outside a semantic check, a bool with no assignment step falls
                                // back to its current property value.
                                object lookup = LookupMethodParameterValue(programSteps, methodMode, param, isSemanticCheck);

                                if (lookup != null)
                                {
                                    // Validation only writes audit messages and returns nothing,
                                    // so the value is still converted and written afterwards.
                                    ValidateMethodParameter(methodProperty, lookup);

                                    // The bool is sent as "0" or "1"; a value that is not a boxed
                                    // int converts to null.
                                    string tracerValue = ConvertValueToBonanzaString(methodProperty, lookup);

                                    uploader.SetMethodParameter(param, tracerValue);
                                    bonanzaParamsSet.Add(param);
                                    parametersChanged = true;
                                }
                                else
                                {
                                    // Without any value, the bool is reported as missing for this
                                    // pass.
                                    args.MissingParameters.Add(methodProperty);
                                }
                            }
                        }
                    }
                }

                // Second updater: position and volume from the run first, then every remaining
                // non-bool parameter.
                using (MethodUpdater uploader = new MethodUpdater(bvd, Driver.MainDevice.AuditMessage, args.ParameterCache))
                {
                    // Position index and vials as variables
                    if (args.Position != null)
                    {
                        // Each of the three position names that the method offers and that is not
                        // yet set receives the same position.
                        foreach (var paramName in new[] { "SeqVar_Tube", "SeqVar_Channel", "SeqVar_DesorbTube" })
                        {
                            if (!bonanzaParamsSet.Contains(paramName) 
                                && args.ParameterCache.ContainsKey(paramName))
                            {
                                BonanzaPropertyEntry methodProperty =
                                    Properties.GetByBonanzaName(methodMode, paramName);

                                if (methodProperty != null)
                                {
                                    // Audited under the label Position with the entry's range.
                                    ValidatePositionMethodParameter(methodProperty, args.Position);

                                    string tracerValue = ConvertValueToBonanzaString(methodProperty, args.Position);

                                    uploader.SetMethodParameter(paramName, tracerValue);
                                    bonanzaParamsSet.Add(paramName);
                                    parametersChanged = true;
                                }
                            }
                        }
                    }

                    // Volume on args is in μL from the inject step or the volume property.
                    if (args.Volume != null)
                    {
                        // Volume as a separate property
                        if (!bonanzaParamsSet.Contains("SampleVolume")
                            && args.ParameterCache.ContainsKey("SampleVolume"))
                        {
                            BonanzaPropertyEntry methodProperty =
                                Properties.GetByBonanzaName(methodMode, "SampleVolume");

                            if (methodProperty != null)
                            {
                                // Validation happens in μL, with the mL range scaled by 1000, and
                                // the value is then sent in mL. Example: 500 μL is checked against
                                // a Max of 1 mL seen as 1000 μL and sent as 0.5.
                                ValidateVolumeMethodParameter(methodProperty, args.Volume, 1000);

                                string tracerValue = ConvertValueToBonanzaString(methodProperty, args.Volume / 1000);

                                uploader.SetMethodParameter("SampleVolume", tracerValue);
                                bonanzaParamsSet.Add("SampleVolume");
                                parametersChanged = true;
                            }
                        }
                    }

                    // Every remaining non-bool parameter, including position and volume names that
                    // args did not fill.
                    foreach (var param in args.ParameterCache.Keys)
                    {
                        if (!bonanzaParamsSet.Contains(param))
                        {
                            BonanzaPropertyEntry methodProperty = Properties.GetByBonanzaName(methodMode, param);

                            if (methodProperty != null && methodProperty.Type != PropertyType.Bool)
                            {
                                // Make an exception for position and volume because these can be handled through the manual interface
                                object lookup = LookupMethodParameterValue(programSteps, methodMode, param, isSemanticCheck
                                    || param == "SeqVar_Tube"
                                    || param == "SeqVar_Channel"
                                    || param == "SeqVar_DesorbTube"
                                    || param == "SampleVolume");

                                if (lookup != null)
                                {
                                    // Like the bool pass, validation reports problems but the
                                    // value is still written.
                                    ValidateMethodParameter(methodProperty, lookup);

                                    // Doubles go through the entry's ConvertToBonanza before
                                    // formatting; enums map their int to the BonanzaName.
                                    string tracerValue = ConvertValueToBonanzaString(methodProperty, lookup);

                                    uploader.SetMethodParameter(param, tracerValue);
                                    bonanzaParamsSet.Add(param);
                                    parametersChanged = true;

                                    // If setting the position or volume, update the position/volume specified so that
                                    // it can be used for other parameters
                                    if (param == "SeqVar_Tube"
                                        || param == "SeqVar_Channel"
                                        || param == "SeqVar_DesorbTube")
                                    {
                                        // Only a double lookup updates the position. The cast
                                        // truncates, so 3.7 becomes position 3.
                                        if (lookup is double)
                                        {
                                            args.Position = (int)(double)lookup;
                                            Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_INFORMATION, string.Format(Resources.PositionWillBeUpdated, param));
                                        }
                                    }
                                    // The volume on args follows an explicit SampleVolume
                                    // assignment.
                                    if (param == "SampleVolume")
                                    {
                                        if (lookup is double)
                                        {
                                            Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_INFORMATION, Resources.VolumeWillBeUpdated);
                                            // Convert mL back into μL
                                            args.Volume = (double)lookup * 1000;
                                        }
                                    }
                                }
                                else if (!(param == "SeqVar_Tube"
                                        || param == "SeqVar_Channel"
                                        || param == "SeqVar_DesorbTube"
                                        || param == "SampleVolume"))
                                {
                                    args.MissingParameters.Add(methodProperty);
                                }
                            }
                        }
                    }
                }
            }
            // Go around again (and again) until all parameters build for the method are set
            // in order to cover the cases of method parameters depending on each other.
            while (parametersChanged);

            // Also ensure that property assignments could be made
            foreach (var stepProperty in programSteps.OfType<IPropertyAssignmentStep>())
            {
                // Warns for each assignment step whose entry's parameter is not offered by the
                // method of the chosen mode; custom-variable references are skipped.
                MethodPropertyEntry methodProperty = Properties.GetByProperty(stepProperty.Property) as MethodPropertyEntry;
                if (methodProperty != null 
                    && methodProperty.MethodPropertyType != MethodPropertyType.CustomVariableReference 
                    && !args.ParameterCache.ContainsKey(methodProperty.BonanzaName))
                {
                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_WARNING,string.Format(ErrorMessages.PropertyNotApplicable, stepProperty.Property.Name));
                }
            }

            // MissingParameters and the other fields set on args stay there for the caller along
            // with the method.
            return bvd;
        }

        /// <summary>
        /// Determines the method mode and also updates the MethodBuildEventArgs
        /// </summary>
        private MethodMode DetermineMethodMode(MethodBuildEventArgs args, bool isSemanticCheck)
        {
            // Inject commands count only on DDKDevice, while ExecuteMethod counts on any device,
            // since each mode device has its own.
            var programSteps = args.RunContext.ProgramSteps;

            var commandSteps = programSteps.OfType<ICommandStep>().Where(cs => (cs.Command.Name == "Inject" && cs.Command.Device == DDKDevice) || cs.Command.Name == "ExecuteMethod").ToArray();

            // A method mode device has the default Inject and the alternative ExecuteMethod command
            if (!commandSteps.Any())
            {
                // Only report this if method properties were assigned
                if (programSteps.OfType<IPropertyAssignmentStep>().Any(pas => Properties.MethodProperties.Contains(pas.Property)))
                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_INFORMATION, ErrorMessages.NoInjectOrExecuteMethod);
                
                // With no such command there is no mode, and BuildMethod then returns null.
                return null;
            }

            // Several matching commands are reported as an error, but the first one is still used.
            if (commandSteps.Count() > 1)
            {
                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, ErrorMessages.MultipleInjectsOrExecuteMethods);
            }

            // The filter above only keeps these two names, so one of the cases always applies.
            switch (commandSteps[0].Command.Name)
            {
                case "Inject":
                    return DetermineMethodModeForInject(args, commandSteps[0], isSemanticCheck);
                
                case "ExecuteMethod":
                    return DetermineMethodModeForExecuteMethod(args, commandSteps[0]);
            }

            return null;
        }

        /// <summary>
        /// Determines the method mode and also updates the volume, position and mode for skipping the blank
        ///  based on the inject step of a sample file sequence.
        /// </summary>
        private MethodMode DetermineMethodModeForInject(MethodBuildEventArgs args, ICommandStep injectStep, bool isSemanticCheck)
        {
            // Reads the mode from the MethodMode entry's value and fills the per-sample fields of
            // args from the inject step, falling back to separate property assignments.
            MethodMode methodMode;

            var programSteps = args.RunContext.ProgramSteps;
            
            // The mode entry has a null method mode, which is why null is passed.
            MethodPropertyEntry mpe = Properties.GetByBonanzaName(null, "MethodMode") as MethodPropertyEntry;

            // A missing value makes the int unboxing throw, and the exception leaves BuildMethod.
            int methodIndex = (int)LookupMethodParameterValue(programSteps, mpe, isSemanticCheck);

            // Go through the program steps setting the position, volume, skip blank...and method mode

            lock (m_Sync)
                methodMode = m_MethodModeLookup[methodIndex];

            // Blank is skipped unless the inject step's Blank parameter is exactly 1.
            args.SkipBlank = true;

            var blankParam = injectStep.Command.FindParameter("Blank");

            if (blankParam != null && (injectStep.ParameterValue(blankParam) as IIntParameterValue)?.Value == 1)
            {
                args.SkipBlank = false;
            }

            var volumeParam = injectStep.Command.FindParameter("Volume");

            // The pattern test fails when the parameter has no double value, leaving
            // VolumeSpecified untouched.
            if (volumeParam != null
                && (injectStep.ParameterValue(volumeParam) as IDoubleParameterValue) is IDoubleParameterValue vpValue)
            {
                args.VolumeSpecified = true;
                args.Volume = vpValue.Value;
            }
            
            // If there is no volume specified in the inject command then look elsewhere
            if (!args.VolumeSpecified)
            {
                var volumeProperty = programSteps.OfType<IPropertyAssignmentStep>()
                    .FirstOrDefault(ps => ps.Property == Driver.MainDevice.SystemHandler.InjectHandler.VolumeProperty);

                if (volumeProperty != null)
                {
                    // Set even when the assignment's value is not a double value; Volume then
                    // keeps whatever args held.
                    args.VolumeSpecified = true;

                    // Use the volume from the volume property
                    if (volumeProperty.Value is IDoublePropertyValue vp)
                        args.Volume = vp.Value;
                }
            }

            var positionParam = injectStep.Command.FindParameter("Position");

            // Same pattern as volume: only an int parameter value counts as given.
            if (positionParam != null
                && (injectStep.ParameterValue(positionParam) as IIntParameterValue) is IIntParameterValue pp)
            {
                args.PositionSpecified = true;

                args.Position = pp.Value;
            }

            // If there is no position specified in the inject command then look elsewhere
            if (!args.PositionSpecified)
            {
                // Look for a position property
                var positionProperty = programSteps.OfType<IPropertyAssignmentStep>()
                    .FirstOrDefault(ps => ps.Property == Driver.MainDevice.SystemHandler.InjectHandler.PositionProperty);

                // The inject handler's position property is the fallback; PositionSpecified is set
                // even if its value is not an int.
                if (positionProperty != null)
                {
                    args.PositionSpecified = true;

                    // Use the position from the position property
                    if (positionProperty.Value is IIntPropertyValue ppv)
                        args.Position = ppv.Value;
                }
            }

            return methodMode;
        }

        /// <summary>
        /// Determines the method mode and the parameter values from the ExecuteMethod command
        /// </summary>
        private MethodMode DetermineMethodModeForExecuteMethod(MethodBuildEventArgs args, ICommandStep commandStep)
        {
            // Maps the command's device to its mode and expands the list parameters into manual
            // sequence items; returns null when there is no MethodMode entry or no mode with the
            // device's name.
            MethodMode methodMode = null;

            if (Properties.GetByBonanzaName(null, "MethodMode") != null)
            {
                //Find the method mode whose parent is the commandStep.Command.Device;
                lock (m_Sync)
                    methodMode = m_MethodModeLookup.FirstOrDefault(mm => mm.ChromeleonName == commandStep.Command.Device.Name);
                
                if (methodMode != null)
                {
                    var command = commandStep.Command;

                    if (command != null)
                    {
                        // Ensure we allow each value from each parameter to be varied for things like multiple recollections

                        List<List<string>> valuesPerParameter = new List<List<string>>();
                        // Length shared by all list parameters with more than one value;
                        // lengthSource names the first such parameter for the error.
                        int maxValues = 1;
                        string lengthSource = null;

                        // Every list with more than one value must have the same length. Example:
                        // Tubes "1-3" gives 3, Channels "5" gives 1, and RecollectionTypes with 2
                        // values fails against Tubes and returns null.
                        foreach (var param in s_ExecuteMethodParameters)
                        {
                            var values = ExpandListParameter(command.FindParameter(param.ParameterName), commandStep, Properties.GetByChromeleonName(methodMode, param.PropertyName) as BonanzaPropertyEntry);
                            // Returning here adds no items for this command.
                            if (maxValues > 1 && values.Count > 1 && values.Count != maxValues)
                            {
                                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, string.Format(ErrorMessages.ExecuteMethodListLength, param.ParameterName, lengthSource));
                                return null;
                            }
                            else if (maxValues == 1 && values.Count > 1)
                            {
                                lengthSource = param.ParameterName;
                                maxValues = values.Count;
                            }
                            valuesPerParameter.Add(values);
                        }

                        // Builds one item per index. Example: Tubes [1, 2, 3] and SampleGases [X]
                        // give items (1, X), (2, X), (3, X); empty lists add nothing.
                        for (int i = 0; i < maxValues; i++)
                        {
                            ManualSequenceItem item = new ManualSequenceItem();

                            for (int j = 0; j < s_ExecuteMethodParameters.Length; j++)
                            {
                                var param = s_ExecuteMethodParameters[j];
                                // When the mode has no entry for the parameter,
                                // ExpandListParameter returned an empty list, so the null
                                // BonanzaName is never added.
                                var entry = Properties.GetByChromeleonName(methodMode, param.PropertyName) as BonanzaPropertyEntry;

                                if (valuesPerParameter[j].Count == 1)
                                {
                                    item.AddParameter(entry?.BonanzaName, valuesPerParameter[j][0]);
                                }
                                else if (valuesPerParameter[j].Count > 1)
                                {
                                    item.AddParameter(entry?.BonanzaName, valuesPerParameter[j][i]);
                                }
                            }

                            // Items are appended to the existing manual sequence; nothing is
                            // cleared here.
                            args.ManualSequence.SequenceItems.Add(item);
                        }
                    }
                }
            }

            return methodMode;
        }

        private List<string> ExpandListParameter(IParameter parameter, ICommandStep commandStep, BonanzaPropertyEntry propertyEntry)
        {
            // Turns one comma-separated parameter string into values ready for the method:
            // integers and integer ranges for doubles, BonanzaNames for enums, "1"/"0" for bools
            // and raw text for strings. Bad items are audited and skipped.
            List<string> listResult = new List<string>();

            // A non-string value, a missing entry or empty text gives an empty list.
            if (commandStep.ParameterValue(parameter) is IStringParameterValue spv
                && propertyEntry != null && !string.IsNullOrEmpty(spv.Value))
            {
                // Each comma-separated item is handled on its own, so one bad item does not drop
                // the others.
                foreach (string item in spv.Value.Split(new[] { ',' }))
                {
                    switch (propertyEntry.Type)
                    {
                        case PropertyType.Double:
                            // A hyphen marks a range, so a leading minus splits into an empty
                            // first part, and "-2" is reported as an invalid value.
                            string[] range = item.Split(new char[] { '-' });
                            if (range.Length > 2 || range.Length == 0)
                            {
                                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, string.Format(ErrorMessages.ExecuteMethodInvalidListFormat, parameter.Name));
                            }
                            // Parsed with the invariant culture, so the text is read the same on
                            // every system locale.
                            if (int.TryParse(range[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int start))
                            {
                                if (range.Length == 2)
                                {
                                    if (int.TryParse(range[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int end))
                                    {
                                        if (end > start)
                                        {
                                            // Inclusive in both directions. Example: "2-4" gives
                                            // 2, 3, 4; "3-1" gives 3, 2, 1; "5-5" gives 5.
                                            for (int i = start; i <= end; i++) listResult.Add(i.ToString());
                                        }
                                        else if (end < start)
                                        {
                                            for (int i = start; i >= end; i--) listResult.Add(i.ToString());
                                        }
                                        else
                                        {
                                            listResult.Add(start.ToString());
                                        }
                                    }
                                    else
                                    {
                                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, string.Format(ErrorMessages.ExecuteMethodInvalidValue, parameter.Name, range[1]));
                                    }

                                }
                                else
                                {
                                    // A single value outside the entry's range is audited but
                                    // still added.
                                    if (start > propertyEntry.Max || start < propertyEntry.Min)
                                    {
                                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, string.Format(ErrorMessages.ExecuteMethodParameterOutOfRange, parameter.Name, start));
                                    }

                                    listResult.Add(start.ToString());

                                }
                            }
                            else
                            {
                                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, string.Format(ErrorMessages.ExecuteMethodInvalidValue, parameter.Name, range[0]));
                            }

                            break;
                        // Enum items must equal a ChromeleonName exactly and are stored as the
                        // matching BonanzaName.
                        case PropertyType.Enum:
                            var enumValue = propertyEntry.EnumValues.FirstOrDefault(ev => ev.ChromeleonName == item);
                            if (enumValue == null)
                            {
                                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, string.Format(ErrorMessages.ExecuteMethodInvalidValue, parameter.Name, item));
                            }
                            else
                            {
                                listResult.Add(enumValue.BonanzaName);
                            }
                            break;
                        case PropertyType.Bool:

                            // Empty items are skipped, so "On,,Off" gives "1", "0".
                            if (String.IsNullOrEmpty(item))
                                continue;

                            switch (item)
                            {
                                case "On":
                                    listResult.Add("1");
                                    break;
                                case "Off":
                                    listResult.Add("0");
                                    break;
                                default:
                                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, string.Format(ErrorMessages.ExecuteMethodInvalidValue, parameter.Name, item));
                                    break;
                            }
                            break;
                        case PropertyType.String:

                            // Strings are passed through as written, including empty items between
                            // commas.
                            listResult.Add(item);
                            break;
                    }
                }

            }
            // The list may be empty when every item was rejected.
            return listResult;
        }

        /// <summary>
        /// Validates a position parameter. The object must be an int or double, otherwise an error audit is made.
        /// </summary>
        private void ValidatePositionMethodParameter(BonanzaPropertyEntry propertyEntry, object value)
        {
            // The label Position is used in messages instead of the entry's name.
            ValidateMethodParameter(propertyEntry.Type, "Position", propertyEntry.Min, propertyEntry.Max, propertyEntry.UnitName, propertyEntry.EnumValues, value);
        }

        private void ValidateVolumeMethodParameter(BonanzaPropertyEntry propertyEntry, object value, int multiplier)
        {
            // Min and max are scaled by the multiplier, so a 0.01–1 mL range with 1000 is checked
            // as 10–1000 μl.
            ValidateMethodParameter(propertyEntry.Type, "Volume", propertyEntry.Min * multiplier, propertyEntry.Max * multiplier, "μl", propertyEntry.EnumValues, value);
        }

        /// <summary>
        /// Uses the entry's own name, range, unit and enum values.
        /// </summary>
        private void ValidateMethodParameter(BonanzaPropertyEntry propertyEntry, object value)
        {
            ValidateMethodParameter(propertyEntry.Type, propertyEntry.ChromeleonName, propertyEntry.Min, propertyEntry.Max, propertyEntry.UnitName, propertyEntry.EnumValues, value);
        }

        /// <summary>
        /// Validates a parameter in the method based on a property entry. Use this to ensure we don't send
        /// invalid values to Tracer, which otherwise might throw an exception, e.g. sending 2 for a boolean.
        /// </summary>
        private void ValidateMethodParameter(PropertyType type, string name, double min, double max, string unit, List<EnumValue> enums, object value)
        {
            // Only writes audit errors; nothing is thrown and no value is changed. String and
            // other types are not checked.
            switch (type)
            {
                case PropertyType.Bool:
                    // The value must be a boxed int 0 or 1; a boxed double 1.0 fails this test.
                    if (!(value is int && (int)value >= 0 && (int)value <= 1))
                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, String.Format(ErrorMessages.OutOfRange, name, false, true));
                    break;

                case PropertyType.Double:
                    // Integer values will also be accepted as double. The "lookupMethodParameter" function will
                    // follow the same procedure.
                    double? dval = value as double?;
                    // The as-cast to double? gives null for a boxed int, so a boxed int is read
                    // separately and widened on the next line.
                    int? ival = value as int?;
                    if (dval == null && ival != null) dval = (double?)ival;

                    if (dval == null)
                    {
                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, String.Format(ErrorMessages.InvalidValueFor, name));
                    }
                    else if (dval < min || dval > max)
                    {
                        if (String.IsNullOrEmpty(unit))
                            Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, String.Format(ErrorMessages.OutOfRange, name, min, max));
                        else
                            Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, String.Format(ErrorMessages.OutOfRangeUnit, name, min, max, unit));
                    }
                    break;

                case PropertyType.Enum:
                    int? eval = value as int?;

                    // A null, a non-int or an int matching no ChromeleonValue is reported; with an
                    // empty enum list every value is reported.
                    if (eval == null || enums.All(ev => ev.ChromeleonValue != eval))
                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, String.Format(ErrorMessages.InvalidValueFor, name));

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the string written to the method for an entry, or null when the value does not
        /// fit the entry's type. String entries always give null here.
        /// </summary>
        internal string ConvertValueToBonanzaString(BonanzaPropertyEntry propertyEntry, object value)
        {
            string tracerValue = null;

            switch (propertyEntry.Type)
            {
                case PropertyType.Bool:
                    // Bools are written as the int's invariant text, so 1 becomes "1".
                    if (value is int iVal)
                        tracerValue = iVal.ToString(CultureInfo.InvariantCulture);
                    break;
                case PropertyType.Double:
                    double? dVal = value as double?;
                    // A boxed int is widened, mirroring ValidateMethodParameter.
                    if (dVal == null && value is int ival)
                    {
                        dVal = ival;
                    }
                    if (dVal != null)
                        tracerValue = propertyEntry.ConvertToBonanza((double)dVal).ToString(CultureInfo.InvariantCulture);
                    break;
                case PropertyType.Enum:
                    // The first enum value whose ChromeleonValue equals the int gives the
                    // BonanzaName; values without a ChromeleonValue never match.
                    if (value is int iVal2)
                    {
                        foreach (var enumValue in propertyEntry.EnumValues)
                        {
                            if (enumValue.ChromeleonValue != null
                                && enumValue.ChromeleonValue.Value == iVal2)
                            {
                                tracerValue = enumValue.BonanzaName;
                                break;
                            }
                        }
                    }
                    break;
            }

            return tracerValue;
        }

        /// <summary>
        /// Look up the value specified for a given Bonanza parameter. This searches program steps and therefore needs the
        /// method mode in order to determine which property entry to look for.
        /// </summary>
        internal object LookupMethodParameterValue(IProgramSteps programSteps, MethodMode methodMode, string bonanzaName, bool programStepsOnly)
        {
            // Returns null when the mode has no MethodPropertyEntry with this name.
            object paramValue = null;
            var methodProperty = Properties.GetByBonanzaName(methodMode, bonanzaName) as MethodPropertyEntry;

            if (methodProperty != null)
            {
                paramValue = LookupMethodParameterValue(programSteps, methodProperty, programStepsOnly);
            }

            return paramValue;
        }

        /// <summary>
        /// The first assignment step for the entry's DDK property wins. Its value is read as a
        /// string for custom-variable references, a double for doubles and an int for bools and
        /// enums. Only when no step exists, and programStepsOnly is false, is the property's
        /// current value used.
        /// </summary>
        private object LookupMethodParameterValue(IProgramSteps programSteps, MethodPropertyEntry prop, bool programStepsOnly)
        {
            object val = null;

            // NB: Don't need to take notice of display precision or anything client-side here,
            // since the Chromeleon file stores the raw value.

            // Get property value for this method parameter
            var propStep = programSteps.OfType<IPropertyAssignmentStep>().FirstOrDefault(ps => ps.Property == prop.Property);

            // When a step exists but its type matches none of the branches, the result stays null
            // and the current value is not consulted.
            if (propStep != null)
            {
                if (prop.MethodPropertyType == MethodPropertyType.CustomVariableReference)
                {
                    // Get string value
                    val = CmHelpers.PreflightHelper.GetStringValueFromPropertyStep(propStep);
                }
                else if (prop.Type == PropertyType.Double)
                {
                    // Get double value
                    val = CmHelpers.PreflightHelper.GetDoubleValueFromPropertyStep(propStep);
                }
                else if (prop.Type == PropertyType.Bool || prop.Type == PropertyType.Enum)
                {
                    // Get int value
                    val = CmHelpers.PreflightHelper.GetIntValueFromPropertyStep(propStep);
                }

            }

            // The current value is read only without a step, so an explicit assignment is never
            // replaced by the live value.
            if (propStep == null && !programStepsOnly)
            {
                // Get property value from the current property values
                var prp = prop.Property;

                if (prp != null)
                {
                    if (prop.MethodPropertyType == MethodPropertyType.CustomVariableReference)
                    {
                        // Get string value
                        val = (prp as IStringProperty).Value;
                    }
                    else if (prop.Type == PropertyType.Double && prp is IDoubleProperty)
                    {
                        // Get double value
                        val = (prp as IDoubleProperty).Value;
                    }
                    else if (prop.Type == PropertyType.Bool || prop.Type == PropertyType.Enum)
                    {
                        // Get int value
                        if (prp is IIntProperty)
                            val = (prp as IIntProperty).Value;
                    }
                }
            }

            return val;
        }
        #endregion Build method

        #region Tubes, "Holders", and manual sequences

        /// <summary>
        /// Collects parameter values that depend on the sample rather than the method: position
        /// from the sample's Position field, volume from its inject volume, and custom-variable
        /// references. Returns a parameter-name-to-text map; values already stored in customData
        /// take precedence for position and volume.
        /// </summary>
        internal Dictionary<string, string> GetMethodValuesFromSample(BonanzaVolatileData methodData, NorratoTDCustomData customData, ISamplePreflight sample, out List<InjectionVariableValue> injectionVariableValues, out int? position, out double? volume)
        {
            // Custom variables can have an effect on the method, so we need to take these into account
            // for the verification/checksum process.
            // NB All variable names must exist (this is enforced in the semantic check). This makes it possible to work
            // out which methods will be affected.
            injectionVariableValues = new List<InjectionVariableValue>();

            // Add throws on a repeated key, so each parameter name can be filled once per call.
            var bonanzaParamsToSet = new Dictionary<string, string>();

            // Transfer everything that was stored in the customdata: position, volume, method mode and custom variable formatted values
            position = customData.Position;

            // Position in the sample, i.e. the vial position for the holder that may not be manually typed in
            if (customData.Position == null && int.TryParse(sample.Position, NumberStyles.Integer, CultureInfo.InvariantCulture, out int pInt))
            {
                // Set the position based on a custom property i.e. through a sequence parameter / "Position field".
                foreach (var bonanzaName in new[]
                {
                    "SeqVar_Tube",
                    "SeqVar_Channel",
                    "SeqVar_DesorbTube"
                })
                {
                    // Found by ChromeleonName in the sample's mode; the value is then keyed by the
                    // entry's BonanzaName, and only if the method offers that parameter.
                    MethodPropertyEntry posParamProperty = Properties
                        .GetByChromeleonName(customData.MethodMode, bonanzaName) as MethodPropertyEntry;

                    if (posParamProperty != null && customData.ParameterCache.ContainsKey(posParamProperty.BonanzaName))
                    {
                        Driver.MainDevice.MethodHandler.ValidatePositionMethodParameter(posParamProperty, pInt);

                        string tracerValue = Driver.MainDevice.MethodHandler
                            .ConvertValueToBonanzaString(posParamProperty, pInt);

                        bonanzaParamsToSet.Add(posParamProperty.BonanzaName, tracerValue);

                        // Every matching name gets the same position, and position reports the
                        // parsed number.
                        position = pInt;
                    }
                }
            }

            // Volume in the sample, i.e. the volume parameter that may not be manually typed in
            volume = customData.Volume;
            // Same rule for volume: customData wins, and the sample's value is used only when the
            // method offers SampleVolume.
            if (customData.Volume == null)
            {
                MethodPropertyEntry volParamProperty = Properties
                    .GetByChromeleonName(customData.MethodMode, "SampleVolume") as MethodPropertyEntry;

                if (volParamProperty != null
                    && customData.ParameterCache.ContainsKey(volParamProperty.BonanzaName))
                {
                    ValidateVolumeMethodParameter(volParamProperty, sample.InjectVolume, 1000);

                    // Converts μL to mL before the entry's own conversion. Example: InjectVolume
                    // 250 becomes 0.25.
                    string tracerValue = Driver.MainDevice.MethodHandler.ConvertValueToBonanzaString(volParamProperty, sample.InjectVolume / 1000d);

                    bonanzaParamsToSet.Add("SampleVolume", tracerValue);
                    volume = sample.InjectVolume;
                }
            }

            // Only custom-variable reference entries of the sample's mode are considered.
            foreach (var methodProperty in
                Properties.MethodPropertyEntries.Where(p => p.MethodMode == customData.MethodMode
                    && p.MethodPropertyType == MethodPropertyType.CustomVariableReference))
            {

                // Same as a string property
                string valueText = LookupMethodParameterValue(sample.RunContext.ProgramSteps, methodProperty, true) as string;

                // Method parameters which are a variable reference
                if (!String.IsNullOrEmpty(valueText))
                {
                    // ReadCustomVariableValue returns a record in every case; if the variable is
                    // missing or incompatible its BonanzaValue stays null, and that is what the
                    // map receives.
                    InjectionVariableValue varInfo = ReadCustomVariableValue(sample, valueText, methodProperty);

                    if (varInfo != null)
                    {
                        // Make sure that the method parameter will be verified at run time.
                        bonanzaParamsToSet.Add(methodProperty.BonanzaName, varInfo.BonanzaValue);

                        // Remember the property - needed later for the verification
                        injectionVariableValues.Add(varInfo);
                    }
                }
            }

            // Cross-checks between related variables are audited once all values are read.
            ValidateInjectionVariables(sample, injectionVariableValues);

            return bonanzaParamsToSet;
        }

        private void ValidateInjectionVariables(ISamplePreflight sample, List<InjectionVariableValue> injectionVariableValues)
        {
            // Finds the record by the ChromeleonName of its target entry; the first match wins.
            InjectionVariableValue FindVariableValue(string name)
            {
                return injectionVariableValues.FirstOrDefault(ivv => ivv?.TargetProperty?.ChromeleonName == name);
            }

            // Recollection type and recollection tube should be specified to consistent values
            InjectionVariableValue recollectionType = FindVariableValue("SeqVar_RecollectionType");
            InjectionVariableValue recollectionTube = FindVariableValue("SeqVar_RecollectionTube");

            if (recollectionType != null && recollectionTube != null)
            {
                // A RecollectionType of Tube requires a recollection tube number.
                if (recollectionTube.Number == null && recollectionType.ChromeleonValue == "Tube")
                {
                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR,
                        String.Format(ErrorMessages.RecollectionTubeNotSpecified, sample.Number));
                }
            }

            InjectionVariableValue inletRecollect = FindVariableValue("SeqVar_InletRecollect");
            InjectionVariableValue inletRecollectTube = FindVariableValue("SeqVar_InletRecollectTube");

            if (inletRecollect != null && inletRecollectTube != null)
            {
                // InletRecollect On requires a numeric inlet recollection tube.
                if (inletRecollect.ChromeleonValue == "On"
                    && inletRecollectTube.Number == null)
                {
                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR,
                        String.Format(ErrorMessages.InletRecollectTubeNotSpecified, sample.Number));
                }
            }

            InjectionVariableValue trapRecollect = FindVariableValue("SeqVar_TrapRecollect");
            InjectionVariableValue trapRecollectInstrument = FindVariableValue("SeqVar_TrapRecollectInstrument");
            InjectionVariableValue trapRecollectTube = FindVariableValue("SeqVar_TrapRecollectTube");

            // With TrapRecollect On, both an instrument text and a tube number are required when
            // those variables are referenced.
            if (trapRecollect != null && trapRecollect.ChromeleonValue == "On")
            {
                if (trapRecollectInstrument != null
                    && string.IsNullOrEmpty(trapRecollectInstrument.ChromeleonValue))
                {
                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR,
                        String.Format(ErrorMessages.TrapRecollectInstrumentNotSpecified, sample.Number));
                }
                if (trapRecollectTube != null)
                {
                    if (trapRecollectTube.Number == null)
                    {
                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR,
                            String.Format(ErrorMessages.TrapRecollectTubeNotSpecified, sample.Number));
                    }
                }
            }
        }

        private InjectionVariableValue ReadCustomVariableValue(ISamplePreflight sample, string variableName,
            MethodPropertyEntry propertyEntry)
        {
            // Now read value, look up for enumeration type etc,
            // validate the value and create a new record
            // of its confirmed value can be written to the run context at run time
            // for possible auditing.

            var ivv = new InjectionVariableValue
            {
                VariableName = variableName
            };

            // The entry returned for the reference's mode and BonanzaName becomes TargetProperty;
            // TransferredToRun later updates that entry's property from this record.
            MethodPropertyEntry sourceProperty = Properties.GetByBonanzaName(
                propertyEntry.MethodMode, propertyEntry.BonanzaName) as MethodPropertyEntry;

            ivv.TargetProperty = sourceProperty;

            // Property entry corresponding to a method parameter
            string chromeleonName = sourceProperty != null ? sourceProperty.ChromeleonName : propertyEntry.BonanzaName;

            // A sample without custom variables is treated like a missing variable.
            ICustomVariable variable =
                sample.CustomInjectionVariables != null
                ? sample.CustomInjectionVariables.Find(cv => cv.Name == variableName)
                : null;

            if (variable == null)
            {
                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR,
                    String.Format(ErrorMessages.CustomVariableNotFound, variableName));
            }
            else
            {
                // The type comes from the reference entry, and a variable of the wrong kind leaves
                // the record empty without a message.
                switch (propertyEntry.Type)
                {
                    case PropertyType.Bool:

                        // Only the texts On and Off are accepted, giving 1/0 and "1"/"0".
                        if (variable.Type == CustomVariableType.String && !String.IsNullOrEmpty(variable.Text))
                        {
                            switch (variable.Text)
                            {
                                case "On":
                                    ivv.BonanzaValue = "1";
                                    ivv.ChromeleonValue = "On";
                                    ivv.Number = 1;
                                    break;
                                case "Off":
                                    ivv.BonanzaValue = "0";
                                    ivv.ChromeleonValue = "Off";
                                    ivv.Number = 0;
                                    break;
                                default:
                                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR,
                                        String.Format(ErrorMessages.CustomVariableValueIncompatible,
                                        variable.Text, variableName, chromeleonName));
                                    break;
                            }
                        }
                        break;

                    case PropertyType.Enum:

                        // The text must equal an enum ChromeleonName exactly; the record stores
                        // the BonanzaName, the ChromeleonValue as Number and the name.
                        if (variable.Type == CustomVariableType.String && !String.IsNullOrEmpty(variable.Text))
                        {
                            var enumValue = propertyEntry.EnumValues.FirstOrDefault(
                                ev => ev.ChromeleonName == variable.Text);

                            if (enumValue != null)
                            {
                                ivv.BonanzaValue = enumValue.BonanzaName;
                                ivv.Number = enumValue.ChromeleonValue;
                                ivv.ChromeleonValue = enumValue.ChromeleonName;
                            }
                            else
                            {
                                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR,
                                    String.Format(ErrorMessages.CustomVariableValueIncompatible, variable.Text,
                                    variableName, chromeleonName));
                            }
                        }
                        break;

                    case PropertyType.Double:

                        // Numbers must lie within the entry's Min and Max, inclusive. Example: Min
                        // 0, Max 100 and 150 give an out-of-range error and an empty record.
                        if (variable.Type == CustomVariableType.Number)
                        {
                            if (variable.Number != null)
                            {
                                if (variable.Number.Value >= propertyEntry.Min
                                    && variable.Number.Value <= propertyEntry.Max)
                                {
                                    // Formatted with the invariant culture, so 1.5 is written as
                                    // "1.5".
                                    ivv.BonanzaValue = variable.Number.Value.ToString(CultureInfo.InvariantCulture);
                                    ivv.Number = variable.Number.Value;
                                    ivv.ChromeleonValue = variable.Number.Value.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_ERROR, String.Format(
                                            ErrorMessages.CustomVariableValueOutOfRange,
                                            variable.Number.Value,
                                            variableName, chromeleonName, propertyEntry.Min, propertyEntry.Max));
                                }
                            }
                        }
                        break;
                }
            }

            // Returned even when nothing was filled, with only VariableName and TargetProperty
            // set.
            return ivv;
        }

        #endregion Tubes, "Holders", and manual sequences

        #region Push Method to Run

        /// <summary>
        /// Invoked on method overlap
        /// </summary>
        public void TransferredToRun(PreflightEventArgs args)
        {
            // Starts from the run context of the event; it may be replaced by the last one sent
            // below.
            IRunContext runContext = args.RunContext;

            // There could be two job steps transferred at once with an AfterJobStep in between, the first time(s) with new method values
            // before any overlap of another sample and the second time after that overlap if there are any remaining steps.
            // This code makes sure the method that was active at the time is used to refer to for audits about changed method.

            if (runContext.IsSample && Driver.MainDevice.SequenceHandler.LastMethodSent == Driver.MainDevice.SequenceHandler.RunningSampleID)
                runContext = Driver.MainDevice.SequenceHandler.LastRunContextSent;

            // The substituted context may be null, in which case nothing is updated.
            if (runContext != null)
            {
                // Update all the "property entries" method property entries with the values in actual method,
                // for display purposes to allow users to determine method-specific status. This just updates
                // display properties, which are system properties and not method properties.
                foreach (var propertyAssignment in runContext.ProgramSteps.OfType<IPropertyAssignmentStep>())
                {
                    // Only assignments to properties known to the collection are copied.
                    MethodPropertyEntry methodPropertyEntry = Properties.GetByProperty(propertyAssignment.Property) as MethodPropertyEntry;

                    if (methodPropertyEntry != null)
                    {
                        // The branch is chosen by the entry's DDK property type, and the step's
                        // property and value must both have the matching type.
                        if (methodPropertyEntry.Property is IDoubleProperty)
                        {
                            var methodProperty = propertyAssignment.Property as IDoubleProperty;
                            var methodPropertyValue = propertyAssignment.Value as IDoublePropertyValue;

                            if (methodProperty != null && methodPropertyValue != null)
                            {
                                // Only set certain values if they are not null (to support inheritance)
                                if (methodPropertyValue.Value != null)
                                    methodProperty.Update(methodPropertyValue.Value);
                            }
                        }
                        else if (methodPropertyEntry.Property is IIntProperty)
                        {
                            var methodProperty = propertyAssignment.Property as IIntProperty;
                            var methodPropertyValue = propertyAssignment.Value as IIntPropertyValue;

                            if (methodProperty != null && methodPropertyValue != null)
                            {
                                // Null values are skipped so inherited values stay.
                                if (methodPropertyValue.Value != null)
                                    methodProperty.Update(methodPropertyValue.Value);
                            }
                        }
                        else if (methodPropertyEntry.Property is IStringProperty)
                        {
                            var methodProperty = propertyAssignment.Property as IStringProperty;
                            var methodPropertyValue = propertyAssignment.Value as IStringPropertyValue;

                            if (methodProperty != null && methodPropertyValue != null)
                            {
                                if (methodPropertyValue.Value != null)
                                    methodProperty.Update(methodPropertyValue.Value);
                            }
                        }
                    }
                }

                // Update the method mode property
                foreach (var ms in runContext.ProgramSteps.OfType<ICommandStep>())
                {
                    // For ExecuteMethod runs, the MethodMode property shows the mode whose
                    // ChromeleonName equals the command's device name.
                    if (ms.Command.Name == "ExecuteMethod")
                    {
                        // Use lookup on method modes to see what the displayed Bonanza name should be
                        var methodModeProperty = Properties.GetByBonanzaName(null, "MethodMode");

                        if (methodModeProperty != null)
                        {
                            var intControl = methodModeProperty.Property as IIntProperty;
                            // SingleOrDefault requires at most one enum value with that name.
                            var methodModeEntry = methodModeProperty.EnumValues.SingleOrDefault(ev => ev.ChromeleonName == ms.Command.Device.Name);

                            if (methodModeEntry != null && intControl != null)
                            {
                                // The value is updated and then logged so the audit records the
                                // mode used.
                                intControl.Update(methodModeEntry.ChromeleonValue);
                                intControl.LogValue();
                            }
                        }
                    }
                }

                // Use the injection variable values we found to update corresponding properties
                // on the server side. This is important because IVV should get logged instead of the
                // custom variable.
                var customData = runContext.CustomData as NorratoTDCustomData;

                if (customData != null && customData.InjectionVariableValues != null)
                {
                    foreach (var ivv in customData.InjectionVariableValues)
                    {
                        // The target entry's type decides which property interface is used.
                        switch (ivv.TargetProperty.Type)
                        {
                            case PropertyType.Enum:

                                // Update the value for a simple enum property according to the IVV
                                // and log the value

                                IIntProperty minmaxProp
                                    = ivv.TargetProperty.Property as IIntProperty;

                                if (minmaxProp != null)
                                {
                                    if(ivv.Number != null)
                                    {
                                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_INFORMATION, String.Format(Resources.ValueReadFromCustomVariable, ivv.ChromeleonValue, ivv.TargetProperty.ChromeleonName, ivv.VariableName));
                                        // Number is rounded to the nearest integer. Example: 2.6
                                        // becomes 3.
                                        var ival = (int)Math.Round((double)ivv.Number);

                                        minmaxProp.Update(ival);
                                        minmaxProp.LogValue();
                                    }
                                }

                                break;

                            case PropertyType.Double:

                                // Update the value for a simple double property according the IVV
                                // and log the value

                                IDoubleProperty doubleProp
                                     = ivv.TargetProperty.Property as IDoubleProperty;

                                if (doubleProp != null)
                                {
                                    if (ivv.Number != null)
                                    {
                                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_INFORMATION,
                                            String.Format(Resources.ValueReadFromCustomVariable, ivv.Number,
                                                ivv.TargetProperty.ChromeleonName, ivv.VariableName));

                                        // Doubles are written unrounded.
                                        doubleProp.Update((double)ivv.Number);
                                        doubleProp.LogValue();
                                    }
                                }
                                break;

                            case PropertyType.Bool:

                                // Update the value for a simple bool property according the IVV
                                // and log the value

                                IIntProperty boolProp
                                     = ivv.TargetProperty.Property as IIntProperty;

                                if (boolProp != null)
                                {
                                    if (ivv.Number != null)
                                    {
                                        Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_INFORMATION,
                                            String.Format(Resources.ValueReadFromCustomVariable, ivv.ChromeleonValue,
                                                ivv.TargetProperty.ChromeleonName, ivv.VariableName));

                                        // Bools are rounded the same way, so 1 and 0 stay 1 and 0.
                                        var ival = (int)Math.Round((double)ivv.Number);

                                        boolProp.Update(ival);
                                        boolProp.LogValue();                                        
                                    }
                                }

                                break;
                            
                        }
                    }
                }

                // Check that the run context is different from the last sent one, because this
                // will mean that the method has been changed, either because e.g. an injection
                // variable value has resulted in a difference.
                if (runContext != args.RunContext)
                {
                    CheckForModifiedMethodAndReport(runContext.ProgramSteps, args.RunContext.ProgramSteps);
                }
            }
        }

        #endregion Push Method to Run

        #region Chromeleon compatibility fixes

        /// <summary>
        /// Older versions use "Dry Purge" for the Bonanza name of the DryPurge enum value but newer versions use "Dry purge".
        /// This code fixes up the Bonanza name.
        /// </summary>
        private void FixBonanzaDryPurgeSpellingError()
        {
            // Entries are matched on BonanzaName StdInjectType.
            foreach (var mpe in Properties.MethodPropertyEntries.Where(p => p.BonanzaName == "StdInjectType"))
            {
                // Only the first DryPurge value is changed, and only while it still has the old
                // spelling, so running this twice changes nothing.
                int dpIndex = mpe.EnumValues.FindIndex(e => e.ChromeleonName == "DryPurge");

                if (dpIndex != -1 && mpe.EnumValues[dpIndex].BonanzaName == "Dry Purge")
                {
                    mpe.EnumValues[dpIndex].BonanzaName = "Dry purge";
                }
            }
        }

        /// <summary>
        /// Applies the help text from the resources to the method property entries
        /// </summary>
        private void AddMissingHelpText()
        {
            foreach (var mpe in Properties.MethodPropertyEntries)
            {
                // The resource key is the entry's current ChromeleonName; when no text is found
                // the existing help text stays.
                var helpText = PropertyHelpText.ResourceManager.GetString(mpe.ChromeleonName);

                if (!String.IsNullOrEmpty(helpText))
                {
                    mpe.HelpText = helpText;
                }
            }
        }

        /// <summary>
        /// Bonanza indicates a different range for this property depending on method mode
        /// </summary>
        private void CorrectRangeForDesorbSplitFlow()
        {
            // The ordinal comparison matches the mode name's suffix exactly, and the prefix test
            // catches every entry whose name starts with DesorbSplitFlow.
            foreach (var mpe in Properties.MethodPropertyEntries.Where(e => e.MethodMode != null && e.MethodMode.ChromeleonName.EndsWith("23StageDesorb", StringComparison.Ordinal) && e.ChromeleonName.StartsWith("DesorbSplitFlow")))
            {
                mpe.Min = 2;
            }
        }

        /// <summary>
        /// Removes the VDA278 method modes and their properties, and removes the relevant entries from the
        /// MethodMode enum.
        /// </summary>
        private void RemoveRedundantMethodModes()
        {
            // ToList takes a snapshot because Remove changes the collection being filtered.
            foreach (var mpe in Properties.MethodPropertyEntries.Where(e => e.MethodMode != null && e.MethodMode.ChromeleonName.Contains("VDA278")).ToList())
            {
                Properties.Remove(mpe);
            }

            // The MethodMode entry has no method mode.
            var mmProperty = Properties.GetByChromeleonName(null, "MethodMode") as MethodPropertyEntry;

            if (mmProperty != null)
            {
                // Snapshot of the matching values, since each removal changes EnumValues.
                var methodMode = mmProperty.EnumValues.Where(v => v.ChromeleonName.Contains("VDA278")).ToList();
                foreach (var val in methodMode)
                {
                    RemoveMethodModeEnumValue(mmProperty, val);
                    // The lookup entry is removed together with the enum value, keeping list
                    // positions equal to the shifted ChromeleonValues.
                    lock (m_Sync)
                    {
                        foreach (var mm in m_MethodModeLookup.Where(mm => mm.BonanzaName == val.BonanzaName).ToList())
                            m_MethodModeLookup.Remove(mm);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an enum value and shifts the Chromeleon values above it down by one.
        /// </summary>
        private static void RemoveMethodModeEnumValue(MethodPropertyEntry entry, EnumValue enumValue)
        {
            // Values above the removed one move down by one. Example: 0, 1, 2, 3 with 1 removed
            // become 0, 1, 2. A value without a ChromeleonValue is simply removed.
            if (enumValue.ChromeleonValue != null)
            {
                var cValue = enumValue.ChromeleonValue.Value;
                foreach (var value in entry.EnumValues)
                {
                    if (value.ChromeleonValue != null && value.ChromeleonValue.Value > cValue)
                        value.ChromeleonValue = value.ChromeleonValue - 1;
                }
            }

            entry.EnumValues.Remove(enumValue);
        }

        /// <summary>
        /// Sets the units of known double properties for which Bonanza reports no unit
        /// </summary>
        private void CorrectMissingUnits()
        {
            // Keyed by ChromeleonName; only these four entries get a unit.
            Dictionary<string, string> definedUnits = new Dictionary<string, string>
            {
                { "TrapLow", "°C" },
                { "TrapPurgeTime", "min" },
                { "TrapPurgeFlow", "mL/min" },
                { "FlowPathTemp", "°C" }
            };

            // Only double entries whose ChromeleonUnit is unknown are touched, so units already
            // reported are kept.
            foreach (var mpe in Properties.MethodPropertyEntries.Where(e => e.ChromeleonUnit == CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Unknown && e.Type == PropertyType.Double))
            {
                if (definedUnits.ContainsKey(mpe.ChromeleonName))
                {
                    // The selected pressure unit is passed along with the unit text.
                    mpe.SetUnit(definedUnits[mpe.ChromeleonName], Driver.Config.SelectedPressureUnit);
                }
            }
        }

        /// <summary>
        /// Termo renamed this property in 1.17.2 to add units, while Chromeleon has them already
        /// </summary>
        private void FixMinCarrierPressure()
        {
            // Both spellings end with the name MinCarrierPressure.
            foreach (var mpe in Properties.MethodPropertyEntries.Where(e => e.ChromeleonName == "MinCarrierPressurePSI" || e.ChromeleonName == "MinCarrierPressure").ToList())
            {
                mpe.ChromeleonName = "MinCarrierPressure";

                // A psi unit is applied only when the entry has no BonanzaUnit of its own.
                if (mpe.BonanzaUnit == CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Unknown)
                    mpe.UpdateUnit("psi", Driver.Config.SelectedPressureUnit);

                // Stored back so the collection reflects the new name.
                Properties.AddOrUpdate(mpe);
            }
        }

        /// <summary>
        /// Removes the Kori parameters if the configuration does not contain a Kori.
        /// </summary>
        private void RemoveKoriParametersIfNotApplicable()
        {
            if (!Driver.ConfigurationContainsKori)
            {
                // ToList takes a snapshot before removal so the collection is not changed while it
                // is being enumerated.
                Properties.MethodPropertyEntries.Where(e => e.ChromeleonName.StartsWith("KoriTrap")).ToList().ForEach(e => Properties.Remove(e));
            }
        }

        /// <summary>
        /// Termo changed StdInjectType to an enum in 1.17, in which case there can
        /// no longer be a DryPurge entry if CryoPrefocusing is disabled...
        /// </summary>
        private void FixStdInjectTypeForNoDryPurge()
        {
            foreach (var mpe in Properties.MethodPropertyEntries.Where(p => p.ChromeleonName == "StdInjectType"))
            {
                // A mode without a DryPurgeTime entry loses its DryPurge StdInjectType value.
                if (Properties.GetByChromeleonName(mpe.MethodMode, "DryPurgeTime") == null)
                {
                    int dpIndex = mpe.EnumValues.FindIndex(e => e.ChromeleonName == "DryPurge");
                    if (dpIndex != -1)
                    {
                        mpe.EnumValues.RemoveAt(dpIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Fix a method mode or property name, updating existing instances whilst maintaining ids
        /// </summary>
        private void FixChromeleonName(string methodModeId, string bonanzaPropertyKey, string bonanzaEnumMember, string newChromeleonName)
        {
            // Finds the mode by Id and the entry by BonanzaKey, then renames or removes either one
            // enum value (bonanzaEnumMember given) or the whole entry (member null). A null or
            // empty new name removes. Unknown Ids or keys do nothing, so one list of calls can
            // cover many configurations.
            lock (m_Sync)
            {
                var methodMode = m_MethodModeLookup.FirstOrDefault(mm => mm.Id == methodModeId);
                if (methodMode != null)
                {
                    // The MethodMode entry is found by the key :MethodMode; mode-specific entries
                    // by the mode Id, a colon and the parameter name.
                    var propertyEntry = Properties.MethodPropertyEntries.FirstOrDefault(p => p.BonanzaKey == bonanzaPropertyKey);

                    if (propertyEntry != null)
                    {
                        if (bonanzaEnumMember != null)
                        {
                            var enumValue = propertyEntry.EnumValues.FirstOrDefault(ev => ev.BonanzaName == bonanzaEnumMember);

                            if (enumValue != null)
                            {
                                // No change when the name already matches.
                                if (enumValue.ChromeleonName != newChromeleonName)
                                {
                                    // Removing an enum value shifts the higher values down, as
                                    // RemoveMethodModeEnumValue does.
                                    if (String.IsNullOrEmpty(newChromeleonName))
                                    {
                                        // Compress above values
                                        if (enumValue.ChromeleonValue != null)
                                        {
                                            var cValue = enumValue.ChromeleonValue.Value;
                                            foreach (var value in propertyEntry.EnumValues)
                                            {
                                                if (value.ChromeleonValue != null)
                                                {
                                                    if (value.ChromeleonValue.Value > cValue)
                                                        value.ChromeleonValue = value.ChromeleonValue - 1;
                                                }
                                            }
                                        }

                                        propertyEntry.EnumValues.Remove(enumValue);
                                    }
                                    else
                                        enumValue.ChromeleonName = newChromeleonName;

                                    // Keep the lookup reference up to date
                                    if (bonanzaPropertyKey == ":MethodMode")
                                    {
                                        if (String.IsNullOrEmpty(newChromeleonName))
                                        {
                                            // Dropping a mode removes its lookup entry and every
                                            // entry of that mode, so no device or property is made
                                            // for it.
                                            m_MethodModeLookup.Remove(methodMode);

                                            // Remove all other method properties belonging to this mode
                                            foreach (var mp in Properties.MethodPropertyEntries.Where(mp => mp.MethodMode == methodMode).ToList())
                                                Properties.Remove(mp);
                                        }
                                        else
                                        {
                                            // The new name becomes the device name and the
                                            // ExecuteMethod match key.
                                            methodMode.ChromeleonName = newChromeleonName;

                                            // Need to make these properties visible for the device
                                            foreach (var mp in Properties.MethodPropertyEntries.Where(mp => mp.MethodMode == methodMode).ToList())
                                                Properties.AddOrUpdate(mp);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without an enum member, the entry itself is renamed or removed.
                            if (propertyEntry.ChromeleonName != newChromeleonName)
                            {
                                if (String.IsNullOrEmpty(newChromeleonName))
                                {
                                    Properties.Remove(propertyEntry);
                                }
                                else
                                {
                                    propertyEntry.ChromeleonName = newChromeleonName;
                                    // Stored back so lookups by the new ChromeleonName find it.
                                    Properties.AddOrUpdate(propertyEntry);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every call uses a mode Id that the lookup may not contain; such calls do nothing.
        /// </summary>
        private void FixChromeleonNamesForCompatibility()
        {
            // Change Bonanza names into more user-friendly names for some method modes and properties

            // Method mode names
            string bmm = ":MethodMode";

            FixChromeleonName("TD100-S2.2-3 Stage Desorb", bmm, "2-3 Stage Tube Desorption", "23StageDesorb");
            FixChromeleonName("TD100-S2.Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("TD100-S2.Tube Condition", bmm, "Tube Condition", "TubeCondition");
            FixChromeleonName("TD100 Internal Std.Add IS Only", bmm, "Utility: Add IS to Tube Only", "AddISOnly");
            FixChromeleonName("TD100-S2.System Diagnostics", bmm, "Utility: System Diagnostics", "SystemDiagnostics");
            // A null new name removes this mode.
            FixChromeleonName("TD100-S2.GC Blank", bmm, "Utility: GC Blank", null); // Remove
            FixChromeleonName("TD100-S2.Tag Update", bmm, "Utility: TAG Update", "TAGUpdate");
            FixChromeleonName("TD100 SV6.Direct Tube Desorption", bmm, "Single-stage Tube Desorption", "DirectTubeDesorption");
            FixChromeleonName("unityxr.Unity 2-3 Stage Desorb", bmm, "2-3 Stage Tube Desorption", "Unity23StageDesorb");
            FixChromeleonName("unityxr.Unity Trap Heat", bmm, "Trap Heat", "UnityTrapHeat");
            FixChromeleonName("unityxr.Unity Tube Conditioning", bmm, "Tube Conditioning", "UnityTubeConditioning");
            FixChromeleonName("unityxr.Unity Direct Mode", bmm, "Direct Mode", "UnityDirectMode");
            FixChromeleonName("unityxr.System Diagnostics", bmm, "Utility: System Diagnostics", "SystemDiagnostics");
            FixChromeleonName("unityxr.GC Blank", bmm, "Utility: GC Blank", null);  // Remove
            FixChromeleonName("airserver xr 3.On-line Sampling", bmm, "On-line Sampling", "OnlineSampling");
            FixChromeleonName("airserver xr 3.Sample Channel Leak Test", bmm, "Utility: Canister Leak Test", "LeakTest");
            FixChromeleonName("airserver xr 8.On-line Sampling", bmm, "On-line Sampling", "OnlineSampling");
            FixChromeleonName("airserver xr 8.Sample Channel Leak Test", bmm, "Utility: Canister Leak Test", "LeakTest");
            FixChromeleonName("ultra.Ultra 2-3 Stage Desorption", bmm, "2-3 Stage Tube Desorption", "23StageDesorb");
            FixChromeleonName("ultra.Ultra Tube Conditioning", bmm, "Tube Conditioning", "TubeConditioning");
            FixChromeleonName("ultra.Ultra Add IS Only", bmm, "Utility: Add IS to Tube Only", "AddISOnly");
            FixChromeleonName("ultra.TAG Update", bmm, "Utility: TAG Update", "TAGUpdate");
            FixChromeleonName("ultra.Unity Tube Conditioning", bmm, "Tube Conditioning", "TubeConditioning");
            FixChromeleonName("ultra.Unity Direct Mode", bmm, "Direct Mode", "DirectMode");
            FixChromeleonName("ultraisdp.Ultra Add IS Only", bmm, "Utility: Add IS to Tube Only", "AddISOnly");
            FixChromeleonName("securetdq modes.SecureTDQ Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Conditioning", bmm, "Tube Conditioning", "TubeConditioning");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", bmm, "2-3 Stage Tube Desorption", "23StageDesorb");
            FixChromeleonName("CIA Advantage-T.MFC Sampling", bmm, "MFC Sampling", "MFCSampling");
            FixChromeleonName("CIA Advantage-T.Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("CIA Advantage-T.Leak Test", bmm, "Utility: Canister Leak Test", "LeakTest");
            FixChromeleonName("CIA Advantage-T.Unity Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("CIA Advantage-T.Unity 2-3 Stage Desorb", bmm, "2-3 Stage Tube Desorption", "23StageDesorb");
            FixChromeleonName("CIA Advantage-T.Unity Tube Conditioning", bmm, "Tube Conditioning", "TubeConditioning");
            FixChromeleonName("CIA Advantage-T.Unity Direct Mode", bmm, "Direct Mode", "DirectMode");
            FixChromeleonName("CIA Advantage-T Unityxr.Leak Test", bmm, "Utility: Canister Leak Test", "LeakTest");
            FixChromeleonName("CIA Advantage SatelliteT.MFC Sampling", bmm, "MFC Sampling", "MFCSampling");
            FixChromeleonName("CIA Advantage SatelliteT.Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("CIA Advantage SatelliteT.Leak Test", bmm, "Utility: Canister Leak Test", "LeakTest");
            FixChromeleonName("CIA Advantage SatelliteT.Unity Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("CIA Advantage SatelliteHL.Loop Sampling", bmm, "Loop Sampling", "LoopSampling");
            FixChromeleonName("CIA Advantage SatelliteHL.MFC Sampling", bmm, "MFC Sampling", "MFCSampling");
            FixChromeleonName("CIA Advantage SatelliteHL.Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("CIA Advantage SatelliteHL.Leak Test", bmm, "Utility: Canister Leak Test", "LeakTest");
            FixChromeleonName("CIA Advantage SatelliteHL.Line Flush", bmm, "Utility: Sampling Line Flush", "LineFlush");
            FixChromeleonName("CIA Advantage-HL.Loop Sampling", bmm, "Loop Sampling", "LoopSampling");
            FixChromeleonName("CIA Advantage-HL.MFC Sampling", bmm, "MFC Sampling", "MFCSampling");
            FixChromeleonName("CIA Advantage-HL.Trap Heat", bmm, "Trap Heat", "TrapHeat");
            FixChromeleonName("CIA Advantage-HL.Leak Test", bmm, "Utility: Canister Leak Test", "LeakTest");
            FixChromeleonName("CIA Advantage-HL.Line Flush", bmm, "Utility: Sampling Line Flush", "LineFlush");
            FixChromeleonName("CIA Advantage-HL.Unity Trap Heat", bmm, "Trap Heat", "TrapHeat");


            // Method property names
            FixChromeleonName("TD100-S2.2-3 Stage Desorb", "TD100-S2.2-3 Stage Desorb:StdInjectType", "Prepurge", "PrepurgeTime");
            // Property renames give position and recollection parameters their SeqVar_ names,
            // which BuildMethod, GetMethodValuesFromSample, the ExecuteMethod parameters and
            // AddSequenceVariableReferences look for.
            FixChromeleonName("TD100-S2.2-3 Stage Desorb", "TD100-S2.2-3 Stage Desorb:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("ultra.Ultra 2-3 Stage Desorption", "ultra.Ultra 2-3 Stage Desorption:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("unityxr.Unity 2-3 Stage Desorb", "unityxr.Unity 2-3 Stage Desorb:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("airserver xr 3.On-line Sampling", "airserver xr 3.On-line Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("airserver xr 8.On-line Sampling", "airserver xr 8.On-line Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("CIA Advantage SatelliteHL.Loop Sampling", "CIA Advantage SatelliteHL.Loop Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("CIA Advantage-HL.Loop Sampling", "CIA Advantage-HL.Loop Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("CIA Advantage SatelliteT.MFC Sampling", "CIA Advantage SatelliteT.MFC Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("CIA Advantage-T.MFC Sampling", "CIA Advantage-T.MFC Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("CIA Advantage SatelliteHL.MFC Sampling", "CIA Advantage SatelliteHL.MFC Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("CIA Advantage-HL.MFC Sampling", "CIA Advantage-HL.MFC Sampling:RecollectionTube", null, "SeqVar_RecollectionTube");
            FixChromeleonName("TD100-S2.2-3 Stage Desorb", "TD100-S2.2-3 Stage Desorb:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("ultra.Ultra 2-3 Stage Desorption", "ultra.Ultra 2-3 Stage Desorption:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("unityxr.Unity 2-3 Stage Desorb", "unityxr.Unity 2-3 Stage Desorb:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("airserver xr 3.On-line Sampling", "airserver xr 3.On-line Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("airserver xr 8.On-line Sampling", "airserver xr 8.On-line Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("CIA Advantage SatelliteHL.Loop Sampling", "CIA Advantage SatelliteHL.Loop Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("CIA Advantage-HL.Loop Sampling", "CIA Advantage-HL.Loop Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("CIA Advantage SatelliteT.MFC Sampling", "CIA Advantage SatelliteT.MFC Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("CIA Advantage-T.MFC Sampling", "CIA Advantage-T.MFC Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("CIA Advantage SatelliteHL.MFC Sampling", "CIA Advantage SatelliteHL.MFC Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("CIA Advantage-HL.MFC Sampling", "CIA Advantage-HL.MFC Sampling:RecollectionType", null, "SeqVar_RecollectionType");
            FixChromeleonName("airserver xr 3.On-line Sampling", "airserver xr 3.On-line Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("airserver xr 8.On-line Sampling", "airserver xr 8.On-line Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage SatelliteHL.Loop Sampling", "CIA Advantage SatelliteHL.Loop Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage-HL.Loop Sampling", "CIA Advantage-HL.Loop Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage SatelliteT.MFC Sampling", "CIA Advantage SatelliteT.MFC Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage-T.MFC Sampling", "CIA Advantage-T.MFC Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage SatelliteHL.MFC Sampling", "CIA Advantage SatelliteHL.MFC Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage-HL.MFC Sampling", "CIA Advantage-HL.MFC Sampling:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage SatelliteHL.Line Flush", "CIA Advantage SatelliteHL.Line Flush:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage-HL.Line Flush", "CIA Advantage-HL.Line Flush:SampleGas", null, "SeqVar_SampleGas");
            FixChromeleonName("CIA Advantage SatelliteHL.Loop Sampling", "CIA Advantage SatelliteHL.Loop Sampling:StopISLow", null, "SeqVar_StopISLow");
            FixChromeleonName("CIA Advantage-HL.Loop Sampling", "CIA Advantage-HL.Loop Sampling:StopISLow", null, "SeqVar_StopISLow");
            FixChromeleonName("CIA Advantage SatelliteT.MFC Sampling", "CIA Advantage SatelliteT.MFC Sampling:StopISLow", null, "SeqVar_StopISLow");
            FixChromeleonName("CIA Advantage-T.MFC Sampling", "CIA Advantage-T.MFC Sampling:StopISLow", null, "SeqVar_StopISLow");
            FixChromeleonName("CIA Advantage SatelliteHL.MFC Sampling", "CIA Advantage SatelliteHL.MFC Sampling:StopISLow", null, "SeqVar_StopISLow");
            FixChromeleonName("CIA Advantage-HL.MFC Sampling", "CIA Advantage-HL.MFC Sampling:StopISLow", null, "SeqVar_StopISLow");
            FixChromeleonName("TD100-S2.2-3 Stage Desorb", "TD100-S2.2-3 Stage Desorb:Tube", null, "SeqVar_Tube");
            FixChromeleonName("ultra.Ultra 2-3 Stage Desorption", "ultra.Ultra 2-3 Stage Desorption:Tube", null, "SeqVar_Tube");
            FixChromeleonName("unityxr.Unity 2-3 Stage Desorb", "unityxr.Unity 2-3 Stage Desorb:Tube", null, "SeqVar_Tube");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Conditioning", "securetdq modes.SecureTDQ Tube Conditioning:Tube", null, "SeqVar_Tube");
            FixChromeleonName("TD100-S2.Tube Condition", "TD100-S2.Tube Condition:Tube", null, "SeqVar_Tube");
            FixChromeleonName("ultra.Ultra Tube Conditioning", "ultra.Ultra Tube Conditioning:Tube", null, "SeqVar_Tube");
            FixChromeleonName("unityxr.Unity Tube Conditioning", "unityxr.Unity Tube Conditioning:Tube", null, "SeqVar_Tube");
            FixChromeleonName("TD100-S2.Tag Update", "TD100-S2.Tag Update:Tube", null, "SeqVar_Tube");
            FixChromeleonName("ultra.TAG Update", "ultra.TAG Update:Tube", null, "SeqVar_Tube");
            FixChromeleonName("TD100 Internal Std.Add IS Only", "TD100 Internal Std.Add IS Only:Tube", null, "SeqVar_Tube");
            FixChromeleonName("ultraisdp.Ultra Add IS Only", "ultraisdp.Ultra Add IS Only:Tube", null, "SeqVar_Tube");
            FixChromeleonName("airserver xr 3.On-line Sampling", "airserver xr 3.On-line Sampling:Tube", null, "SeqVar_Tube");
            FixChromeleonName("airserver xr 8.On-line Sampling", "airserver xr 8.On-line Sampling:Tube", null, "SeqVar_Tube");
            FixChromeleonName("TD100-S2.System Diagnostics", "TD100-S2.System Diagnostics:Tube", null, "SeqVar_Tube");
            FixChromeleonName("unityxr.System Diagnostics", "unityxr.System Diagnostics:Tube", null, "SeqVar_Tube");
            FixChromeleonName("TD100 SV6.Direct Tube Desorption", "TD100 SV6.Direct Tube Desorption:Tube", null, "SeqVar_Tube");
            FixChromeleonName("CIA Advantage SatelliteHL.Loop Sampling", "CIA Advantage SatelliteHL.Loop Sampling:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage-HL.Loop Sampling", "CIA Advantage-HL.Loop Sampling:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage SatelliteT.MFC Sampling", "CIA Advantage SatelliteT.MFC Sampling:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage-T.MFC Sampling", "CIA Advantage-T.MFC Sampling:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage SatelliteHL.MFC Sampling", "CIA Advantage SatelliteHL.MFC Sampling:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage-HL.MFC Sampling", "CIA Advantage-HL.MFC Sampling:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage SatelliteHL.Line Flush", "CIA Advantage SatelliteHL.Line Flush:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage-HL.Line Flush", "CIA Advantage-HL.Line Flush:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage-T Unityxr.Leak Test", "CIA Advantage-T Unityxr.Leak Test:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage SatelliteHL.Leak Test", "CIA Advantage SatelliteHL.Leak Test:Channel", null, "SeqVar_Channel");
            FixChromeleonName("CIA Advantage-HL.Leak Test", "CIA Advantage-HL.Leak Test:Channel", null, "SeqVar_Channel");
            FixChromeleonName("airserver xr 3.Sample Channel Leak Test", "airserver xr 3.Sample Channel Leak Test:Channel", null, "SeqVar_Channel");
            FixChromeleonName("airserver xr 8.Sample Channel Leak Test", "airserver xr 8.Sample Channel Leak Test:Channel", null, "SeqVar_Channel");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", "securetdq modes.SecureTDQ Tube Desorption:DesorbTube", null, "SeqVar_DesorbTube");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Conditioning", "securetdq modes.SecureTDQ Tube Conditioning:DesorbTube", null, "SeqVar_DesorbTube");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", "securetdq modes.SecureTDQ Tube Desorption:DesorbInstrument", null, "SeqVar_DesorbInstrument");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Conditioning", "securetdq modes.SecureTDQ Tube Conditioning:DesorbInstrument", null, "SeqVar_DesorbInstrument");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", "securetdq modes.SecureTDQ Tube Desorption:TrapRecollect", null, "SeqVar_TrapRecollect");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", "securetdq modes.SecureTDQ Tube Desorption:TrapRecollectTube", null, "SeqVar_TrapRecollectTube");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", "securetdq modes.SecureTDQ Tube Desorption:TrapRecollectInstrument", null, "SeqVar_TrapRecollectInstrument");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", "securetdq modes.SecureTDQ Tube Desorption:InletRecollect", null, "SeqVar_InletRecollect");
            FixChromeleonName("securetdq modes.SecureTDQ Tube Desorption", "securetdq modes.SecureTDQ Tube Desorption:InletRecollectTube", null, "SeqVar_InletRecollectTube");
        }

        private void AddSequenceVariableReferences()
        {
            // ToList is needed because each AddOrUpdate adds to the collection being filtered.
            foreach (var propertyEntry in Properties.MethodPropertyEntries.Where(p => p.ChromeleonName.StartsWith("SeqVar_")).ToList())
            {
                // Create a variant property pointing to the sequence variable
                Properties.AddOrUpdate(MethodPropertyEntry.CreateSequenceVariableReferenceProperty(propertyEntry));
            }
        }
        #endregion Chromeleon compatibility fixes

        #region Audit Data is different from the data that was originally sent

        /// <summary>
        /// Issues one warning when anything differs, then logs each changed property's value and
        /// reports each changed command with the line that was sent.
        /// </summary>
        private void CheckForModifiedMethodAndReport(IProgramSteps sentMethod, IProgramSteps newMethod)
        {
            var modifiedProperties = CheckForModifiedMethodProperties(sentMethod, newMethod);
            var modifiedCommands = CheckForModifiedMethodCommands(sentMethod, newMethod);

            // The warning is issued once no matter how many items differ.
            if (modifiedProperties.Count > 0 || modifiedCommands.Count > 0)
            {
                Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_WARNING,
                    ErrorMessages.MethodChangedDuringOverlap);
            }

            // Log the values of the modified properties

            foreach (var modifiedProperty in modifiedProperties)
            {
                // Each changed property logs its current value.
                modifiedProperty.LogValue();
            }

            foreach (var modifiedCommand in modifiedCommands)
            {
                // An empty sent line means the command was not in the sent method.
                if (String.IsNullOrEmpty(modifiedCommand.SentCommandLine))
                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_WARNING,
                        string.Format(ErrorMessages.CommandNotSent, modifiedCommand.Command.Name));
                else
                    Driver.MainDevice.AuditMessage(Config.AUDITLEVEL_WARNING,
                        string.Format(ErrorMessages.CommandWasSent, modifiedCommand.SentCommandLine));

            }
        }

        /// <summary>
        /// Commands from both methods are compared by their rendered command line, using the first
        /// step per command in each.
        /// </summary>
        private List<ModifiedMethodCommand> CheckForModifiedMethodCommands(IProgramSteps sentMethod, IProgramSteps newMethod)
        {
            // Union of commands programs steps in each method
            HashSet<ICommand> allCommands = new HashSet<ICommand>();

            List<ICommandStep> sentCommands = sentMethod.OfType<ICommandStep>().ToList();
            List<ICommandStep> newCommands = newMethod.OfType<ICommandStep>().ToList();

            foreach (var commandStep in newCommands)
            {
                allCommands.Add(commandStep.Command);
            }

            foreach (var commandStep in sentCommands)
            {
                allCommands.Add(commandStep.Command);
            }

            List<ModifiedMethodCommand> modifiedCommands = new List<ModifiedMethodCommand>();

            foreach (var command in allCommands)
            {
                var sentCommand = sentCommands.FirstOrDefault(st => st.Command == command);
                var newCommand = newCommands.FirstOrDefault(st => st.Command == command);

                // A command missing from one method renders as an empty string, so it always
                // counts as changed.
                string sentCommandLine = GetCommandLine(sentCommand);
                string newCommandLine = GetCommandLine(newCommand);

                // Example: Inject with Volume 10 in the sent method and 20 in the new one gives
                // different lines, and the sent line is kept.
                if (sentCommandLine != newCommandLine)
                {
                    modifiedCommands.Add(new ModifiedMethodCommand { Command = command, SentCommandLine = sentCommandLine });
                }
            }

            return modifiedCommands;
        }

        /// <summary>
        /// Renders the name and the double and int parameter values; other parameter types are left
        /// out, as are null values.
        /// </summary>
        private string GetCommandLine(ICommandStep commandStep)
        {
            var sb = new StringBuilder();

            List<string> parameters = new List<string>();

            if (commandStep != null && commandStep.Command != null)
            {
                sb.Append(commandStep.Command.Name);

                foreach (var parameter in commandStep.Command.Children)
                {
                    IDoubleParameter doubleParameter = parameter as IDoubleParameter;
                    IIntParameter intParameter = parameter as IIntParameter;

                    if (doubleParameter != null)
                    {
                        IDoubleParameterValue doubleParamValue = commandStep.ParameterValue(doubleParameter) as IDoubleParameterValue;

                        if (doubleParamValue != null && doubleParamValue.Value != null)
                        {
                            // The fixed-point format uses the parameter's digits. Example: Digits
                            // 2 and value 1.5 give "1.50".
                            string formatstring = string.Format("F{0:D}", doubleParameter.DataType.Digits);

                            parameters.Add(FormatParameter(doubleParameter.Name,
                                ((double)doubleParamValue.Value).ToString(formatstring, System.Globalization.CultureInfo.InvariantCulture),
                                doubleParameter.DataType.Unit));
                        }
                    }
                    else if (intParameter != null)
                    {
                        IIntParameterValue intParamValue = commandStep.ParameterValue(intParameter) as IIntParameterValue;

                        if (intParamValue != null && intParamValue.Value != null)
                        {
                            // Ints with a matching named value show the name without a unit.
                            var namedValue = intParameter.DataType.NamedValues.FirstOrDefault(nv => nv.Value == intParamValue.Value);

                            if (namedValue != null)
                                parameters.Add(FormatParameter(intParameter.Name, namedValue.Name, null));
                            else
                                parameters.Add(FormatParameter(intParameter.Name,
                                    ((int)intParamValue.Value).ToString(System.Globalization.CultureInfo.InvariantCulture),
                                    intParameter.DataType.Unit));
                        }
                    }
                }

                if (parameters.Count > 0)
                {
                    // Parameters are joined with commas after one space.
                    sb.Append(" " + string.Join(",", parameters.ToArray()));
                }
            }

            return sb.ToString();
        }

        private string FormatParameter(string name, string value, string unit)
        {
            // The resource with a unit slot is used only when a unit exists.
            return string.Format(string.IsNullOrEmpty(unit) ? Resources.FormatParameter : Resources.FormatParameterUnit, name, value, unit);
        }

        /// <summary>
        /// Returns every property assigned in only one of the methods, plus those assigned in both
        /// with different values.
        /// </summary>
        private HashSet<IProperty> CheckForModifiedMethodProperties(IProgramSteps sentMethod, IProgramSteps newMethod)
        {
            // Union of properties from assignment steps in each method
            HashSet<IProperty> allProperties = new HashSet<IProperty>();

            List<IPropertyAssignmentStep> sentSteps = sentMethod.OfType<IPropertyAssignmentStep>().ToList();
            List<IPropertyAssignmentStep> newSteps = newMethod.OfType<IPropertyAssignmentStep>().ToList();

            foreach (var propertyAssignmentStep in newSteps)
            {
                allProperties.Add(propertyAssignmentStep.Property);
            }

            foreach (var propertyAssignmentStep in sentSteps)
            {
                allProperties.Add(propertyAssignmentStep.Property);
            }

            HashSet<IProperty> modifiedProperties = new HashSet<IProperty>();

            foreach (var prop in allProperties)
            {
                var sentStep = sentSteps.FirstOrDefault(st => st.Property == prop);
                var newStep = newSteps.FirstOrDefault(st => st.Property == prop);

                // The property is only assigned in one of the methods
                if (sentStep == null || newStep == null)
                {
                    // An assignment present in one method only counts as modified.
                    modifiedProperties.Add(prop);
                }
                else if (prop is IDoubleProperty)
                {
                    // Doubles differing by more than 0.00001 count as modified; when either value
                    // is null they do not.
                    var sentValue = sentStep.Value as IDoublePropertyValue;
                    var newValue = newStep.Value as IDoublePropertyValue;

                    // Add logging value if it has been changed
                    if (sentValue.Value != null && newValue.Value != null
                        && Math.Abs((double)sentValue.Value - (double)newValue.Value) > 0.00001)
                        modifiedProperties.Add(prop);
                }
                else if (prop is IIntProperty)
                {
                    // Ints compare exactly; a null on either side is not reported.
                    var sentValue = sentStep.Value as IIntPropertyValue;
                    var newValue = newStep.Value as IIntPropertyValue;

                    // Add logging value if it has been changed
                    if (sentValue.Value != null && newValue.Value != null
                        && (int)sentValue.Value != (int)newValue.Value)
                        modifiedProperties.Add(prop);
                }
                else if (prop is IStringProperty)
                {
                    // Strings compare by value, so null against text counts as a change.
                    var sentValue = sentStep.Value as IStringPropertyValue;
                    var newValue = newStep.Value as IStringPropertyValue;

                    // Add logging value if it has been changed
                    if (sentValue.Value != newValue.Value)
                        modifiedProperties.Add(prop);
                }
            }

            return modifiedProperties;
        }
        #endregion Audit Data is different from the data that was originally sent

        /// <summary>
        /// SentCommandLine is empty when the command was not in the sent method.
        /// </summary>
        class ModifiedMethodCommand
        {
            public ICommand Command { get; set; }

            public string SentCommandLine { get; set; }
        }

        // The order of this list determines the parameter order of the ExecuteMethod command.
        static ExecuteMethodParameter[] s_ExecuteMethodParameters = {
                    new ExecuteMethodParameter("Tubes", "SeqVar_Tube", Resources.TubesHelpText),
                    new ExecuteMethodParameter("Channels", "SeqVar_Channel", Resources.ChannelsHelpText),
                    new ExecuteMethodParameter("SampleGases", "SeqVar_SampleGas", Resources.SampleGasesHelpText),
                    new ExecuteMethodParameter("RecollectionTypes", "SeqVar_RecollectionType", Resources.RecollectionTypesHelpText),
                    new ExecuteMethodParameter("RecollectionTubes", "SeqVar_RecollectionTube", Resources.RecollectionTubesHelpText),
                    new ExecuteMethodParameter("StopISLow", "SeqVar_StopISLow", Resources.StopISLowHelpText),
                    new ExecuteMethodParameter("DesorbInstruments", "SeqVar_DesorbInstrument", Resources.DesorbInstrumentHelpText),
                    new ExecuteMethodParameter("DesorbTubes", "SeqVar_DesorbTube", Resources.DesorbTubeHelpText),
                    new ExecuteMethodParameter("TrapRecollects", "SeqVar_TrapRecollect", Resources.TrapRecollectHelpText),
                    new ExecuteMethodParameter("TrapRecollectInstruments", "SeqVar_TrapRecollectInstrument", Resources.TrapRecollectHelpText),
                    new ExecuteMethodParameter("TrapRecollectTubes", "SeqVar_TrapRecollectTube", Resources.TrapRecollectTubeHelpText),
                    new ExecuteMethodParameter("InletRecollects", "SeqVar_InletRecollect", Resources.InletRecollectHelpText),
                    new ExecuteMethodParameter("InletRecollectTubes", "SeqVar_InletRecollectTube", Resources.InletRecollectTubeHelpText)
        };
    }
}
