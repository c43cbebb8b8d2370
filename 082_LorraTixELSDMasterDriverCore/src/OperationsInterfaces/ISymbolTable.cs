/*
 * Declares the contract for a detector driver's symbol table: typed int, double and string
 * properties, six acquisition channels, four commands and the events that report changes to them.
 * Callers read each setting through its property and subscribe to the matching
 * SetPropertyEventHandler event to react when it changes. Each channel also has its own
 * acquisition-on, preflight and data-finished events. Error output is written to a writer that the
 * caller supplies.
 */
using System.IO;
using Mivotor.Torrerix.Symbols;

namespace LorraTix.ELSD.Master.DriverCore.OperationsInterfaces
{
    /// <summary>
    /// Every member except Error is read-only, so implementers fix the property, channel and
    /// command objects once, and consumers hold those references for as long as they use them.
    /// </summary>
    public interface ISymbolTable
    {
        /// <summary>
        /// Int settings such as this limit and the temperature nominals are each paired with a
        /// Changed event, so a subscriber can react to a new value without polling.
        /// </summary>
        IIntProperty TemperatureMaximumLimit { get; }
        event SetPropertyEventHandler TemperatureMaximumLimitChanged;
        IIntProperty ScTemperatureNominal { get; }
        event SetPropertyEventHandler ScTemperatureNominalChanged;
        /// <summary>
        /// Each temperature zone pairs an int nominal, which has a change event, with a double
        /// measured value, which has none; readers of the value must fetch it when they need it.
        /// </summary>
        IDoubleProperty ScTemperatureValue { get; }
        IIntProperty DtTemperatureNominal { get; }
        event SetPropertyEventHandler DtTemperatureNominalChanged;
        IDoubleProperty DtTemperatureValue { get; }
        IIntProperty OcTemperatureNominal { get; }
        event SetPropertyEventHandler OcTemperatureNominalChanged;
        IDoubleProperty OcTemperatureValue { get; }
        IIntProperty EtTemperatureNominal { get; }
        event SetPropertyEventHandler EtTemperatureNominalChanged;
        IDoubleProperty EtTemperatureValue { get; }
        IIntProperty Laser { get; }
        event SetPropertyEventHandler LaserChanged;
        IIntProperty GasValve { get; }
        event SetPropertyEventHandler GasValveChanged;
        IIntProperty GasValveChange { get; }
        event SetPropertyEventHandler GasValveChangeChanged;
        /// <summary>
        /// Ready, DriverMode, DetectorType, LaserNumber and AutozeroSignal declare no change event
        /// here, so this interface gives no way to subscribe to them.
        /// </summary>
        IIntProperty Ready { get; }
        IIntProperty DriverMode { get; }
        IStringProperty DetectorType { get; }
        IDoubleProperty LaserNumber { get; }
        IDoubleProperty LaserNumberChange { get; }
        event SetPropertyEventHandler LaserNumberChangeChanged;
        IIntProperty LaserPOT { get; }
        event SetPropertyEventHandler LaserPOTChanged;
        IDoubleProperty AutozeroSignal { get; }
        IIntProperty Calibration { get; }
        event SetPropertyEventHandler CalibrationChanged;
        IIntProperty FilterType { get; }
        event SetPropertyEventHandler FilterTypeChanged;
        IIntProperty Gain { get; }
        event SetPropertyEventHandler GainChanged;
        IIntProperty Beeper { get; }
        event SetPropertyEventHandler BeeperChanged;
        IIntProperty Filter { get; }
        event SetPropertyEventHandler FilterChanged;
        IIntProperty Scale { get; }
        event SetPropertyEventHandler ScaleChanged;
        IIntProperty AnalogOutput { get; }
        event SetPropertyEventHandler AnalogOutputNominalChanged;
        /// <summary>
        /// Error is the only member with a setter; assigning it replaces the whole property object,
        /// and code that kept the previous reference would still see the old instance.
        /// </summary>
        IStringProperty Error { get; set; }
        IIntProperty OverrideErrors { get; }
        event SetPropertyEventHandler OverrideErrorsChanged;
        IIntProperty OverrideReady { get; }
        event SetPropertyEventHandler OverrideReadyChanged;
        IIntProperty OverrideLaser { get; }
        event SetPropertyEventHandler OverrideLaserChanged;
        IIntProperty OverrideGasValve { get; }
        event SetPropertyEventHandler OverrideGasValveChanged;
        IIntProperty OperationMode { get; }
        event SetPropertyEventHandler OnOperationModeChanged;
        IDoubleProperty PressureValue { get; }
        IDoubleProperty PressureLowerLimit { get; }
        event SetPropertyEventHandler PressureLowerLimitChanged;
        IIntProperty PressureControl { get; }
        event SetPropertyEventHandler PressureControlChanged;
        IDoubleProperty SignalValue { get; }
        IStringProperty Firmware { get; }
        IStringProperty SerialNumber { get; }
        /// <summary>
        /// Device and the six channels below are exposed as objects; their acquisition lifecycle is
        /// signalled through the channel events further down.
        /// </summary>
        IDevice Device { get; }
        IChannel SignalChannel { get; }
        IChannel PressureChannel { get; }
        IChannel DtTemperatureChannel { get; }
        IChannel ScTemperatureChannel { get; }
        IChannel EtTemperatureChannel { get; }
        IChannel OcTemperatureChannel { get; }
        /// <summary>
        /// Each command property has a matching On…Command event of type CommandEventHandler, which
        /// gives a subscriber a hook for that command.
        /// </summary>
        ICommand CloseCOMPortCommand { get; }
        event CommandEventHandler OnCloseCOMPortCommand;
        ICommand SetAnErrorCommand { get; }
        event CommandEventHandler OnSetAnErrorCommand;
        /// <summary>
        /// Each of the six channels has both an AcqOn and an OnPreflightCommand event, so handlers
        /// for one channel are kept separate from the others.
        /// </summary>
        event CommandEventHandler SignalChannelAcqOn;
        event CommandEventHandler SignalChannelOnPreflightCommand;
        event CommandEventHandler EtTempChannelAcqOn;
        event CommandEventHandler EtTempChannelOnPreflightCommand;
        event CommandEventHandler DtTempChannelAcqOn;
        event CommandEventHandler DtTempChannelOnPreflightCommand;
        event CommandEventHandler ScTempChannelAcqOn;
        event CommandEventHandler ScTempChannelOnPreflightCommand;
        event CommandEventHandler OcTempChannelAcqOn;
        event CommandEventHandler OcTempChannelOnPreflightCommand;
        event CommandEventHandler PressureChannelAcqOn;
        event CommandEventHandler PressureChannelOnPreflightCommand;
        /// <summary>
        /// DataFinished events use their own handler type, one per channel, distinct from the
        /// command events above.
        /// </summary>
        event DataFinishedEventHandler SignalChannelDataFinished;
        event DataFinishedEventHandler EtTempChannelDataFinished;
        event DataFinishedEventHandler DtTempChannelDataFinished;
        event DataFinishedEventHandler ScTempChannelDataFinished;
        event DataFinishedEventHandler OcTempChannelDataFinished;
        event DataFinishedEventHandler PressureChannelDataFinished;

        ICommand AutoZeroCommand { get; }
        event CommandEventHandler OnAutoZeroCommand;
        ICommand ClearErrorsCommand { get; }
        event CommandEventHandler OnClearErrorsCommand;
        /// <summary>
        /// These preflight events are declared separately from LaserChanged and GasValveChanged, so
        /// code subscribed to one set receives nothing raised on the other.
        /// </summary>
        event SetPropertyEventHandler LaserPreflightSetProperty;
        event SetPropertyEventHandler GasPreflightSetProperty;
        /// <summary>
        /// The caller supplies the StreamWriter; this signature does not say whether it is flushed
        /// or closed.
        /// </summary>
        void WriteToErrorStream(StreamWriter output);
    }
}
