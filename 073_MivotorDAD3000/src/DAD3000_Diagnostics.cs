/*
 * Runs the detector's diagnostic tests (dark current, intensity, holmium oxide validation and,
 * when Driver.Cfg.IsRS() holds, slit) as a DDK device whose properties hold options, limits,
 * measured values, failure bitmasks and results. A per-test start command only requests the mode
 * through a "Diagnostic.Mode" driver task. The DiagnosticMode setter resets the stage when a mode
 * is set from NoTest, and RunTest then calls the matching Start_ method, which clears old
 * measurements, may configure the spectrum writer and calls StartDiagnostics. While a test runs,
 * SetTestResult stores each step's values and sets or clears that step's failure bit.
 * EndDiagnosticTest then folds the bitmask and the reported outcome into the result and stage
 * properties and asks the driver to recalculate readiness. A separate thread can feed random
 * points into a channel for as long as that channel's diagnostic acquisition runs.
 */
using System;
using System.Text;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using CmHelpers;

namespace Mivotor.DAD3000
{
	/// <summary>
	/// Every property and command is created in Create; until then m_dev and all property fields
	/// are null, so every member except the constructor, Driver and AcqChannel needs Create to have
	/// run first.
	/// </summary>
	internal class DAD3000_Diagnostics
	{
		/// <summary>
		/// The spectrum bounds chosen in Start_HoValidation (2700, 3200 and 7000) are ten times
		/// these three values.
		/// </summary>
		internal const int MIN_HO_WAVELENGTH_UV = 270;
		internal const int MIN_HO_WAVELENGTH_VIS = 320;
		internal const int MAX_HO_WAVELENGTH = 700;
		#region Private Members
		private IDDK m_ddk;
		private IDevice m_dev;
		private Driver m_driver;
		/// <summary>
		/// Channel fed by DiagDummyAcquisitionProc; it is written by StartDiagAcqChannel,
		/// StopDiagAcqChannel and the feeding thread itself, and setting it to null is what ends
		/// the feeding loop.
		/// </summary>
		private DAD3000_UvChannel m_AcqChannel;
		/// <summary>
		/// Start of the diagnostic acquisition; StopDiagAcqChannel ignores stop times not later
		/// than this, and the feeding thread turns it into the timestamp of its first point.
		/// </summary>
		private RetentionTime m_AcqStartTime;
		private IStringProperty m_prop_DiagnosticComment;
		/// <summary>
		/// The LampWait accessor converts this to and from whole seconds.
		/// </summary>
		private IDoubleProperty m_prop_LampWait; // in minutes
		/// <summary>
		/// Holds a DiagnosticModes value 0..4; every other member reads the selected test from
		/// here, and NoTest means no test is selected.
		/// </summary>
		private IIntProperty m_prop_Mode;
		private ICommand m_cmd_RunTest;
		private ICommand m_cmd_AbortTest;
		private ICommand m_cmd_EndTest;
		/// <summary>
		/// Holds a TestStages value that only counts while m_prop_Mode is not NoTest;
		/// CurrentTestStage and DiagnosticsInProgress both ignore it otherwise.
		/// </summary>
		private IIntProperty m_prop_TestStage;
		/// <summary>
		/// Set once AbortDiagnosticTest has sent Diagnostic.Abort, so further calls in the same run
		/// send nothing; cleared by the start commands and when a mode is set from NoTest.
		/// </summary>
		private bool m_bBroadcastAbort;

		private ICommand m_cmd_DarkCurrentStart;
		private IIntProperty m_prop_DarkCurrentOptions;
		/// <summary>
		/// Holds TestResults values as plain ints; SetTestResult and EndDiagnosticTest write the
		/// literals 1 to 5 into it.
		/// </summary>
		private IIntProperty m_prop_DarkCurrentResult;
		/// <summary>
		/// Bit n is set while step n of the dark current test stands as failed, as kept up by
		/// SetTestResult; Start_DarkCurrent clears it to 0.
		/// </summary>
		private IIntProperty m_prop_DarkCurrentFailures;
		private IIntProperty m_prop_DarkLimitLower;
		private IIntProperty m_prop_DarkLimitUpper;
		private IIntProperty m_prop_DarkLimitDrift;
		private IIntProperty m_prop_DarkLimitUVToVis;
		private IIntProperty m_prop_DarkLimitVISToUV;
		/// <summary>
		/// Filled by SetTestResult: step 0 writes Lower and Upper, and steps 1 to 4 write VisToUV,
		/// VisShaded, UVToVis and UVShaded in that order.
		/// </summary>
		private IIntProperty m_prop_DarkMeasLower;
		private IIntProperty m_prop_DarkMeasUpper;
		private IIntProperty m_prop_DarkMeasVisToUV;
		private IIntProperty m_prop_DarkMeasVisShaded;
		private IIntProperty m_prop_DarkMeasUVToVis;
		private IIntProperty m_prop_DarkMeasUVShaded;

		private ICommand m_cmd_IntensityStart;
		private IIntProperty m_prop_IntensityOptions;
		private IIntProperty m_prop_IntensityResult;
		private IIntProperty m_prop_IntensityFailures;
		/// <summary>
		/// Indexed [band, statistic]: band 0..5 pairs with Intensity_WL_Min/Max, statistic 0..2
		/// with Intensity_Text_Short (Min, Avg, Max).
		/// </summary>
		private IIntProperty[,] m_prop_IntensityLimits;
		/// <summary>
		/// Same shape as the limits; SetTestResult uses the step number as the band index.
		/// </summary>
		private IIntProperty[,] m_prop_IntensityMeas;
		/// <summary>
		/// Edges are paired by index, so band 3 covers 300 to 600 while band 4 covers 400 to 500;
		/// the bands overlap and are not sorted. The pairs also appear in property names such as
		/// Intensity_LimitMin_190_210.
		/// </summary>
		private readonly int[] Intensity_WL_Min = new int[] { 190, 210, 250, 300, 400, 500 };
		private readonly int[] Intensity_WL_Max = new int[] { 210, 250, 300, 600, 500, 800 };
		/// <summary>
		/// The three short names go into property names, and their count sets the second dimension
		/// of both intensity arrays.
		/// </summary>
		private readonly string[] Intensity_Text_Short= new string[] { "Min", "Avg", "Max" };

		private ICommand m_cmd_HoValidationStart;
		private IIntProperty m_prop_HoValidationOptions;
		private IIntProperty m_prop_HoValidationResult;
		private IIntProperty m_prop_HoValidationFailures;
		private IDoubleProperty m_prop_HoLimitWlAccuracy;
		private IDoubleProperty m_prop_HoLimitD2Deviation;
		private IDoubleProperty m_prop_HoLimitTrans200;
		private IDoubleProperty m_prop_HoLimitTrans500;
		/// <summary>
		/// Eight slots: 0 to 6 hold peaks 1 to 7 and 7 holds the Da peak; SetTestResult steps 0..7
		/// write them by the same index.
		/// </summary>
		private IDoubleProperty[] m_prop_HoMeasWavelength;
		private IDoubleProperty m_prop_HoMeasDaDeviation;
		private IDoubleProperty m_prop_HoMeasTrans200;
		private IDoubleProperty m_prop_HoMeasTrans500;

		private ICommand m_cmd_SlitStart;
		/// <summary>
		/// Created only when Driver.Cfg.IsRS() is true in Create; otherwise these three fields and
		/// m_cmd_SlitStart stay null.
		/// </summary>
		private IIntProperty m_prop_SlitResult;
		private IIntProperty m_prop_SlitFailures;
		private IIntProperty m_prop_SlitStateChanges;
		#endregion Private Members

		/// <summary>
		/// Bits combine freely: Spectrum makes Start_DarkCurrent write a spectrum, StrayVIS and
		/// StrayUV go into that spectrum's comment, and the whole value is passed to
		/// StartDiagnostics. The largest combination is 1|16|32 = 49.
		/// </summary>
		[Flags]
		internal enum DarkCurrentOptions
		{
			Standard = 0,
			Spectrum = 1 << 0,
			StrayVIS = 1 << 4,
			StrayUV  = 1 << 5
		}

		/// <summary>
		/// Bits 0, 1 and 5. All eight combinations are legal, and the largest, 1|2|32 = 35, is also
		/// the upper bound of the options type.
		/// </summary>
		[Flags]
		internal enum IntensityOptions
		{
			Standard = 0,
			Spectrum = 1 << 0,
			NoInterpolation = 1 << 1,
			AutoADC = 1 << 5
		}

		/// <summary>
		/// Plain values, not single bits, though each non-Standard value has bit 0 set (17 = 16+1,
		/// 49 = 32+16+1, 81 = 64+16+1, 113 = 64+32+16+1). For that reason Start_HoValidation writes
		/// a spectrum for every one of them.
		/// </summary>
		internal enum HoValidationOptions
		{
			Standard = 0,
			Spectrum = 17,
			D2alpha = 49,
			Transmission = 81,
			D2alpha_Trans = 113,
		}
		/// <summary>
		/// Values equal the named values of the Mode property built in Create, so a cast of the
		/// stored int gives the mode directly; None is an alias for NoTest.
		/// </summary>
		internal enum DiagnosticModes
		{
			NoTest = 0,
			None = NoTest,
			DarkCurrent = 1,
			Intensity = 2,
			HoValidation = 3,
			Slit = 4
		}
		/// <summary>The wavelength bands of the intensity test (rows of Intensity_WL_Min/Max, 190 to 800 nm).</summary>
		internal enum TestingSources
		{
			UV_EXT = 0,
			UV_LOW = 1,
			UV_MID = 2,
			UV_HIGH = 3,
			VIS_LOW = 4,
			VIS_HIGH = 5
		}
		/// <summary>
		/// NotRunning means selected but not started; Finished and Aborted are both end states, and
		/// only Finished lets the mode setter end a test without calling AbortDiagnosticTest.
		/// </summary>
		internal enum TestStages
		{
			NotRunning = 0,
			Running = 1,
			Finished = 254,
			Aborted = 255,
		}
		/// <summary>
		/// Values equal the named values of the shared result type built in Create.
		/// </summary>
		internal enum TestResults
		{
			Unknown = 0,
			Running = 1,
			Success = 2,
			SuccessWithLimitation = 3,
			Failure = 4,
			Aborted = 5,
		}

