using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.Symbols
{

	#region StandardPropertyID enum

	/// <summary>
	/// Enumerates all standardized IDs used at the driver/instrument interface.
	/// Numeric values are identical to those define in CmInstrumentDef.h for COM/Automation
	/// understanding
	/// </summary>
	public enum StandardPropertyID
	{
		/// <summary>0 invalid, serves as end marker (use inside driver is STP_End)</summary>
		DriverID							= 0,                        // S
		/// <summary>1 S string, item model number, captured with value at time of installation</summary>
		ModelNo								= 1,						// S
		/// <summary>2 false/ true</summary>
		Connected							= 2,						// P
		/// <summary>3 string, item serial number, captured with value at time of installation</summary>
		SerialNo							= 3,						// S
		/// <summary>
		/// Value 4, with no documented type; like every entry here, its number must stay equal to
		/// the COM/Automation definition, so never renumber or reorder.
		/// </summary>
		Ready								= 4,						// P
		/// <summary>5 double, set flow</summary>
		Flow								= 5, 						// P
		/// <summary>6 double</summary>
		PercentA							= 6,						// P
		/// <summary>7 double</summary>
		PercentB							= 7,						// P
		/// <summary>8 double</summary>
		PercentC                            = 8,						// P
		/// <summary>9 double</summary>
		PercentD                            = 9,						// P
		/// <summary>10 int, in AD counts</summary>
		Signal								= 10,						// P
		/// <summary>11 double, to convert Signal to nano volts</summary>
		SignalFactor						= 11,						// P
		/// <summary>12 double</summary>
		TimeStepFactor						= 12,						// P
		/// <summary>13 double</summary>
		TimeStepDivisor						= 13,						// P
		/// <summary>14 Inactive=false/ Negotiating = 1/ Active=2</summary>
		AcquisitionState					= 14,						// P
		/// <summary>15 string/ time, current timetable seconds</summary>
		Retention							= 15,						// P
		/// <summary>16 time, duration of last 2nd latch</summary>
		Step								= 16, 						// P
		/// <summary>17 time, used to stop acq automatically</summary>
		MaxAutoStep							= 17,						// P
		/// <summary>18 double enum=float, device averages device internally</summary>
		Average								= 18,						// P
		/// <summary>19 double enum=float, out=reading-reference</summary>
		Delta_no_longer_used				= 19,						// P
		/// <summary>20 detect signal at leading edge</summary>
		Wavelength                          = 20,
		/// <summary>
		/// Value 21, no documented type; keep the explicit number because callers across the COM
		/// boundary rely on it.
		/// </summary>
		Range 								= 21,						// P
		/// <summary>22 detect signal bandwidth</summary>
		Bandwidth							= 22, 						// P
		/// <summary>23 ref leading edge</summary>
		RefWavelength						= 23,
		/// <summary>24 ref bandwidth</summary>
		RefBandwidth						= 24,						// P
		/// <summary>
		/// Values 25 to 30 carry no documentation of their type; their numbers must still stay
		/// unchanged.
		/// </summary>
		ResetValue							= 25,
		/// <summary>26 Date -> DateLocal</summary>
		ResetDate							= 26,
		/// <summary>
		/// Lower and upper limits and warnings are separate IDs 27 to 30, so a driver can expose
		/// any subset of them.
		/// </summary>
		LowerLimit							= 27,
		LowerWarning						= 28,
		UpperWarning						= 29,
		UpperLimit							= 30,

		/// <summary>31 service life expected</summary>
		Nominal								= 31,

		/// <summary>32 double, Value = monitored counter running automatically</summary>
		Value								= 32,

		/// <summary>33 double, equated monitored counter (only used for display and might be instrument dependent)</summary>
		Equate								= 33,

		/// <summary>34 double</summary>
		Min									= 34,

		/// <summary>35 double</summary>
		Max									= 35,

		/// <summary>36 service item type</summary>
		Type								= 36,

		/// <summary>37 last service date. Should be set when closing the last service issue</summary>
		LastDate							= 37,

		/// <summary>38 last operator</summary>
		LastOperator						= 38,

		/// <summary>39 double, time interval between services (in minutes)</summary>
		Interval							= 39,

		/// <summary>40 double, maximum time a service call could be delayed (in minutes)</summary>
		GracePeriod							= 40,

		/// <summary>41 double, time before service due date that the instrument should warn the user (in minutes)</summary>
		WarningPeriod						= 41,

		/// <summary>42 double, time the service warning displays (in minutes)</summary>
		Warning								= 42,

		/// <summary>43 double, the maximum time allowed between services, reports an error condition (in minutes)</summary>
		Limit								= 43,

		/// <summary>44 					injection loop volume (or used volume) in uL</summary>
		Volume								= 44,

		/// <summary>45 					int, INJECT=1, LOAD=0, position of the injection valve</summary>
		Position							= 45,

		/// <summary>
		/// Value 46, with no documented type.
		/// </summary>
		Blank								= 46,

		/// <summary>47 					minimum wavelength of device</summary>
		MinWavelength						= 47,

		/// <summary>48 					max wavelength of device</summary>
		MaxWavelength						= 48,

		/// <summary>49 					integer resolution of detector</summary>
		BunchWidth							= 49,

		/// <summary>50 					describes the physical layout of the tray</summary>
		TrayDescription						= 50,

		/// <summary>51 					boolean, driver-hosted dual injection device</summary>
		DualOperation						= 51,

		/// <summary>52 					boolean, driver-hosted dual injection share (On/Off)</summary>
		Sharable							= 52,

		/// <summary>53 					first 64bits of device spectfic status</summary>
		InstrumentStatus1					= 53,

		/// <summary>54 					second 64bits of device specific status</summary>
		InstrumentStatus2					= 54,

		/// <summary>72 					boolean 1/true=ON, 0/false=OFF, for an SRD this is vacuum status</summary>
		Fluidics							= 72,

		/// <summary>73		time the system will wait for a sharable device that is already in an active
		///		method which happens to share the device. E.g. a sample prep module which needs access to pump
		///		which is "owned" by system is useless if the pump has to wait indefinitely. Causes the wait
		///		call in Lock() to time out and present "device busy" response to the user.
		///		</summary>
		DualTimeout							= 73,

		/// <summary>74		Logging Level value for Device. Greater than CONFIG_VALUE triggers logging.</summary>
		LoggingLevel						= 74,

		/// <summary>
		/// Count gets the implicit value 75, one past LoggingLevel. It is not the number of IDs,
		/// since 55 to 71 are unused. Adding an entry before it changes its value.
		/// </summary>
		Count,

		/// <summary>The detector type of a device, a string.</summary>
		DetType								= 76,
		/// <summary>77 string, the name of the instrument module the device stands for (069)</summary>
		ModuleName								= 77,

		/// <summary>Stands for no standard ID.</summary>
		Unknown								= -1,

		// Further names the drivers, CmHelpers and the DDK runtime use for the IDs above.
		SignalProperty						= Signal,
		SignalFactorProperty				= SignalFactor,
		TimeStepFactorProperty				= TimeStepFactor,
		TimeStepDivisorProperty				= TimeStepDivisor,
		AcquisitionStateProperty			= AcquisitionState,
		RetentionProperty					= Retention,
		StepProperty						= Step,
		MaxAutoStepProperty					= MaxAutoStep,
		AverageProperty						= Average,
		ReferenceWavelength					= RefWavelength,
		ReferenceBandwidth					= RefBandwidth,
		MinimumWavelength					= MinWavelength,
		MaximumWavelength					= MaxWavelength,
		NominalValue						= Nominal,
		StdSetValue							= Nominal,
		StdGetValue							= Value,
		ActFlow								= Value,
		StdLowerLimit						= LowerLimit,
		StdUpperLimit						= UpperLimit,
		InjVol								= Volume,
		InjPosNum							= Position,
		TrayInfo							= TrayDescription,
		RackLayoutDescription				= TrayDescription,
		Description							= TrayDescription,
		GCDualOp							= DualOperation,
		GCDualShare							= Sharable,
		GCDualStatus1						= InstrumentStatus1,
		GCDualStatus2						= InstrumentStatus2,
		GCDualTimeout						= DualTimeout,
		LogLevel							= LoggingLevel,
		NumProps							= Count,
		// names the pump (071) and detector (094) drivers use
		ModelNumber = ModelNo,
		ReadyState = Ready,
		ValueActual = Value,
		ValueFastLimitLow = LowerLimit,
		ValueFastLimitHigh = UpperLimit,
		CellRange = Range,
		WavelengthProperty = Wavelength,
		BandwidthProperty = Bandwidth,
		ReferenceWavelengthProperty = RefWavelength,
		// names the extraction-module driver (091) uses
		StdModelNumber = ModelNo,
		StdSerialNumber = SerialNo,
		// names the IC driver (098) uses
		DevReady = Ready,
		SerialNumber = SerialNo,
		// names the GC driver (040) uses
		Actual = Value,
		ActualValue = Value,
		StandardProperty_Actual = Value,
		Setpoint = Nominal,
		StandardProperty_Nominal = Nominal,
		GCReady = Ready,
		ItemReady = Ready,
		STP_Ready = Ready,
		Shared = Sharable,
		// ids of their own: the driver uses their names (ToString) as property and parameter names
		DeviceType = 1000,
		STP_SampleUse = 1001,
		ItemInjectVolume = 1002,
		// names the diode-array detector driver (073) uses
		Model = ModelNo,
		Active = Value,
		LastSaveValue = Value,
		Lower = LowerLimit,
		Upper = UpperLimit,
		LastSaveDate = LastDate,
		LastSaveOperator = LastOperator,
		SaveInterval = Interval,
		SaveGracePeriod = GracePeriod,
		SaveWarningPeriod = WarningPeriod,
		SaveWarningLimit = Warning,
		SaveMaximumLimit = Limit,
		// names the library of the Vanquish driver family (042) uses
		LastQualification = LastDate,
		LastQualificationUser = LastOperator,
		QualificationIntervalLength = Interval,
		QualificationGracePeriod = GracePeriod,
		QualificationWarningLevel = WarningPeriod,
		UpperControl = Limit,
		DHPVSerialNumber = SerialNo
	}

	#endregion
}
