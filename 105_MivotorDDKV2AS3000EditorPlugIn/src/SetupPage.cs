/*
 * A wizard page that reads an instrument method's Setup stage into its controls and writes
 * command, property and Wait steps back into the Setup and Reinjection stages. Initialize
 * subscribes to the host page's enter, leave and finish events, detects the optional diverter
 * valve and tray temperature symbols, and reads the injection type from the Mode property. Page
 * enter, in Establish mode only, loads existing steps into the controls and then attaches change
 * handlers; page leave detaches them and writes pending flush and tray OFF values. Wizard finish
 * builds the full step sequence, branching on injection type. Most write helpers look for an
 * existing step by symbol path and create one only when none is found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.Helpers;
using Symbols = Mivotor.Torrerix.DDK.V2.Symbols;

namespace Mivotor.DDK.V2.AS3000.EditorPlugIn
{
	/// <summary>
	/// The page handles events only after Initialize subscribes its handlers, so Initialize must
	/// run before the host shows the page.
	/// </summary>
	public class SetupPage : UserControl, IInitPage
	{
		/// <summary>
		/// Binding values written to, and compared against, the WaitForTemperature property step.
		/// </summary>
		private static readonly string m_TrueState = "True";
		private static readonly string m_FalseState = "False";

		/// <summary>
		/// Run and Timeout binding values given to every Wait step this page creates or fills in.
		/// </summary>
		private static readonly string m_WaitInfinite = "Infinite";
		private static readonly string m_RunHold = "Hold";

		/// <summary>
		/// Command and property names resolved as children of the page component's symbol, unless a
		/// method looks them up elsewhere.
		/// </summary>
		private static readonly string m_CommandLoad = "Load";
		private static readonly string m_CommandFlush = "Flush";
		private static readonly string m_CommandInject = "Inject";

		/// <summary>
		/// Properties used as the Wait condition after Flush, Inject and Load, via
		/// WriteWaitAfterCommand.
		/// </summary>
		private static readonly string m_PropertyFlushState = "FlushState";
		private static readonly string m_CommandAcquireExclusiveAccess = "AcquireExclusiveAccess";
		private static readonly string m_CommandReleaseExclusiveAccess = "ReleaseExclusiveAccess";

		/// <summary>
		/// Diverter valve commands are joined to the diverter device name by GetDeviceSymbolName,
		/// giving "&lt;device&gt;.Position_1".
		/// </summary>
		private static readonly string m_CommandPositionOne = "Position_1";
		private static readonly string m_CommandPositionTwo = "Position_2";
		private static readonly string m_CommandHome = "Home";
		private static readonly string m_CommandBeginOverlap = "BeginOverlap";

		private static readonly string m_PropertyMode = "Mode";
		private static readonly string m_CommandSampleReady = "SampleReady";
		private static readonly string m_PropertyInjectState = "InjectState";
		private static readonly string m_PropertyCycleTimeState = "CycleTimeState";
		private static readonly string m_PropertyWaitForTemperature = "WaitForTemperature";

		/// <summary>
		/// Device children probed to decide which optional hardware steps the page writes.
		/// </summary>
		private static readonly string m_DeviceSamplerDiverterValve = "Sampler_DiverterValve";
		private static readonly string m_SymbolSamplerInjectValve = "Sampler_InjectValve";
		private static readonly string m_SymbolSamplerInjectValveTwo = "Sampler_InjectValve_2";
		private static readonly string m_CommandLoadPosition = "LoadPosition";
		private static readonly string m_CommandInjectPosition = "InjectPosition";

		private static readonly string m_PropertyTrayTemperature = "TrayTemperature";
		/// <summary>
		/// The same nominal path is the tray temperature control's SymbolPath and the target of OFF
		/// steps.
		/// </summary>
		private static readonly string m_PropertyTrayTemperatureNominal = "TrayTemperature.Nominal";
		private static readonly string m_CommandWait = "Wait";
		private static readonly string m_OFF = "OFF";

		/// <summary>
		/// Times in minutes, converted by MethodTime.FromMinutes, at which the concentrate branch
		/// places Home and BeginOverlap.
		/// </summary>
		private static readonly double m_TimeCommandHome = 0.1;
		private static readonly double m_TimeOverLap = 5.0;

		/// <summary>
		/// The order matters: WriteDeviceLoadPositionCommand uses its running count as the
		/// insertion index, so the first valve present goes to index 0.
		/// </summary>
		private static readonly string[] m_InjectValves =
		{
			m_SymbolSamplerInjectValve,
			m_SymbolSamplerInjectValveTwo
		};

		/// <summary>
		/// Values come from a plain integer cast of the Mode property: Single 0, Simultaneous 1,
		/// Concentrate 2, Sequential 3, SequentialConcentrate 4. A value outside 0–4 becomes an
		/// unnamed enum value and takes the Load/Wait branch in WriteInstrumentMethodCommands.
		/// </summary>
		internal enum InjectType
		{
			Single,
			Simultaneous,
			Concentrate,
			Sequential,
			SequentialConcentrate
		}

		/// <summary>
		/// Indexes into a Wait command's Parameters list: Condition 0, Run 1, Timeout 2.
		/// </summary>
		internal enum WaitParameter
		{
			Condition,
			Run,
			Timeout
		}

		/// <summary>
		/// Set by any flush volume change while handlers are attached; OnPageLeave clears it and
		/// writes the Flush step once.
		/// </summary>
		private bool m_FlushVolumeModified;
		/// <summary>
		/// Stays null if creating the link in Initialize threw.
		/// </summary>
		private IStepLink m_WaitSampleReadLink;
		private IPage m_Page;
		private IEditMethod m_EditMethod;
		/// <summary>
		/// Sequential is kept when the symbol has no numeric Mode property.
		/// </summary>
		private InjectType m_InjectionType = InjectType.Sequential;

		/// <summary>
		/// Set only by CheckDiverterValveStatus; OnPageEnter and WriteInstrumentMethodCommands read
		/// it, so it must be set during Initialize.
		/// </summary>
		private bool m_HasDiverterValve;

		public SetupPage()
		{
			InitializeComponent();
		}

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			((IPageHelpSupport)page).TopicId = HelpTopicId.Setup;

			m_Page = page;
			m_EditMethod = editMethod;

			page.Component.PageEnterEvent += OnPageEnter;
			page.Component.PageLeaveEvent += OnPageLeave;
			page.Component.WizardFinishEvent += OnWizardFinish;

			CheckDiverterValveStatus();
			CheckTrayTemperatureDefined();

			// For example, a Mode value of 2 gives Concentrate, which skips the Reinjection Inject
			// and Release steps at finish.
			m_InjectionType = GetInjectType(m_Page.Component.Symbol);

			try
			{
				// Wait is looked up in the method-wide symbol table, not under the component's
				// symbol, as in WriteWaitCommand.
				var symbol = (ICommand)((ISymbol)m_Page.Component.EditMethod.SymbolTable).Child(m_CommandWait);
				m_WaitSampleReadLink = m_EditMethod.CreateStepLink(symbol, m_Page.Component,
					SeparationMethodStage.Setup, StepLinkPosition.CommandConnection,
					"VWSampleReady");
				// Any exception is only traced, leaving the link null and this handler unattached.
				m_WaitSampleReadLink.StepConnected += OnWaitSampleReadLinkStepConnected;
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Fills in the linked Wait step with the same three parameter values WriteWaitCommand
		/// uses, but with SampleReady as the condition.
		/// </summary>
		private void OnWaitSampleReadLinkStepConnected(object sender, EventArgs e)
		{
			var step = (ICommandStep)m_WaitSampleReadLink.ConnectedStep;
			var pathValue = m_Page.Component.Symbol.Child(m_CommandSampleReady).Path;
			step.Parameters[(int)WaitParameter.Condition].ValueExpression.Parse(pathValue,
				ExpressionParseOptions.StartWithPrefix);
			step.Parameters[(int)WaitParameter.Run].BindingValue = m_RunHold;
			step.Parameters[(int)WaitParameter.Timeout].BindingValue = m_WaitInfinite;
		}

		private void OnPageEnter(object sender, PageEventArgs e)
		{
			// Outside Establish mode the controls keep their designer defaults and no change
			// handlers are attached.
			if (m_EditMethod.Mode == EditMode.Establish)
			{
				var flushCommandStep = GetSymbolStepFromStage(m_CommandFlush, SeparationMethodStage.Setup) as ICommandStep;
				if (flushCommandStep != null)
				{
					// Parameter 0 of the Flush command is the flush volume; copying it before the
					// handler is attached keeps it from counting as a user change.
					m_FlushVolume.Text = flushCommandStep.Parameters[0].BindingValue;
				}

				if (m_HasDiverterValve)
				{
					GetDeviceCommandDiverterValve();
				}
				GetPropertyWaitForTemperatureStatus();
				// Handlers are attached after the values above are loaded, so loading does not set
				// m_FlushVolumeModified or insert diverter steps. OnPageLeave detaches them under
				// the same mode check, keeping repeated visits balanced.
				m_FlushVolume.ValueChanged += OnFlushVolumeSelectedItemChanged;
				m_RadioButtonPositionOne.CheckedChanged += OnPositionCheckedChanged; ;
				CheckTrayTemperature();
			}
		}

		/// <summary>
		/// Get a symbol step from setup stage
		/// </summary>
		/// <param name="symbolName">The name of symbol step to be searching for</param>
		/// <param name="stage">Index to be searching for</param>
		/// <returns>IStep. The step if the symbol path is found, otherwise return null</returns>
		private ISymbolStep GetSymbolStepFromStage(string symbolName, SeparationMethodStage stage)
		{
			// Matching is by substring, so the first step whose path contains the name anywhere is
			// returned, not only an exact match.
			var setup = m_EditMethod.Stages.GetFirstTimeStepOfStage(stage, false);
			foreach (var step in setup.SymbolSteps)
			{
				if (step.Symbol.Path.Contains(symbolName))
				{
					return step;
				}
			}
			return null;
		}

		private void OnPageLeave(object sender, PageEventArgs e)
		{
			if (m_EditMethod.Mode == EditMode.Establish)
			{
				m_FlushVolume.ValueChanged -= OnFlushVolumeSelectedItemChanged;
				m_RadioButtonPositionOne.CheckedChanged -= OnPositionCheckedChanged;
				// Flush is written only when the volume was edited during this visit;
				// WriteInstrumentMethodCommands writes it again unconditionally at finish.
				if (m_FlushVolumeModified)
				{
					m_FlushVolumeModified = false;
					WriteFlushCommand();
				}
			}
			// This check sits outside the mode test, so OFF is written on every leave while Off is
			// selected.
			if (m_RadioButtonOff.Checked)
			{
				WriteTrayTemperatureOff();
			}
		}

		private void OnFlushVolumeSelectedItemChanged(object sender, EventArgs e)
		{
			m_FlushVolumeModified = true;
		}

		private void OnWizardFinish(object sender, EventArgs e)
		{
			WriteInstrumentMethodCommands();
		}

		/// <summary>
		/// Wired to the Off button's CheckedChanged, so it runs both when Off is checked and when
		/// it is unchecked. When turning back on, the editor is reset from the Nominal property's
		/// current value; with no numeric Nominal property the editor stays disabled.
		/// </summary>
		private void OnTemperatureRadioButtonClick(object sender, EventArgs e)
		{
			m_NumericUpDownTrayTemperature.Enabled = !m_RadioButtonOff.Checked;
			m_RangeLabelTrayTemperature.Enabled = !m_RadioButtonOff.Checked;
			if (m_RadioButtonOff.Checked)
			{
				m_NumericUpDownTrayTemperature.EditorComponent.Enabled = false;
			}
			else
			{
				var nominal = m_Page.Component.Symbol.Child(m_PropertyTrayTemperatureNominal) as INumericProperty;
				if (nominal != null)
				{
					m_NumericUpDownTrayTemperature.Value = (decimal)nominal.Value.Value;
					m_NumericUpDownTrayTemperature.EditorComponent.Enabled = true;
				}
			}
		}

		/// <summary>
		/// The valve group stays at its resource-defined visibility when the diverter device is
		/// absent.
		/// </summary>
		private void CheckDiverterValveStatus()
		{
			if (m_Page.Component.Symbol.Child(m_DeviceSamplerDiverterValve) != null)
			{
				m_HasDiverterValve = true;
				m_GroupBoxValvePosition.Visible = true;
			}
		}

		/// <summary>
		/// With no TrayTemperature child, all tray temperature controls are hidden or disabled so
		/// they cannot be edited.
		/// </summary>
		private void CheckTrayTemperatureDefined()
		{
			if (m_Page.Component.Symbol.Child(m_PropertyTrayTemperature) == null)
			{
				m_LabelTrayTemperature.Enabled = false;
				m_NumericUpDownTrayTemperature.Visible = false;
				m_RangeLabelTrayTemperature.Visible = false;
				m_RadioButtonOff.Visible = false;
				m_RadioButtonOn.Visible = false;
			}
		}

		/// <summary>
		/// A Position_1 step in Setup selects position one; anything else, including no diverter
		/// step at all, selects position two.
		/// </summary>
		private void GetDeviceCommandDiverterValve()
		{
			var setupTime = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup);
			var step = DDKHelper.FindStepInStage(GetDeviceSymbolPath(m_DeviceSamplerDiverterValve, m_CommandPositionOne), setupTime) as ICommandStep;
			if (step != null)
			{
				m_RadioButtonPositionOne.Checked = true;
			}
			else
			{
				m_RadioButtonPositionTwo.Checked = true;
			}
		}

		private void GetPropertyWaitForTemperatureStatus()
		{
			if (m_Page.Component.Symbol.Child(m_PropertyWaitForTemperature) == null)
			{
				return;
			}
			var setupTime = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup);
			var step = DDKHelper.FindStepInStage(GetSymbolPath(m_PropertyWaitForTemperature), setupTime) as IPropertyStep;
			// CheckedChanged is wired in InitializeComponent, so a change here immediately calls
			// WriteWaitForTemperatureProperty. The box is unchecked when no step exists or its
			// value is not "True".
			m_CheckBoxWait.Checked = step != null && step.SymbolValue.BindingValue == m_TrueState;
		}

		/// <summary>
		/// Order matters: AcquireExclusiveAccess goes to index 0 first, Flush is then inserted at 1
		/// with its FlushState Wait just after, and the diverter step lands right after
		/// AcquireExclusiveAccess. Starting from an empty Setup stage this gives
		/// AcquireExclusiveAccess, diverter position, Flush, Wait FlushState.
		/// </summary>
		private void WriteInstrumentMethodCommands()
		{
			WriteStageCommand(SeparationMethodStage.Setup, m_CommandAcquireExclusiveAccess, 0);

			WriteFlushCommand();
			WriteWaitAfterCommand(SeparationMethodStage.Setup, m_CommandFlush, m_PropertyFlushState);

			if (m_HasDiverterValve)
			{
				InsertDeviceDiverterPositionCommand();
			}
			WriteWaitForTemperatureProperty();

			// Concentrate modes return here: they release access at a timed step instead of the
			// Reinjection Inject/Wait/Release sequence below.
			if (m_InjectionType == InjectType.Concentrate || m_InjectionType == InjectType.SequentialConcentrate)
			{
				WriteConcentrateInjectionCommands();
				return;
			}
			else if (m_InjectionType == InjectType.Simultaneous)
			{
				WriteSimultaneousSettingCommands();
			}
			else
			{
				WriteWaitLoadCompleteCommand();
			}

			// For Single, Sequential or Simultaneous, Inject, its InjectState Wait and
			// ReleaseExclusiveAccess are appended to Reinjection in that order.
			WriteStageCommand(SeparationMethodStage.Reinjection, m_CommandInject, -1);
			WriteWaitAfterCommand(SeparationMethodStage.Reinjection, m_CommandInject, m_PropertyInjectState);

			WriteStageCommand(SeparationMethodStage.Reinjection, m_CommandReleaseExclusiveAccess, -1);

		}

		/// <summary>
		/// The CycleTimeState Wait is written only if GetStepInStageIndex finds a Load step in the
		/// Reinjection stage.
		/// </summary>
		private void WriteWaitLoadCompleteCommand()
		{
			var commandLoad = (ICommand)m_Page.Component.Symbol.Child(m_CommandLoad);
			var loadCommand = m_EditMethod.CreateStepLink(commandLoad, m_Page.Component,
				SeparationMethodStage.Reinjection);
			WriteWaitAfterCommand(SeparationMethodStage.Reinjection, m_CommandLoad, m_PropertyCycleTimeState);
		}

		/// <summary>
		/// Appends a CycleTimeState Wait and, if the first inject valve exists, its InjectPosition
		/// command. It then places Home at 0.1 minutes and BeginOverlap at the front of the 5.0
		/// minute step, with ReleaseExclusiveAccess appended after it. WriteTimeCommand does not
		/// check for existing steps, so each call adds another step.
		/// </summary>
		private void WriteConcentrateInjectionCommands()
		{
			WriteWaitCommand(SeparationMethodStage.Reinjection, m_PropertyCycleTimeState, -1);
			if (m_Page.Component.Symbol.Child(m_SymbolSamplerInjectValve) != null)
			{
				var symbolName = GetDeviceSymbolName(m_SymbolSamplerInjectValve, m_CommandInjectPosition);
				WriteStageCommand(SeparationMethodStage.Reinjection, symbolName, -1);
			}

			var time = m_TimeCommandHome;
			WriteTimeCommand(time, m_CommandHome, 0);

			time = m_TimeOverLap;
			WriteTimeCommand(time, m_CommandBeginOverlap, 0);

			WriteTimeCommand(time, m_CommandReleaseExclusiveAccess, -1);
		}

		private void WriteSimultaneousSettingCommands()
		{
			// The return value counts named inject valves present, not steps actually written.
			var loadValveCount = WriteDeviceLoadPositionCommand();
			if (loadValveCount == 0)
			{
				// Get multiple injecting valves
				var injectingValves = new List<ISymbol>();
				// When neither named valve exists, every device in the whole symbol table that has
				// an InjectPosition or LoadPosition command is used instead.
				injectingValves.AddRange(
					((ISymbol)m_EditMethod.SymbolTable).SelectSymbols("Device/Device[Command[@Name='InjectPosition' or @Name='LoadPosition']]")
						.Cast<ISymbol>());

				if (injectingValves.Count > 0)
				{
					var index = 0;
					// LoadPosition steps go to indexes 0, 1, 2 in query order, and InjectPosition
					// steps are appended at the end. With two devices A and B this gives
					// LoadPosition A, LoadPosition B, existing steps, InjectPosition A,
					// InjectPosition B.
					foreach (ISymbol injectingValve in injectingValves)
					{
						WriteStageDeviceCommand(SeparationMethodStage.Reinjection, injectingValve,
							m_CommandLoadPosition, index++);
					}
				}

				if (injectingValves.Count > 0)
				{
					foreach (IDevice injetingValve in injectingValves)
					{
						WriteStageDeviceCommand(SeparationMethodStage.Reinjection, injetingValve,
							m_CommandInjectPosition, -1);
					}
				}
			}
			else
			{
				WriteDeviceInjectPositionCommand();
			}

			WriteWaitLoadCompleteCommand();
		}

		/// <summary>
		/// Writes device load position command.
		/// </summary>
		/// <returns>Count of written commands.</returns>
		private int WriteDeviceLoadPositionCommand()
		{
			string symbolName;
			var count = 0;
			foreach (var device in m_InjectValves)
			{
				if (m_Page.Component.Symbol.Child(device) != null)
				{
					symbolName = GetDeviceSymbolName(device, m_CommandLoadPosition);
					WriteStageCommand(SeparationMethodStage.Reinjection, symbolName, count);
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Writes device inject position command.
		/// </summary>
		private void WriteDeviceInjectPositionCommand()
		{
			string symbolName;
			foreach (var device in m_InjectValves)
			{
				if (m_Page.Component.Symbol.Child(device) != null)
				{
					symbolName = GetDeviceSymbolName(device, m_CommandInjectPosition);
					WriteStageCommand(SeparationMethodStage.Reinjection, symbolName, -1);
				}
			}
		}

		/// <summary>
		/// Keeps exactly the selected diverter position in Setup: the opposite position's step is
		/// removed and the selected one is created if missing. The new step goes right after
		/// AcquireExclusiveAccess when present, otherwise at the end. It runs at finish and on
		/// every position change.
		/// </summary>
		private void InsertDeviceDiverterPositionCommand()
		{
			var setup = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup);
			var symbolNamePositionOne = GetDeviceSymbolName(m_DeviceSamplerDiverterValve, m_CommandPositionOne);
			var symbolNamePositionTwo = GetDeviceSymbolName(m_DeviceSamplerDiverterValve, m_CommandPositionTwo);
			ISymbolStep lookingForStep;
			ISymbolStep skipStep;
			string lookingForSymbolName;

			if (m_RadioButtonPositionOne.Checked)
			{
				lookingForSymbolName = symbolNamePositionOne;
				lookingForStep = DDKHelper.FindStepInStage(GetSymbolPath(symbolNamePositionOne), setup);
				skipStep = DDKHelper.FindStepInStage(GetSymbolPath(symbolNamePositionTwo), setup);
			}
			else
			{
				lookingForSymbolName = symbolNamePositionTwo;
				lookingForStep = DDKHelper.FindStepInStage(GetSymbolPath(symbolNamePositionTwo), setup);
				skipStep = DDKHelper.FindStepInStage(GetSymbolPath(symbolNamePositionOne), setup);
			}

			if (skipStep != null)
			{
				skipStep.Remove();
			}

			if (lookingForStep == null)
			{
				var symbol = (ICommand)m_Page.Component.Symbol.Child(lookingForSymbolName);
				var commandDiverter = (ICommandStep)m_Page.Component.CreateStep(symbol);

				var commandSetupExclusiveAccessIndex = DDKHelper.GetStepInStageIndex(GetSymbolPath(m_CommandAcquireExclusiveAccess), setup);
				if (commandSetupExclusiveAccessIndex >= 0)
				{
					setup.SymbolSteps.Insert(commandSetupExclusiveAccessIndex + 1, commandDiverter);
				}
				else
				{
					setup.SymbolSteps.Add(commandDiverter);
				}
			}
		}

		/// <summary>
		/// Does nothing unless WaitForTemperature is an INumericProperty. Otherwise it updates the
		/// existing step's binding to "True" or "False", or creates one at the end of Setup.
		/// </summary>
		private void WriteWaitForTemperatureProperty()
		{
			var symbol = m_Page.Component.Symbol.Child(m_PropertyWaitForTemperature) as INumericProperty;
			if (symbol != null)
			{
				var setupTime = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup);
				var instrumentMethodStep = DDKHelper.FindStepInStage(GetSymbolPath(m_PropertyWaitForTemperature), setupTime) as IPropertyStep;
				var bindingValue = m_CheckBoxWait.Checked ? m_TrueState : m_FalseState;
				if (instrumentMethodStep == null)
				{
					instrumentMethodStep = m_Page.Component.CreateStep(symbol) as IPropertyStep;
					instrumentMethodStep.SymbolValue.BindingValue = bindingValue;
					setupTime.SymbolSteps.Add(instrumentMethodStep);
				}
				else
				{
					instrumentMethodStep.SymbolValue.BindingValue = bindingValue;
				}
			}
		}

		/// <summary>
		/// Gets the name of the device symbol.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <param name="symbolName">Name of the symbol.</param>
		/// <returns>Name of the device device symbol.</returns>
		private string GetDeviceSymbolName(string device, string symbolName)
		{
			// Uses the device child's Name, for example "<name>.InjectPosition"; callers pass this
			// dotted name back to Child via GetSymbolPath or WriteStageCommand.
			return m_Page.Component.Symbol.Child(device).Name + "." + symbolName;
		}

		/// <summary>
		/// Gets the device symbol path.
		/// </summary>
		/// <param name="device">The device symbol.</param>
		/// <param name="symbolName">Name of the symbol.</param>
		/// <returns>String. The path of the device symbol</returns>
		private string GetDeviceSymbolPath(string device, string symbolName)
		{
			// Uses the full Path, not the Name, so the result can be compared directly with step
			// paths in FindStepInStage.
			return m_Page.Component.Symbol.Child(device).Path + "." + symbolName;
		}

		/// <summary>
		/// Gets the symbol path.
		/// </summary>
		/// <param name="symbolName">Name of the symbol.</param>
		/// <returns>Symbol path name.</returns>
		private string GetSymbolPath(string symbolName)
		{
			// A missing child makes the Path access throw NullReferenceException.
			return m_Page.Component.Symbol.Child(symbolName).Path;
		}

		/// <summary>
		/// Writes the stage command in the selected stage.
		/// </summary>
		/// <param name="stage">The stage.</param>
		/// <param name="commandName">Name of the command.</param>
		/// <param name="index">Position where the command must be written. It is added at the end by default.</param>
		private void WriteStageCommand(SeparationMethodStage stage, string commandName, int index)
		{
			var time = m_EditMethod.Stages.GetFirstTimeStepOfStage(stage);

			var step = DDKHelper.FindStepInStage(GetSymbolPath(commandName), time);

			if (step == null)
			{
				var symbol = (ICommand)m_Page.Component.Symbol.Child(commandName);
				var commandStep = m_Page.Component.CreateStep(symbol) as ICommandStep;
				if (index >= 0)
				{
					time.SymbolSteps.Insert(index, commandStep);
				}
				else
				{
					time.SymbolSteps.Add(commandStep);
				}
			}
		}

		/// <summary>
		/// Same as WriteStageCommand, but for a device symbol already in hand, so the path is built
		/// directly from device.Path.
		/// </summary>
		private void WriteStageDeviceCommand(SeparationMethodStage stage, ISymbol device, string commandName, int index)
		{
			var time = m_EditMethod.Stages.GetFirstTimeStepOfStage(stage);

			var step = DDKHelper.FindStepInStage(device.Path + "." + commandName, time);

			if (step == null)
			{
				var symbol = (ICommand)device.Child(commandName);
				var commandStep = m_Page.Component.CreateStep(symbol) as ICommandStep;
				if (index >= 0)
				{
					time.SymbolSteps.Insert(index, commandStep);
				}
				else
				{
					time.SymbolSteps.Add(commandStep);
				}
			}
		}

		/// <summary>
		/// Parameter 0 is parsed as a constant from the control's text. A new Flush step goes to
		/// index 1, after whatever is at index 0, which at finish is AcquireExclusiveAccess.
		/// </summary>
		private void WriteFlushCommand()
		{
			var setupTime = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup, false);
			var step = DDKHelper.FindStepInStage(GetSymbolPath(m_CommandFlush), setupTime);
			if (step != null)
			{
				var commandStep = step as ICommandStep;
				if (commandStep != null)
				{
					commandStep.Parameters[0].ValueExpression.Parse(m_FlushVolume.Text, ExpressionParseOptions.Constant);
				}
			}
			else
			{
				var symbol = (ICommand)m_Page.Component.Symbol.Child(m_CommandFlush);
				var commandStep = m_Page.Component.CreateStep(symbol) as ICommandStep;
				commandStep.Parameters[0].ValueExpression.Parse(m_FlushVolume.Text, ExpressionParseOptions.Constant);
				setupTime.SymbolSteps.Insert(1, commandStep);
			}
		}

		/// <summary>
		/// Both branches use the same time step; the index only chooses front (any value of 0 or
		/// more) or end (negative), not an exact position.
		/// </summary>
		private void WriteTimeCommand(double time, string commandName, int index)
		{
			var symbol = (ICommand)m_Page.Component.Symbol.Child(commandName);
			var commandStep = m_Page.Component.CreateStep(symbol) as ICommandStep;
			if (index >= 0)
			{
				var k = m_EditMethod.GetOrCreateTimeStep(MethodTime.FromMinutes(time));
				k.SymbolSteps.Insert(0, commandStep);
			}
			else
			{
				var k = m_EditMethod.GetOrCreateTimeStep(MethodTime.FromMinutes(time));
				k.SymbolSteps.Add(commandStep);
			}
		}

		/// <summary>
		/// The Wait goes directly after the first step matching afterSymbolName; if none is found,
		/// nothing is written.
		/// </summary>
		private void WriteWaitAfterCommand(SeparationMethodStage stage, string afterSymbolName, string waitProperty)
		{
			var time = m_EditMethod.Stages.GetFirstTimeStepOfStage(stage);
			var index = DDKHelper.GetStepInStageIndex(GetSymbolPath(afterSymbolName), time);
			if (index >= 0)
			{
				WriteWaitCommand(stage, waitProperty, index);
			}
		}

		private void WriteWaitCommand(SeparationMethodStage stage, string waitProperty, int index)
		{
			var time = m_EditMethod.Stages.GetFirstTimeStepOfStage(stage);
			// FindStepInStage receives the Wait command name plus the property path, so an
			// existing Wait for that condition prevents a duplicate.
			var step = DDKHelper.FindStepInStage(m_CommandWait, time, GetSymbolPath(waitProperty));

			if (step == null)
			{
				try
				{
					var symbol = (ICommand)((ISymbol)m_EditMethod.SymbolTable).Child(m_CommandWait);
					var commandStep = m_Page.Component.CreateStep(symbol) as ICommandStep;
					var pathValue = m_Page.Component.Symbol.Child(waitProperty).Path;
					commandStep.Parameters[(int)WaitParameter.Condition].ValueExpression.Parse(pathValue,
						ExpressionParseOptions.StartWithPrefix);
					commandStep.Parameters[(int)WaitParameter.Run].BindingValue = m_RunHold;
					commandStep.Parameters[(int)WaitParameter.Timeout].BindingValue = m_WaitInfinite;
					if (index >= 0)
					{
						// An index i from WriteWaitAfterCommand places the Wait at i + 1,
						// immediately after the referenced step; -1 appends.
						time.SymbolSteps.Insert(index + 1, commandStep);
					}
					else
					{
						time.SymbolSteps.Add(commandStep);
					}
				}
				catch (Exception)
				{
					// Ignore exception. Device may not have this command or property
				}
			}
		}

		/// <summary>
		/// Creates a Nominal step parsed as OFF at the end of Setup, or reparses an existing one
		/// whose binding is not already OFF.
		/// </summary>
		private void WriteTrayTemperatureOff()
		{
			var setupTime = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup, false); ;
			var step = DDKHelper.FindStepInStage(CommandsHelper.GetSymbolPath(m_Page, m_PropertyTrayTemperatureNominal), setupTime) as IPropertyStep;
			if (step == null)
			{
				var symbol = m_Page.Component.Symbol.Child(m_PropertyTrayTemperatureNominal) as INumericProperty;
				step = m_Page.Component.CreateStep(symbol) as IPropertyStep;
				step.ValueExpression.Parse(m_OFF, ExpressionParseOptions.StartWithPrefix);
				setupTime.SymbolSteps.Add(step);

			}
			else
			{
				if (step.SymbolValue.BindingValue != m_OFF)
				{
					step.ValueExpression.Parse(m_OFF, ExpressionParseOptions.StartWithPrefix);
				}
			}
		}

		/// <summary>
		/// The interpolated path equals m_PropertyTrayTemperatureNominal. Setting either button
		/// fires the Off button's CheckedChanged and updates the editor; with no step, the designer
		/// default On remains.
		/// </summary>
		private void CheckTrayTemperature()
		{
			var setupTime = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup, false);
			var step = DDKHelper.FindStepInStage(CommandsHelper.GetSymbolPath(m_Page, $"{m_PropertyTrayTemperature}.Nominal"), setupTime) as IPropertyStep;
			if (step != null)
			{
				if (step.SymbolValue.BindingValue == m_OFF)
				{
					m_RadioButtonOff.Checked = true;
				}
				else
				{
					m_RadioButtonOn.Checked = true;
				}
			}
		}

		/// <summary>
		/// Reads the numeric Mode value and casts it; for example, 1 gives Simultaneous. A symbol
		/// without a numeric Mode gives Sequential.
		/// </summary>
		private InjectType GetInjectType(ISymbol symbol)
		{
			var o = symbol.Child(m_PropertyMode) as INumericProperty;
			if (o != null)
			{
				return (InjectType)(int)o.Value.Value;
			}

			return InjectType.Sequential;
		}

		private void InitializControlRanges()
		{
			SetNumericUpDownRanges(m_NumericUpDownTrayTemperature);
			SetNumericUpDownRanges(m_NumericUpDownCycleTime);
			SetNumericUpDownRanges(m_NumericUpDownSyringeSpeed);
			SetNumericUpDownRanges(m_NumericUpDownNeedleHeight);
			SetNumericUpDownRanges(m_NumericUpDownCutVolume);
		}

		/// <summary>
		/// Copies the numeric type's minimum and maximum into the control. The double-to-decimal
		/// casts throw OverflowException for values outside the decimal range, and controls keep
		/// their designer limits when the symbol or type is not numeric.
		/// </summary>
		private void SetNumericUpDownRanges(PropertyStepNumericUpDown control)
		{
			var symbol = m_Page.Component.Symbol.Child(control.SymbolPath) as INumericProperty;
			if (symbol != null)
			{
				var valueType = symbol.ValueType as ITypeNumeric;
				if (valueType != null)
				{
					control.Minimum = (decimal)valueType.Range.Minimum;
					control.Maximum = (decimal)valueType.Range.Maximum;
				}
			}
		}

		/// <summary>
		/// CheckedChanged on position one fires both when it is checked and when it is unchecked,
		/// so switching to position two also rewrites the diverter step.
		/// </summary>
		private void OnPositionCheckedChanged(object sender, EventArgs e)
		{
			InsertDeviceDiverterPositionCommand();
		}

		/// <summary>
		/// Wired in InitializeComponent, so this also fires when
		/// GetPropertyWaitForTemperatureStatus sets the box on page enter.
		/// </summary>
		private void OnWaitForStableTemperatureCheckedChanged(object sender, EventArgs e)
		{
			WriteWaitForTemperatureProperty();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides layout, this wires the Off button and Wait checkbox handlers, and sets the
		/// defaults: On and Position_1 checked, flush volume 100 within 100–9999.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupPage));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_RadioButtonOff = new System.Windows.Forms.RadioButton();
			this.m_RadioButtonOn = new System.Windows.Forms.RadioButton();
			this.m_LabelTrayTemperature = new System.Windows.Forms.Label();
			this.m_CheckBoxWait = new System.Windows.Forms.CheckBox();
			this.m_RangeLabelTrayTemperature = new PropertyRangeLabel();
			this.m_NumericUpDownTrayTemperature = new PropertyStepNumericUpDown();
			this.m_GroupBoxValvePosition = new System.Windows.Forms.GroupBox();
			this.m_RadioButtonPositionTwo = new System.Windows.Forms.RadioButton();
			this.m_RadioButtonPositionOne = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.m_NumericUpDownSyringeSpeed = new PropertyStepNumericUpDown();
			this.propertyRangeLabel6 = new PropertyRangeLabel();
			this.propertyRangeLabel5 = new PropertyRangeLabel();
			this.m_NumericUpDownCutVolume = new PropertyStepNumericUpDown();
			this.propertyRangeLabel4 = new PropertyRangeLabel();
			this.m_NumericUpDownNeedleHeight = new PropertyStepNumericUpDown();
			this.propertyRangeLabel3 = new PropertyRangeLabel();
			this.propertyRangeLabel2 = new PropertyRangeLabel();
			this.m_NumericUpDownCycleTime = new PropertyStepNumericUpDown();
			this.m_FlushVolume = new CustomNumericUpDown();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownTrayTemperature)).BeginInit();
			this.m_GroupBoxValvePosition.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownSyringeSpeed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownCutVolume)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownNeedleHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownCycleTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_FlushVolume)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_RadioButtonOff);
			this.groupBox1.Controls.Add(this.m_RadioButtonOn);
			this.groupBox1.Controls.Add(this.m_LabelTrayTemperature);
			this.groupBox1.Controls.Add(this.m_CheckBoxWait);
			this.groupBox1.Controls.Add(this.m_RangeLabelTrayTemperature);
			this.groupBox1.Controls.Add(this.m_NumericUpDownTrayTemperature);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// m_RadioButtonOff
			// 
			resources.ApplyResources(this.m_RadioButtonOff, "m_RadioButtonOff");
			this.m_RadioButtonOff.Name = "m_RadioButtonOff";
			this.m_RadioButtonOff.UseVisualStyleBackColor = true;
			this.m_RadioButtonOff.CheckedChanged += new System.EventHandler(this.OnTemperatureRadioButtonClick);
			// 
			// m_RadioButtonOn
			// 
			resources.ApplyResources(this.m_RadioButtonOn, "m_RadioButtonOn");
			this.m_RadioButtonOn.Checked = true;
			this.m_RadioButtonOn.Name = "m_RadioButtonOn";
			this.m_RadioButtonOn.TabStop = true;
			this.m_RadioButtonOn.UseVisualStyleBackColor = true;
			// 
			// m_LabelTrayTemperature
			// 
			resources.ApplyResources(this.m_LabelTrayTemperature, "m_LabelTrayTemperature");
			this.m_LabelTrayTemperature.Name = "m_LabelTrayTemperature";
			// 
			// m_CheckBoxWait
			// 
			resources.ApplyResources(this.m_CheckBoxWait, "m_CheckBoxWait");
			this.m_CheckBoxWait.Name = "m_CheckBoxWait";
			this.m_CheckBoxWait.UseVisualStyleBackColor = true;
			this.m_CheckBoxWait.CheckedChanged += new System.EventHandler(this.OnWaitForStableTemperatureCheckedChanged);
			// 
			// m_RangeLabelTrayTemperature
			// 
			resources.ApplyResources(this.m_RangeLabelTrayTemperature, "m_RangeLabelTrayTemperature");
			this.m_RangeLabelTrayTemperature.Name = "m_RangeLabelTrayTemperature";
			this.m_RangeLabelTrayTemperature.SymbolPath = "TrayTemperature.Value";
			// 
			// m_NumericUpDownTrayTemperature
			// 
			resources.ApplyResources(this.m_NumericUpDownTrayTemperature, "m_NumericUpDownTrayTemperature");
			this.m_NumericUpDownTrayTemperature.Name = "m_NumericUpDownTrayTemperature";
			this.m_NumericUpDownTrayTemperature.SymbolPath = "TrayTemperature.Nominal";
			// 
			// m_GroupBoxValvePosition
			// 
			this.m_GroupBoxValvePosition.Controls.Add(this.m_RadioButtonPositionTwo);
			this.m_GroupBoxValvePosition.Controls.Add(this.m_RadioButtonPositionOne);
			resources.ApplyResources(this.m_GroupBoxValvePosition, "m_GroupBoxValvePosition");
			this.m_GroupBoxValvePosition.Name = "m_GroupBoxValvePosition";
			this.m_GroupBoxValvePosition.TabStop = false;
			// 
			// m_RadioButtonPositionTwo
			// 
			resources.ApplyResources(this.m_RadioButtonPositionTwo, "m_RadioButtonPositionTwo");
			this.m_RadioButtonPositionTwo.Name = "m_RadioButtonPositionTwo";
			this.m_RadioButtonPositionTwo.TabStop = true;
			this.m_RadioButtonPositionTwo.UseVisualStyleBackColor = true;
			// 
			// m_RadioButtonPositionOne
			// 
			resources.ApplyResources(this.m_RadioButtonPositionOne, "m_RadioButtonPositionOne");
			this.m_RadioButtonPositionOne.Checked = true;
			this.m_RadioButtonPositionOne.Name = "m_RadioButtonPositionOne";
			this.m_RadioButtonPositionOne.TabStop = true;
			this.m_RadioButtonPositionOne.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// m_NumericUpDownSyringeSpeed
			// 
			resources.ApplyResources(this.m_NumericUpDownSyringeSpeed, "m_NumericUpDownSyringeSpeed");
			this.m_NumericUpDownSyringeSpeed.Maximum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.m_NumericUpDownSyringeSpeed.Name = "m_NumericUpDownSyringeSpeed";
			this.m_NumericUpDownSyringeSpeed.SymbolPath = "SyringeSpeed";
			// 
			// propertyRangeLabel6
			// 
			resources.ApplyResources(this.propertyRangeLabel6, "propertyRangeLabel6");
			this.propertyRangeLabel6.Name = "propertyRangeLabel6";
			this.propertyRangeLabel6.SymbolPath = "FlushVolume";
			// 
			// propertyRangeLabel5
			// 
			resources.ApplyResources(this.propertyRangeLabel5, "propertyRangeLabel5");
			this.propertyRangeLabel5.Name = "propertyRangeLabel5";
			this.propertyRangeLabel5.SymbolPath = "CutSegmentVolume";
			// 
			// m_NumericUpDownCutVolume
			// 
			resources.ApplyResources(this.m_NumericUpDownCutVolume, "m_NumericUpDownCutVolume");
			this.m_NumericUpDownCutVolume.Name = "m_NumericUpDownCutVolume";
			this.m_NumericUpDownCutVolume.SymbolPath = "CutSegmentVolume";
			// 
			// propertyRangeLabel4
			// 
			resources.ApplyResources(this.propertyRangeLabel4, "propertyRangeLabel4");
			this.propertyRangeLabel4.Name = "propertyRangeLabel4";
			this.propertyRangeLabel4.SymbolPath = "NeedleHeight";
			// 
			// m_NumericUpDownNeedleHeight
			// 
			resources.ApplyResources(this.m_NumericUpDownNeedleHeight, "m_NumericUpDownNeedleHeight");
			this.m_NumericUpDownNeedleHeight.Name = "m_NumericUpDownNeedleHeight";
			this.m_NumericUpDownNeedleHeight.SymbolPath = "NeedleHeight";
			// 
			// propertyRangeLabel3
			// 
			resources.ApplyResources(this.propertyRangeLabel3, "propertyRangeLabel3");
			this.propertyRangeLabel3.Name = "propertyRangeLabel3";
			this.propertyRangeLabel3.SymbolPath = "SyringeSpeed";
			// 
			// propertyRangeLabel2
			// 
			resources.ApplyResources(this.propertyRangeLabel2, "propertyRangeLabel2");
			this.propertyRangeLabel2.Name = "propertyRangeLabel2";
			this.propertyRangeLabel2.SymbolPath = "CycleTime";
			// 
			// m_NumericUpDownCycleTime
			// 
			resources.ApplyResources(this.m_NumericUpDownCycleTime, "m_NumericUpDownCycleTime");
			this.m_NumericUpDownCycleTime.Maximum = new decimal(new int[] {
			300,
			0,
			0,
			0});
			this.m_NumericUpDownCycleTime.Name = "m_NumericUpDownCycleTime";
			this.m_NumericUpDownCycleTime.SymbolPath = "CycleTime";
			// 
			// m_FlushVolume
			// 
			this.m_FlushVolume.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.m_FlushVolume, "m_FlushVolume");
			this.m_FlushVolume.Maximum = new decimal(new int[] {
			9999,
			0,
			0,
			0});
			this.m_FlushVolume.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.m_FlushVolume.Name = "m_FlushVolume";
			this.m_FlushVolume.Value = new decimal(new int[] {
			100,
			0,
			0,
			0});
			// 
			// SetupPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_FlushVolume);
			this.Controls.Add(this.m_NumericUpDownSyringeSpeed);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.propertyRangeLabel6);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.propertyRangeLabel5);
			this.Controls.Add(this.m_NumericUpDownCutVolume);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.propertyRangeLabel4);
			this.Controls.Add(this.m_NumericUpDownNeedleHeight);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.propertyRangeLabel3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.propertyRangeLabel2);
			this.Controls.Add(this.m_NumericUpDownCycleTime);
			this.Controls.Add(this.m_GroupBoxValvePosition);
			this.Controls.Add(this.groupBox1);
			this.Name = "SetupPage";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownTrayTemperature)).EndInit();
			this.m_GroupBoxValvePosition.ResumeLayout(false);
			this.m_GroupBoxValvePosition.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownSyringeSpeed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownCutVolume)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownNeedleHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownCycleTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_FlushVolume)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Never assigned in InitializeComponent, so Dispose reaches only the base class.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private PropertyStepNumericUpDown m_NumericUpDownTrayTemperature;
		private System.Windows.Forms.GroupBox m_GroupBoxValvePosition;
		private PropertyStepNumericUpDown m_NumericUpDownCycleTime;
		private PropertyRangeLabel m_RangeLabelTrayTemperature;
		private PropertyRangeLabel propertyRangeLabel2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private PropertyRangeLabel propertyRangeLabel3;
		private System.Windows.Forms.Label label3;
		private PropertyRangeLabel propertyRangeLabel4;
		private PropertyStepNumericUpDown m_NumericUpDownNeedleHeight;
		private System.Windows.Forms.Label label4;
		private PropertyRangeLabel propertyRangeLabel5;
		private PropertyStepNumericUpDown m_NumericUpDownCutVolume;
		private System.Windows.Forms.Label label5;
		private PropertyRangeLabel propertyRangeLabel6;
		private System.Windows.Forms.Label m_LabelTrayTemperature;
		private System.Windows.Forms.CheckBox m_CheckBoxWait;
		private System.Windows.Forms.RadioButton m_RadioButtonPositionTwo;
		private System.Windows.Forms.RadioButton m_RadioButtonPositionOne;
		private PropertyStepNumericUpDown m_NumericUpDownSyringeSpeed;
		private CustomNumericUpDown m_FlushVolume;
		private System.Windows.Forms.RadioButton m_RadioButtonOff;
		private System.Windows.Forms.RadioButton m_RadioButtonOn;
	}
}
