using System;
using System.Xml.Serialization;
namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Defines the interface that is common to all symbols that have children, that is all
	/// symbols that can be Drivers or Devices.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IDevice : ISymbol
	{
		/// <summary>
		/// This is a special case of time table namespace. It registeres the devices
		/// that belong to the instrument - the one that are replaced at instrument
		/// update
		/// </summary>
		long InstrumentMap { get; }

		/// <summary>
		/// Writes a message with the given audit level to the audit trail.
		/// </summary>
		void AuditMessage( AuditLevel auditLevel, string messageText );

		/// <summary>
		/// Writes a message with the given audit level and resource id to the audit trail.
		/// </summary>
		void AuditMessage( AuditLevel auditLevel, string messageText, string resourceId );

		/// <summary>
		/// Setting a parent device. Used in combined drivers/devices that have to point to
		/// their parent. Critical for combined device two-pass execution engine. Do not 
		/// use.
		/// </summary>
		/// <remarks>This method is obsolete as of Chromeleon 7.2. Calls to this method are just ignored.</remarks>
		[Obsolete]
		void SetOwner( IDevice owner );

		/// <summary>
		/// Overloads differ only by the type object passed, so the type interface chosen decides
		/// whether an int, double or string property is created.
		/// </summary>
		IIntProperty CreateProperty( string name, string helpText, ITypeInt symType );
		IDoubleProperty CreateProperty( string name, string helpText, ITypeDouble symType );
		/// <summary>
		/// Creates an int property whose two named states are given by text0 and text1; compare
		/// ITypeInt.Boolean, where Minimum and Maximum are 0 and 1.
		/// </summary>
		IIntProperty CreateBooleanProperty( string name, string helpText, string text0, string text1 );
		IStringProperty CreateProperty( string name, string helpText, ITypeString symType );
		/// <summary>
		/// A command has no value type; drivers react to it through its own events rather than a
		/// property setter.
		/// </summary>
		ICommand CreateCommand( string name, string helpText );

		/// <summary>
		/// Standard properties are identified by StandardPropertyID instead of a free name, so the
		/// name and help text are not supplied by the driver.
		/// </summary>
		IIntProperty CreateStandardProperty( StandardPropertyID id, ITypeInt symType );
		IDoubleProperty CreateStandardProperty( StandardPropertyID id, ITypeDouble symType );
		IStringProperty CreateStandardProperty( StandardPropertyID id, ITypeString symType );
		/// <summary>
		/// The id comes from StandardCommandID; Count is the last member and looks like a count of
		/// the values before it rather than a command.
		/// </summary>
		ICommand CreateStandardCommand( StandardCommandID id );

		/// <summary>
		/// A struct groups properties under one symbol; its members are created through IStruct,
		/// not through this device.
		/// </summary>
		IStruct CreateStruct( string name, string helpText );

		/// <summary>
		/// For drivers that handle more than one instrument, RegisterLicenseFeatureEx takes an
		/// additional sub feature.
		/// </summary>
		void RegisterLicenseFeature( LicenseFeature feature );

		/// <summary>
		/// Allows a driver that handles more than one instrument to proper register for instrument specific
		/// functionality.
		/// </summary>
		/// <param name="feature">One of the license features to register for.</param>
		/// <param name="subFeature">For some features one needs to specify a sub feature. Take from the specific device APIs</param>
		void RegisterLicenseFeatureEx( LicenseFeature feature, long subFeature );

		/// <summary>
		/// Latch and sync events fire during execution; the Preflight counterparts below fire for
		/// the same steps during preflight.
		/// </summary>
		event RuntimeEventHandler OnLatch;
		event RuntimeEventHandler OnSync;
		/// <summary>
		/// Do not use! Broadcast is being replaced by properties
		/// </summary>
		event BroadcastEventHandler OnBroadcast;
		/// <summary>
		/// Receives the time table for the program so the driver can read the planned property
		/// changes over time.
		/// </summary>
		event SetTimeTableEventHandler OnSetTimeTable;
		/// <summary>
		/// Begin and End bracket a preflight; a blob added in between raises OnPreflightBlobAdded.
		/// </summary>
		event PreflightEventHandler OnPreflightBegin;
		event PreflightEventHandler OnPreflightBlobAdded;
		event PreflightEventHandler OnPreflightEnd;
		/// <summary>
		/// Raised when preflight results are handed over to the run, so state gathered in preflight
		/// can be carried into execution.
		/// </summary>
		event PreflightEventHandler OnTransferPreflightToRun;
		event PreflightEventHandler OnPreflightLatch;
		event PreflightEventHandler OnPreflightSync;
		event BroadcastEventHandler OnPreflightBroadcast;
		/// <summary>
		/// These are the preflight counterparts of OnLatch, OnSync, OnBroadcast and OnSetTimeTable
		/// declared above.
		/// </summary>
		event SetTimeTableEventHandler OnPreflightSetTimeTable;

		/// <summary>
		///  Do not use! Spectrum support is being replaced by property support
		/// </summary>
		ISpectrumWriter CreateSpectrumWriter();
		/// <summary>
		/// Returns the extended writer, which adds scan axis and signal quantity settings to the
		/// plain spectrum writer.
		/// </summary>
		ISpectrumWriterExt CreateSpectrumWriterExt();

		/// <summary>
		/// Register as a handler for actions associated to injections.
		/// </summary>
		/// <param name="tInjectionVolume">Type for injection volume. Black for undefined</param>
		/// <param name="tInjectionPosition">Type Injection Position. Black for undefined</param>
		/// <returns>Handler with properties and commands for injection control</returns>
		IInjectHandler CreateInjectHandler(ITypeDouble tInjectionVolume, ITypeInt tInjectionPosition );

		/// <summary>
		/// Register as a critical flow generating device. Provide numbers of flow properties
		/// and equate properties. threr is a special support of handling of flow ramps
		/// and status changes that must occur immediately.
		/// </summary>
		/// <param name="tFlow">Type for flow properties. Black for undefined units</param>
		/// <param name="numberOfComponents">Number of separately generated flow component.
		/// This is the number of component flowmeter properties if any.</param>
		/// <param name="percentDigits">The number of digits to be used for equates.
		/// Zero allows for equates with integral steps of percent.1.0.5 - equates in 1% steps
		/// with additional 0.5% adjustments is the number for the flexible high precision equates 
		/// for 130 and 140 to use. 2 means equates in increments of 0.01%</param>
		/// <returns>Handler with flow control support</returns>
		IFlowHandler CreateFlowHandler (ITypeDouble tFlow, int numberOfComponents, int percentDigits );

		/// <summary>
		/// Register as a critical flow generating device even though the solvent components are
		/// actually unknown to the driver. This interface brings the support for supporting
		/// critical behavior of fow switching with equate properties providing the freedom to
		/// ignore default properties.
		/// </summary>
		/// <param name="tFlow">Type for flow properties. Black for undefined units</param>
		/// <param name="numberOfComponents">Number of separately generated flow component.
		/// This is the number of component flowmeter properties if any.</param>
		/// <param name="percentDigits">The number of digits to be used for equates.
		/// Zero allows for equates with integral steps of percent.1.0.5 - equates in 1% steps
		/// with additional 0.5% adjustments is the number for the flow high precision equates 
		/// for 130 and 140 to use. 2 means equates in increments of 0.01%</param>
		/// <param name="equateStringLength">The number of characters to use for the equate string.
		/// default is 8 characters in ICS 5000+. Device drivers can use a smaller entry if their
		/// details provide this possibilty.</param>
		/// <returns>Handler with flow control support</returns>
		IFlowHandler CreateFlowHandler (ITypeDouble tFlow, int numberOfComponents, int percentDigits, int equateStringLength );

		/// <summary>
		/// Support for MS devices to get a file path that they can transfer to the raw.xxx information 
		/// to Peak detectors.
		/// </summary>
		/// <returns>Handler with two public methods</returns>
		IMsRawDataSupportHandler CreateMsRawDataSupportHandler();

		/// <summary>
		/// Sometimes things need to be done at the beginning of batch preflight.
		/// </summary>
		event BatchPreflightEventHandler OnBatchPreflightBegin;
		/// <summary>
		/// Callback for preflight on sample level that happens for every device and
		/// every injection.
		/// </summary>
		event SamplePreflightEventHandler OnBatchPreflightSample;
		/// <summary>
		/// Callback for preflight of Stand alone programs.
		/// </summary>
		event BatchEntryPreflightEventHandler OnBatchPreflightStandAloneProgram;
		/// <summary>
		/// Callback for preflight of Emergency programs.
		/// </summary>
		event BatchEntryPreflightEventHandler OnBatchPreflightEmergencyProgram;
		/// <summary>
		/// Callback for preflight of Power fiailure programs.
		/// </summary>
		event BatchEntryPreflightEventHandler OnBatchPreflightPowerFailureProgram;
		/// <summary>
		/// Sometimes things need to be done at the end of batch preflight.
		/// </summary>
		event BatchPreflightEventHandler OnBatchPreflightEnd;
		/// <summary>
		/// Is called in the case of any start of an injection sequence (not only batch preflights!). If you want to do some special preparation
		// before the start of the sequence, like getting start times, this is your event.
		/// </summary>
		event SequencePreflightEventHandler OnSequenceStart;
		/// <summary>
		/// Is called in the case of any end of an injection sequence (not only batch preflights!). If you want to do some special cleanups
		/// after the end of the sequence, like resetting local variables, this is your event.
		/// </summary>
		event SequencePreflightEventHandler OnSequenceEnd;
		/// <summary>
		/// Is called in the case of any change to a sequence, including starting and ending it. If you want to do something in reaction to a changed
		/// sequence, this is your event.
		/// </summary>
		event SequenceChangeEventHandler OnSequenceChange;

		/// <summary>
		/// Command that moves the parent device to a lock out state for some number of minutes/whatever time units are.
		/// The device state is prevented from progressing to the READY state for that period of time.
		/// </summary>
		int ImmediateNotReadyHysteresis { get; set; }

		/// <summary>
		/// The property whose method event handles default setting for this device; compare
		/// IProperty.DefaultSet.
		/// </summary>
		IProperty DefaultSetProperty { get; set; }
		/// <summary>
		/// The counterpart of DefaultSetProperty for reading values; compare IProperty.DefaultGet.
		/// </summary>
		IProperty DefaultGetProperty { get; set; }

		/// <summary>
		/// Aborts the currently running sample with the given message.
		/// </summary>
		void AbortSample( string messageText );

		/// <summary>
		/// Together with TerminationTimeout, this lets a driver hold off termination for a bounded
		/// time.
		/// </summary>
		bool DelayTermination { get; set; }
		/// <summary>
		/// The limit for a delayed termination; it is an int with no unit stated here.
		/// </summary>
		int TerminationTimeout { get; set; }

		/// <summary>
		/// Writes a timed audit entry; the double overload takes unit and digits so the logged
		/// value is formatted the same way as the property.
		/// </summary>
		void AuditSetProperty( RetentionTime time, AuditLevel auditLevel, string propertyName, double value, string unit, int digits );
		void AuditSetProperty( RetentionTime time, AuditLevel auditLevel, string propertyName, int value );
		void AuditSetProperty( RetentionTime time, AuditLevel auditLevel, string propertyName, string value );
		/// <summary>
		/// Logs a gradient from start to end over the given duration using the given curve shape,
		/// rather than a single value.
		/// </summary>
		void AuditGradientStart( RetentionTime time, AuditLevel auditLevel, string propertyName, RetentionTime duration, double start, double end, string unit, int digits, GradientCurve curve );
		/// <summary>
		/// Sets which sample later audit entries belong to.
		/// </summary>
		void SetAuditContextSample( int sampleIndex );

		/// <summary>
		/// Blob ids tag preflight blob data; IRunContext.GetBlobData returns the entries for one
		/// id.
		/// </summary>
		IBlobDataID CreateBlobId( string dataTypeId );
		IBlobDataID CreateBlobId();
		/// <summary>
		/// The model number further qualifies the id when several device models share a data type
		/// id.
		/// </summary>
		IBlobDataID CreateBlobId( string modelNumber, string dataTypeId );

		/// <summary>
		/// Tray and fraction descriptions are plain strings, for example text produced by
		/// IRackLayoutDescriptionBuilder.Description.
		/// </summary>
		void WriteInjectionTrayDescription( string injectionTrayDescription );
		void WriteFractionTrayDescription( string fractionTrayDescription );
		/// <summary>
		/// Every nullable argument may be null when that quantity is unknown; start and end reasons
		/// are always given.
		/// </summary>
		void WriteTubeInformation( int? fractionID, string fractionPosition, double? fractionVolume, double? maximumVolume, double? fractionStartTime, double? fractionEndTime, FractionTriggerReason fractionStartReason, FractionTriggerReason fractionEndReason, PeakDetectorFractionInfo[] peakDetectorInfos );
	}
}