		#region Public Methods
		/// <summary>
		/// Only stores the driver; Create must be called before anything that touches the device or
		/// its properties.
		/// </summary>
		public DAD3000_Diagnostics(Driver driver)
		{
			m_driver = driver;
		}

		internal IDevice Device
		{
			get { return m_dev; }
		}

		internal Driver Driver
		{
			get { return m_driver; }
		}

		internal DAD3000_UvChannel AcqChannel
		{
			get { return m_AcqChannel; }
		}

		/// <summary>
		/// Exposes the minutes-based property in whole seconds. Setting 90 stores 1.5; reading 1.5
		/// gives 90, and reading 0.755 gives 45 because the cast truncates 45.3. An unset property
		/// reads as 0.
		/// </summary>
		internal int LampWait
		{
			set { m_prop_LampWait.Update(value / 60.0); }
			get
			{
				int lampWait = 0;	// [seconds]
				if (m_prop_LampWait.Value.HasValue)
				{
					lampWait = (int)(m_prop_LampWait.Value.Value * 60.0);
				}
				return lampWait;
			}
		}

		/// <summary>
		/// Switches the selected test and handles the changes into and out of NoTest; a change
		/// between two non-NoTest modes only stores the new value.
		/// </summary>
		internal DiagnosticModes DiagnosticMode
		{
			set
			{
				DiagnosticModes oldValue = DiagnosticModes.NoTest;
				if (m_prop_Mode.Value.HasValue)
				{
					oldValue = (DiagnosticModes)m_prop_Mode.Value.Value;
				}
				// Leaving a test: a run that never started is first marked Aborted so it ends in
				// an end state, and any stage other than Finished then goes through
				// AbortDiagnosticTest.
				if (oldValue != DiagnosticModes.NoTest && value == DiagnosticModes.NoTest)
				{	// end test
					TestStages testStage = TestStages.NotRunning;
					if (m_prop_TestStage.Value.HasValue)
					{
						testStage = (TestStages)m_prop_TestStage.Value.Value;
					}
					if (testStage == TestStages.NotRunning)
					{
						m_prop_TestStage.Update((int)TestStages.Aborted);
						testStage = TestStages.Aborted;
					}
					Device.AuditMessage(AuditLevel.DebugTrace, "ending diagnostic run in stage " + testStage.ToString());
					// AbortDiagnosticTest runs before m_prop_Mode changes below, so
					// DiagnosticsInProgress still sees the old mode. With stage Running it sends
					// Diagnostic.Abort unless one was already sent this run; otherwise it requests
					// the NoTest mode task.
					if (testStage != TestStages.Finished)
					{
						AbortDiagnosticTest();
					}
				}
				// Entering a test from NoTest clears the stage left by the previous run and
				// re-arms the abort flag; without this reset On_RunTest would refuse to start
				// after a Finished or Aborted run.
				if (oldValue == DiagnosticModes.NoTest && value != DiagnosticModes.NoTest)
				{	// start test
					m_prop_TestStage.Update((int)TestStages.NotRunning);
					m_bBroadcastAbort = false;
				}
				// Stored last, because the stage handling above relies on the old mode still being
				// in place.
				m_prop_Mode.Update((int)value);
			}
			get
			{
				DiagnosticModes testMode = DiagnosticModes.NoTest;
				if (m_prop_Mode.Value.HasValue)
				{
					testMode = (DiagnosticModes)m_prop_Mode.Value.Value;
				}
				return testMode;
			}
		}
		/// <summary>
		/// Reads NotRunning whenever no test is selected, whatever stage is stored; writes are
		/// forced to NotRunning in that case, so a stage only sticks while a mode is set.
		/// </summary>
		internal TestStages CurrentTestStage
		{
			get
			{
				TestStages retVal = TestStages.NotRunning;
				if (DiagnosticMode != DiagnosticModes.NoTest)
				{
					if (m_prop_TestStage.Value.HasValue)
					{
						retVal = (TestStages)m_prop_TestStage.Value.Value;
					}
				}
				return retVal;
			}
			set
			{
				if (DiagnosticMode == DiagnosticModes.NoTest)
				{
					m_prop_TestStage.Update((int)TestStages.NotRunning);
				}
				else
				{
					m_prop_TestStage.Update((int)value);
				}
			}
		}
		/// <summary>
		/// Returns the options property of the selected test, or 0 for Slit, NoTest or an unset
		/// property. Example: mode Intensity with options 33 returns 33, AutoADC plus Spectrum.
		/// </summary>
		internal int CurrentTestOptions
		{
			get
			{   // read depends on current diagnostic mode
				int options = 0;
				switch (DiagnosticMode)
				{
					case DAD3000_Diagnostics.DiagnosticModes.DarkCurrent:
						if (m_prop_DarkCurrentOptions.Value.HasValue)
						{
							options = m_prop_DarkCurrentOptions.Value.Value;
						}
						break;

					case DAD3000_Diagnostics.DiagnosticModes.Intensity:
						if (m_prop_IntensityOptions.Value.HasValue)
						{
							options = m_prop_IntensityOptions.Value.Value;
						}
						break;

					case DAD3000_Diagnostics.DiagnosticModes.HoValidation:
						if (m_prop_HoValidationOptions.Value.HasValue)
						{
							options = m_prop_HoValidationOptions.Value.Value;
						}
						break;

					case DAD3000_Diagnostics.DiagnosticModes.Slit:
						// no options currently
						break;
				}
				return options;
			}
		}
		/// <summary>
		/// True only when a test is selected and its stored stage is Running; NotRunning, Finished
		/// and Aborted all give false.
		/// </summary>
		internal bool DiagnosticsInProgress
		{
			get
			{
				TestStages testStage = TestStages.NotRunning;
				if (DiagnosticMode != DiagnosticModes.NoTest)
				{
					if (m_prop_TestStage.Value.HasValue)
					{
						testStage = (TestStages)m_prop_TestStage.Value.Value;
					}
				}
				return (testStage == TestStages.Running);
			}
		}
		/// <summary>
		/// Both fields are set before the thread starts because DiagDummyAcquisitionProc reads them
		/// once it runs. A second call replaces the channel a running thread feeds and starts
		/// another thread.
		/// </summary>
		internal void StartDiagAcqChannel(RetentionTime acqOnTime, DAD3000_UvChannel acqChannel)
		{
			m_AcqStartTime = acqOnTime;
			m_AcqChannel = acqChannel;

			string msg = string.Format("start channel {0} as diagnostic acquisition at {1}", m_AcqChannel.Device.Name, m_AcqStartTime.Minutes);
			m_dev.AuditMessage(AuditLevel.DebugTrace, msg);

			// start DummyAcquisition Thread
			System.Threading.Thread acquisitionThread = new System.Threading.Thread(DiagDummyAcquisitionProc);
			acquisitionThread.Name = "DiagDummyAcquisitionProc";
			acquisitionThread.Start();
		}

		/// <summary>
		/// Ends feeding by clearing m_AcqChannel, which the thread checks on each loop pass; stop
		/// times at or before the start time are ignored.
		/// </summary>
		internal void StopDiagAcqChannel(RetentionTime acqOffTime, DAD3000_UvChannel acqChannel)
		{
			if (!(acqOffTime > m_AcqStartTime))
				return;

			// Local copy, so the check and the log message use one read of a field the acquisition
			// thread can clear at any time.
			DAD3000_UvChannel channel = m_AcqChannel;
			if (channel == null)
				return;

			string msg = string.Format("stop diagnostic acquisition {0} at {1}", channel.Device.Name, acqOffTime.Minutes);
			m_dev.AuditMessage(AuditLevel.DebugTrace, msg);

			m_AcqChannel = null;
		}

