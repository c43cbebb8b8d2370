using System;
using Mivotor.Torrerix.Symbols;
using GC7890Helper;

namespace GC7890Driver
{
    /// <summary>
    /// Defines the possible states of a FPD detector
    /// </summary>
    internal enum FPDDetectorState
    {
        Off = 0,
        Double = 1
    }
    /// <summary>
    /// Defines the possible FlowsLite make up modes
    /// </summary>
    internal enum MakeupMode
    {
        Makeup = 0,
        Combined = 1
    }
    /// <summary>
    /// Defines the possible injectors
    /// </summary>
    internal enum InjectorType
    {
        ALS = 0,
        GAS = 1
    }
    /// <summary>
    /// Defines the possible TCD detector polarities
    /// </summary>
    internal enum TCDPolarity
    {
        Positive = 0,
        Negative = 1
    }

    /// <summary>
    /// Defines a FlowsLite module, either with flow or pressure control
    /// </summary>
    internal interface IControlDevice
    {
        /// <summary>
        /// Returns whether the program sets flow or pressure for this module; used during
        /// preflight.
        /// </summary>
        bool FlowOrPressureAreSet(PreflightEventArgs pgmContext);
        bool hasPressureControl { get; }
        bool hasFlowControl { get; }
    }

    // Combined inferface used to initialize the injector
    internal interface IInjector
    {
        InjectorType Type { get; }
        bool InjectCommandFound(CompareProgramEventHandlerArgs args);
    }

    /// <summary>
    /// Defines a FlowsLite module with flow control
    /// </summary>
    internal interface IFlowControlDevice : IControlDevice
    {
        CmDoubleSymbol FlowNom { get; }
        CmOnOffSymbol FlowCtrl { get; }
    }

    /// <summary>
    /// Defines a FlowLite module with pressure control
    /// </summary>
    internal interface IPressureControlDevice : IControlDevice
    {
        CmDoubleSymbol PressNom { get; }
        CmOnOffSymbol PressCtrl { get; }
    }

    // Defines a delegate used for dependend properties
    internal delegate void DependendPropertyCallback(BaseCmSymbol SenderSymbol, PreflightData Data, object InvocationValue, bool bIsRamp);


    /// <summary>
    /// Defines the possible status of a flow module or a pressure regulated inlet
    /// </summary>
    public enum PneumaticStatus
    {
        /// <summary>
        /// Numeric values follow the order reported by the instrument and must not be renumbered.
        /// </summary>
        Unknown = 0,
        NotPresent = 1,
        NotReady = 2,
        PressureNotReady = 3,
        FlowNotReady = 4,
        ReadyOn = 5,
        ReadyOff = 6
    }
    /// <summary>
    /// Defines the possible status of a thermal zone like the detector or the oven
    /// </summary>
    public enum ThermalZoneStatus
    {
        /// <summary>
        /// NotPresent is an error, while Off only means the device is not in use in the current
        /// configuration.
        /// </summary>
        Unknown = 0,	// no state
        NotPresent = 1,	// hardware inventory does not contain device; error
        Off = 2,		// device not available in current configuration, e.g. detector not coupled
        NotReady = 3,	// device online but not ready
        Ready = 4		// device online and ready
    }
    /// <summary>
    /// Defines the possible status of the detector signal
    /// </summary>
    public enum DetectorSignalStatus
    {
        /// <summary>
        /// Ok is 1 and every value above it is an error; values are fixed and must not be
        /// renumbered.
        /// </summary>
        Unknown = 0,
        Ok = 1,
        ErrorADCOffset = 2,
        ErrorIgnitor = 3,
        ErrorHighVoltage = 4,
        ErrorADCReference = 5,
        ErrorBeadVoltage = 6,
        ErrorBeadOverCurrent = 7,
        ErrorBeadUnderCurrent = 8,
        ErrorBridgeVoltage = 9,
        ErrorSwitchValve = 10,
        ErrorFilamentVoltage = 11,
        ErrorSignalBoardDead = 12,
        ErrorEPCShutdown = 13,
        ErrorEPCDead = 14,
        ErrorEPCPulserHigh = 15,
        ErrorEPCPulserLow = 16
    }
    /// <summary>
    /// Delegate used to report a changed value of an integer property.
    /// </summary>
    /// <param name="property">Symbol with OnValue= enumeration defined</param>
    /// <param name="newValue">provide the real new value of the instrument for the symbol</param>
    internal delegate void PropertyUpdated(IIntProperty property, int newValue);

    /// <summary>
    /// Event used by the Status Manager to provide some information by the Manager
    /// This delegate is defined as "bool StatusManagerStatusHandler(object NewStatusObject)"
    /// </summary>
    /// <param name="NewStatusObject">is retrieved from Status Manager that it sets a alternate status element</param>
    public delegate bool StatusManagerStatusHandler(object NewStatusObject);
}
