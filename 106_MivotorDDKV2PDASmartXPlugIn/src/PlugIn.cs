/*
 * Builds the Smart Startup and Smart Shutdown configuration for the PDA detector. Initialize
 * constructs a SmartStartup and a SmartShutdown, and each constructor registers the device,
 * creates settings nodes and adds components or tasks through the host plug-in. SmartStartup first
 * creates the standard UV detector component. It then overrides the noise and drift defaults, adds
 * minimum lamp intensity settings and registers autozero and wavelength calibration tasks.
 * WavelengthCalibrationTask registers a calibration stage and writes the method steps. These steps
 * autozero, run a wavelength verification test, calibrate and retest when it failed, and log the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents;
using ShutdownComponents = Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

namespace Mivotor.DDK.V2.PDA.SmartXPlugIn
{
    /// <summary>
    /// SmartX API Calls for PDA-3000 PlugIn
    /// </summary>
    [DriverID(DriverID.PDA_3000)]
    [DriverID(DriverID.PDA_3000_ICS)]
    public class PlugIn : IInitSmartXPlugIn
    {
        /// <summary>
        /// Both objects are created only for the side effects of their constructors, which register
        /// everything with plugIn; no reference to them is kept.
        /// </summary>
        public void Initialize(ISmartXPlugIn plugIn)
        {
            new SmartStartup(plugIn);
            new SmartShutdown(plugIn);
        }
    }

    /// <summary>
    /// Defines Smart Shutdown behavior for PDA-3000.
    /// </summary>
    class SmartShutdown : ShutdownComponents.ShutdownStandbyComponentBase
    {
        /// <summary>
        /// Used both as the category of the settings ID and as the display name of the placeholder
        /// shutdown node.
        /// </summary>
        private const string DummyCategory = "Dummy";
        private ISymbol DeviceSymbol { get; set; }

        ISmartXSettingsNode ShutdownDeviceNode { get; set; }
        ISmartXDeviceNode StandbyDeviceNode { get; set; }

        public SmartShutdown(ISmartXPlugIn plugIn)
            : base(plugIn)
        {
            DeviceSymbol = plugIn.Symbol;

            var settingNodeID = new SettingsID(DeviceSymbol, DummyCategory);

            // Dummy setting node, only required if other components in backup node or standby node refer to it
            ShutdownDeviceNode = ShutdownSettings.CreateCategoryNode(settingNodeID, DummyCategory); 
            // Registers the device under the Detector category of the standby settings; the
            // returned node is handed to the shutdown component.
            StandbyDeviceNode = StandbySettings.RegisterDevice(DeviceCategory.Detector, DeviceSymbol);

            // Runs last because it passes both nodes assigned above to the shutdown component.
            CreateComponents();
        }

        private void CreateComponents()
        {
            new ShutdownComponents.UVDetectorDeviceComponent(this.PlugIn, DeviceSymbol, ShutdownDeviceNode, StandbyDeviceNode).CreateComponents();
        }
    }

    /// <summary>
    /// Defines SmartStartup behavior for PDA-3000.
    /// </summary>
    class SmartStartup : StartupComponentBase
    {
        private const double DefaultNoiseUpperLimit = 0.1; // PDA-3000 default AU
        private const double DefaultDriftUpperLimit = 3.0; // PDA-3000 default AU/h
        /// <summary>
        /// Shared default for both the UV and the visible lamp minimum intensity settings.
        /// </summary>
        private const double DefaultLampMinIntensity = 1000000.0; // PDA-3000 default uW

        private const DeviceCategory Category = DeviceCategory.Detector;

        /// <summary>
        /// Kept as a field so the Create methods called after construction can read its lamp nodes.
        /// </summary>
        private UVDetectorDeviceComponent m_DeviceComponent;
        private ISymbol DeviceSymbol { get; set; }
        private ISmartXSettingsNode DeviceNode { get; set; }

        public SmartStartup(ISmartXPlugIn plugIn)
            : base(plugIn.SmartStartup)
        {
            this.DeviceSymbol = plugIn.Symbol;
            
            // DeviceNode is later read inside the autozero and calibration enabler lambdas, so
            // their Selected or CanCreateSteps value is taken when the lambda runs, not here.
            DeviceNode = plugIn.SmartStartup.Settings.RegisterDevice(Category, this.DeviceSymbol);        
            m_DeviceComponent = new UVDetectorDeviceComponent(plugIn.SmartStartup, this.DeviceSymbol, DeviceNode, 
                this.GetChannels(), this.GetChannelProperties(), this.GetDeviceProperties());
            // Called before the channel settings nodes and lamp nodes are read from the component
            // below.
            m_DeviceComponent.CreateComponents();

            // Set upper default values for Noise.UpperLimit and Drift.UpperLimit
            var noiseNode = m_DeviceComponent.GetChannelSettingsNode(SymbolName.Noise_UpperLimit);
            // Both limits get UseMethodValue false and a default from the constants: noise 0.1,
            // drift 3.0.
            noiseNode.UseMethodValue = false;
            noiseNode.DefaultValue = DefaultNoiseUpperLimit;
            var driftNode = m_DeviceComponent.GetChannelSettingsNode(SymbolName.Drift_UpperLimit);
            driftNode.UseMethodValue = false;
            driftNode.DefaultValue = DefaultDriftUpperLimit;

            this.CreateLampComponents();
            this.CreateAutozeroComponents();
            this.CreateLampCalibrationComponents();
        }

        private void CreateLampComponents()
        {
            // A lamp setting is added only if the component has the lamp node and the device has
            // the intensity child as an IProperty; otherwise that lamp is skipped without error.
            if (m_DeviceComponent.UvLampNode != null)
            {
                var uvLampIntensity = this.DeviceSymbol.Child(SymbolName.UVLampIntensity) as IProperty;
                if (uvLampIntensity != null)
                {
                    this.CreateLampMinIntensityComponent(m_DeviceComponent.UvLampNode, uvLampIntensity, Properties.Resources.StartupSettingMinLampIntensity);
                }
            }

            if (m_DeviceComponent.VisLampNode != null)
            {
                var visLampIntensity = this.DeviceSymbol.Child(SymbolName.VisibleLampIntensity) as IProperty;
                if (visLampIntensity != null)
                {
                    this.CreateLampMinIntensityComponent(m_DeviceComponent.VisLampNode, visLampIntensity, Properties.Resources.StartupSettingMinLampIntensity);
                }
            }
        }

        /// <summary>
        /// Creates a property node defaulting to 1000000.0, hangs it under the given lamp node and
        /// registers a LampIntensityTask on it in ExternalControl scope; callers ignore the
        /// returned node.
        /// </summary>
        private ISmartXPropertyNode CreateLampMinIntensityComponent(ISmartXSettingsNode parentNode, IProperty property, string displayName)
        {
            var intensityMinSetting = Settings.CreatePropertyNode(property, displayName, DefaultLampMinIntensity);
            intensityMinSetting.UseMethodValue = false;
            parentNode.Children.Add(intensityMinSetting);
            Tasks.Add(new LampIntensityTask(intensityMinSetting), DeviceCategory.Detector, StartupScope.ExternalControl);
            return intensityMinSetting;
        }

        private void CreateAutozeroComponents()
        {
            // azDone is null if the child is missing or is not an INumericProperty, and it is
            // passed on as is.
            var azDone = this.DeviceSymbol.Child(SymbolName.AutoZero_Done) as INumericProperty;
            // The enabler reads DeviceNode.Selected on each call, so it follows later changes to
            // the selection; the stage is passed by the name of ExternalControl.
            var autozeroTask = new AutoZeroTask(this.DeviceSymbol, azDone, () => { return this.DeviceNode.Selected; }, SmartStartupStage.ExternalControl.ToString());
            SmartX.Tasks.Add(autozeroTask, DeviceCategory.Detector, StartupScope.ExternalControl);
        }

        private void CreateLampCalibrationComponents()
        {
            // The calibration task is enabled by the device node's CanCreateSteps, read each time
            // the task asks.
            Tasks.Add(new WavelengthCalibrationTask(this.DeviceSymbol, () => { return this.DeviceNode.CanCreateSteps; }), 
                DeviceCategory.Detector, StartupScope.ExternalControl);
        }

        /// <summary>
        /// Lazily yields the six per-channel settings, in this order, that the detector component
        /// turns into settings nodes.
        /// </summary>
        private IEnumerable<UVDetectorDeviceComponent.PropertyDescription> GetChannelProperties()
        {
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.Wavelength, Properties.Resources.StartupSettingChannelWavelength);
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.Bandwidth, Properties.Resources.StartupSettingBandwidth);
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.RefWavelength, Properties.Resources.StartupSettingRefWavelength);
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.RefBandwidth, Properties.Resources.StartupSettingRefBandwidth);
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.Noise_UpperLimit, Properties.Resources.StartupSettingNoiseLimit);
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.Drift_UpperLimit, Properties.Resources.StartupSettingDriftLimit);
        }

        /// <summary>
        /// Device-level settings: data collection rate and rise time.
        /// </summary>
        private IEnumerable<UVDetectorDeviceComponent.PropertyDescription> GetDeviceProperties()
        {
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.Data_Collection_Rate, Properties.Resources.StartupSettingDCR);
            yield return new UVDetectorDeviceComponent.PropertyDescription(SymbolName.RiseTime, Properties.Resources.StartupSettingRiseTime);
        }

        /// <summary>
        /// Only channels that have a Wavelength child are kept, so the diagnostic or calibration
        /// channels without one are left out of the channel settings.
        /// </summary>
        IEnumerable<ISymbol> GetChannels()
        {
            return DeviceSymbol.ChildrenOfType(SymbolType.Channel)
                .Where(symbol => symbol.Child(SymbolName.Wavelength) != null);
        }
    }

    /// <summary>
    /// Adds a wavelength verification and calibration sequence to the Calibration stage when its
    /// enabler returns true.
    /// </summary>
    class WavelengthCalibrationTask : ISmartXTask
    {
        /// <summary>
        /// Invoked on every CanCreateSteps read.
        /// </summary>
        private Func<bool> Enabler { get; set; }

        private ISymbol DeviceSymbol { get; set; }
        ISymbol m_DiagnosticChannel;
        ISymbol m_CalibrationChannel;

        public WavelengthCalibrationTask(ISymbol deviceSymbol, Func<bool> enabler)
        {
            this.DeviceSymbol = deviceSymbol;
            this.Enabler = enabler;
            
            // Both channels are looked up once here by name; for a device named PDA these are
            // PDA_Diagnostic and PDA_Calibration.
            m_DiagnosticChannel = DeviceSymbol.Child(DeviceSymbol.Name + SymbolName.DiagnosticChannelSuffix);
            m_CalibrationChannel = DeviceSymbol.Child(DeviceSymbol.Name + SymbolName.CalibrationChannelSuffix);
        }

        public bool CanCreateSteps
        {
            get { return this.Enabler(); }
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            var method = args.Method;
            // Every step goes into the first time step of the stage registered in OnDefineStages.
            var timeStep = args.Stage.TimeSteps[0]; // only create one time step.

            // Autozero runs first, and the next step waits on the AZ_Done path before the
            // verification test is started.
            method.AddCommandStep(timeStep, DeviceSymbol.Child(SymbolName.Autozero) as ICommand);
            method.AddSystemCommandStep(timeStep, "Wait", DeviceSymbol.Child(SymbolName.AutoZero_Done).Path);

            {
                var wlCalTest = m_DiagnosticChannel.Child(SymbolName.WavelengthVerTest) as ICommand;
                method.AddCommandStep(timeStep, wlCalTest);

                var diagnosticInProgressPath = m_DiagnosticChannel.Child(SymbolName.DiagnosticInProgress).Path;
                var wlCalPath = m_DiagnosticChannel.Child(SymbolName.WavelengthVerTestResult).Path;

                // Wait for the verification test to finish before its result is checked.
                method.AddSystemCommandStep(timeStep, "Wait", string.Format("Not {0}", diagnosticInProgressPath));

                // True only once the test has stopped and its result equals Failed, e.g. "(Not
                // X.DiagnosticInProgress) And (X.WavelengthVerTestResult = Failed)".
                var conditionExpression = string.Format("(Not {0}) And ({1} = Failed)", diagnosticInProgressPath, wlCalPath);

                // No else steps are passed; when the test passed, nothing runs between the two
                // waits.
                method.AddIfBlock(timeStep, conditionExpression, this.GetIfSteps(args), null);

                // After the if block, which may have rerun the test, waits again and logs the
                // latest result.
                method.AddSystemCommandStep(timeStep, "Wait", string.Format("Not {0}", diagnosticInProgressPath)); 
                method.AddSystemCommandStep(timeStep, "Log", wlCalPath);
            }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            // Reserves half a minute, 30 seconds, for the Calibration stage.
            args.RegisterStage(SmartStartupStage.Calibration, MethodTime.FromMinutes(0.5));
        }

        /// <summary>
        /// An iterator: the steps are created only when the if block enumerates it, in this order:
        /// calibrate, wait, retest, wait, log.
        /// </summary>
        private IEnumerable<ISymbolStep> GetIfSteps(SmartXCreateStepsArgs args)
        {
            // if the WaveLengthVerificationTest fails then run the WavelengthCalTest command on internal channel and then 
            // run the WavelengthVerificationTest again.

            yield return args.Method.CreateStep(m_CalibrationChannel.Child(SymbolName.WavelengthCal)) as ICommandStep;

            var calibrationInProgressPath = m_CalibrationChannel.Child(SymbolName.CalibrationInProgress).Path;
            yield return CreateWaitStep(args, String.Format("Not {0}", calibrationInProgressPath));

            yield return args.Method.CreateStep(m_DiagnosticChannel.Child(SymbolName.WavelengthVerTest)) as ICommandStep;

            var diagnosticInProgressPath = m_DiagnosticChannel.Child(SymbolName.DiagnosticInProgress).Path;
            yield return CreateWaitStep(args, String.Format("Not {0}", diagnosticInProgressPath));

            var wlCalPath = m_DiagnosticChannel.Child(SymbolName.WavelengthVerTestResult).Path;
            // The Log command gets the verification result path as its only parameter.
            var logStep = args.Method.CreateStep(args.Method.SymbolTable.Child("Log")) as ICommandStep;
            logStep.ParameterListExpression.Parse(wlCalPath, false);
            yield return logStep;
        }

        ISymbolStep CreateWaitStep(SmartXCreateStepsArgs args, string expression)
        {
            var waitStep = args.Method.CreateStep(args.Method.SymbolTable.Child("Wait")) as ICommandStep;

            // With a null or empty expression the Wait step is returned with no parameter.
            if (!String.IsNullOrEmpty(expression))
            {
                waitStep.ParameterListExpression.Parse(expression, false);
            }
            return waitStep;
        }
    }
}