		/// <summary>
		/// Records one step of the selected test: parses the strings, stores them in the
		/// measured-value properties, updates the result and sets or clears bit step of the failure
		/// mask. A call for another test, a wrong result count, an Intensity or HoValidation step
		/// out of range, or an unparsable number throws FormatException before the result or mask
		/// is touched; Slit skips an unparsable count instead.
		/// </summary>
		internal void SetTestResult(DiagnosticModes test, int step, int state, string[] results)
		{
			if (test != DiagnosticMode)
				throw new FormatException();

			// Step n maps to bit n, so step 3 gives 8; the failure properties range 0..65535,
			// which fits steps up to 15.
			int testBit = (1 << step);
			int tempFailures = 0;
			switch (test)
			{
				case DiagnosticModes.DarkCurrent:
					// Dark current step 0 carries two values, lower and upper; every other step
					// carries one.
					if (step == 0)
					{
						if (results.Length != 2)
							throw new FormatException();
						int val;
						if (int.TryParse(results[0], out val))
						{
							m_prop_DarkMeasLower.Update(val);
							m_prop_DarkMeasLower.LogValue();
						}
						else
							throw new FormatException();
						if (int.TryParse(results[1], out val))
						{
							m_prop_DarkMeasUpper.Update(val);
							m_prop_DarkMeasUpper.LogValue();
						}
						else
							throw new FormatException();
					}
					else
					{
						if (results.Length != 1)
							throw new FormatException();
						int val;
						if (!int.TryParse(results[0], out val))
							throw new FormatException();
						// Steps above 4 store no value but still update the result and failure bit
						// below.
						switch (step)
						{
							case 1:
								m_prop_DarkMeasVisToUV.Update(val);
								m_prop_DarkMeasVisToUV.LogValue();
								break;
							case 2:
								m_prop_DarkMeasVisShaded.Update(val);
								m_prop_DarkMeasVisShaded.LogValue();
								break;
							case 3:
								m_prop_DarkMeasUVToVis.Update(val);
								m_prop_DarkMeasUVToVis.LogValue();
								break;
							case 4:
								m_prop_DarkMeasUVShaded.Update(val);
								m_prop_DarkMeasUVShaded.LogValue();
								break;
						}
					}
					// Failure (4) sticks for the run. Example: step 0 passes (result 2, mask 0),
					// step 1 fails (result 4, mask 2), step 2 passes (result stays 4, mask stays
					// 2). An unset result compares unequal to 4 and is updated.
					if (m_prop_DarkCurrentResult.Value != 4)
					{	// update result when there is no final decision already
						if (state > 0)
							m_prop_DarkCurrentResult.Update(2);
						else
							m_prop_DarkCurrentResult.Update(4);
					}
					// set/clear failure bit
					if (m_prop_DarkCurrentFailures.Value.HasValue)
					{
						tempFailures = m_prop_DarkCurrentFailures.Value.Value;
					}
					// state > 0 means the step passed and clears its bit; zero or negative sets
					// it, so a repeated step overwrites its earlier outcome.
					if (state > 0)
						tempFailures &= ~testBit;
					else
						tempFailures |= testBit;
					m_prop_DarkCurrentFailures.Update(tempFailures);
					break;
				case DiagnosticModes.Intensity:
					// Steps 0..5 are the six bands of Intensity_WL_Min/Max and index the first
					// array dimension directly.
					if (step < 0 || step > 5)
						throw new FormatException();
					if (results.Length != 3)
						throw new FormatException();
					int intensity;
					// The three strings arrive as minimum, maximum, average: results[0] goes to
					// column 0 (Min), results[1] to column 2 (Max) and results[2] to column 1
					// (Avg).
					if (int.TryParse(results[0], out intensity))
					{
						m_prop_IntensityMeas[step, 0].Update(intensity);
						m_prop_IntensityMeas[step, 0].LogValue();
					}
					else
						throw new FormatException();
					if (int.TryParse(results[1], out intensity))
					{
						m_prop_IntensityMeas[step, 2].Update(intensity);
						m_prop_IntensityMeas[step, 2].LogValue();
					}
					else
						throw new FormatException();
					if (int.TryParse(results[2], out intensity))
					{
						m_prop_IntensityMeas[step, 1].Update(intensity);
						m_prop_IntensityMeas[step, 1].LogValue();
					}
					else
						throw new FormatException();

					if (m_prop_IntensityResult.Value != 4)
					{	// update result when there is no final decision already
						if (state > 0)
							m_prop_IntensityResult.Update(2);
						else
							m_prop_IntensityResult.Update(4);
					}
					// set/clear failure bit
					if (m_prop_IntensityFailures.Value.HasValue)
					{
						tempFailures = m_prop_IntensityFailures.Value.Value;
					}
					if (state > 0)
						tempFailures &= ~testBit;
					else
						tempFailures |= testBit;
					m_prop_IntensityFailures.Update(tempFailures);
					break;
				case DiagnosticModes.HoValidation:
					// Steps 0..7 are peak wavelengths, 8 the Da deviation, 9 and 10 the
					// transmissions behind the Trans200 and Trans500 properties; each arrives as a
					// scaled integer.
					if (step < 0 || step > 10)
						throw new FormatException();
					if (results.Length != 1)
						throw new FormatException();
					int hoResult;
					if (!int.TryParse(results[0], out hoResult))
						throw new FormatException();
					if (step < 8)
					{
						// Hundredths: 36145 becomes 361.45 in the nanometre-typed property.
						double wavelength = (double)hoResult / 100.0;
						m_prop_HoMeasWavelength[step].Update(wavelength);
						m_prop_HoMeasWavelength[step].LogValue();
					}
					else if (step == 8)
					{
						double deviation = (double)hoResult / 100.0;
						m_prop_HoMeasDaDeviation.Update(deviation);
						m_prop_HoMeasDaDeviation.LogValue();
					}
					else if (step == 9)
					{
						// Tenths: 873 becomes 87.3 on the 0..100 percent scale.
						double transmission = (double)hoResult / 10.0;
						m_prop_HoMeasTrans200.Update(transmission);
						m_prop_HoMeasTrans200.LogValue();
					}
					else if (step == 10)
					{
						double transmission = (double)hoResult / 10.0;
						m_prop_HoMeasTrans500.Update(transmission);
						m_prop_HoMeasTrans500.LogValue();
					}
					if (m_prop_HoValidationResult.Value != 4)
					{	// update result when there is no final decision already
						if (state > 0)
							m_prop_HoValidationResult.Update(2);
						else
							m_prop_HoValidationResult.Update(4);
					}
					// set/clear failure bit
					if (m_prop_HoValidationFailures.Value.HasValue)
					{
						tempFailures = m_prop_HoValidationFailures.Value.Value;
					}
					if (state > 0)
						tempFailures &= ~testBit;
					else
						tempFailures |= testBit;
					m_prop_HoValidationFailures.Update(tempFailures);
					break;
				case DiagnosticModes.Slit:
					// The slit test has a single step 0 with one value.
					if (step != 0 || results.Length != 1)
						throw new FormatException();
					int slitChanges;
					// An unparsable count is skipped without an exception, leaving the value
					// cleared by Start_Slit, while the result and failure bit below are still
					// updated.
					if (int.TryParse(results[0], out slitChanges))
					{
						m_prop_SlitStateChanges.Update(slitChanges);
						m_prop_SlitStateChanges.LogValue();
					}
					if (m_prop_SlitResult.Value != 4)
					{	// update result when there is no final decision already
						if (state > 0)
							m_prop_SlitResult.Update(2);
						else
							m_prop_SlitResult.Update(4);
					}
					// set/clear failure bit
					if (m_prop_SlitFailures.Value.HasValue)
					{
						tempFailures = m_prop_SlitFailures.Value.Value;
					}
					if (state > 0)
						tempFailures &= ~testBit;
					else
						tempFailures |= testBit;
					m_prop_SlitFailures.Update(tempFailures);
					break;
				// A call naming NoTest while no test is selected passes the first check and
				// changes nothing.
				default:
					break;
			}
		}

		/// <summary>
		/// Only publishes limits; nothing in this class compares measurements with them, since pass
		/// or fail arrives through state in SetTestResult.
		/// </summary>
		internal void SetDarkLimits(int limitLower, int limitUpper, int limitDrift)
		{
			m_prop_DarkLimitLower.Update(limitLower);
			m_prop_DarkLimitUpper.Update(limitUpper);
			m_prop_DarkLimitDrift.Update(limitDrift);
		}
		/// <summary>
		/// limitUV goes to the VisToUV property and limitVIS to the UVToVis property.
		/// </summary>
		internal void SetStrayLimits(int limitUV, int limitVIS)
		{
			m_prop_DarkLimitVISToUV.Update(limitUV);
			m_prop_DarkLimitUVToVis.Update(limitVIS);
		}

		/// <summary>
		/// waveLength is a band index 0..5 into the limits array, not a value in nanometres; any
		/// other value throws IndexOutOfRangeException. Columns 0, 1 and 2 take lower, average and
		/// upper.
		/// </summary>
		internal void SetIntensityLimits(int waveLength, int limitLower, int limitAverage, int limitUpper)
		{
			m_prop_IntensityLimits[waveLength, 0].Update(limitLower);
			m_prop_IntensityLimits[waveLength, 1].Update(limitAverage);
			m_prop_IntensityLimits[waveLength, 2].Update(limitUpper);
		}

		internal void SetWavelengthAccuracy(double wlAccuracy, double d2Deviation)
		{
			m_prop_HoLimitWlAccuracy.Update(wlAccuracy);
			m_prop_HoLimitD2Deviation.Update(d2Deviation);
		}
		/// <summary>
		/// attenuation is stored as the Trans200 limit and transmission as the Trans500 limit, both
		/// on the 0..100 percent type.
		/// </summary>
		internal void SetHoValidationLimits(double attenuation, double transmission)
		{
			m_prop_HoLimitTrans200.Update(attenuation);
			m_prop_HoLimitTrans500.Update(transmission);
		}

