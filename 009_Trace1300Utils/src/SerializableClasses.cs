namespace Trace1300Utils
{
    using GcUtils;
    using GcUtils.ConfigurationHelper;
    using Defines = GcUtils.Defines;
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Xml.Serialization;

    /// <summary>
    /// The XML form of each property is the enum member's name, so renaming a member of LevelSignal
    /// or EdgeSignal breaks exchanged documents. Ready, inhibit and prep-run use level signals,
    /// while remote start, start-run and end-run use edge signals.
    /// </summary>
    [Serializable]
    public class SignalSettings
    {
        public Defines.LevelSignal GCReadyOutSignal { get; set; }

        public Defines.LevelSignal InhibitReady { get; set; }

        public Defines.LevelSignal PrepRunOut { get; set; }

        public Defines.EdgeSignal RemoteStartIn { get; set; }

        public Defines.EdgeSignal StartRunOut { get; set; }

        public Defines.EdgeSignal EndRunOut { get; set; }
    }

    [Serializable]
    public class TraceOvenConfig : OvenConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        /// <summary>
        /// Left null unless set or present in the XML, like every reference-typed property in these
        /// classes.
        /// </summary>
        public PropertyConfig Timeout { get; set; }
        public PropertyConfig ReadyDelayTime { get; set; }
        public PropertyConfig TemperatureRate { get; set; }
    }

    [Serializable]
    public class TraceInletConfig : InletConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        //RampedPropertyConfig includes scale for unit kPa, psi, bar, so it is used instead of PropertyConfig
        public RampedPropertyConfig PressureProgramRateConfig { get; set; }

        public PropertyConfig FlowProgramRateConfig { get; set; }

        public PropertyConfig SplitFlowConfig { get; set; }

        public PropertyConfig GasSaverFlowConfig { get; set; }

        public PropertyConfig SeptumPurgeFlowConfig { get; set; }

        public PropertyConfig SurgePressureConfig { get; set; }

        public PropertyConfig TimeConfig { get; set; }

        public PropertyConfig HeConservationConfig { get; set; }

        public PropertyConfig PressureRateConfig { get; set; }

        public PropertyConfig InjectionPressureConfig { get; set; }

        public PropertyConfig InjectionFlowConfig { get; set; }

        public PropertyConfig EvapPressureConfig { get; set; }

        public PropertyConfig EvapRampConfig { get; set; }

        public PropertyConfig EvapTemperatureConfig { get; set; }

        public PropertyConfig EvapFlowConfig { get; set; }

        public PropertyConfig TransferPressureConfig { get; set; }

        public PropertyConfig TransferRampConfig { get; set; }

        public PropertyConfig TransferTemperatureConfig { get; set; }

        public PropertyConfig CleanRampConfig { get; set; }

        public PropertyConfig CleanTemperatureConfig { get; set; }

        public PropertyConfig CleanFlowConfig { get; set; }

        public PropertyConfig CryoThresholdConfig { get; set; }
    }

    [Serializable]
    public class Trace1300DetectorConfig : DetectorConfig
    {
        /// <summary>
        /// This is shared by every detector subclass, including GDI, PDD and Generic, which add
        /// nothing or only ADC settings.
        /// </summary>
        public SignalConfig Int64SignalConfig { get; set; }

        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }
    }

    [Serializable]
    public class GenericDetectorConfig : Trace1300DetectorConfig
    {
    }

    [Serializable]
    public class GDIConfig : Trace1300DetectorConfig
    {
        /// <summary>
        /// Nothing here ties the selected scale to the supported array, and the array is null until
        /// assigned.
        /// </summary>
        public Defines.AdcFullScale SelectedAdcFullScale { get; set; }

        public Defines.AdcFullScale[] SupportedAdcFullScales { get; set; }
    }

    [Serializable]
    public class PDDConfig : Trace1300DetectorConfig
    {
    }

    [Serializable]
    public class FIDConfig : Trace1300DetectorConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        public PropertyConfig IgnitionThreshold { get; set; }
    }

    [Serializable]
    public class NPDConfig : Trace1300DetectorConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        public PropertyConfig PolarizationVoltage { get; set; }

        public PropertyConfig SourceCurrent { get; set; }
    }

    [Serializable]
    public class TCDConfig : Trace1300DetectorConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        public PropertyConfig FilamentTemperature { get; set; }
    }

    [Serializable]
    public class ECDConfig : Trace1300DetectorConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        public PropertyConfig ReferenceCurrent { get; set; }

        public PropertyConfig PositivePulseAmplitude { get; set; }

        public PropertyConfig PositivePulseWidth { get; set; }

        public PropertyConfig NegativePulseAmplitude { get; set; }

        public PropertyConfig NegativePulseWidth { get; set; }
    }

    [Serializable]
    public class FPDConfig : Trace1300DetectorConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        public PropertyConfig IgnitionThreshold { get; set; }

        public PropertyConfig CellTemperature { get; set; }

        public PropertyConfig PmtVoltage { get; set; }
    }

    [Serializable]
    public class Trace1300AuxTemperatureConfig : AuxTemperatureConfig
    {
        /// <summary>
        /// This is an int rather than an enum, so a missing element deserializes as 0.
        /// </summary>
        public int Index { get; set; }

        public AuxHeater AuxHeaterType { get; set; }
    }

    [Serializable]
    public class AuxModuleConfig : ModuleConfig
    {
        /// <summary>
        /// The module has three fixed pressure and column slots rather than a list, so any slot the
        /// XML omits stays null.
        /// </summary>
        public int Index { get; set; }

        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        public bool Enhanced { get; set; }

        public AuxCarrierConfig AuxPressure1 { get; set; }

        public AuxCarrierConfig AuxPressure2 { get; set; }

        public AuxCarrierConfig AuxPressure3 { get; set; }

        public AuxColumnConfig AuxColumn1 { get; set; }

        public AuxColumnConfig AuxColumn2 { get; set; }

        public AuxColumnConfig AuxColumn3 { get; set; }
    }

    [Serializable]
    public class AuxCarrierConfig : AuxPressureConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        /// <summary>
        /// This is to infilrm the channel support BackFlush, enum can not be serialized good 
        /// </summary>
        public bool SupportsBackFlush { get; set; }

        public PropertyConfig FlowConfig { get; set; }

        //RampedPropertyConfig includes scale for unit kPa, psi, bar, so it is used instead of PropertyConfig
        public RampedPropertyConfig PressureProgramRateConfig { get; set; }

        public PropertyConfig FlowProgramRateConfig { get; set; }

        public int Line { get; set; }
    }

    [Serializable]
    public class ValveOvenConfig : ModuleConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        /// <summary>
        /// No constructor creates these lists, so after deserialization a list whose element is
        /// absent is null, not empty. Check for null before iterating.
        /// </summary>
        public List<RelayConfig> SupportedRelayConfigs { get; set; }

        public List<RelayConfig> InstalledRelayConfigs { get; set; }

        public List<Trace1300AuxTemperatureConfig> SupportedAuxTempConfigs { get; set; }

        public List<Trace1300AuxTemperatureConfig> InstalledAuxTempConfigs { get; set; }

        public List<Trace1300ValveConfig> InstalledValveConfigs { get; set; }
    }

    [Serializable]
    public class AuxColumnConfig : ColumnConfig
    {
        // it has to be a prototype pattern as deep copy is mplemented completely this way 
        public override object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }

        public ColumnLocation ColumnLocation { get; set; }

        public ColumnType ColumnType { get; set; }
    }

    /// <summary>
    /// None is 0, so it is the value of AuxHeaterType when the XML gives none. Members travel by
    /// name, so renaming one breaks existing XML.
    /// </summary>
    public enum AuxHeater
    {
        None,

        AuxHeater,

        TransferLine,

        ValveOven,

        HighTempValveOven,

        AuxColumnOven,

        Methanizer
    }

    [Serializable]
    //RampedPropertyConfig includes scale for unit kPa, psi, bar, so it is used instead of PropertyConfig
    public class RampedPropertyConfig : PropertyConfig
    {
        /// <summary>
        /// Each pressure unit carries its own display digits and its own minimum and maximum rate
        /// step. A reader must pick the set that matches the active unit.
        /// </summary>
        public int DigitsForPsi { get; set; }

        public int DigitsForKPa { get; set; }

        public int DigitsForBar { get; set; }

        public double MinRateStepForPsi { get; set; }

        public double MinRateStepForKPa { get; set; }

        public double MinRateStepForBar { get; set; }

        public double MaxRateStepForPsi { get; set; }

        public double MaxRateStepForKPa { get; set; }

        public double MaxRateStepForBar { get; set; }
    }

    [Serializable]
    public class Trace1300ValveConfig : RelayConfig
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and declaring the copy
        /// constructor below would otherwise remove the implicit one.
        /// </summary>
        public Trace1300ValveConfig()
        {
        }

        /// <summary>
        /// Only the seven members listed are taken from cfg. A null cfg throws
        /// NullReferenceException on the first access.
        /// </summary>
        public Trace1300ValveConfig(RelayConfig cfg)
        {
            this.FirmwareVersion = cfg.FirmwareVersion;
            this.HasEpc = cfg.HasEpc;
            this.Index = cfg.Index;
            this.IsUsed = cfg.IsUsed;
            this.Location = cfg.Location;
            this.ModuleName = cfg.ModuleName;
            this.SerialNumber = cfg.SerialNumber;

            // A RelayConfig has no valve type, so a valve built from one is always treated as
            // Switching until changed.
            this.ValveType = ValveType.Switching;
        }

        public ValveType ValveType { get; set; }
    }

    /// <summary>
    /// Column enums are serialized by name. The first member (GCOven, Front) is what an absent
    /// element yields.
    /// </summary>
    public enum ColumnLocation
    {
        GCOven,

        ValveOven,

        AuxColumnOven
    }

    public enum ColumnType
    {
        Front,

        Back,

        Aux1,

        Aux2,

        Aux3,

        Aux4,

        Aux5,

        Aux6
    }

    public enum ValveType
    {
        /// <summary>
        /// Switching is the default (0), both for the copy constructor and for XML with no
        /// ValveType element.
        /// </summary>
        Switching,

        Sampling
    }
}
