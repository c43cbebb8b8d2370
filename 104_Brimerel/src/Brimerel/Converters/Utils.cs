/*
 * Turns raw values from chromatography result records into readable text. Parameter names are
 * looked up in a fixed label table, and two name lists sort parameters into sample-set level and
 * channel level. A long run of Get methods each turns one enumerated integer code into its name,
 * and returns the value's own text when the code has no case. GetSamplingRateUnit turns a detector
 * unit string into a GAML unit, an axis label and a rate. All lookup state is built once by the
 * static constructor and only read afterwards, so the methods can be called in any order.
 */
namespace Brimerel.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using System.Collections;
	using System.ComponentModel;
	public static class Utils
	{
		/// <summary>
		/// Maps stored parameter names to display labels. It uses the default string comparer, so
		/// lookups are ordinal and case-sensitive. That is what lets "Monitorparameter" and
		/// "MonitorParameter", or "Usechannelmonitor" and "UseChannelMonitor", sit side by side as
		/// separate keys, each with its own entry.
		/// </summary>
		private static readonly IDictionary<string, string> ParameterLabels;
		/// <summary>
		/// Names that IsSampleSetParameter treats as belonging to the sample set as a whole. Every
		/// entry is also a key of ParameterLabels, and no entry is shared with ChannelParameters.
		/// </summary>
		private static readonly List<string> SampleSetParameters;
		/// <summary>
		/// Names that IsChannelParameter treats as per-channel or per-injection values. Every entry
		/// is also a key of ParameterLabels, and none of them appears in SampleSetParameters.
		/// </summary>
		private static readonly List<string> ChannelParameters;
		/// <summary>
		/// Runs once, before the first use of any member of Utils. If it throws, for example on a
		/// duplicate dictionary key, the type fails to initialise and every later call to Utils
		/// fails with a TypeInitializationException.
		/// </summary>
		static Utils()
		{
			// A collection initializer calls Add for each pair, so adding a key that already
			// exists throws ArgumentException here at type initialisation. Keys that differ only
			// in case are allowed. Several spellings may share one label, as "Det.Units",
			// "DetUnits" and "InjVol" do, because only the keys must be unique.
			ParameterLabels = new Dictionary<string, string>
			{
				{"2Sigma", "2 Sigma"}  
				,{"3Sigma", "3 Sigma"}  
				,{"4Sigma", "4 Sigma"}  
				,{"5Sigma", "5 Sigma"}  
				,{"AcqMethodSet", "Acquired Method Set"}  
				,{"AcquiredBy", "Acquired By"}  
				,{"AcquisitionServer", "Acquisition Server"}  
				,{"AdjRT", "AdjRT"}  
				,{"AdjustedChromType", "Adjusted Chrom Type"}  
				,{"AdjustedFirstTime", "Adjusted First Time"}  
				,{"AdjustedSecondTime", "Adjusted Second Time"}  
				,{"alpha", "alpha"}  
				,{"Altered", "Altered"}  
				,{"Amount", "Amount"}  
				,{"Area", "Area"}  
				,{"Area_Over_Std_Purity", "Area Over Standard Purity"}  
				,{"Asym", "Asymmetry"}  
				,{"AsymAt10", "Asymmetry At 10"}  
				,{"AsymAt10Sqrd", "Asymmetry at 10^2"}  
				,{"AsymAt4_4", "Asymmetry at 4.4"}  
				,{"AsymAt4_4Sqrd", "Asymmetry at 4.4^2"}  
				,{"AutoAdditions", "Auto Additions"}  
				,{"AutoExposure", "Auto Exposure"}  
				,{"AverageDetectorDrift", "Average Detector Drift"}  
				,{"AverageDetectorNoise", "Average Detector Noise"}  
				,{"AveragePeaktoPeakNoise", "Average PeaktoPeak Noise"}  
				,{"BarcodeBCD", "Barcode / BCD"}  
				,{"BaselineDrift", "Baseline Drift"}  
				,{"BaselineEnd", "Baseline End"}  
				,{"BaselineNoise", "Baseline Noise"}  
				,{"BaselineStart", "Baseline Start"}  
				,{"BCDPolarity", "BCD Polarity"}  
				,{"BubbleDetect", "Bubble Detect"}  
				,{"CalculateSuitability", "Calculate Suitability"}  
				,{"CalculateSuitResults", "Calculate Suit Results"}  
				,{"CalculateUnknowns", "Calculate Unknowns"}  
				,{"CalibrationId", "Calibration ID"}  
				,{"CCompRef1", "CCompRef1"}  
				,{"CCompRef2", "CCompRef2"}  
				,{"CCompRef3", "CCompRef3"}  
				,{"CConst1", "CConst1"}  
				,{"CConst2", "CConst2"}  
				,{"CConst3", "CConst3"}  
				,{"CConst4", "CConst4"}  
				,{"CConst5", "CConst5"}  
				,{"CConst6", "CConst6"}  
				,{"CConst7", "CConst7"}  
				,{"Ch1Constant", "Ch1 Constant"}  
				,{"Ch2Constant", "Ch2 Constant"}  
				,{"Channel", "Channel"}  
				,{"Channel1", "Channel 1"}  
				,{"Channel1Bandwidth", "Channel1 Bandwidth"}  
				,{"Channel1Enable", "Channel1 Enable"}  
				,{"Channel1FilterResponse", "Channel1 Filter Response"}  
				,{"Channel1FilterType", "Channel1 Filter Type"}  
				,{"Channel1MaximumRatio", "Channel1 Maximum Ratio"}  
				,{"Channel1MinimumRatio", "Channel1 Minimum Ratio"}  
				,{"Channel1Mode", "Channel1 Mode"}  
				,{"Channel1Offset", "Channel1 Offset"}  
				,{"Channel1RatioWavelength", "Channel1 Ratio Wavelength"}  
				,{"Channel1Threshold", "Channel1 Threshold"}  
				,{"Channel1Wavelength", "Channel1 Wavelength"}  
				,{"Channel2", "Channel 2"}  
				,{"Channel2Bandwidth", "Channel2 Bandwidth"}  
				,{"Channel2Enable", "Channel2 Enable"}  
				,{"Channel2FilterResponse", "Channel2 Filter Response"}  
				,{"Channel2FilterType", "Channel2 Filter Type"}  
				,{"Channel2MaximumRatio", "Channel2 Maximum Ratio"}  
				,{"Channel2MinimumRatio", "Channel2 Minimum Ratio"}  
				,{"Channel2Mode", "Channel2 Mode"}  
				,{"Channel2Offset", "Channel2 Offset"}  
				,{"Channel2RatioWavelength", "Channel2 Ratio Wavelength"}  
				,{"Channel2Threshold", "Channel2 Threshold"}  
				,{"Channel2Wavelength", "Channel2 Wavelength"}  
				,{"ChannelDescription", "Channel Description"}  
				,{"ChannelId", "Channel ID"}  
				,{"ChannelName", "Channel Name"}  
				,{"ChannelType", "Channel Type"}  
				,{"ChartOut", "Chart Out"}  
				,{"ChartParameter", "Chart Parameter"}  
				,{"CheckLimits", "Check Limits"}  
				,{"ColumnPosition", "Column Position"}  
				,{"ColumnTempRange", "Column Temperature Range"}  
				,{"ColumnTempTarget", "Column Temperature Target"}  
				,{"Concentration", "Concentration"}  
				,{"ControlValue", "Control Value"}  
				,{"CurrentFirstTime", "Current First Time"}  
				,{"CurrentSecondTime", "Current Second Time"}  
				,{"Curve", "Curve"}  
				,{"CurveId", "Curve ID"}  
				,{"CurveReference", "Curve Reference"}  
				,{"DataEnd", "Data End"}  
				,{"DataStart", "Data Start"}  
				,{"DateAcquired", "Date Acquired"}  
				,{"DateProcessed", "Date Processed"}  
				,{"DefaultPk", "Default Peak"}  
				,{"DefaultPkEnd", "Default Peak End"}  
				,{"DefaultPkStart", "Default Peak Start"}  
				,{"DefaultUnits", "Default Units"}  
				,{"DefaultValue", "Default Value"}  
				,{"DegasMode", "Degas Mode"}  
				,{"DepthOfNeedle", "Depth Of Needle"}  
				,{"Derivative", "Derivative"}  
				,{"Description", "Description"}  
				,{"Det.Units", "Detector Units"}  
				,{"DetectorDrift", "Detector Drift"}  
				,{"DetectorNoise", "Detector Noise"}  
				,{"DetUnits", "Detector Units"}  
				,{"DigitalFilterResponse", "Digital Filter Response"}  
				,{"Dilution", "Dilution"}  
				,{"DistName", "Distribution Name"}  
				,{"ElutionVolume", "Elution Volume"}  
				,{"EnableColumnTemp", "Enable Column Temperature"}  
				,{"EnableSampleTemp", "Enable Sample Temperature"}  
				,{"EndHeight", "End Height"}  
				,{"EndTime", "End Time"}  
				,{"EndWavelength", "End Wavelength"}  
				,{"EPPlateCount", "EP Plate Count"}  
				,{"ErrorPct", "Error Percent"}  
				,{"Event", "Event"}  
				,{"EventEnable", "Event Enable"}  
				,{"EventOutNumber", "Event Out Number"}  
				,{"EventStart", "Event Start"}  
				,{"ExposureTime", "Exposure Time"}  
				,{"ExtractionPeakSeparation", "Extraction Peak Separation"}  
				,{"ExtractionPeakSeparation2", "Extraction Peak Separation 2"}  
				,{"ExtractType", "Extract Type"}  
				,{"fAt5", "f At 5"}  
				,{"Fault", "Fault"}  
				,{"Faults", "Faults"}  
				,{"FieldName", "Field Name"}  
				,{"FilterResponse", "Filter Response"}  
				,{"FirstMass", "First Mass"}  
				,{"FirstWavelength", "First Wavelength"}  
				,{"Fit", "Fit"}  
				,{"FlagOutside", "Flag Outside"}  
				,{"FlagOutsideLimits", "Flag Outside Limits"}  
				,{"Flow", "Flow"}  
				,{"FlowRamp", "Flow Ramp"}  
				,{"Function", "Function"}  
				,{"GC_RS_Response_Factor", "GC RS Response Factor"}  
				,{"HeadVolume", "Head Volume"}  
				,{"Height", "Height"}  
				,{"HighLimit", "High Limit"}  
				,{"Hightemplimit", "High Temperature Limit"}  
				,{"Id", "ID"}  
				,{"IgnoreBlankValues", "Ignore Blank Values"}  
				,{"Injection", "Injection"}  
				,{"InjectionId", "Injection ID"}  
				,{"InjectionVolume", "Injection Volume"}  
				,{"InjectionVolumeResult", "Injection Volume Result"}  
				,{"InjVol", "Injection Volume"}  
				,{"InstOnStatus", "Inst On Status"}  
				,{"InstrumentMethodId", "Instrument Method ID"}  
				,{"IntegrationAlgorithm", "Integration Algorithm"}  
				,{"IntegrationSystemPolicies", "Integration System Policies"}  
				,{"InternalStd", "Internal Standard"}  
				,{"Interpolate656nm", "Interpolate656nm"}  
				,{"IntrinsicViscosity", "Intrinsic Viscosity"}  
				,{"IntType", "Integration Type"}  
				,{"JPPlateCount", "JP Plate Count"}  
				,{"K", "K"}  
				,{"KPrime", "K Prime"}  
				,{"Label", "Label"}  
				,{"LabeledChannel", "Labeled Channel"}  
				,{"LabelReference", "Label Reference"}  
				,{"LambOn", "Lamb On"}  
				,{"Level", "Level"}  
				,{"LowerErrorLimit", "Lower Error Limit"}  
				,{"LowerWarningLimit", "Lower Warning Limit"}  
				,{"LowLimit", "Low Limit"}  
				,{"Manual", "Manual"}  
				,{"MaximumDrift", "Maximum Drift"}  
				,{"MaximumNoise", "Maximum Noise"}  
				,{"MethodSetOrReportMethod", "MethodSet Or ReportMethod"}  
				,{"MinimumArea", "Minimum Area"}  
				,{"MinimumHeight", "Minimum Height"}  
				,{"Mn", "Mn"}  
				,{"MolecularWeight", "Molecular Weight"}  
				,{"Moment", "Moment"}  
				,{"Monitorparameter", "Monitor Parameter"}  
				,{"MonitorParameter", "Monitor Parameter"}  
				,{"MP", "MP"}  
				,{"MSExtraction", "MS Extraction"}  
				,{"MSMatch1ASpectDate", "MS Match 1A Spectrum Date"}  
				,{"MSMatch1ASpectId", "MS Match 1A Spectrum ID"}  
				,{"MSMatch1CASnumber", "MS Match 1 CAS Number"}  
				,{"MSMatch1Formula", "MS Match 1 Formula"}  
				,{"MSMatch1LibName", "MS Match 1 Library Name"}  
				,{"MSMatch1MolWt", "MS Match 1 Molecular Weight"}  
				,{"MSMatch1PBMFit", "MS Match 1 PBM Fit"}  
				,{"MSMatch1PctContamination", "MS Match 1 % Contamination"}  
				,{"MSMatch1SpectName", "MS Match 1 Spectrum Name"}  
				,{"MSMatch2ASpectDate", "MS Match 2A Spectrum Date"}  
				,{"MSMatch2ASpectId", "MS Match 2A Spectrum ID"}  
				,{"MSMatch2CASnumber", "MS Match 2 CAS Number"}  
				,{"MSMatch2Formula", "MS Match 2 Formula"}  
				,{"MSMatch2LibName", "MS Match 2 Library Name"}  
				,{"MSMatch2MolWt", "MS Match 2 Molecular Weight"}  
				,{"MSMatch2PBMFit", "MS Match 2 PBM Fit"}  
				,{"MSMatch2PctContamination", "MS Match 2 % Contamination"}  
				,{"MSMatch2SpectName", "MS Match 2 Spectrum Name"}  
				,{"MSMatch3ASpectDate", "MS Match 3A Spectrum Date"}  
				,{"MSMatch3ASpectId", "MS Match 3A Spectrum ID"}  
				,{"MSMatch3CASnumber", "MS Match 3 CAS Number"}  
				,{"MSMatch3Formula", "MS Match 3 Formula"}  
				,{"MSMatch3LibName", "MS Match 3 Library Name"}  
				,{"MSMatch3MolWt", "MS Match 3 Molecular Weight"}  
				,{"MSMatch3PBMFit", "MS Match 3 PBM Fit"}  
				,{"MSMatch3PctContamination", "MS Match 3 % Contamination"}  
				,{"MSMatch3SpectName", "MS Match 3 Spectrum Name"}  
				,{"MSMin.Value", "MS Minimum Value"}  
				,{"Must", "Must"}  
				,{"Mv", "Mv"}  
				,{"Mw", "Mw"}  
				,{"MWMarker1", "MW Marker 1"}  
				,{"MWMarker2", "MW Marker 2"}  
				,{"MWMarker3", "MW Marker 3"}  
				,{"MWMarker4", "MW Marker 4"}  
				,{"MWMarker5", "MW Marker 5"}  
				,{"MWMarker6", "MW Marker 6"}  
				,{"Mz", "Mz"}  
				,{"MzDividedByMw", "Mz Divided By Mw"}  
				,{"MzPlus1", "Mz Plus 1"}  
				,{"MzPlus1DividedByMw", "Mz Plus1 Divided By Mw"}  
				,{"Name", "Name"}  
				,{"NextInjDelay", "Next Injection Delay"}  
				,{"NumberofSignOffs", "Number of SignOffs"}  
				,{"NumOfInjs", "Number Of Injections"}  
				,{"NumOfResultsStored", "# Of Results Stored"}  
				,{"Offset", "Baseline Offset"}  
				,{"Operator", "Operator"}  
				,{"PctA", "Percent A"}  
				,{"PctAboveMwM1", "Percent Above MwM1"}  
				,{"PctAboveMwM2", "Percent Above MwM2"}  
				,{"PctAboveMwM3", "Percent Above MwM3"}  
				,{"PctAmount", "Percent Amount"}  
				,{"PctArea", "Percent Area"}  
				,{"PctB", "Percent B"}  
				,{"PctBelowMwM4", "Percent Below MwM4"}  
				,{"PctBelowMwM5", "Percent Below MwM5"}  
				,{"PctBelowMwM6", "Percent Below MwM6"}  
				,{"PctC", "Percent C"}  
				,{"PctD", "Percent D"}  
				,{"PctDeviation", "Percent Deviation"}  
				,{"PctHeight", "Percent Height"}  
				,{"PctRuntime", "Percent Run time"}  
				,{"PDAExposureTime", "PDA Exposure Time"}  
				,{"PDAExtraction", "PDA Extraction"}  
				,{"PDAMatch1Angle", "PDA Match 1 Angle"}  
				,{"PDAMatch1Error", "PDA Match 1 Error"}  
				,{"PDAMatch1Flag", "PDA Match 1 Flag"}  
				,{"PDAMatch1Ideal", "PDA Match 1 Ideal"}  
				,{"PDAMatch1LibName", "PDA Match 1 Library Name"}  
				,{"PDAMatch1SpectName", "PDA Match 1 Spectrum Name"}  
				,{"PDAMatch1Threshold", "PDA Match 1 Threshold"}  
				,{"PDAMatch1WvlnRMS", "PDA Match 1 Wvln RMS"}  
				,{"PDAMatch2Angle", "PDA Match 2 Angle"}  
				,{"PDAMatch2Error", "PDA Match 2 Error"}  
				,{"PDAMatch2Flag", "PDA Match 2 Flag"}  
				,{"PDAMatch2Ideal", "PDA Match 2 Ideal"}  
				,{"PDAMatch2LibName", "PDA Match 2 Library Name"}  
				,{"PDAMatch2SpectName", "PDA Match 2 Spectrum Name"}  
				,{"PDAMatch2Threshold", "PDA Match 2 Threshold"}  
				,{"PDAMatch2WvlnRMS", "PDA Match 2 Wvln RMS"}  
				,{"PDAMatch3Angle", "PDA Match 3 Angle"}  
				,{"PDAMatch3Error", "PDA Match 3 Error"}  
				,{"PDAMatch3Flag", "PDA Match 3 Flag"}  
				,{"PDAMatch3Ideal", "PDA Match 3 Ideal"}  
				,{"PDAMatch3LibName", "PDA Match 3 Library Name"}  
				,{"PDAMatch3SpectName", "PDA Match 3 Spectrum Name"}  
				,{"PDAMatch3Threshold", "PDA Match 3 Threshold"}  
				,{"PDAMatch3WvlnRMS", "PDA Match 3 Wvln RMS"}  
				,{"PDAMin.Value", "PDA Minimum Value"}  
				,{"PeakCodes", "Peak Codes"}  
				,{"PeakLambdaMax", "Peak Lambda Maximum"}  
				,{"PeakLevel", "Peak Level"}  
				,{"PeakMatch", "Peak Match"}  
				,{"PeakSigma", "Peak Sigma"}  
				,{"PeaktoPeakNoise", "PeaktoPeak Noise"}  
				,{"PeakType", "Peak Type"}  
				,{"PeakWidth", "Peak Width"}  
				,{"PercentUnknowns", "Percent Unknowns"}  
				,{"Pharmacopoeia", "Pharmacopoeia"}  
				,{"PlateCount", "Plate Count"}  
				,{"PointsAcrossPeak", "Points Across Peak"}  
				,{"Polydispersity", "Poly Dispersity"}  
				,{"PreColumnVolume", "Pre-Column Volume"}  
				,{"ProcessedAs", "ProcessedAs"}  
				,{"ProcessedBy", "Processed By"}  
				,{"ProcessedChannelType", "Processed Channel Type"}  
				,{"Processing", "Processing"}  
				,{"ProcessingLocked", "Processing Locked"}  
				,{"ProcessingMethod", "Processing Method"}  
				,{"ProcessingMethodId", "Processing Method ID"}  
				,{"ProcessingNode", "Processing Node"}  
				,{"PumpMode", "Pump Mode"}  
				,{"PumpType", "Pump Type"}  
				,{"Purity1Angle", "Purity 1 Angle"}  
				,{"Purity1Flag", "Purity 1 Flag"}  
				,{"Purity1Threshold", "Purity 1 Threshold"}  
				,{"Purity2Angle", "Purity 2 Angle"}  
				,{"Purity2Flag", "Purity 2 Flag"}  
				,{"Purity2Threshold", "Purity 2 Threshold"}  
				,{"Purity3Angle", "Purity 3 Angle"}  
				,{"Purity3Flag", "Purity 3 Flag"}  
				,{"Purity3Threshold", "Purity 3 Threshold"}  
				,{"Purity4Angle", "Purity 4 Angle"}  
				,{"Purity4Flag", "Purity 4 Flag"}  
				,{"Purity4Threshold", "Purity 4 Threshold"}  
				,{"PurityErrors", "Purity Errors"}  
				,{"RegionalPctRSD", "Regional Percent RSD"}  
				,{"RegionalPctRSDThreshold", "Regional Percent RSD Threshold"}  
				,{"Rel_Resol", "Relative Resolution"}  
				,{"RelativeResponse", "Relative Response"}  
				,{"RelativeRT", "Relative Retention Time"}  
				,{"RelativeWeighting", "Relative Weighting"}  
				,{"RelResolReference", "RelResol Reference"}  
				,{"Resolution", "Resolution"}  
				,{"Response", "Response"}  
				,{"ResponseRatio", "Response Ratio"}  
				,{"Result SampleSet Method", "Result SampleSet Method"}  
				,{"ResultCodes", "Result Codes"}  
				,{"ResultComments", "Result Comments"}  
				,{"ResultId", "Result ID"}  
				,{"ResultNum", "Result Number"}  
				,{"ResultSetDate", "Result Set Date"}  
				,{"ResultSetId", "Result Set ID"}  
				,{"ResultSetName", "Result Set Name"}  
				,{"ResultType", "Result Type"}  
				,{"RetentionTime", "Retention Time"}  
				,{"RF", "RF"}  
				,{"RMSThreshold", "RMS Threshold"}  
				,{"RTOffset", "RT Offset"}  
				,{"RTRatio", "Retention Time Ratio"}  
				,{"RTReference", "RT Reference"}  
				,{"RTWindow", "RT Window"}  
				,{"RunTime", "Run Time"}  
				,{"SampleName", "Sample Name"}  
				,{"SampleSetAltered", "Sample Set Altered"}  
				,{"SampleSetFinishDate", "Sample Set Finish Date"}  
				,{"SampleSetId", "Sample Set ID"}  
				,{"SampleSetMethod", "Sample Set Method"}  
				,{"SampleSetName", "Sample Set Name"}  
				,{"SampleSetStartDate", "Sample Set Start Date"}  
				,{"SampleTempRange", "Sample Temperature Range"}  
				,{"SampleTempTarget", "Sample Temperature Target "}  
				,{"SampleType", "Sample Type"}  
				,{"SampleValuesUsedinCalculations", "Sample Values Used in Calculations"}  
				,{"SampleWeight", "Sample Weight"}  
				,{"SamplingRate", "Sampling Rate"}  
				,{"SB_Relative_RT", "SB Relative RT"}  
				,{"ScanNumber", "Scan Number"}  
				,{"SecondMass", "Second Mass"}  
				,{"SecondWavelength", "Second Wavelength"}  
				,{"Selectivity", "Selectivity"}  
				,{"Setpoint", "Set point"}  
				,{"Setup", "Setup"}  
				,{"SilkOn", "SilkOn"}  
				,{"Slope", "Baseline Slope"}  
				,{"Smoothing", "Smoothing"}  
				,{"SoftwareVersion", "Software Version"}  
				,{"SolutionConc", "Solution Concentration"}  
				,{"SolventA", "Solvent A"}  
				,{"SolventB", "Solvent B"}  
				,{"SolventC", "Solvent C"}  
				,{"SolventD", "Solvent D"}  
				,{"SpargeA", "Sparge A"}  
				,{"SpargeB", "Sparge B"}  
				,{"SpargeC", "Sparge C"}  
				,{"SpargeD", "Sparge D"}  
				,{"SpargeRate", "Sparge Rate"}  
				,{"StartHeight", "Start Height"}  
				,{"StartTime", "Start Time"}  
				,{"StartWavelength", "Start Wavelength"}  
				,{"Std_Response", "Standard Response"}  
				,{"StdDev", "Standard Deviation"}  
				,{"StdPurity", "Standard Purity"}  
				,{"Stop", "Stop"}  
				,{"StrokeVolume", "Stroke Volume"}  
				,{"Switch1", "Switch 1"}  
				,{"Switch2", "Switch 2"}  
				,{"Switch3", "Switch 3"}  
				,{"Switch4", "Switch 4"}  
				,{"SymmetryFactor", "Symmetry Factor"}  
				,{"SyringeDrawRate", "Syringe Draw Rate"}  
				,{"SystemComments", "System Comments"}  
				,{"SystemCreateDate", "System Create Date"}  
				,{"SystemName", "System Name"}  
				,{"SystemSigma", "System Sigma"}  
				,{"TangentPercent", "Tangent Percent"}  
				,{"Target", "Target"}  
				,{"Threshold", "Threshold"}  
				,{"Time", "Time"}  
				,{"TimeOffset", "Time Offset"}  
				,{"TotalArea", "Total Area"}  
				,{"Type", "Type"}  
				,{"Units", "Units"}  
				,{"UnitScaling", "Unit Scaling"}  
				,{"UpperErrorLimit", "Upper Error Limit"}  
				,{"UpperWarningLimit", "Upper Warning Limit"}  
				,{"Usechannelmonitor", "Use Channel Monitor"}  
				,{"UseChannelMonitor", "Use Channel Monitor"}  
				,{"UseEvents", "Use Events"}  
				,{"USPPlateCount", "USP Plate Count"}  
				,{"USPResolution", "USP Resolution"}  
				,{"USPResolutionAtHH", "USP Resolution At HH"}  
				,{"USPTailing", "USP Tailing"}  
				,{"VacuumDegasOn", "Vacuum Degas On"}  
				,{"Vial", "Vial"}  
				,{"VialId", "Vial ID"}  
				,{"VoidVolumeTime", "Void Volume Time"}  
				,{"WarningPct", "Warning Percent"}  
				,{"Weighting", "Weighting"}  
				,{"Width", "Width"}  
				,{"WidthAt10Pct", "Width At 10%"}  
				,{"WidthAt13_4Pct", "Width At 13.4%"}  
				,{"WidthAt32_4Pct", "Width At 32.4%"}  
				,{"WidthAt4_4Pct", "Width At 4.4%"}  
				,{"WidthAt50Pct", "Width At 50%"}  
				,{"WidthAt5Pct", "Width At 5%"}  
				,{"WidthAt60_7Pct", "Width At 60.7%"}  
				,{"WidthAtBaseline", "Width At Baseline"}  
				,{"WidthAtTangent", "Width At Tangent"}  
				,{"WindowPctRSD", "Window Percent RSD"}  
				,{"WindowPctRSDThreshold", "Window Percent RSD Threshold"}  
				,{"XValue", "X Value"}  
				,{"YValue", "Y Value"}  
			};
			// Lookups in this list use List.Contains, which is a linear, case-sensitive scan. That
			// is cheap at this size, but "samplesetname" would not match "SampleSetName".
			SampleSetParameters = new List<string>
			{
				"SampleSetName"
				,"SampleSetStartDate"
				,"SampleSetFinishDate"
				,"SampleSetMethod"
				,"SampleSetId"
				,"SystemCreateDate"
				,"SystemName"
				,"SystemComments"
				,"AcquisitionServer"
				,"SampleSetAltered"
				,"AcqMethodSet"
				,"InstrumentMethodId"
			};
			// Lookups here are also exact and case-sensitive. A name must match one of these
			// entries character for character to count as a channel parameter.
			ChannelParameters = new List<string>
			{
				"AcquiredBy"
				,"Altered"
				,"AutoAdditions"
				,"BarcodeBCD"
				,"Channel"
				,"ChannelDescription"
				,"ChannelId"
				,"ChannelType"
				,"DataEnd"
				,"DataStart"
				,"DateAcquired"
				,"DetUnits"
				,"Injection"
				,"InjectionId"
				,"InjectionVolume"
				,"Label"
				,"Level"
				,"NumOfResultsStored"
				,"PDAExposureTime"
				,"ProcessingLocked"
				,"RunTime"
				,"SampleType"
				,"SamplingRate"
				,"Vial"
				,"VialId"
			};
		}
		/// <summary>
		/// True only when the exact name is a key of the label table. A null name makes
		/// Dictionary.ContainsKey throw ArgumentNullException rather than return false.
		/// </summary>
		public static bool IsKnownParameter(string parameterName)
		{
			return ParameterLabels.ContainsKey(parameterName);
		}
		/// <summary>
		/// Returns the display label for a known name, and otherwise returns the name unchanged.
		/// For example, "InjVol" gives "Injection Volume", while "Foo" gives "Foo". Callers can
		/// therefore always print the result without checking IsKnownParameter first.
		/// </summary>
		public static string GetParameterLabel(string parameterName)
		{
			string value;
			// TryGetValue sets value to null when the key is missing, so the fallback assignment
			// below is needed to return the raw name instead of null. A null parameterName throws
			// ArgumentNullException at this call.
			if (!ParameterLabels.TryGetValue(parameterName, out value))
				value = parameterName;
			return value;
		}
		/// <summary>
		/// Exact, case-sensitive membership in SampleSetParameters. Passing null returns false
		/// rather than throwing, because List.Contains accepts null.
		/// </summary>
		public static bool IsSampleSetParameter(string parameterName)
		{
			return SampleSetParameters.Contains(parameterName);
		}
		/// <summary>
		/// Exact, case-sensitive membership in ChannelParameters. As with IsSampleSetParameter,
		/// passing null returns false.
		/// </summary>
		public static bool IsChannelParameter(string parameterName)
		{
			return ChannelParameters.Contains(parameterName);
		}
		/// <summary>
		/// Takes an int where GetSampleType takes an object, and the two share one code table. Code
		/// 3 has no case, so GetSampleTypeName(3) falls through to the default and returns "3".
		/// </summary>
		public static string GetSampleTypeName(int sampleTypeId)
		{
			switch (sampleTypeId)
			{
				case 1:
					return "Unknown";
				case 2:
					return "Standard";
				case 4:
					return "BroadStd";
				case 5:
					return "BroadUnk";
				case 6:
					return "NarrowStd";
				case 7:
					return "NarrowUnk";
				default:
					return sampleTypeId.ToString();
			}
		}
		/// <summary>
		/// Every Get method from here down follows one pattern. The boxed value goes through
		/// Convert.ToInt32, the switch picks a name, and an unmatched code returns
		/// valueObject.ToString(). Convert.ToInt32 rounds a double to the nearest integer and sends
		/// halves to even, so 1.6 becomes 2 and 2.5 becomes 2. It parses numeric strings such as
		/// "3", and it throws FormatException on text that is not a number.
		/// </summary>
		public static string GetChannelType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "2DDerived";
				case 2:
					return "2D";
				case 3:
					return "3DPDA";
				case 4:
					return "3DMS";
				default:
					// The fallback keeps the caller's original text rather than the converted
					// integer. So GetChannelType(9) returns "9", and a numeric string "9" also
					// returns "9".
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Uses the same code-to-name table as GetSampleTypeName, but accepts any convertible
		/// value. Code 3 is left unmapped here as well, so GetSampleType(3) returns "3".
		/// </summary>
		public static string GetSampleType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Unknown";
				case 2:
					return "Standard";
				case 4:
					return "BroadStd";
				case 5:
					return "BroadUnk";
				case 6:
					return "NarrowStd";
				case 7:
					return "NarrowUnk";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Only codes 2 and 3 have names, and they map in reverse order to GetSampleType's Standard
		/// and Unknown codes. Code 1 here returns "1", not "Unknown".
		/// </summary>
		public static string GetProcessedAs(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 2:
					return "Standard";
				case 3:
					return "Unknown";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 8 each have a name. The method name "LC" for code 1 is also used by
		/// GetProcessingMethodType, but from code 2 onward the two tables do not line up: code 2 is
		/// "GPC" here and "GC" there.
		/// </summary>
		public static string GetResultType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "LC";
				case 2:
					return "GPC";
				case 3:
					return "PDA";
				case 4:
					return "MS";
				case 5:
					return "CE";
				case 6:
					return "GPCV";
				case 7:
					return "SUB";
				case 8:
					return "GC";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 6 each have a name, and anything outside that range returns its own text. For
		/// example, GetPeakType(0) returns "0".
		/// </summary>
		public static string GetPeakType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Found";
				case 2:
					return "Unknown";
				case 3:
					return "Missing";
				case 4:
					return "Group";
				case 5:
					return "Aia";
				case 6:
					return "InternalStd";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Code 0 has a name here. Because Convert.ToInt32 turns a null object into 0, a null value
		/// comes back as "No Change" instead of reaching the fallback.
		/// </summary>
		public static string GetSwitch(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				// Zero is a real setting in this table, "No Change", and not an empty or missing
				// value.
				case 0:
					return "No Change";
				case 1:
					return "On";
				case 2:
					return "Off";
				case 3:
					return "Pulse";
				case 4:
					return "Toggle";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// The names are themselves numbers. Code 0 gives "25" and code 2 gives "100", while a raw
		/// value of 25 also falls through to "25". The output alone therefore cannot tell code 0
		/// from the value 25.
		/// </summary>
		public static string GetStrokeVolume(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				// Codes 0, 1 and 2 map to "25", "50" and "100", and code 3 maps to "Auto".
				case 0:
					return "25";
				case 1:
					return "50";
				case 2:
					return "100";
				case 3:
					return "Auto";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Numbering starts at 0 and is not in speed order: 0 is "Fast", 1 is "Slow" and 2 is
		/// "Normal".
		/// </summary>
		public static string GetSyringeDrawRate(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "Fast";
				case 1:
					return "Slow";
				case 2:
					return "Normal";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Numbering starts at 1 and differs from GetMonitorParameter2690, so the same stored code
		/// must be read with the matching method. For example, code 2 is "Pressure" here but "%A"
		/// in GetMonitorParameter2690.
		/// </summary>
		public static string GetMonitorParameter600(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Temperature";
				case 2:
					return "Pressure";
				case 3:
					return "Flow";
				case 4:
					return "%A";
				case 5:
					return "%B";
				case 6:
					return "%C";
				case 7:
					return "%D";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Numbering starts at 0. Codes 0 to 5 match GetChartOut exactly, but code 6 is "Loop
		/// Pressure" here and "Column Temperature" there.
		/// </summary>
		public static string GetMonitorParameter2690(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "Flow Rate";
				case 1:
					return "System Pressure";
				case 2:
					return "%A";
				case 3:
					return "%B";
				case 4:
					return "%C";
				case 5:
					return "%D";
				case 6:
					return "Loop Pressure";
				case 7:
					return "Primary Pressure";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 0 to 10 each have a name. This is the widest zero-based table in the file.
		/// </summary>
		public static string GetChartOut(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "Flow Rate";
				case 1:
					return "System Pressure";
				case 2:
					return "%A";
				case 3:
					return "%B";
				case 4:
					return "%C";
				case 5:
					return "%D";
				case 6:
					return "Column Temperature";
				case 7:
					return "Sample Temperature";
				case 8:
					return "Loop Pressure";
				case 9:
					return "Primary Pressure";
				case 10:
					return "Vacuum Level";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Code 0 means degassing is "Off", so a zero value is a real setting here.
		/// </summary>
		public static string GetDegasMode(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "Off";
				case 1:
					return "Normal";
				case 2:
					return "Continuous";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Code 1 is "None". Code 0 has no case, so GetAverageBy(0) returns "0".
		/// </summary>
		public static string GetAverageBy(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "None";
				case 2:
					return "Amount";
				case 3:
					return "Level";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 5 each have a name, and the pairs 2 and 3, and 4 and 5, differ only by the
		/// "Stds" variant.
		/// </summary>
		public static string GetUpdateRetType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Never";
				case 2:
					return "Replace";
				case 3:
					return "Replace Stds";
				case 4:
					return "Average";
				case 5:
					return "Average Stds";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 15 each have a name. Codes 8 to 12 are the "thru Zero" forms of codes 3 to 7,
		/// in the same order: 3 "Linear" matches 8 "Linear thru Zero", and so on up to 7 "Fifth"
		/// and 12 "Fifth thru Zero".
		/// </summary>
		public static string GetFit(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Cubic Spline";
				case 2:
					return "Point to Point";
				case 3:
					return "Linear";
				case 4:
					return "Quadratic";
				case 5:
					return "Cubic";
				case 6:
					return "Fourth";
				case 7:
					return "Fifth";
				case 8:
					return "Linear thru Zero";
				case 9:
					return "Quadratic thru Zero";
				case 10:
					return "Cubic thru Zero";
				case 11:
					return "Fourth thru Zero";
				case 12:
					return "Fifth thru Zero";
				case 13:
					return "Bounded";
				case 14:
					return "Inverse Linear";
				case 15:
					return "Log-Log Linear";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 9 each have a name. The names are formula text, such as "1/X" and "1/(Y*Y)",
		/// returned exactly as written, spacing included.
		/// </summary>
		public static string GetWeighting(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "None";
				case 2:
					return "X";
				case 3:
					return "1/X";
				case 4:
					return "X*X";
				case 5:
					return "1/( X*X)";
				case 6:
					return "Ln X";
				case 7:
					return "Log X";
				case 8:
					return "1/Y";
				case 9:
					return "1/(Y*Y)";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 13 each have a name. The ordinal names from code 6 onward are one past their
		/// ordinal, so 6 is "First" and 10 is "Fifth".
		/// </summary>
		public static string GetPeakMatch(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Closest";
				case 2:
					return "Maximum Area";
				case 3:
					return "Minimum Area";
				case 4:
					return "Maximum Height";
				case 5:
					return "Minimum Height";
				case 6:
					return "First";
				case 7:
					return "Second";
				case 8:
					return "Third";
				case 9:
					return "Fourth";
				case 10:
					return "Fifth";
				case 11:
					return "Negative";
				case 12:
					return "Last";
				case 13:
					return "Maximum Width";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// The table has gaps: codes 1 and 3 have no case, so GetEventType(3) returns "3". Codes 2
		/// and 4 to 20 each have a name.
		/// </summary>
		public static string GetEventType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 2:
					return "Allow Negative Peaks";
				case 4:
					return "Exponential Skim";
				case 5:
					return "Force Drop Line";
				case 6:
					return "Force Baseline By Peak";
				case 7:
					return "Force Baseline By Time";
				case 8:
					return "Forward Horizontal By Peak";
				case 9:
					return "Forward Horizontal By Time";
				case 10:
					return "Inhibit Integration";
				case 11:
					return "Reverse Horizontal By Peak";
				case 12:
					return "Reverse Horizontal By Time";
				case 13:
					return "Set Peak Width (sec)";
				case 14:
					return "Set Liftoff";
				case 15:
					return "Set Minimum Area";
				case 16:
					return "Set Minimum Height";
				case 17:
					return "Set Touchdown";
				case 18:
					return "Tangential Skim";
				case 19:
					return "Valley To Valley";
				case 20:
					return "Force Peak";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 3 each have a name, and anything else returns its own text.
		/// </summary>
		public static string GetComType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Single Peak";
				case 2:
					return "Name Group";
				case 3:
					return "Time Group";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Only two modes are named: 1 is "Isocratic" and 2 is "Gradient". For example,
		/// GetPumpMode(3) returns "3".
		/// </summary>
		public static string GetPumpMode(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Isocratic";
				case 2:
					return "Gradient";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Only codes 1 and 2 are named. Code 0 is not, so GetEventStart(0) returns "0".
		/// </summary>
		public static string GetEventStart(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "On Injection";
				case 2:
					return "On Enable";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Returns a sign character rather than a word: 0 gives "-" and 1 gives "+".
		/// </summary>
		public static string GetBcdPolarity(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "-";
				case 1:
					return "+";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 and 2 give "Amount" and "Concentration", which are also keys of ParameterLabels.
		/// </summary>
		public static string GetXValue(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Amount";
				case 2:
					return "Concentration";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Each result is either a key of ParameterLabels or a plain name. So
		/// GetParameterLabel(GetPlateCount(2)) gives "5 Sigma", while "USPTangent" from code 1 is
		/// not a key and passes through GetParameterLabel unchanged.
		/// </summary>
		public static string GetPlateCount(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "USPTangent";
				case 2:
					return "5Sigma";
				case 3:
					return "4Sigma";
				case 4:
					return "3Sigma";
				case 5:
					return "2Sigma";
				case 6:
					return "EPPlateCount";
				case 7:
					return "Asym";
				case 8:
					return "JPPlateCount";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 4 each have a name, and code 4 is "All".
		/// </summary>
		public static string GetPharmacopoeia(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "USP";
				case 2:
					return "EP";
				case 3:
					return "JP";
				case 4:
					return "All";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 to 4 each have a name, and anything else returns its own text.
		/// </summary>
		public static string GetReportMethodType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Individual";
				case 2:
					return "Summary All";
				case 3:
					return "Summary By Vial";
				case 4:
					return "Summary By Injection";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// The table has gaps: codes 8 and 9 have no case, so GetProcessingMethodType(8) returns
		/// "8", while 10 is "MS".
		/// </summary>
		public static string GetProcessingMethodType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "LC";
				case 2:
					return "GC";
				case 3:
					return "IC";
				case 4:
					return "CE";
				case 5:
					return "CIA";
				case 6:
					return "GPC";
				case 7:
					return "PDA";
				case 10:
					return "MS";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 1 and 2 give "PDA" and "MS", and anything else returns its own text.
		/// </summary>
		public static string GetExtractType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "PDA";
				case 2:
					return "MS";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Codes 3 and 4 have no case, so they return "3" and "4", while code 5 gives "Total Ion
		/// Chromatogram".
		/// </summary>
		public static string GetMsExtraction(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Single MS";
				case 2:
					return "Max Plot";
				case 5:
					return "Total Ion Chromatogram";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Uses the same code numbers as GetMsExtraction, 1, 2 and 5. Only code 1's name differs
		/// between the two, and codes 3 and 4 return their own text.
		/// </summary>
		public static string GetPdaExtraction(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "Single Wavelength";
				case 2:
					return "Max Plot";
				case 5:
					return "Total Ion Chromatogram";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Numbering starts at 0 with "Off", so a zero value is a real setting here.
		/// </summary>
		public static string GetChartParameter(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "Off";
				case 1:
					return "%A";
				case 2:
					return "%B";
				case 3:
					return "%C";
				case 4:
					return "%D";
				case 5:
					return "Flow";
				case 6:
					return "Temperature";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// The names are numeric strings, so a code and a name can look alike. For example, code 9
		/// gives "600", while an input of 600 falls through and also gives "600".
		/// </summary>
		public static string GetPumpType(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 1:
					return "600E";
				case 2:
					return "3000";
				case 3:
					return "650E";
				case 4:
					return "625";
				case 5:
					return "4000";
				case 6:
					return "2000";
				case 7:
					return "616";
				case 8:
					return "626";
				case 9:
					return "600";
				case 10:
					return "610E";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Maps 0 and 1 to "False" and "True". A bool input works too, because
		/// Convert.ToInt32(true) is 1 and Convert.ToInt32(false) is 0. Any other number, such as 2,
		/// returns its own text.
		/// </summary>
		public static string GetSilkOn(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "False";
				case 1:
					return "True";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Same 0/1 to "False"/"True" mapping as GetSilkOn, kept as a separate method for the
		/// Channel1Enable parameter.
		/// </summary>
		public static string GetChannel1Enable(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "False";
				case 1:
					return "True";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// Same 0/1 to "False"/"True" mapping as GetSilkOn, kept as a separate method for the
		/// Channel2Enable parameter.
		/// </summary>
		public static string GetChannel2Enable(object valueObject)
		{
			switch (Convert.ToInt32(valueObject))
			{
				case 0:
					return "False";
				case 1:
					return "True";
				default:
					return valueObject.ToString();
			}
		}
		/// <summary>
		/// The Y unit of a channel from its detector unit text, as a GAML unit and an axis label: "AU" gives
		/// UnitAbsorbance and "AU", "mV" UnitMillivolts and "mV"; other texts go through the GAML library's own
		/// unit names ("Millivolts"...), and an unknown one gives UnitUnknown with the text as its label. The rate
		/// is the channel's sampling rate in points per second as stored (0 when not stored); the time span of
		/// the channel, startX to endX in minutes, does not change it.
		/// </summary>
		public static void GetSamplingRateUnit(float startX, float endX, float samplingRate, string unit,
			out Brimerel.GamlIO.Library.GamlUnits zUnit, out string yLabel, out float rate)
		{
			// A null unit becomes an empty label. Surrounding spaces are trimmed, so " mV " labels
			// the axis "mV". The label keeps any micro sign as written, because only the switch
			// key below is rewritten.
			yLabel = (unit ?? string.Empty).Trim();
			// Zero, negative and NaN rates all become 0, because each of them fails the
			// greater-than-zero test. For example, -5 gives 0.
			rate = samplingRate > 0 ? samplingRate : 0;
			// The switch key swaps the Unicode micro sign for a plain "u", so "µV" and "uV" both
			// pick UnitMicrovolts while yLabel keeps "µV". Matching is exact and case-sensitive,
			// so "mv" or "au" do not match any case and fall through to the default.
			switch (yLabel.Replace("\u00b5", "u"))
			{
				case "AU":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitAbsorbance;
					break;
				case "mAU":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitMiilliabsorbance;
					break;
				case "uAU":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitMicroabsorbance;
					break;
				case "V":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitVolts;
					break;
				case "mV":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitMillivolts;
					break;
				case "uV":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitMicrovolts;
					break;
				case "A":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitAmperes;
					break;
				case "mA":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitMilliamps;
					break;
				case "%":
					zUnit = Brimerel.GamlIO.Library.GamlUnits.UnitPercent;
					break;
				default:
					// Only texts that match none of the cases above reach this call, including an
					// empty label. The trimmed label is passed as written, with any micro sign
					// left in place.
					zUnit = Brimerel.GamlIO.Library.Utils.GetUnitFromStr(yLabel);
					break;
			}
		}
	}
}