		/// <summary>
		/// Settles the selected test from the outcome reported for the whole run, logs result,
		/// mask, comment and stage, and asks the driver to recalculate readiness. With no test
		/// selected it does nothing, so a call after the mode went to NoTest has no effect.
		/// </summary>
		internal void EndDiagnosticTest(TestResults result)
		{
			DiagnosticModes test = DiagnosticMode;
			if (test == DiagnosticModes.NoTest)	// already stopped
				return;

			// NOTE: We are called from device thread, not standard driver thread!
			// use LogValue() at end of the function instead of driver state.
			if (result == TestResults.Success || result == TestResults.SuccessWithLimitation)
			{
				// A successful run is graded by its mask: any set bit gives SuccessWithLimitation
				// (3), otherwise Success (2). Example: mask 2 from a failed step 1 turns the
				// Failure (4) left by SetTestResult into 3. An unset mask fails the > 0 test and
				// gives 2.
				switch (test)
				{
					case DiagnosticModes.DarkCurrent:
						if (m_prop_DarkCurrentFailures.Value > 0)
						{
							m_prop_DarkCurrentResult.Update(3);
						}
						else
						{
							m_prop_DarkCurrentResult.Update(2);
						}
						break;
					case DiagnosticModes.Intensity:
						if (m_prop_IntensityFailures.Value > 0)
						{
							m_prop_IntensityResult.Update(3);
						}
						else
						{
							m_prop_IntensityResult.Update(2);
						}
						break;
					case DiagnosticModes.HoValidation:
						if (m_prop_HoValidationFailures.Value > 0)
						{
							m_prop_HoValidationResult.Update(3);
						}
						else
						{
							m_prop_HoValidationResult.Update(2);
						}
						break;
					case DiagnosticModes.Slit:
						if (m_prop_SlitFailures.Value > 0)
						{
							m_prop_SlitResult.Update(3);
						}
						else
						{
							m_prop_SlitResult.Update(2);
						}
						break;
					default:
						break;
				}
			}
			else if (result == TestResults.Failure)
			{
				// A failed run with an empty mask names no failing step and is handled as Aborted
				// below; with bits set, the result becomes Failure only if it still reads Running
				// (1). An unset mask is not equal to 0 and takes the second branch.
				switch (test)
				{
					case DiagnosticModes.DarkCurrent:
						if (m_prop_DarkCurrentFailures.Value == 0)
						{	// if failure bitmask is empty, estimate what went wrong
							result = TestResults.Aborted;
						}
						else
						{	// NOTE: updates only if no result exists so far
							if (m_prop_DarkCurrentResult.Value == 1)
							{
								m_prop_DarkCurrentResult.Update(4);
							}
						}
						break;
					case DiagnosticModes.Intensity:
						if (m_prop_IntensityFailures.Value == 0)
						{	// if failure bitmask is empty, estimate what went wrong
							result = TestResults.Aborted;
						}
						else
						{	// NOTE: updates only if no result exists so far
							if (m_prop_IntensityResult.Value == 1)
							{
								m_prop_IntensityResult.Update(4);
							}
						}
						break;
					case DiagnosticModes.HoValidation:
						if (m_prop_HoValidationFailures.Value == 0)
						{	// if failure bitmask is empty, estimate what went wrong
							result = TestResults.Aborted;
						}
						else
						{	// NOTE: updates only if no result exists so far
							if (m_prop_HoValidationResult.Value == 1)
							{
								m_prop_HoValidationResult.Update(4);
							}
						}
						break;
					case DiagnosticModes.Slit:
						if (m_prop_SlitFailures.Value == 0)
						{	// if failure bitmask is empty, estimate what went wrong
							result = TestResults.Aborted;
						}
						else
						{	// NOTE: updates only if no result exists so far
							if (m_prop_SlitResult.Value == 1)
							{
								m_prop_SlitResult.Update(4);
							}
						}
						break;
				}
			}
			// Covers both a reported Aborted and a Failure converted above; either way the result
			// becomes 5 and the stage below becomes Aborted.
			if (result == TestResults.Aborted)
			{	// Aborted may be caused by both explanations above
				switch (test)
				{
					case DiagnosticModes.DarkCurrent:
						m_prop_DarkCurrentResult.Update(5);
						break;
					case DiagnosticModes.Intensity:
						m_prop_IntensityResult.Update(5);
						break;
					case DiagnosticModes.HoValidation:
						m_prop_HoValidationResult.Update(5);
						break;
					case DiagnosticModes.Slit:
						m_prop_SlitResult.Update(5);
						break;
				}
			}
			// log diagnostic mode
			switch (test)
			{
				// Logged only after every update above, so each result and mask is written in its
				// final state for this run.
				case DiagnosticModes.DarkCurrent:
					m_prop_DarkCurrentResult.LogValue();
					m_prop_DarkCurrentFailures.LogValue();
					break;
				case DiagnosticModes.Intensity:
					m_prop_IntensityResult.LogValue();
					m_prop_IntensityFailures.LogValue();
					break;
				case DiagnosticModes.HoValidation:
					m_prop_HoValidationResult.LogValue();
					m_prop_HoValidationFailures.LogValue();
					break;
				case DiagnosticModes.Slit:
					m_prop_SlitResult.LogValue();
					m_prop_SlitFailures.LogValue();
					break;
			}
			// Emit Comments
			m_prop_DiagnosticComment.LogValue();

			// Set COM status and propagate to driver
			if (result == TestResults.Aborted)
			{
				// Aborted gives stage Aborted; every other result, including Unknown or Running
				// passed in, gives Finished. The setter keeps the value because a test was
				// selected at the top.
				CurrentTestStage = TestStages.Aborted;
			}
			else
			{
				CurrentTestStage = TestStages.Finished;
			}
			m_prop_TestStage.LogValue();

			// Called after the stage is stored and logged, so the driver recalculates readiness
			// only once the run's end state is in place.
			Driver.Main.CalculateReady();
		}

		#endregion Public Methods

		#region Private Methods
		/// <summary>
		/// Builds the diagnostics device under the main device and creates each command and
		/// property, wiring handlers and setting start values. Types created here (resultType,
		/// failuresType, limitType, hoWavelengthType, hoPercentType) are shared by several
		/// properties, so changing one range changes all of them.
		/// </summary>
		public void Create(IDDK ddk, String deviceName)
		{
			m_ddk = ddk;
			
			m_dev = m_ddk.CreateDevice(deviceName, Mivotor.DAD3000.Properties.Resources.hidDiagnostics);
			m_dev.SetOwner(Driver.Main.Device);
			m_dev.AuditLevel = AuditLevel.DebugTrace;
			UnitConversion unitConv = new UnitConversion();

			#region global properties
			ITypeString commentType = m_ddk.CreateString(256);
			m_prop_DiagnosticComment = Device.CreateProperty("DiagnosticComment", Mivotor.DAD3000.Properties.Resources.hidDiagnosticComment, commentType);
			m_prop_DiagnosticComment.OnSetProperty += new SetPropertyEventHandler(On_DiagnosticComment);
			m_prop_DiagnosticComment.AuditLevel = AuditLevel.DebugTrace;

			ITypeDouble lampWaitType = m_ddk.CreateDouble(0, 60.0, 2); // 0..60 minutes, 2 digits precision
			lampWaitType.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU_MINUTES);
			m_prop_LampWait = Device.CreateProperty("LampWait", Mivotor.DAD3000.Properties.Resources.hidDiagnosticLampWait, lampWaitType);
			m_prop_LampWait.OnSetProperty += new SetPropertyEventHandler(On_LampWait);
			m_prop_LampWait.AuditLevel = AuditLevel.DebugTrace;
			// Default of 2.0 minutes, which the LampWait getter reads back as 120 seconds.
			m_prop_LampWait.Update(2.0);

			// Range 0..4 with names equal to the DiagnosticModes values.
			ITypeInt modeType = m_ddk.CreateInt(0, 4);
			modeType.AddNamedValue("NoTest", 0);
			modeType.AddNamedValue("DarkCurrent", 1);
			modeType.AddNamedValue("Intensity", 2);
			modeType.AddNamedValue("HoValidation", 3);
			modeType.AddNamedValue("Slit", 4);
			m_prop_Mode = Device.CreateProperty("Mode", Mivotor.DAD3000.Properties.Resources.hidDiagnosticMode, modeType);
			m_prop_Mode.AuditLevel = AuditLevel.DebugTrace;
			m_prop_Mode.Update((int)DiagnosticModes.NoTest);

			m_cmd_RunTest = Device.CreateCommand("RunTest", Mivotor.DAD3000.Properties.Resources.hidRunTest);
			m_cmd_RunTest.OnCommand += new CommandEventHandler(On_RunTest);
			m_cmd_RunTest.AuditLevel = AuditLevel.DebugTrace;

			m_cmd_AbortTest = Device.CreateCommand("AbortTest", Mivotor.DAD3000.Properties.Resources.hidAbortTest);
			m_cmd_AbortTest.OnCommand += new CommandEventHandler(On_AbortTest);
			m_cmd_AbortTest.AuditLevel = AuditLevel.DebugTrace;

			m_cmd_EndTest = Device.CreateCommand("EndTest", Mivotor.DAD3000.Properties.Resources.hidEndTest);
			m_cmd_EndTest.OnCommand += new CommandEventHandler(On_EndTest);
			m_cmd_EndTest.AuditLevel = AuditLevel.DebugTrace;

			// Range 0..255 so that Finished (254) and Aborted (255) fit.
			ITypeInt stageType = m_ddk.CreateInt(0, 255);
			stageType.AddNamedValue("NotRunning", 0);
			stageType.AddNamedValue("Running", 1);
			stageType.AddNamedValue("Finished", 254);
			stageType.AddNamedValue("Aborted", 255);
			m_prop_TestStage = Device.CreateProperty("TestStage", Mivotor.DAD3000.Properties.Resources.hidTestStage, stageType);
			m_prop_TestStage.AuditLevel = AuditLevel.DebugTrace;
			m_prop_TestStage.Update((int)TestStages.NotRunning);

			// Shared by every result property that Create builds, with names matching TestResults.
			ITypeInt resultType = m_ddk.CreateInt(0, 5);
			resultType.AddNamedValue("Unknown", 0);
			resultType.AddNamedValue("Running", 1);
			resultType.AddNamedValue("Success", 2);
			resultType.AddNamedValue("SuccessWithLimitation", 3);
			resultType.AddNamedValue("Failure", 4);
			resultType.AddNamedValue("Aborted", 5);
			#endregion global properties

			#region DarkCurrent
			m_cmd_DarkCurrentStart = Device.CreateCommand("DarkCurrent_StartTest", Mivotor.DAD3000.Properties.Resources.hidDarkCurrentStart);
			m_cmd_DarkCurrentStart.OnCommand += new CommandEventHandler(On_DarkCurrentStart);
			m_cmd_DarkCurrentStart.AuditLevel = AuditLevel.DebugTrace;

			// Upper bound 1|32|16 = 49; in-range values that are not legal combinations, such as
			// 2, are reported by On_PreflightDarkCurrentOptions.
			ITypeInt darkCurrentOptionsType = m_ddk.CreateInt(0, (int)(
				DarkCurrentOptions.Spectrum | DarkCurrentOptions.StrayUV | DarkCurrentOptions.StrayVIS));
			darkCurrentOptionsType.AddNamedValue("Standard", (int)DarkCurrentOptions.Standard);
			darkCurrentOptionsType.AddNamedValue("Standard_Spectrum", (int)DarkCurrentOptions.Spectrum);
			darkCurrentOptionsType.AddNamedValue("StrayVIS", (int)DarkCurrentOptions.StrayVIS);
			darkCurrentOptionsType.AddNamedValue("StrayVIS_Spectrum", (int)(DarkCurrentOptions.StrayVIS | DarkCurrentOptions.Spectrum));
			darkCurrentOptionsType.AddNamedValue("StrayUV", (int)DarkCurrentOptions.StrayUV);
			darkCurrentOptionsType.AddNamedValue("StrayUV_Spectrum", (int)(DarkCurrentOptions.StrayUV | DarkCurrentOptions.Spectrum));
			darkCurrentOptionsType.AddNamedValue("StrayBoth", (int)(DarkCurrentOptions.StrayUV | DarkCurrentOptions.StrayVIS));
			darkCurrentOptionsType.AddNamedValue("StrayBoth_Spectrum", (int)(DarkCurrentOptions.StrayUV | DarkCurrentOptions.StrayVIS | DarkCurrentOptions.Spectrum));
			darkCurrentOptionsType.LegalValues = new int[] { // select valid options only
					(int)DarkCurrentOptions.Standard,
					(int)(DarkCurrentOptions.Spectrum),
					(int)(DarkCurrentOptions.StrayVIS),
					(int)(DarkCurrentOptions.StrayVIS | DarkCurrentOptions.Spectrum),
					(int)(DarkCurrentOptions.StrayUV),
					(int)(DarkCurrentOptions.StrayUV | DarkCurrentOptions.Spectrum),
					(int)(DarkCurrentOptions.StrayUV | DarkCurrentOptions.StrayVIS),
					(int)(DarkCurrentOptions.StrayUV | DarkCurrentOptions.StrayVIS | DarkCurrentOptions.Spectrum)
				};
			m_prop_DarkCurrentOptions = Device.CreateProperty("DarkCurrent_Options", Mivotor.DAD3000.Properties.Resources.hidDarkCurrentOptions, darkCurrentOptionsType);
			m_prop_DarkCurrentOptions.OnSetProperty += new SetPropertyEventHandler(On_DarkCurrentOptions);
			m_prop_DarkCurrentOptions.OnPreflightSetProperty += new SetPropertyEventHandler(On_PreflightDarkCurrentOptions);
			m_prop_DarkCurrentOptions.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkCurrentOptions.Update((int)DarkCurrentOptions.Standard);

