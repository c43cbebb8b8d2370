/*
 * Describes a GC configuration as plain serializable data. ModuleConfig holds what every module
 * shares (name, position, index, use flags, serial number and firmware), and each kind of module
 * derives from it to add its own settings. PropertyConfig gives the range, default and digits of
 * one settable value. The enums name the choices those settings take, and each has a zero member
 * None, so a property that was never set reads as None. GcConfig is the abstract root of a stored
 * configuration and leaves cloning to derived types, while ModuleConfig clones through
 * DeepCopyHelper.
 */
using System;

namespace GcUtils.ConfigurationHelper
{
    /// <summary>Position of a GC module; Front and Back are the two main positions (bits 0 and 1).</summary>
    public enum Location
    {
        /// <summary>
        /// None is zero, the default of any Location property, so a module whose position was never
        /// set reads as None. The other values are single bits and can be ORed together.
        /// </summary>
        None = 0,
        Front = 1,
        Back = 2,
        Auxiliary_Left = 4,
        Auxiliary_Right = 8
    }

    /// <summary>
    /// No values are given, so members number from zero in declaration order, as in the enums
    /// below. Inserting a member shifts the numeric value of every member after it.
    /// </summary>
    public enum InletType
    {
        None,
        SSL_S1177,
        PTV,
        Packed,
        OnColumn
    }

    public enum DetectorType
    {
        None,
        FID,
        TCD,
        ECD,
        NPD,
        FPD,
        GDI,
        PDD,
        GENERIC
    }

    public enum GasType
    {
        None,
        Nitrogen,
        Hydrogen,
        Helium,
        Air,
        Argon,
        ArgonMethane
    }

    public enum CryoGasType
    {
        None,
        CarbonDioxide,
        LiquidNitrogen
    }

    /// <summary>One module of a GC configuration (oven, inlet, column, detector, relay, aux module ...).</summary>
    [Serializable]
    public class ModuleConfig : ICloneable
    {
        public string ModuleName { get; set; }

        public Location Location { get; set; }

        public int Index { get; set; }

        public bool IsUsed { get; set; }

        public bool HasEpc { get; set; }

        public string SerialNumber { get; set; }

        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Virtual so that a derived config can clone differently. The base hands the whole object
        /// to DeepCopyHelper.DeepCopy rather than copying member by member.
        /// </summary>
        public virtual object Clone()
        {
            return DeepCopyHelper.DeepCopy(this);
        }
    }

    /// <summary>Range and resolution of one settable value of a module.</summary>
    [Serializable]
    public class PropertyConfig
    {
        public double Min { get; set; }

        public double Max { get; set; }

        public double Default { get; set; }

        public int Digits { get; set; }
    }

    [Serializable]
    public class SignalConfig
    {
        public string Name { get; set; }

        public double DataRate { get; set; }

        public PropertyConfig DataRateConfig { get; set; }
    }

    [Serializable]
    public class OvenConfig : ModuleConfig
    {
        /// <summary>
        /// OvenConfig and InletConfig each declare their own HasCryogenics and TemperatureConfig;
        /// they are not shared through the base class.
        /// </summary>
        public bool HasCryogenics { get; set; }

        public PropertyConfig TemperatureConfig { get; set; }
    }

    [Serializable]
    public class InletConfig : ModuleConfig
    {
        public InletType Type { get; set; }

        public GasType UsedGasType { get; set; }

        public bool SupportsBackFlush { get; set; }

        public bool SupportsHeConservation { get; set; }

        public bool HasGasSamplingValve { get; set; }

        public bool HasCryogenics { get; set; }

        public PropertyConfig TemperatureConfig { get; set; }

        public PropertyConfig PressureConfig { get; set; }

        public PropertyConfig FlowConfig { get; set; }
    }

    [Serializable]
    public class DetectorConfig : ModuleConfig
    {
        public DetectorType Type { get; set; }

        public GasType SelectedMakeUpFlowGasType { get; set; }

        public GasType SelectedFuelFlowGasType { get; set; }

        public GasType SelectedUtilFlowGasType { get; set; }

        public PropertyConfig TemperatureConfig { get; set; }
    }

    [Serializable]
    public class ColumnConfig : ModuleConfig
    {
        public double Length { get; set; }

        public double InnerDiameter { get; set; }

        public double FilmThickness { get; set; }
    }

    /// <summary>
    /// Adds nothing, so a relay carries only the ModuleConfig members and its type alone marks what
    /// kind of module it is.
    /// </summary>
    [Serializable]
    public class RelayConfig : ModuleConfig
    {
    }

    [Serializable]
    public class AuxTemperatureConfig : ModuleConfig
    {
        public PropertyConfig TemperatureConfig { get; set; }
    }

    [Serializable]
    public class AuxPressureConfig : ModuleConfig
    {
        public GasType UsedCarrierGas { get; set; }

        public PropertyConfig PressureConfig { get; set; }
    }

    /// <summary>Stored configuration of a whole GC; ConfigVersion tells which layout it has.</summary>
    [Serializable]
    public abstract class GcConfig : ICloneable
    {
        public int ConfigVersion { get; set; }

        /// <summary>
        /// Abstract, so every derived configuration must supply its own copy; unlike ModuleConfig,
        /// there is no shared implementation to fall back on.
        /// </summary>
        public abstract object Clone();
    }
}
