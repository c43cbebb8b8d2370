using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This interface defines the functionality available for data collecting devices. 
    /// </summary>
    [CLSCompliant(true)]
    public interface IChannel : IDevice, ISymbol
    {
        /// <summary>
        /// Gets the property through which a device may update rapidly changing signal data.
        /// </summary>
        IProperty SignalProperty { get; }

        /// <summary>
        /// Gets the attached signal factor property.
        /// </summary>        
        IDoubleProperty SignalFactorProperty { get; }

        /// <summary>
        /// Gets the retention property.
        /// </summary>
        IDoubleProperty RetentionProperty { get; }

        /// <summary>
        /// Gets the time step factor property.
        /// </summary>
        IIntProperty TimeStepFactorProperty { get; }

        /// <summary>
        /// Gets the time step divisor property.
        /// </summary>
        IIntProperty TimeStepDivisorProperty { get; }

        /// <summary>
        /// Gets the acquisition state property.
        /// </summary>
        /// <value> The acquisition state property.</value>
        IIntProperty AcquisitionStateProperty { get; }
        
        /// <summary>
        /// Gets the attached step property.
        /// </summary>
        IDoubleProperty StepProperty { get; }

        /// <summary>
        /// Gets the attached automatic step property. 
        /// </summary>
        IDoubleProperty MaxAutoStepProperty { get; }        
        
        /// <summary>
        /// Gets the attached average property.
        /// </summary>
        IIntProperty AverageProperty { get; }

        /// <summary>
        /// Gets the attached average property. This property is obsolete, since it may create ambiguous 
        /// references. Please use AverageProperty instead.
        /// </summary>
        [Obsolete("This property is obsolete. Please use AverageProperty instead.")]
        IIntProperty Average { get; }

        /// <summary>
        /// Gets the attached acquisition off command.
        /// </summary>
        ICommand AcquisitionOffCommand { get; }

        /// <summary>
        /// Gets the attached acquisition on command.
        /// </summary>
        ICommand AcquisitionOnCommand { get; }

        /// <summary>
        /// Returns and prepares the samples signal information.
        /// </summary>
        /// <param name="info">The requested info.</param>
        /// <remarks>This function is called internally and not for direct use.</remarks>
        void SetSignalInfo(string info);

        /// <summary>
        /// Adds a set of data points to the device's acquired data in the time the device has 
        /// starting acquiring data. The 'ignored' argument is point intentional and has been 
        /// introduced since the last lifetime artifacts from previous releases have been removed.
        /// </summary>
        /// <param name="ignored">Is currently ignored.</param>   
        /// <param name="data">The set of data which will be add to the acquisition.</param>
        void UpdateData(int ignored, int[] data);

        /// <summary>
        /// Adds a set of data points to the device's acquired data.
        /// </summary>
        /// <param name="data">The set of data which will be add to the acquisition.</param>
        void UpdateData(DataPoint[] data);

        /// <summary>
        /// Adds a set of data points to the device's acquired data.
        /// </summary>
        /// <param name="data">The set of data which will be add to the acquisition.</param>
        void UpdateDataEx(DataPointEx[] data);

        /// <summary>
        /// Adds a set of data points to the device's acquired data.
        /// </summary>
        /// <param name="data">The set of data which will be add to the acquisition.</param>
        void UpdateDataEx(DataPointInt64[] data);


        /// <summary>
        /// This event is raised once the acquisition of a device is done. 
        /// </summary>
        event DataFinishedEventHandler OnDataFinished;

        /// <summary>
        /// This function must be called by the device when data acquisition is completed,
        /// which will trigger the OnDataFinished callback.
        /// </summary>
        void NoMoreData();


        /// <summary>
        /// Adds a property, which is automatically becoming an element of the channel info.
        /// </summary>
        /// <param name="property">The property which becomes an element of the channel info.</param>
        void AddPropertyToChannelInfo(IProperty property);


        /// <summary>
        /// Gets or sets the physical quantity of the channel, e.g. 
        /// Absorbance, Fluorescence, Electric potential, etc. With an empty string, no 
        /// unit will be shown.
        /// </summary>
        /// <value>
        /// The physical quantity e.g. 
        /// stored as enumeration value in a resource file:
        /// Absorbance , Charge, Charge density, Conductivity, Conductivity difference, 
        /// Electric potential, Electric current, Fluorescence; Pressure, Relative signal, 
        /// Optical density, Resistivity, Volume, Current, Voltage or Mass
        /// </value>
        string PhysicalQuantity { get; set; }

        /// <summary>
        /// Gets or sets if the channel needs to use Chromeleons Integrator, i.e. the data arrives at 
        /// an artifical integration rate.
        /// </summary>
        /// <value>True if the channel needs to use the Chromeleon Event Integrator for elaboration.</value>
        bool NeedsIntegration { get; set; }

        /// <summary>
        /// Instruct's the data system to attach a Noise/Drift calculator.
        /// </summary>
        /// <param name="defaultNoiseLimit">The default noise limit.</param>
        /// <param name="defaultDriftLimit">The default drift limit.</param>
        /// <param name="noiseMinimum">Tells the minimum value for the noise uncertainty column.</param>
        /// <param name="noiseMaximum">Tells the maximum value for the noise uncertainty column.</param>
        /// <param name="noiseDigits">Tells the valid digits for the noise uncertainty column.</param>
        /// <param name="driftMinimum">The minimum value for the drift uncertainty column.</param>
        /// <param name="driftMaximum">The maximum value for the drift uncertainty column.</param>
        /// <param name="driftDigits">Tells the valid digits for the drift uncertainty column.</param>
        void CreateNoiseDriftCalculator(double defaultNoiseLimit, double defaultDriftLimit,
                                        double noiseMinimum, double noiseMaximum, long noiseDigits,
                                        double driftMinimum, double driftMaximum, long driftDigits);

        /// <summary>
        /// Instruct's the data system to attach a pump ripple calculator.
        /// </summary>
        /// <param name="thresholdSignal">The threshold signal for a ripple calculation.</param>
        /// <param name="defaultRippleLimit">The default ripple limit.</param>        
        /// <param name="rippleMin">The minimum value for the ripple uncertainty column.</param>
        /// <param name="rippleMax">The maximum value for the ripple uncertainty column.</param>
        /// <param name="rippleDigits">Tells the valid digits for the ripple uncertainty column.</param>
        void CreatePumpRippleCalculator(double thresholdSignal, double defaultRippleLimit,
                                        double rippleMin, double rippleMax, long rippleDigits);

        /// <summary>
        /// Instruct's the data system to attach a Linearity calculator.
        /// </summary>
        /// <param name="defaultLinearityLimit">The default linearity limit.</param>
        /// <param name="defaultSlopeLimit">The default slope limit.</param>
        /// <param name="linearityMin">Tells the minimum value for the linearity uncertainty column.</param>
        /// <param name="linearityMax">Tells the maximum value for the linearity uncertainty column.</param>
        /// <param name="linearityDigits">Tells the valid digits for the linearity uncertainty column.</param>
        /// <param name="slopeMin">The minimum value for the slope uncertainty column.</param>
        /// <param name="slopeMax">The maximum value for the slope uncertainty column.</param>
        /// <param name="slopeDigits">Tells the valid digits for the slope uncertainty column.</param>
        /// <param name="segmentDuration">The duration of a segment.</param>
        /// <param name="numberOfSegments">If no control property with a ramp is used (old devices), specify the number of segments.</param>
        void CreateLinearityCalculator(double defaultLinearityLimit, double defaultSlopeLimit,
                                       double linearityMin, double linearityMax,
                                       Int32 linearityDigits, double slopeMin, double slopeMax,
                                       Int32 slopeDigits, double? segmentDuration,
                                       int? numberOfSegments);

        /// <summary>
        /// Instruct's the data system to attach a pump pressure channel linearity calculator.
        /// </summary>
        /// <param name="linearityMin">Tells the minimum value for the linearity uncertainty column.</param>
        /// <param name="linearityMax">Tells the maximum value for the linearity uncertainty column.</param>
        /// <param name="linearityDigits">Tells the valid digits for the linearity uncertainty column.</param>
        /// <param name="slopeMin">The minimum value for the slope uncertainty column.</param>
        /// <param name="slopeMax">The maximum value for the slope uncertainty column.</param>
        /// <param name="slopeDigits">Tells the valid digits for the slope uncertainty column.</param>
        /// <param name="segmentDuration">The duration of a segment.</param>
        /// <param name="numberOfSegments">If no control property with a ramp is used (old devices), specify the number of segments.</param>
        void CreatePressureChannelLinearityCalculator(double linearityMin, double linearityMax,
                                                      int linearityDigits, double slopeMin,
                                                      double slopeMax, int slopeDigits,
                                                      double? segmentDuration,
                                                      int? numberOfSegments);
    }
}