			m_prop_DarkCurrentResult = Device.CreateProperty("DarkCurrent_TestResult", Mivotor.DAD3000.Properties.Resources.hidTestResult, resultType);
			m_prop_DarkCurrentResult.OnSetProperty += new SetPropertyEventHandler(On_DarkCurrentResult);
			m_prop_DarkCurrentResult.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkCurrentResult.Update((int)TestResults.Unknown);

			// Sixteen bits, one per step, shared by every failure mask.
			ITypeInt failuresType = m_ddk.CreateInt(0, 65535);
			m_prop_DarkCurrentFailures = Device.CreateProperty("DarkCurrent_Failures", Mivotor.DAD3000.Properties.Resources.hidDarkLimitFailures, failuresType);
			m_prop_DarkCurrentFailures.AuditLevel = AuditLevel.DebugTrace;

			// Range 0..1000000, shared by the limits, the measured values and the slit change
			// count.
			ITypeInt limitType = m_ddk.CreateInt(0, 1000000);
			limitType.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU);

			m_prop_DarkLimitLower = Device.CreateProperty("DarkCurrent_LimitLower", Mivotor.DAD3000.Properties.Resources.hidDarkLimitLower, limitType);
			m_prop_DarkLimitLower.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkLimitUpper = Device.CreateProperty("DarkCurrent_LimitUpper", Mivotor.DAD3000.Properties.Resources.hidDarkLimitUpper, limitType);
			m_prop_DarkLimitUpper.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkLimitDrift = Device.CreateProperty("DarkCurrent_LimitDrift", Mivotor.DAD3000.Properties.Resources.hidDarkLimitDrift, limitType);
			m_prop_DarkLimitDrift.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkLimitVISToUV = Device.CreateProperty("DarkCurrent_LimitVisToUV", Mivotor.DAD3000.Properties.Resources.hidDarkLimitVisToUV, limitType);
			m_prop_DarkLimitVISToUV.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkLimitUVToVis = Device.CreateProperty("DarkCurrent_LimitUVToVis", Mivotor.DAD3000.Properties.Resources.hidDarkLimitUVToVis, limitType);
			m_prop_DarkLimitUVToVis.AuditLevel = AuditLevel.DebugTrace;

			// NOTE: Result values may be negative (signed), although limits are not!
			m_prop_DarkMeasLower = Device.CreateProperty("DarkCurrent_MeasLower", Mivotor.DAD3000.Properties.Resources.hidDarkMeasLower, limitType);
			m_prop_DarkMeasLower.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkMeasUpper = Device.CreateProperty("DarkCurrent_MeasUpper", Mivotor.DAD3000.Properties.Resources.hidDarkMeasUpper, limitType);
			m_prop_DarkMeasUpper.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkMeasVisToUV = Device.CreateProperty("DarkCurrent_StrayVisToUV", Mivotor.DAD3000.Properties.Resources.hidDarkMeasStrayVisToUV, limitType);
			m_prop_DarkMeasVisToUV.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkMeasVisShaded = Device.CreateProperty("DarkCurrent_StrayVisShaded", Mivotor.DAD3000.Properties.Resources.hidDarkMeasStrayVISShaded, limitType);
			m_prop_DarkMeasVisShaded.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkMeasUVToVis = Device.CreateProperty("DarkCurrent_StrayUVToVis", Mivotor.DAD3000.Properties.Resources.hidDarkMeasStrayUVToVis, limitType);
			m_prop_DarkMeasUVToVis.AuditLevel = AuditLevel.DebugTrace;
			m_prop_DarkMeasUVShaded = Device.CreateProperty("DarkCurrent_StrayUVShaded", Mivotor.DAD3000.Properties.Resources.hidDarkMeasStrayUVShaded, limitType);
			m_prop_DarkMeasUVShaded.AuditLevel = AuditLevel.DebugTrace;
			#endregion DarkCurrent

			#region Intensity
			m_cmd_IntensityStart = Device.CreateCommand("Intensity_StartTest", Mivotor.DAD3000.Properties.Resources.hidIntensityStart);
			m_cmd_IntensityStart.OnCommand += new CommandEventHandler(On_IntensityStart);
			m_cmd_IntensityStart.AuditLevel = AuditLevel.DebugTrace;

			ITypeInt intensityOptionsType = m_ddk.CreateInt(0, (int)(
				IntensityOptions.Spectrum | IntensityOptions.NoInterpolation | IntensityOptions.AutoADC));
			intensityOptionsType.AddNamedValue("Standard", (int)IntensityOptions.Standard);
			intensityOptionsType.AddNamedValue("Standard_Spectrum", (int)(IntensityOptions.Spectrum));
			intensityOptionsType.AddNamedValue("NoInterpolation", (int)(IntensityOptions.NoInterpolation));
			intensityOptionsType.AddNamedValue("NoInt_Spectrum", (int)(IntensityOptions.NoInterpolation | IntensityOptions.Spectrum));
			intensityOptionsType.AddNamedValue("AutoADC", (int)(IntensityOptions.AutoADC));
			intensityOptionsType.AddNamedValue("AutoADC_Spectrum", (int)(IntensityOptions.AutoADC | IntensityOptions.Spectrum));
			intensityOptionsType.AddNamedValue("NoInt_AutoADC", (int)(IntensityOptions.NoInterpolation | IntensityOptions.AutoADC));
			intensityOptionsType.AddNamedValue("NoInt_AutoADC_Spectrum", (int)(IntensityOptions.NoInterpolation | IntensityOptions.AutoADC | IntensityOptions.Spectrum));
			intensityOptionsType.LegalValues = new int[] { // select valid options only
					(int)IntensityOptions.Standard,
					(int)(IntensityOptions.Spectrum),
					(int)(IntensityOptions.NoInterpolation),
					(int)(IntensityOptions.NoInterpolation | IntensityOptions.Spectrum),
					(int)IntensityOptions.AutoADC,
					(int)(IntensityOptions.AutoADC | IntensityOptions.Spectrum),
					(int)(IntensityOptions.NoInterpolation | IntensityOptions.AutoADC),
					(int)(IntensityOptions.NoInterpolation | IntensityOptions.AutoADC | IntensityOptions.Spectrum)
				};
			m_prop_IntensityOptions = Device.CreateProperty("Intensity_Options", Mivotor.DAD3000.Properties.Resources.hidIntensityOptions, intensityOptionsType);
			m_prop_IntensityOptions.OnSetProperty += new SetPropertyEventHandler(On_IntensityOptions);
			m_prop_IntensityOptions.OnPreflightSetProperty += new SetPropertyEventHandler(On_PreflightIntensityOptions);
			m_prop_IntensityOptions.AuditLevel = AuditLevel.DebugTrace;
			m_prop_IntensityOptions.Update((int)IntensityOptions.Standard);

			m_prop_IntensityResult = Device.CreateProperty("Intensity_TestResult", Mivotor.DAD3000.Properties.Resources.hidTestResult, resultType);
			m_prop_IntensityResult.OnSetProperty += new SetPropertyEventHandler(On_IntensityResult);
			m_prop_IntensityResult.AuditLevel = AuditLevel.DebugTrace;
			m_prop_IntensityResult.Update((int)TestResults.Unknown);

			m_prop_IntensityFailures = Device.CreateProperty("Intensity_Failures", Mivotor.DAD3000.Properties.Resources.hidIntensityFailures, failuresType);
			m_prop_IntensityFailures.AuditLevel = AuditLevel.DebugTrace;

			// Dimensions come from the array lengths, six bands by three statistics, giving 18
			// limit properties.
			m_prop_IntensityLimits = new IIntProperty[Intensity_WL_Min.Length, Intensity_Text_Short.Length];
			string[] Intensity_Text_Long = new string[] { // for description
				Mivotor.DAD3000.Properties.Resources.hidIntensityMinimum, 
				Mivotor.DAD3000.Properties.Resources.hidIntensityAverage,
				Mivotor.DAD3000.Properties.Resources.hidIntensityMaximum 
			};
			for (int spectrum = 0; spectrum < Intensity_WL_Min.Length; spectrum++)
			{
				for (int stat = 0; stat < Intensity_Text_Short.Length; stat++)
				{
					// Example: spectrum 3 and stat 1 give the name Intensity_LimitAvg_300_600.
					String name = String.Format("Intensity_Limit{0}_{1:d}_{2:d}", Intensity_Text_Short[stat], Intensity_WL_Min[spectrum], Intensity_WL_Max[spectrum]);
					String desc = String.Format(Mivotor.DAD3000.Properties.Resources.hidIntensityLimits, Intensity_Text_Long[stat], Intensity_WL_Min[spectrum], Intensity_WL_Max[spectrum]);
					m_prop_IntensityLimits[spectrum, stat] = Device.CreateProperty(name, desc, limitType);
					m_prop_IntensityLimits[spectrum, stat].AuditLevel = AuditLevel.DebugTrace;
				}
			}
			// Same 18-entry layout for the measured values, named like Intensity_ValueMax_190_210.
			m_prop_IntensityMeas = new IIntProperty[Intensity_WL_Min.Length, Intensity_Text_Short.Length];
			for (int spectrum = 0; spectrum < Intensity_WL_Min.Length; spectrum++)
			{
				for (int stat = 0; stat < Intensity_Text_Short.Length; stat++)
				{
					String name = String.Format("Intensity_Value{0}_{1:d}_{2:d}", Intensity_Text_Short[stat], Intensity_WL_Min[spectrum], Intensity_WL_Max[spectrum]);
					String desc = String.Format(Mivotor.DAD3000.Properties.Resources.hidIntensityMeasValue, Intensity_Text_Long[stat], Intensity_WL_Min[spectrum], Intensity_WL_Max[spectrum]);
					m_prop_IntensityMeas[spectrum, stat] = Device.CreateProperty(name, desc, limitType);
					m_prop_IntensityMeas[spectrum, stat].AuditLevel = AuditLevel.DebugTrace;
				}
			}
			#endregion Intensity

			#region HoValidation
			m_cmd_HoValidationStart = Device.CreateCommand("HoValidation_StartTest", Mivotor.DAD3000.Properties.Resources.hidHoValidationStart);
			m_cmd_HoValidationStart.OnCommand += new CommandEventHandler(On_HolmiumOxideStart);
			m_cmd_HoValidationStart.AuditLevel = AuditLevel.DebugTrace;

			// Upper bound 17|49|81 = 113, which equals D2alpha_Trans.
			ITypeInt hoValidationOptionsType = m_ddk.CreateInt(0, (int)(
				HoValidationOptions.Spectrum | HoValidationOptions.D2alpha | HoValidationOptions.Transmission));
			hoValidationOptionsType.AddNamedValue("Standard", (int)HoValidationOptions.Standard);
			hoValidationOptionsType.AddNamedValue("Spectrum", (int)HoValidationOptions.Spectrum);
			hoValidationOptionsType.AddNamedValue("D2alpha", (int)HoValidationOptions.D2alpha);
			hoValidationOptionsType.AddNamedValue("Transmission", (int)HoValidationOptions.Transmission);
			hoValidationOptionsType.AddNamedValue("D2alpha_Trans", (int)HoValidationOptions.D2alpha_Trans);
			hoValidationOptionsType.LegalValues = new int[] {
					(int)HoValidationOptions.Standard,
					(int)HoValidationOptions.Spectrum,
					(int)HoValidationOptions.D2alpha,
					(int)HoValidationOptions.Transmission,
					(int)HoValidationOptions.D2alpha_Trans
				};
			m_prop_HoValidationOptions = Device.CreateProperty("HoValidation_Options", Mivotor.DAD3000.Properties.Resources.hidHoValidationOptions, hoValidationOptionsType);
			m_prop_HoValidationOptions.OnSetProperty += new SetPropertyEventHandler(On_HolmiumOxideOptions);
			m_prop_HoValidationOptions.AuditLevel = AuditLevel.DebugTrace;
			m_prop_HoValidationOptions.Update((int)HoValidationOptions.Standard);

			m_prop_HoValidationResult = Device.CreateProperty("HoValidation_TestResult", Mivotor.DAD3000.Properties.Resources.hidTestResult, resultType);
			m_prop_HoValidationResult.OnSetProperty += new SetPropertyEventHandler(On_HolmiumOxideResult);
			// Validates option writes: this handler is attached to HoValidation_Options even
			// though it sits among the result property's lines.
			m_prop_HoValidationOptions.OnPreflightSetProperty += new SetPropertyEventHandler(On_PreflightHolmiumOxideOptions);
			m_prop_HoValidationResult.AuditLevel = AuditLevel.DebugTrace;
			m_prop_HoValidationResult.Update((int)TestResults.Unknown);

			m_prop_HoValidationFailures = Device.CreateProperty("HoValidation_Failures", Mivotor.DAD3000.Properties.Resources.hidHoValidationFailures, failuresType);
			m_prop_HoValidationFailures.AuditLevel = AuditLevel.DebugTrace;

			ITypeDouble hoWavelengthType = m_ddk.CreateDouble(190.0, 800.0, 2); // [nm], 2 digits precision
			hoWavelengthType.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU_NANOMETERS);

			m_prop_HoLimitWlAccuracy = Device.CreateProperty("HoValidation_WlAccuracy", Mivotor.DAD3000.Properties.Resources.hidHoValidationAccuracy, hoWavelengthType);
			m_prop_HoLimitWlAccuracy.AuditLevel = AuditLevel.DebugTrace;
			m_prop_HoLimitD2Deviation = Device.CreateProperty("HoValidation_LimitDaDev", Mivotor.DAD3000.Properties.Resources.hidHoValidationLimitDaDev, hoWavelengthType);
			m_prop_HoLimitD2Deviation.AuditLevel = AuditLevel.DebugTrace;

			ITypeDouble hoPercentType = m_ddk.CreateDouble(0.0, 100.0, 1); // 0..100 percent, 1 digit precision
			hoPercentType.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU_PERCENTSCALE);
			m_prop_HoLimitTrans200 = Device.CreateProperty("HoValidation_LimitTrans200", Mivotor.DAD3000.Properties.Resources.hidHoValidationLimitTrans200, hoPercentType);
			m_prop_HoLimitTrans200.AuditLevel = AuditLevel.DebugTrace;
			m_prop_HoLimitTrans500 = Device.CreateProperty("HoValidation_LimitTrans500", Mivotor.DAD3000.Properties.Resources.hidHoValidationLimitTrans500, hoPercentType);
			m_prop_HoLimitTrans500.AuditLevel = AuditLevel.DebugTrace;

			// NOTE: Result values may be negative (signed), although limits are not!
			m_prop_HoMeasWavelength = new IDoubleProperty[8];
			// Fills slots 0..6 as peaks 1 to 7; slot 7 is created separately below as the Da peak,
			// so all eight slots are set.
			for (int i = 0; i < 7; i++)
			{
				String name = String.Format("HoValidation_Peak{0:d}Measured", i + 1);
				String desc = String.Format(Mivotor.DAD3000.Properties.Resources.hidHoValidationHoPeakMeas, i + 1);
				m_prop_HoMeasWavelength[i] = Device.CreateProperty(name, desc, hoWavelengthType);
				m_prop_HoMeasWavelength[i].AuditLevel = AuditLevel.DebugTrace;
			}

			m_prop_HoMeasWavelength[7] = Device.CreateProperty("HoValidation_DaPeakMeasured", Mivotor.DAD3000.Properties.Resources.hidHoValidationDaPeakMeas, hoWavelengthType);
			m_prop_HoMeasWavelength[7].AuditLevel = AuditLevel.DebugTrace;
			m_prop_HoMeasDaDeviation = Device.CreateProperty("HoValidation_DaPeakDeviation", Mivotor.DAD3000.Properties.Resources.hidHoValidationDaPeakMeas, hoWavelengthType);
			m_prop_HoMeasDaDeviation.AuditLevel = AuditLevel.DebugTrace;

			m_prop_HoMeasTrans200 = Device.CreateProperty("HoValidation_MeasTrans200", Mivotor.DAD3000.Properties.Resources.hidHoValidationMeasTrans200, hoPercentType);
			m_prop_HoMeasTrans200.AuditLevel = AuditLevel.DebugTrace;

			m_prop_HoMeasTrans500 = Device.CreateProperty("HoValidation_MeasTrans500", Mivotor.DAD3000.Properties.Resources.hidHoValidationMeasTrans500, hoPercentType);
			m_prop_HoMeasTrans500.AuditLevel = AuditLevel.DebugTrace;
			#endregion HoValidation

			#region Slit (RS only)
			// When this is false the slit command and the three slit properties are never created.
			if (Driver.Cfg.IsRS()) 
			{
				m_cmd_SlitStart = Device.CreateCommand("Slit_StartTest", Mivotor.DAD3000.Properties.Resources.hidSlitStart);
				m_cmd_SlitStart.OnCommand += new CommandEventHandler(On_SlitStart);
				m_cmd_SlitStart.AuditLevel = AuditLevel.DebugTrace;
	
				m_prop_SlitResult = Device.CreateProperty("Slit_TestResult", Mivotor.DAD3000.Properties.Resources.hidTestResult, resultType);
				m_prop_SlitResult.OnSetProperty += new SetPropertyEventHandler(On_SlitResult);
				m_prop_SlitResult.AuditLevel = AuditLevel.DebugTrace;
				m_prop_SlitResult.Update((int)TestResults.Unknown);
	
				m_prop_SlitFailures = Device.CreateProperty("Slit_Failures", Mivotor.DAD3000.Properties.Resources.hidSlitFailures, failuresType);
				m_prop_SlitFailures.AuditLevel = AuditLevel.DebugTrace;
	
				// NOTE: Result values may be negative (signed), although limits are not!
				m_prop_SlitStateChanges = Device.CreateProperty("Slit_StateChanges", Mivotor.DAD3000.Properties.Resources.hidSlitStateChanges, limitType);
				m_prop_SlitStateChanges.AuditLevel = AuditLevel.DebugTrace;
			}
			#endregion Slit

			m_bBroadcastAbort = false;
		}
		/// <summary>
		/// Stores the new comment, which EndDiagnosticTest logs at the end of each run; a null
		/// comment throws ArgumentException from the converter.
		/// </summary>
		private void On_DiagnosticComment(SetPropertyEventArgs e)
		{
			m_prop_DiagnosticComment.Update(StringFromStringEventArgs(e));
		}
		/// <summary>
		/// Does not store the value itself; it passes the new wait to the driver in seconds,
		/// minutes times 60 truncated, so 1.5 becomes 90.
		/// </summary>
		private void On_LampWait(SetPropertyEventArgs e)
		{
			int lampWait = (int)(DoubleFromDoubleEventArgs(e) *60.0); // seconds
			m_driver.Main.DiagnosticsLampWait(lampWait);
		}
		/// <summary>
		/// Starts the selected test only from NotRunning. Running is refused with a warning, while
		/// Finished or Aborted fall through silently, so after a run the mode has to pass through
		/// NoTest and back, which resets the stage.
		/// </summary>
		private void On_RunTest(CommandEventArgs e) // start selected test
		{
			DiagnosticModes test = DiagnosticMode;
			if (test == DiagnosticModes.NoTest)
			{
				Device.AuditMessage(AuditLevel.Warning, Mivotor.DAD3000.Properties.Resources.err_DiagnosticTestNotRunning);
				return;
			}
			TestStages stage = CurrentTestStage;
			if (stage == TestStages.Running)
			{
				Device.AuditMessage(AuditLevel.Warning, Mivotor.DAD3000.Properties.Resources.Not_while_DiagnosticTest);
				return;
			}
			if (stage == TestStages.NotRunning)
			{
				switch (test)
				{
					case DiagnosticModes.DarkCurrent:
						Start_DarkCurrent(e.RetentionTime);
						break;
					case DiagnosticModes.Intensity:
						Start_Intensity(e.RetentionTime);
						break;
					case DiagnosticModes.HoValidation:
						Start_HoValidation(e.RetentionTime);
						break;
					case DiagnosticModes.Slit:	// RS only
						Start_Slit(e.RetentionTime);
						break;
				}
			}
		}
		/// <summary>
		/// Ends any selected test by requesting NoTest through the driver task queue instead of
		/// setting DiagnosticMode here.
		/// </summary>
		private void On_EndTest(CommandEventArgs e)	// NOTE: also possible in hold step
		{
			DiagnosticModes test = DiagnosticMode;
			if (test == DiagnosticModes.NoTest)
			{
				Device.AuditMessage(AuditLevel.Warning, Mivotor.DAD3000.Properties.Resources.err_DiagnosticTestNotRunning);
				return;
			}
			Driver.Main.TaskSend("Diagnostic.Mode", (int)DiagnosticModes.NoTest);
		}
		/// <summary>
		/// Picks an abort request for a running test and a plain NoTest request for one that is
		/// selected but not running; unlike AbortDiagnosticTest it does not set m_bBroadcastAbort.
		/// </summary>
		private void On_AbortTest(CommandEventArgs e)
		{
			if (DiagnosticMode == DiagnosticModes.NoTest)
			{
				Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.err_DiagnosticTestNotRunning);
				return;
			}
			// We need to abort the method that is currently running.
			// There is no synchronized state change that could confirm abortion.
			// Setting the NoTest mode now so triggers another LogValue().
			// This might be blocked or in progress, so trigging another Abort...()
			// may fail (there are race conditions between different shutdown triggers).
			if (DiagnosticsInProgress)
			{
				Driver.Main.TaskSend("Diagnostic.Abort");
			}
			else
			{
				Driver.Main.TaskSend("Diagnostic.Mode", (int)DiagnosticModes.NoTest);
			}
		}

		/// <summary>
		/// Selects the dark current test by requesting its mode through the driver task; refused
		/// while any test is selected, so a test must be ended first. The measurement itself starts
		/// only with RunTest.
		/// </summary>
		private void On_DarkCurrentStart(CommandEventArgs e)
		{
			if (DiagnosticMode != DiagnosticModes.NoTest)
			{
				Device.AuditMessage(AuditLevel.Warning, Mivotor.DAD3000.Properties.Resources.err_DiagnosticTestNotSelected);
				return;
			}
            Driver.Main.TaskSend("Diagnostic.Mode", (int)DiagnosticModes.DarkCurrent);
            m_bBroadcastAbort = false;
		}

        /// <summary>
        /// Resets the stage, clears the previous measurements and mask, marks the result Running
        /// and passes the options to StartDiagnostics. With the Spectrum bit set it first
        /// configures the spectrum writer, replacing an invalid or non-positive retention time with
        /// 0.
        /// </summary>
        private void Start_DarkCurrent(RetentionTime retTime)
        {
            m_prop_TestStage.Update((int)TestStages.NotRunning);
            m_prop_DarkMeasLower.Update(null);
            m_prop_DarkMeasUpper.Update(0);
            m_prop_DarkMeasVisToUV.Update(null);
            m_prop_DarkMeasVisShaded.Update(null);
            m_prop_DarkMeasUVToVis.Update(null);
            m_prop_DarkMeasUVShaded.Update(null);
            m_prop_DarkCurrentFailures.Update(0);
            m_prop_DarkCurrentResult.Update((int)TestResults.Running);
            bool writeSpectrum = false;
            // An unset options property counts as Standard (0).
            DarkCurrentOptions options = (DarkCurrentOptions)m_prop_DarkCurrentOptions.Value.GetValueOrDefault();
            if ((options & DarkCurrentOptions.Spectrum) != 0)
            {	// configure Spectra.ini
                writeSpectrum = true;
                m_driver.Main.SpecWriter.Name = "darkcurrent";
                if (retTime.HundredthSeconds != RetentionTime.InvalidValue && retTime.Minutes > 0.0)
                {
                    m_driver.Main.SpecWriter.Retention = retTime;
                }
                else
                {
                    m_driver.Main.SpecWriter.Retention = new RetentionTime(0);
                }
                // The range 1900..8000 is ten times the 190..800 span of the intensity bands.
                m_driver.Main.SpecWriter.WavelengthMinimum = 1900;
                m_driver.Main.SpecWriter.WavelengthMaximum = 8000;
                m_driver.Main.SpecWriter.DetectionPrinciple = DetectionPrinciple.DAD;
                // Example: options 33 (StrayUV plus Spectrum) give the comment "StrayLight UV=On
                // StrayLight VIS=Off".
                StringBuilder comment = new StringBuilder("StrayLight UV=", 36);
                comment.Append((options & DarkCurrentOptions.StrayUV) != 0 ? "On" : "Off");
                comment.Append(" StrayLight VIS=");
                comment.Append((options & DarkCurrentOptions.StrayVIS) != 0 ? "On" : "Off");
                m_driver.Main.SpecWriter.Comment = comment.ToString();
                UnitConversion unitConv = new UnitConversion();
                m_driver.Main.SpecWriter.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU);
                m_driver.Main.SpecWriter.SignalFactor = 1;
            }
            m_driver.Main.StartDiagnostics((int)options, writeSpectrum);
        }

		private void On_DarkCurrentOptions(SetPropertyEventArgs e)
		{
			m_prop_DarkCurrentOptions.Update(Int32FromIntEventArgs(e));
		}

		/// <summary>
		/// The type's range admits values such as 2 that are not legal combinations; any value
		/// missing from LegalValues produces an error audit message here. A null new value throws
		/// ArgumentException from the converter.
		/// </summary>
		private void On_PreflightDarkCurrentOptions(SetPropertyEventArgs e)
		{
			int? option = Int32FromIntEventArgs(e);
			if (option.HasValue)
			{
				ITypeInt typeInt = m_prop_DarkCurrentOptions.ValueType as ITypeInt;
				if (Array.IndexOf<int>(typeInt.LegalValues, option.Value) < 0)
				{
					Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.err_InvalidTestOption);
				}
			}
		}
		private void On_DarkCurrentResult(SetPropertyEventArgs e)
		{
			m_prop_DarkCurrentResult.Update(Int32FromIntEventArgs(e));
		}

		private void On_IntensityStart(CommandEventArgs e)
		{
			if (DiagnosticMode != DiagnosticModes.NoTest)
			{
				Device.AuditMessage(AuditLevel.Warning, Mivotor.DAD3000.Properties.Resources.err_DiagnosticTestNotSelected);
				return;
			}
            Driver.Main.TaskSend("Diagnostic.Mode", (int)DiagnosticModes.Intensity);
            m_bBroadcastAbort = false;
		}

        /// <summary>
        /// Same sequence as Start_DarkCurrent for the 18 intensity values; the spectrum comment
        /// records the current lamp states instead of stray-light bits.
        /// </summary>
        private void Start_Intensity(RetentionTime retTime)
        {
            m_prop_TestStage.Update((int)TestStages.NotRunning);
            for (int spectrum = 0; spectrum < Intensity_WL_Min.Length; spectrum++)
            {
                for (int stat = 0; stat < Intensity_Text_Short.Length; stat++)
                {
                    m_prop_IntensityMeas[spectrum, stat].Update(null);
                }
            }
            m_prop_IntensityFailures.Update(0);
            m_prop_IntensityResult.Update((int)TestResults.Running);
            bool writeSpectrum = false;
            IntensityOptions options = (IntensityOptions)m_prop_IntensityOptions.Value.GetValueOrDefault();
            if ((options & IntensityOptions.Spectrum) != 0)
            {	// configure Spectra.ini
                writeSpectrum = true;
                m_driver.Main.SpecWriter.Name = "baseline";
                if (retTime.HundredthSeconds != RetentionTime.InvalidValue && retTime.Minutes > 0.0)
                {
                    m_driver.Main.SpecWriter.Retention = retTime;
                }
                else
                {
                    m_driver.Main.SpecWriter.Retention = new RetentionTime(0);
                }
                m_driver.Main.SpecWriter.WavelengthMinimum = 1900;
                m_driver.Main.SpecWriter.WavelengthMaximum = 8000;
                m_driver.Main.SpecWriter.DetectionPrinciple = DetectionPrinciple.DAD;
                StringBuilder comment = new StringBuilder("Lamps: UV=", 32);
                // An unset lamp property compares unequal to 1 and is written as Off.
                comment.Append((m_driver.Main.m_prop_UVLamp.Value == 1) ? "On" : "Off");
                comment.Append(" VIS=");
                comment.Append((m_driver.Main.m_prop_VISLamp.Value == 1) ? "On" : "Off");
                m_driver.Main.SpecWriter.Comment = comment.ToString();
                UnitConversion unitConv = new UnitConversion();
                m_driver.Main.SpecWriter.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU);
                m_driver.Main.SpecWriter.SignalFactor = 1;
            }
            m_driver.Main.StartDiagnostics((int)options, writeSpectrum);
        }

		private void On_IntensityOptions(SetPropertyEventArgs e)
		{
			m_prop_IntensityOptions.Update(Int32FromIntEventArgs(e));
		}

		private void On_PreflightIntensityOptions(SetPropertyEventArgs e)
		{
			int? option = Int32FromIntEventArgs(e);
			if (option.HasValue)
			{
				ITypeInt typeInt = m_prop_IntensityOptions.ValueType as ITypeInt;
				if (Array.IndexOf<int>(typeInt.LegalValues, option.Value) < 0)
				{
					Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.err_InvalidTestOption);
				}
			}
		}
		private void On_IntensityResult(SetPropertyEventArgs e)
		{
			m_prop_IntensityResult.Update(Int32FromIntEventArgs(e));
		}

		private void On_HolmiumOxideStart(CommandEventArgs e)
		{
			if (DiagnosticMode != DiagnosticModes.NoTest)
			{
				Device.AuditMessage(AuditLevel.Warning, Mivotor.DAD3000.Properties.Resources.err_DiagnosticTestNotSelected);
				return;
			}
            Driver.Main.TaskSend("Diagnostic.Mode", (int)DiagnosticModes.HoValidation);
            m_bBroadcastAbort = false;
		}

        private void Start_HoValidation(RetentionTime retTime)
        {
            foreach (IDoubleProperty prop in m_prop_HoMeasWavelength)
            {
                prop.Update(null);
            }
            m_prop_HoMeasDaDeviation.Update(null);
            m_prop_HoMeasTrans200.Update(null);
            m_prop_HoMeasTrans500.Update(null);
            m_prop_HoValidationFailures.Update(0);
            m_prop_HoValidationResult.Update((int)TestResults.Running);
            bool writeSpectrum = false;
            HoValidationOptions options = (HoValidationOptions)m_prop_HoValidationOptions.Value.GetValueOrDefault();
            if (options != HoValidationOptions.Standard)
            {	// configure Spectra.ini
                writeSpectrum = true;
                m_driver.Main.SpecWriter.Name = "holmium";
                if (retTime.HundredthSeconds != RetentionTime.InvalidValue && retTime.Minutes > 0.0)
                {
                    m_driver.Main.SpecWriter.Retention = retTime;
                }
                else
                {
                    m_driver.Main.SpecWriter.Retention = new RetentionTime(0);
                }
                // Lamp states are read once and reused for the lower spectrum bound and for the
                // comment.
                bool uvOn = (m_driver.Main.m_prop_UVLamp.Value.HasValue && m_driver.Main.m_prop_UVLamp.Value.Value == 1);
                bool visOn = (m_driver.Main.m_prop_VISLamp.Value.HasValue && m_driver.Main.m_prop_VISLamp.Value.Value == 1);
                m_driver.Main.SpecWriter.WavelengthMinimum = 1900;
                // Lower bound by lamp: UV on gives 2700, only VIS on gives 3200, neither gives
                // 1900; the upper bound is 7000.
                if (uvOn)
                    m_driver.Main.SpecWriter.WavelengthMinimum = 2700;
                else if (visOn)
                    m_driver.Main.SpecWriter.WavelengthMinimum = 3200;
                m_driver.Main.SpecWriter.WavelengthMaximum = 7000;
                m_driver.Main.SpecWriter.DetectionPrinciple = DetectionPrinciple.DAD;
                StringBuilder comment = new StringBuilder("Lamps: UV=", 32);
                comment.Append(uvOn ? "On" : "Off");
                comment.Append(" VIS=");
                comment.Append(visOn ? "On" : "Off");
                m_driver.Main.SpecWriter.Comment = comment.ToString();
                UnitConversion unitConv = new UnitConversion();
                // Absorbance unit here, where the dark current and intensity spectra use the plain
                // PU unit.
                m_driver.Main.SpecWriter.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU_ABSORBANCE);
                m_driver.Main.SpecWriter.SignalFactor = 1;
            }
            m_driver.Main.StartDiagnostics((int)options, writeSpectrum);
        }

		private void On_HolmiumOxideOptions(SetPropertyEventArgs e)
		{
			m_prop_HoValidationOptions.Update(Int32FromIntEventArgs(e));
		}

		private void On_PreflightHolmiumOxideOptions(SetPropertyEventArgs e)
		{
			int? option = Int32FromIntEventArgs(e);
			if (option.HasValue)
			{
				ITypeInt typeInt = m_prop_HoValidationOptions.ValueType as ITypeInt;
				if (Array.IndexOf<int>(typeInt.LegalValues, option.Value) < 0)
				{
					Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.err_InvalidTestOption);
				}
			}
		}
		private void On_HolmiumOxideResult(SetPropertyEventArgs e)
		{
			m_prop_HoValidationResult.Update(Int32FromIntEventArgs(e));
		}

		private void On_SlitStart(CommandEventArgs e)
		{
			if (DiagnosticMode != DiagnosticModes.NoTest)
			{
				Device.AuditMessage(AuditLevel.Warning, Mivotor.DAD3000.Properties.Resources.err_DiagnosticTestNotSelected);
				return;
			}
			Driver.Main.TaskSend("Diagnostic.Mode", (int)DiagnosticModes.Slit);
            m_bBroadcastAbort = false;
		}

        /// <summary>
        /// No options and no spectrum, so StartDiagnostics gets 0 and false. It relies on the slit
        /// properties, which exist only when Create built them.
        /// </summary>
        private void Start_Slit(RetentionTime retTime)
        {
            m_prop_SlitStateChanges.Update(null);
            m_prop_SlitFailures.Update(0);
            m_prop_SlitResult.Update((int)TestResults.Running);
            m_driver.Main.StartDiagnostics(0, false);
        }

		private void On_SlitResult(SetPropertyEventArgs e)
		{
			m_prop_SlitResult.Update(Int32FromIntEventArgs(e));
		}

		// Converters from attempted value.
		// throw ArgumentException for null values.
		private static int Int32FromIntEventArgs(SetPropertyEventArgs e)
		{
			// For args of another type the cast gives null and reading NewValue throws
			// NullReferenceException, so each handler must be wired to a property of matching
			// value type.
			SetIntPropertyEventArgs ai = e as SetIntPropertyEventArgs;
			if (!ai.NewValue.HasValue)
			{
				throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
			}
			return ai.NewValue.Value;
		}
		private static double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
		{
			SetDoublePropertyEventArgs ad = e as SetDoublePropertyEventArgs;
			if (!ad.NewValue.HasValue)
			{
				throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
			}
			return (double)ad.NewValue.Value;
		}
		private static string StringFromStringEventArgs(SetPropertyEventArgs e)
		{
			SetStringPropertyEventArgs ad = e as SetStringPropertyEventArgs;
			if (ad.NewValue == null)
			{
				throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
			}
			return ad.NewValue;
		}


		/// <summary>
		/// m_bBroadcastAbort, which the start commands and the mode setter clear, limits this
		/// method to one Diagnostic.Abort per run. When the test is not Running it requests NoTest
		/// instead, and that path leaves the flag unset, so a later call can still send an abort.
		/// </summary>
		private void AbortDiagnosticTest()
		{
			if (!m_bBroadcastAbort)
			{
				if (DiagnosticsInProgress)
				{	// trigger Driver Task to send Diagnostic.Abort
					m_bBroadcastAbort = true;
					Driver.Main.TaskSend("Diagnostic.Abort");
				}
				else
				{	// we should have had a response already, force shutdown
					// The driver may be blocked waiting for response already; even
					// if we request this here, the device control may not see it...
					Driver.Main.TaskSend("Diagnostic.Mode", (int)DiagnosticModes.NoTest);
				}
			}
		}

		// -------------------------------------------------------------------------------------
		// Background task, dummy signal generator
		// -------------------------------------------------------------------------------------
		private void DiagDummyAcquisitionProc()
		{
			// Produces one random point every 100 ms for m_AcqChannel until the field is cleared
			// or the channel reports its acquisition stopped; any exception ends the thread after
			// an event log entry.
			try
			{
				// Example: a start of 150 hundredths of a second gives 1500 ms here and
				// 1,500,000,000 ns for the first point; each later point is 100 ms, or 100,000,000
				// ns, later.
				long curPosInMilliSeconds = (long)(m_AcqStartTime.HundredthSeconds * 10); // the ChannelStartTime is in milliseconds
				int milliSeconds = 100;

				// One-element buffer reused on each pass, so UpdateDataEx receives the same array
				// every time.
				DataPointInt64[] dataPoints = new DataPointInt64[1];
				Random random = new Random();

				// The first point is sent only after one 100 ms sleep, though its timestamp is
				// still the start time.
				System.Threading.Thread.Sleep(milliSeconds);

				// When StopDiagAcqChannel clears m_AcqChannel, the loop ends at its next pass.
				while (m_AcqChannel != null)
				{
					long curPosInNanoSeconds = curPosInMilliSeconds * 1000000; // Channel is no more driver or device time based.

					// update new data
					dataPoints[0] = (new DataPointInt64(
						curPosInNanoSeconds,
						(Int64)(random.NextDouble() / m_AcqChannel.Device.SignalFactorProperty.Value).Value));

					// move to next time
					curPosInMilliSeconds += milliSeconds;


					// Points whose value is NaN or infinite are skipped while time still advances,
					// leaving a 100 ms gap in the data.
					if (!double.IsNaN(dataPoints[0].Data) && !double.IsInfinity(dataPoints[0].Data))
					{
						m_AcqChannel.Device.UpdateDataEx(dataPoints);

					}

					// Check if acquisition is still running
					if (!m_AcqChannel.isAcqRunning())
					{
						// The thread clears the field itself when the channel stops, so a later
						// StopDiagAcqChannel finds null and returns.
						string msg = string.Format("diagnostic acquisition {0} finished", m_AcqChannel.Device.Name);
						m_dev.AuditMessage(AuditLevel.DebugTrace, msg);
						m_AcqChannel = null;
						break;
					}

					// now sleep
					System.Threading.Thread.Sleep(milliSeconds);
				}
			}
			catch (Exception ex)
			{
				// Failures while logging are swallowed: creating an event source can fail without
				// sufficient rights, and the thread exits either way.
				try
				{
					if (!System.Diagnostics.EventLog.SourceExists("CmDDKHost"))
						System.Diagnostics.EventLog.CreateEventSource("CmDDKHost", "Application");

					System.Diagnostics.EventLog.WriteEntry("CmDDKHost", ex.Message + "(Diag)" + ex.StackTrace, System.Diagnostics.EventLogEntryType.Error);
				}
				catch { }
			}
		}

		#endregion Private Methods
	}
}
