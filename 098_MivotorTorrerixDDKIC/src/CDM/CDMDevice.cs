/*
 * Drives one RFID consumables-monitoring device in the DDK: it publishes symbols and commands,
 * turns firmware status updates into symbol values and audit messages, and ties detected
 * consumable tags to instruments. Configuration reads an instrument's XML, takes pumps, eluent
 * generator cartridges, conductivity channels and temperature compartments from fixed pools, sends
 * flow path masks to the firmware and then approves the instruments. Each communication poll reads
 * instrument, pump, detector and compartment properties and sends active flow paths and injection
 * triggers. Configuration sets a flag under m_MonitoringDevicesLock that makes polling skip, then
 * waits up to 3 seconds for a running poll to end. In simulation, background delegates stand in
 * for firmware progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using Mivotor.Torrerix.DDK.IC.CDM.Config;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;
// the device runs on the second generation (CommonV2) of the communication layer
using DriverHelper = Mivotor.Torrerix.DDK.IC.CommonV2.DriverHelper;
using ByteConverterHelper = Mivotor.Torrerix.DDK.IC.CommonV2.Communication.ByteConverterHelper;
namespace Mivotor.Torrerix.DDK.IC.CDM
{
	/// <summary>
	/// The constructor hands this instance to each sub-object it creates. Calls through IAudit go
	/// to the private AuditMessage overloads, which write both to the DDK device audit and to the
	/// log with the caller's method name.
	/// </summary>
	internal class CDMDevice : SymbolGroup, IAudit, IDisposable
	{
		/// <summary>
		/// Keys for m_Errors. RfidIsDisabled is set by each poll that finds flow paths approved
		/// while RFID is disabled, and cleared by the next poll that finds RFID enabled.
		/// </summary>
		public enum ErrorId
		{
			RfidIsDisabled
		}

		/// <summary>
		/// Bit flags of the firmware RfidReady value. 0 is idle; any set bit makes
		/// CheckRfidIsNotBusy throw and the command preflights fail. Several bits can be set at
		/// once, e.g. 3 is ScanActive plus ProductDataMemoryAccessActive.
		/// </summary>
		[Flags]
		public enum RfidReadyStates
		{
			Ready = 0,
			ScanActive = 1,
			ProductDataMemoryAccessActive = 2,
			UserDataMemoryAccessActive = 4,
			TuningActive = 0x10
		}

		/// <summary>
		/// Names for the raw RfidReady values 0 to 15, used only to publish the
		/// RfidReadyStatesCombination text. A value with 0x10 set has no name here, so
		/// Enum.ToString prints the number instead.
		/// </summary>
		private enum RfidReadyStatesCombination
		{
			Ready = 0,
			ScanActive = 1,
			ProductDataAccessActive = 2,
			ScanAndProductDataAccessActive = 3,
			UserDataAccessActive = 4,
			ScanAndUserDataAccessctive = 5,
			ProductAndUserDataAccessActive = 6,
			ScanAndProductAndUserDataAccessActive = 7,
			UserDataNotScanned = 8,
			UserDataNotScannedAndScanActive = 9,
			UserDataNotScannedAndProductDataAccessActive = 10,
			UserDataNotScannedAndScanAndProductDataAccessActive = 11,
			UserDataNotScannedAndUserDataAccessActive = 12,
			UserDataNotScannedAndScanAndUserDataAccessctive = 13,
			UserDataNotScannedAndProductAndUserDataAccessActive = 14,
			UserDataNotScannedScanAndProductAndUserDataAccessActive = 15
		}

		/// <summary>
		/// Value of the firmware ScanUserData status. When it returns to Ready,
		/// OnPropertyChangedRfidScanUserData refreshes the consumable slots.
		/// </summary>
		public enum RfidScanUserDataState
		{
			Ready = 0,
			Scanning = 1,
			ScanRequestRejected = 2
		}

		/// <summary>
		/// Parameter name of the FirmwareDateTimeSet command. CreateCommands and the handlers use
		/// the same text as a literal, so a rename must change both.
		/// </summary>
		private static class CommandFirmwareDateTimeSetParam
		{
			public const string DateTimeUtcText = "DateTimeUtcText";
		}

		/// <summary>
		/// Parameter name of the Scan command in simulation. CreateCommands and
		/// OnCommandConsumablesDetect use the same text as a literal, so both must change together.
		/// </summary>
		private static class CommandScanParam
		{
			public const string ConsumablesNumber = "ConsumablesNumber";
		}

		/// <summary>
		/// Prefix for paths taken relative to an Instrument element, giving
		/// Data/Consumables/Consumable and Data/Groups/Group.
		/// </summary>
		private static readonly string s_DataXPath = "Data/";

		/// <summary>
		/// Absolute path of instrument elements in a consumables configuration document. Callers
		/// append a name predicate to select one instrument.
		/// </summary>
		public static readonly string s_InstrumentXPath = "/ConsumablesInfo/Instrument";

		/// <summary>
		/// Attribute on an Instrument element that ConfigGetApprove reads and ConfigDisapprove
		/// writes as False.
		/// </summary>
		private static readonly string s_AttrApproved = "approved";

		/// <summary>
		/// Format for the firmware date and time shown in symbols and audit text, with a 24-hour
		/// clock.
		/// </summary>
		private readonly string s_DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Public name of the first command that CreateCommands registers.
		/// </summary>
		public static readonly string CommandResumeCommunicationName = "ResumeCommunication";

		/// <summary>
		/// Passed to RfidTags and Command.AddSimulation, so simulated commands are answered from
		/// this emulator.
		/// </summary>
		private readonly CDMEmulator m_Emulator = new CDMEmulator();

		/// <summary>
		/// Guards m_IsConfiguringConsumableGroups and m_IsMonitoringDevices, which form the
		/// handshake between configuration or disapproval and the polling thread.
		/// </summary>
		private readonly object m_MonitoringDevicesLock = new object();

		/// <summary>
		/// Set by MonitorInstrumentsSystem when an instrument's queue stops while tag access during
		/// injections is enabled. The next poll with idle RFID sends SaveUserData and clears it. It
		/// is also cleared whenever no injections are running.
		/// </summary>
		private bool m_ForceConsumablesSaveUserData;

		/// <summary>
		/// One array of slots per consumable type, each sized by Consumable.TypeCount.
		/// ConsumablesUpdate fills these slots from the detected tags.
		/// </summary>
		private readonly Consumables m_ConsumablesByType = new Consumables();

		/// <summary>
		/// Last logged or audited values. The status callbacks compare against them, so only
		/// changes produce output.
		/// </summary>
		private int m_BoardCpuAssemblyVersionPrev;

		private Command.RFID.RegionParam m_RfidRegionPrev;

		private Command.RFID.AntennaParam m_RfidAntennaPrev;

		private Command.RFID.AntennaTuneParam m_RfidAntennaTunePrev;

		private bool m_RfidEnabledPrev;

		private bool m_RfidOptionPrev;

		private bool m_RfidIsScanningPrev;

		/// <summary>
		/// Built by the first call to CreateStatusCommands and returned unchanged by later calls.
		/// </summary>
		private readonly List<IFirmwareCommand> m_StatusCommands = new List<IFirmwareCommand>();

		private readonly string m_Name;

		/// <summary>
		/// Level that replaces AuditLevel.Abort in both AuditMessage overloads, unless it is Abort
		/// itself.
		/// </summary>
		protected readonly AuditLevel m_AuditLevelAbort;

		private readonly IDDK m_DDK;

		private readonly IDevice m_Device;

		private readonly ICDMDriver m_Driver;

		private readonly ICommunication m_Communication;

		private readonly EmulatorHelper m_EmulatorHelper;

		private readonly Instruments m_Instruments;

		private readonly TemperatureCompartments m_TCs;

		private readonly ConductivityDetectorChannels m_CDs;

		private readonly EluentGeneratorCartridges m_EGCs;

		private readonly Pumps m_Pumps;

		/// <summary>
		/// Reads other devices' properties during polling. Its errors are cleared on communication
		/// init and at each injection start.
		/// </summary>
		private readonly DeviceProperty m_DeviceProperty;

		/// <summary>
		/// True while configuration or disapproval runs. OnCommunicationPolling skips device
		/// monitoring while it is set.
		/// </summary>
		private bool m_IsConfiguringConsumableGroups;

		/// <summary>
		/// True while MonitorDevicesAndSetFlowPaths runs. Configuration polls it and waits for it
		/// to become false.
		/// </summary>
		private bool m_IsMonitoringDevices;

		/// <summary>
		/// Separate reader used only by GetDdkConnected, so clearing its errors leaves the polling
		/// reader's errors untouched.
		/// </summary>
		private readonly DeviceProperty m_DevicePropertyCommand;

		private readonly DriverCommonSymbols m_DriverCommonSymbol;

		private readonly CDMDeviceSymbols m_Symbol;

		private readonly RfidTags m_Tags;

		/// <summary>
		/// Holds the RfidIsDisabled error. It is cleared in CommunicationInit and at each injection
		/// start.
		/// </summary>
		private readonly SingleErrorManager<ErrorId> m_Errors;

		private bool m_Disposed;

		public static string Type => ConfigCDM.Type;

		public string Name => m_Name;

		public bool IsSimulated => m_Driver.IsSimulated;

		public IDevice Device => m_Device;

		public DriverCommonSymbols DriverCommonSymbol => m_DriverCommonSymbol;

		public RfidTags Tags => m_Tags;

		/// <summary>
		/// Name of the method that reads this property, taken from stack frame 1.
		/// </summary>
		private static string MethodName => Log.GetMethodName(new StackFrame(1).GetMethod());

		/// <summary>
		/// Name of the caller of the method that reads this property, taken from stack frame 2.
		/// Logs use it to show which code triggered a setter or an audit call.
		/// </summary>
		private static string CallerMethodName => Log.GetMethodName(new StackFrame(2).GetMethod());

		private int RfidReadWriteProgress => m_Symbol.RfidReadWriteProgress.Value.GetValueOrDefault();

		/// <summary>
		/// Full scale of the firmware progress value. OnPropertyChangedRfidReadWriteProgress maps 0
		/// to 65535 onto 0 to 100 percent.
		/// </summary>
		public static int RfidReadWriteProgressMax => 65535;

		/// <summary>
		/// The setter updates the symbol and logs only when the value changes, so repeated reports
		/// at the same percent stay silent.
		/// </summary>
		private double RfidReadWriteProgressPercent
		{
			get
			{
				return m_Symbol.RfidReadWriteProgressPercent.Value.GetValueOrDefault();
			}
			set
			{
				if (RfidReadWriteProgressPercent != value)
				{
					m_Symbol.RfidReadWriteProgressPercent.Update(value);
					Log.PropertyChanged(Name, m_Symbol.RfidReadWriteProgressPercent, CallerMethodName);
				}
			}
		}

		/// <summary>
		/// Stored as a 0/1 number symbol. MonitorInstrumentsSystem sets it from queue and baseline
		/// states; the preflights and the save-user-data logic read it. The setter writes and logs
		/// only on a change.
		/// </summary>
		public bool IsRunningInjections
		{
			get
			{
				return Property.GetBool(m_Symbol.IsRunningInjections.Value.GetValueOrDefault());
			}
			set
			{
				if (IsRunningInjections != value)
				{
					int boolNumber = Property.GetBoolNumber(value);
					m_Symbol.IsRunningInjections.Update(boolNumber);
					Log.PropertyChanged(Name, m_Symbol.IsRunningInjections, CallerMethodName);
				}
			}
		}

		public bool TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange => Property.GetBool(m_Symbol.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.Value.GetValueOrDefault());

		/// <summary>
		/// The setter throws InvalidOperationException when enabling is requested but
		/// TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange is false. Disabling is
		/// accepted in every case.
		/// </summary>
		public bool TagsReadWriteWhileRunningInjectionsEnabled
		{
			get
			{
				return Property.GetBool(m_Symbol.TagsReadWriteWhileRunningInjectionsEnabled.Value.GetValueOrDefault());
			}
			private set
			{
				if (TagsReadWriteWhileRunningInjectionsEnabled != value)
				{
					if (value && !TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange)
					{
						throw new InvalidOperationException(Message.InstrumentConfigDoesNotAllowEnablingTagsReadWriteWhileRunningInjections);
					}
					int boolNumber = Property.GetBoolNumber(value);
					m_Symbol.TagsReadWriteWhileRunningInjectionsEnabled.Update(boolNumber);
					Log.PropertyChanged(Name, m_Symbol.TagsReadWriteWhileRunningInjectionsEnabled, CallerMethodName);
				}
			}
		}

		/// <summary>
		/// Mask of flow paths approved across all instruments. When it is 0, polling stops after
		/// the user data save step and no device monitoring runs.
		/// </summary>
		public uint FlowPathsApproved => (uint)m_Symbol.FlowPathsApproved.Value.GetValueOrDefault();

		/// <summary>
		/// Driver-side copy of the last active mask sent. The setter writes with no change check;
		/// SetFlowPathsActive compares against it to avoid resending.
		/// </summary>
		private uint FlowPathsActive
		{
			get
			{
				return (uint)m_Symbol.FlowPathsActive.Value.GetValueOrDefault();
			}
			set
			{
				IIntProperty flowPathsActive = m_Symbol.FlowPathsActive;
				flowPathsActive.Update((int)value);
				Log.PropertyChanged(Name, flowPathsActive, CallerMethodName);
			}
		}

		/// <summary>
		/// Last injection volume trigger mask, also refreshed from firmware status. A nonzero value
		/// blocks a new trigger until it returns to 0.
		/// </summary>
		private uint FlowPathsTriggerInjectionVolume
		{
			get
			{
				return (uint)m_Symbol.FlowPathsTriggerInjectionVolume.Value.GetValueOrDefault();
			}
			set
			{
				IIntProperty flowPathsTriggerInjectionVolume = m_Symbol.FlowPathsTriggerInjectionVolume;
				flowPathsTriggerInjectionVolume.Update((int)value);
				Log.PropertyChanged(Name, flowPathsTriggerInjectionVolume, CallerMethodName);
			}
		}

		/// <summary>
		/// Last start-measurements trigger mask, also refreshed from firmware status. A nonzero
		/// value blocks a new trigger until it returns to 0.
		/// </summary>
		private uint FlowPathsTriggerStartMeasurements
		{
			get
			{
				return (uint)m_Symbol.FlowPathsTriggerStartMeasurements.Value.GetValueOrDefault();
			}
			set
			{
				IIntProperty flowPathsTriggerStartMeasurements = m_Symbol.FlowPathsTriggerStartMeasurements;
				flowPathsTriggerStartMeasurements.Update((int)value);
				Log.PropertyChanged(Name, flowPathsTriggerStartMeasurements, CallerMethodName);
			}
		}

		private int BoardCpuAssemblyVersion => m_Symbol.BoardCpuAssemblyVersion.Value.GetValueOrDefault();

		private Command.RFID.RegionParam RfidRegion => (Command.RFID.RegionParam)m_Symbol.RfidRegion.Value.GetValueOrDefault();

		private Command.RFID.AntennaParam RfidAntenna => (Command.RFID.AntennaParam)m_Symbol.RfidAntenna.Value.GetValueOrDefault();

		private Command.RFID.AntennaTuneParam RfidAntennaTune => (Command.RFID.AntennaTuneParam)m_Symbol.RfidAntennaTune.Value.GetValueOrDefault();

		/// <summary>
		/// Inverted from the RfidDisabled symbol.
		/// </summary>
		private bool RfidEnabled => !Property.GetBool(m_Symbol.RfidDisabled.Value.GetValueOrDefault());

		private bool RfidOption => Property.GetBool(m_Symbol.RfidOption.Value.GetValueOrDefault());

		private uint TagsUserDataStale => (uint)m_Symbol.TagsUserDataStale.Value.GetValueOrDefault();

		private string TagsDataStaleBinary => m_Symbol.TagsUserDataStaleBinary.Value;

		private int? TagsReadStatus => m_Symbol.TagsReadStatus.Value;

		private int? TagsWriteStatus => m_Symbol.TagsWriteStatus.Value;

		private RfidReadyStates RfidReady => (RfidReadyStates)m_Symbol.RfidReady.Value.GetValueOrDefault();

		/// <summary>
		/// Builds a comma-separated list of the set flags: 5 gives "ScanActive,
		/// UserDataMemoryAccessActive" and 0 gives "Ready". Bits outside the four checked flags add
		/// nothing, so a value of 8 yields an empty string.
		/// </summary>
		private static string GetRfidReadyStates(RfidReadyStates rfidReady)
		{
			if (rfidReady == RfidReadyStates.Ready)
			{
				return rfidReady.ToString();
			}
			StringBuilder stringBuilder = new StringBuilder();
			RfidReadyStatesAddState(stringBuilder, rfidReady, RfidReadyStates.ScanActive);
			RfidReadyStatesAddState(stringBuilder, rfidReady, RfidReadyStates.ProductDataMemoryAccessActive);
			RfidReadyStatesAddState(stringBuilder, rfidReady, RfidReadyStates.UserDataMemoryAccessActive);
			RfidReadyStatesAddState(stringBuilder, rfidReady, RfidReadyStates.TuningActive);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Appends the flag's name when all of its bits are set, with a comma separator before
		/// every entry after the first.
		/// </summary>
		private static void RfidReadyStatesAddState(StringBuilder sb, RfidReadyStates rfidReady, RfidReadyStates rfidReadyState)
		{
			if ((rfidReady & rfidReadyState) == rfidReadyState)
			{
				if (sb.Length > 0)
				{
					sb.Append(", ");
				}
				sb.Append(rfidReadyState.ToString());
			}
		}

		private RfidScanUserDataState RfidScanUserData => (RfidScanUserDataState)m_Symbol.RfidScanUserData.Value.GetValueOrDefault();

		/// <summary>
		/// Also true when the RfidIsScanning symbol is set with the ScanActive bit clear, so a scan
		/// reported by either source counts as busy.
		/// </summary>
		private bool IsDetectingTags(RfidReadyStates rfidReady)
		{
			return (rfidReady & RfidReadyStates.ScanActive) == RfidReadyStates.ScanActive || RfidIsScanning;
		}

		private static bool IsReadingTagsProductData(RfidReadyStates rfidReady)
		{
			return (rfidReady & RfidReadyStates.ProductDataMemoryAccessActive) == RfidReadyStates.ProductDataMemoryAccessActive;
		}

		private static bool IsReadingOrWritingTagsUserData(RfidReadyStates rfidReady)
		{
			return (rfidReady & RfidReadyStates.UserDataMemoryAccessActive) == RfidReadyStates.UserDataMemoryAccessActive;
		}

		private static bool IsTuningAntenna(RfidReadyStates rfidReady)
		{
			return (rfidReady & RfidReadyStates.TuningActive) == RfidReadyStates.TuningActive;
		}

		private bool RfidIsScanning => Property.GetBool(m_Symbol.RfidIsScanning.Value.GetValueOrDefault());

		private bool IsReadingTagsUserData => RfidScanUserData == RfidScanUserDataState.Scanning;

		/// <summary>
		/// Checks the arguments, then builds the object in a fixed order. m_Instruments needs
		/// m_Pumps, Instruments.Init needs the symbols, RfidTags needs m_Instruments, and each
		/// Consumable needs m_Tags. Commands and event handlers are attached near the end. Throws
		/// NotSupportedException when more instruments are given than Instruments.MaxCount.
		/// </summary>
		public CDMDevice(IDDK ddk, ICDMDriver driver, Communication communication, ConfigCDM config, InstrumentDataList instrumentDataList, string name, string firmwareVidPid, string firmwareProductName, AuditLevel auditLevelAbort)
		{
			if (ddk == null)
			{
				throw new ArgumentNullException("ddk");
			}
			if (driver == null)
			{
				throw new ArgumentNullException("driver");
			}
			if (communication == null)
			{
				throw new ArgumentNullException("communication");
			}
			if (config == null)
			{
				throw new ArgumentNullException("config");
			}
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}
			if (instrumentDataList == null)
			{
				throw new ArgumentNullException("instrumentDataList");
			}
			if (instrumentDataList.Count < 1)
			{
				throw new ArgumentOutOfRangeException("Parameter instrumentDataList is empty");
			}
			if (instrumentDataList.Count > Instruments.MaxCount)
			{
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ConfigError.SharedInstrumentsNumberExceedsMaxAllowed, instrumentDataList.Count, Instruments.MaxCount));
			}
			m_DDK = ddk;
			m_EmulatorHelper = EmulatorHelper;
			m_Driver = driver;
			m_Communication = communication;
			m_Name = name;
			m_AuditLevelAbort = auditLevelAbort;
			// An InstrumentsMap of 0 creates a plain device; any other map creates the device on
			// those instruments.
			if (instrumentDataList.InstrumentsMap == 0L)
			{
				m_Device = m_DDK.CreateDevice(m_Name, Resources.DriverHelpText);
			}
			else
			{
				m_Device = m_DDK.CreateDeviceOnInstrument(m_Name, Resources.DriverHelpText, instrumentDataList.InstrumentsMap);
			}
			m_TCs = new TemperatureCompartments(m_Driver, this, m_Communication, m_DDK, m_Device);
			m_CDs = new ConductivityDetectorChannels(m_Driver, this, m_Communication, m_DDK, m_Device);
			m_EGCs = new EluentGeneratorCartridges(m_Driver, this, m_Communication, m_DDK, m_Device);
			m_Pumps = new Pumps(m_Driver, this, m_Communication, m_DDK, m_Device);
			m_Instruments = new Instruments(m_Driver, this, m_Communication, ddk, m_Device, instrumentDataList, m_Pumps);
			m_DeviceProperty = new DeviceProperty(m_Driver, this, m_DDK);
			m_DevicePropertyCommand = new DeviceProperty(m_Driver, this, m_DDK);
			// Registers the block data converters with ByteConverterHelper before any symbols or
			// commands are created.
			ByteConverterHelper.SetCustomConverter(SeparatorBlockData.ToBytes, SeparatorBlockData.FromBytes);
			ByteConverterHelper.SetCustomConverter(GuardBlockData.ToBytes, GuardBlockData.FromBytes);
			ByteConverterHelper.SetCustomConverter(ConcentratorBlockData.ToBytes, ConcentratorBlockData.FromBytes);
			ByteConverterHelper.SetCustomConverter(TrapBlockData.ToBytes, TrapBlockData.FromBytes);
			ByteConverterHelper.SetCustomConverter(BriletecCrsBlockData.ToBytes, BriletecCrsBlockData.FromBytes);
			m_DriverCommonSymbol = new DriverCommonSymbols(m_DDK, m_Device, Type, Name, IsSimulated, firmwareVidPid, firmwareProductName);
			// More than one instrument puts the symbols into shared mode.
			bool isShared = m_Instruments.Count > 1;
			m_Symbol = new CDMDeviceSymbols(m_DDK, m_Device, config, isShared);
			Log.WriteLine(Name, m_Symbol.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.Name + " = " + TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange);
			m_Instruments.Init(m_Symbol.FlowPathsApproved, m_Symbol.FlowPathsApprovedBinary);
			// Cast from -1, so a first report of 0 still counts as a change and is audited.
			// m_RfidAntennaTunePrev keeps its default, so a first tune report of 0 is not logged.
			m_RfidRegionPrev = (Command.RFID.RegionParam)(-1);
			m_RfidAntennaPrev = (Command.RFID.AntennaParam)(-1);
			// Option and enabled flags start from the current symbol values, so their callbacks
			// audit only later changes.
			m_RfidOptionPrev = RfidOption;
			m_RfidEnabledPrev = RfidEnabled;
			m_Tags = new RfidTags(m_Instruments, this, m_Communication, m_DDK, m_Device, m_EmulatorHelper, m_Emulator, m_ConsumablesByType);
			// Creates TypeCount slots per consumable type, indexed from 0. A type with fewer than
			// 1 slot stops construction with InvalidOperationException.
			foreach (Consumable.ConsumableType consumableType in Enum.GetValues(typeof(Consumable.ConsumableType)))
			{
				int slotCount = Consumable.TypeCount[consumableType];
				if (slotCount < 1)
				{
					throw new InvalidOperationException("Consumable.CountPerType[" + consumableType.ToString() + "] = " + slotCount + " must be >= 1");
				}
				Consumable[] consumables = new Consumable[slotCount];
				for (int i = 0; i < consumables.Length; i++)
				{
					consumables[i] = new Consumable(m_Driver, this, m_DDK, m_Device, m_Instruments, m_Tags, consumableType, i);
				}
				m_ConsumablesByType[consumableType] = consumables;
			}
			CreateCommands();
			Command.AddSimulation(m_EmulatorHelper, m_Emulator);
			m_Symbol.RfidRegion.OnSetProperty += OnPropertySetRfidRegion;
			m_Symbol.RfidAntenna.OnSetProperty += OnPropertySetRfidAntenna;
			m_Symbol.RfidAntennaTune.OnSetProperty += OnPropertySetRfidAntennaTune;
			// Handlers for the tags-during-injections switch are attached only when the symbol is
			// writeable.
			if (m_Symbol.TagsReadWriteWhileRunningInjectionsEnabled.Writeable)
			{
				m_Symbol.TagsReadWriteWhileRunningInjectionsEnabled.OnPreflightSetProperty += OnPropertyPreflightTagsReadWriteWhileRunningInjectionsEnabled;
				m_Symbol.TagsReadWriteWhileRunningInjectionsEnabled.OnSetProperty += OnPropertySetTagsReadWriteWhileRunningInjectionsEnabled;
			}
			// Setting ConsumablesGroupsXml runs the whole configuration inside its preflight.
			m_Symbol.ConsumablesGroupsXml.OnPreflightSetProperty += OnPropertySetConsumablesGroupsXmlPreflightSetProperty;
			m_Device.OnBatchPreflightEnd += OnDeviceBatchPreflightEnd;
			communication.EventPolling += OnCommunicationPolling;
			m_Errors = new SingleErrorManager<ErrorId>(null, this);
		}

		/// <summary>
		/// Registers the device commands and their handlers. Audit levels are Normal for resume,
		/// RfidEnable, disapprove, Scan, ScanUserData and SaveUserData; Expert for CheckTags; Debug
		/// for the others.
		/// </summary>
		private void CreateCommands()
		{
			ICommand command = Device.CreateCommand(CommandResumeCommunicationName, HelpId.CommandRfidEnable);
			command.AuditLevel = AuditLevel.Normal;
			command.OnPreflightCommand += OnCommandResumeCommunicationPreflight;
			command.OnCommand += OnCommandResumeCommunication;
			command = Device.CreateCommand("RfidEnable", HelpId.CommandRfidEnable);
			command.AuditLevel = AuditLevel.Normal;
			command.OnPreflightCommand += OnCommandRfidEnablePreflight;
			command.OnCommand += OnCommandRfidEnable;
			command = Device.CreateCommand("FirmwareDateTimeGet");
			command.AuditLevel = AuditLevel.Debug;
			command.OnPreflightCommand += OnCommandFirmwareDateTimeGetPreflight;
			command.OnCommand += OnCommandFirmwareDateTimeGet;
			command = Device.CreateCommand("FirmwareDateTimeSet");
			command.AuditLevel = AuditLevel.Debug;
			command.OnPreflightCommand += OnCommandFirmwareDateTimeSetPreflight;
			command.OnCommand += OnCommandFirmwareDateTimeSet;
			command.AddParameter("DateTimeUtcText", "Leave empty for current date - else (24 hour clock): yyyy,MM,dd,HH,mm,ss", m_DDK.CreateString(25));
			command = m_Device.CreateCommand("ConsumablesUpdate");
			command.AuditLevel = AuditLevel.Debug;
			command.OnCommand += OnCommandConsumablesUpdate;
			// This command gets only a preflight handler, so its whole effect happens in
			// OnCommandInstrumentsConsumablesDisapprovePreflight.
			command = m_Device.CreateCommand("InstrumentsConsumablesDisapprove", HelpId.InstrumentsConsumablesDisapprove);
			command.AuditLevel = AuditLevel.Normal;
			command.OnPreflightCommand += OnCommandInstrumentsConsumablesDisapprovePreflight;
			command = Device.CreateCommand("RfidDisable", HelpId.CommandRfidDisable);
			command.AuditLevel = AuditLevel.Debug;
			command.OnPreflightCommand += OnCommandRfidDisablePreflight;
			command.OnCommand += OnCommandRfidDisable;
			command = m_Device.CreateCommand("Scan", HelpId.CommandScan);
			command.AuditLevel = AuditLevel.Normal;
			command.OnPreflightCommand += OnCommandConsumablesDetectPreflight;
			command.OnCommand += OnCommandConsumablesDetect;
			// In simulation, Scan takes the number of consumables the emulator should report, from
			// 0 to CDMEmulator.ConsumablesNumberMax.
			if (IsSimulated)
			{
				command.AddParameter("ConsumablesNumber", null, m_DDK.CreateInt(0, CDMEmulator.ConsumablesNumberMax));
			}
			command = m_Device.CreateCommand("ScanUserData", HelpId.CommandScanUserData);
			command.AuditLevel = AuditLevel.Normal;
			command.OnPreflightCommand += OnCommandConsumablesReadUserDataPreflight;
			command.OnCommand += OnCommandConsumablesReadUserData;
			command = Device.CreateCommand("SaveUserData", HelpId.CommandSaveUserData);
			command.AuditLevel = AuditLevel.Normal;
			command.OnPreflightCommand += OnCommandConsumablesSaveUserDataPreflight;
			command.OnCommand += OnCommandConsumablesSaveUserData;
			command = Device.CreateCommand("CheckTags", HelpId.CommandCheckTags);
			command.AuditLevel = AuditLevel.Expert;
			command.OnPreflightCommand += OnCommandConsumablesCheckTagsPreflight;
			command.OnCommand += OnCommandConsumablesCheckTags;
			command = m_Device.CreateCommand("Tags" + RfidTag.CommandName.TrackEnable, HelpId.TagsCommandTrackEnable);
			command.AuditLevel = AuditLevel.Debug;
			command.OnCommand += OnCommandTagsTrackEnable;
			command = m_Device.CreateCommand("Tags" + RfidTag.CommandName.TrackDisable, HelpId.TagsCommandTrackDisable);
			command.AuditLevel = AuditLevel.Debug;
			command.OnCommand += OnCommandTagsTrackDisable;
		}

		/// <summary>
		/// The explicit IAudit members pass CallerMethodName, which here resolves to the method
		/// that called through the interface.
		/// </summary>
		void IAudit.AuditMessage(AuditLevel auditLevel, string message)
		{
			AuditMessage(auditLevel, message, CallerMethodName);
		}

		void IAudit.AuditMessage(AuditLevel auditLevel, Exception ex)
		{
			AuditMessage(auditLevel, ex, CallerMethodName);
		}

		/// <summary>
		/// Writes to the DDK device audit and to the log. Abort is replaced by m_AuditLevelAbort:
		/// with Error configured, for example, an Abort request is audited as Error.
		/// </summary>
		private void AuditMessage(AuditLevel auditLevel, string message, string callerMethodName = null)
		{
			if (callerMethodName == null)
			{
				callerMethodName = CallerMethodName;
			}
			if (auditLevel == AuditLevel.Abort && m_AuditLevelAbort != AuditLevel.Abort)
			{
				auditLevel = m_AuditLevelAbort;
			}
			m_Device.AuditMessage(auditLevel, message);
			Log.WriteLine(Name, auditLevel, message, callerMethodName);
		}

		/// <summary>
		/// Audits the exception message at the given level and the full exception text at Debug. A
		/// null exception audits an empty message. isTaskEnd closes a log task instead of writing a
		/// plain line.
		/// </summary>
		private void AuditMessage(AuditLevel auditLevel, Exception ex, string callerMethodName = null, bool isTaskEnd = false)
		{
			if (callerMethodName == null)
			{
				callerMethodName = CallerMethodName;
			}
			if (auditLevel == AuditLevel.Abort && m_AuditLevelAbort != AuditLevel.Abort)
			{
				auditLevel = m_AuditLevelAbort;
			}
			string message = ((ex != null) ? ex.Message : string.Empty);
			m_Device.AuditMessage(auditLevel, message);
			if (ex != null)
			{
				m_Device.AuditMessage(AuditLevel.Debug, ex.ToString());
			}
			if (isTaskEnd)
			{
				Log.TaskEnd(Name, auditLevel, ex, callerMethodName);
			}
			else
			{
				Log.WriteLine(Name, auditLevel, ex, callerMethodName);
			}
		}

		/// <summary>
		/// Log-only variant: nothing reaches the DDK audit and no Abort mapping is applied.
		/// </summary>
		private void DebugAuditMessage(AuditLevel auditLevel, string message, string callerMethodName = null)
		{
			if (callerMethodName == null)
			{
				callerMethodName = CallerMethodName;
			}
			Log.WriteLine(Name, auditLevel, message, callerMethodName);
		}

		/// <summary>
		/// Each update command ties a symbol to a firmware getter and a change callback. Callbacks
		/// are null for the board voltages, which are only mirrored.
		/// </summary>
		protected override IEnumerable<IFirmwareCommand> CreateStatusCommands()
		{
			if (m_StatusCommands.Count > 0)
			{
				return m_StatusCommands;
			}
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.BoardCpuAssemblyVersion, m_Device, Command.SystemHardware.BoardCpuAssemblyVersion, OnPropertyChangedBoardCpuAssemblyVersion));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.BoardVoltage_1_2, m_Device, Command.SystemHardware.BoardVoltage_1_2, null));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.BoardVoltage_1_5, m_Device, Command.SystemHardware.BoardVoltage_1_5, null));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.BoardVoltage_5, m_Device, Command.SystemHardware.BoardVoltage_5, null));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.BoardVoltage_3_3, m_Device, Command.SystemHardware.BoardVoltage_3_3, null));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.FirmwareDateTimeUtc, m_Device, Command.SystemHardware.FirmwareDateTimeUtc, OnPropertyChangedFirmwareDateTimeUtc));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidRegion, m_Device, Command.RFID.Region, OnPropertyChangedRfidRegion));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidAntenna, m_Device, Command.RFID.Antenna, OnPropertyChangedRfidAntenna));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidAntennaTune, m_Device, Command.RFID.AntennaTune, OnPropertyChangedRfidAntennaTune));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidOption, m_Device, Command.RFID.Option, OnPropertyChangedRfidOption));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidDisabled, m_Device, Command.RFID.Disable, OnPropertyChangedRfidDisabled));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.TagsUserDataStale, m_Device, Command.RFID.TagDataStale, OnPropertyChangedTagsDataStale));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.TagsReadStatus, m_Device, Command.RFID.TagsReadStatus, OnPropertyChangedTagsReadStatus));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.TagsWriteStatus, m_Device, Command.RFID.TagsWriteStatus, OnPropertyChangedTagsWriteStatus));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidIsScanning, m_Device, Command.RFID.Scan, OnPropertyChangedRfidIsScanning));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidScanUserData, m_Device, Command.RFID.ScanUserData, OnPropertyChangedRfidScanUserData));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidReady, m_Device, Command.RFID.Ready, OnPropertyChangedRfidReady));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidModuleVersion, m_Device, Command.RFID.ModuleVersion, OnPropertyChangedRfidModuleVersion));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidModuleSerialNumber, m_Device, Command.RFID.ModuleSerialNumber, OnPropertyChangedRfidModuleSerialNumber));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.RfidReadWriteProgress, m_Device, Command.RFID.Progress, OnPropertyChangedRfidReadWriteProgress));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.FlowPathsApprovedFW, m_Device, Command.RFID.FlowPathsApprove, OnPropertyChangedFlowPathsApprovedFW));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.FlowPathsActive, m_Device, Command.FlowPaths.Active, OnPropertyChangedFlowPathsActive));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.FlowPathsTriggerInjectionVolume, m_Device, Command.FlowPaths.TriggerInjectionVolume, OnPropertyChangedFlowPathsTriggerInjectionVolume));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Symbol.FlowPathsTriggerStartMeasurements, m_Device, Command.FlowPaths.TriggerStartMeasurements, OnPropertyChangedFlowPathsTriggerStartMeasurements));
			// Sub-object commands follow the device's own, in the order tags, instruments,
			// compartments, detector channels, cartridges and pumps.
			m_StatusCommands.AddRange(m_Tags.StatusCommands);
			m_StatusCommands.AddRange(m_Instruments.StatusCommands);
			m_StatusCommands.AddRange(m_TCs.StatusCommands);
			m_StatusCommands.AddRange(m_CDs.StatusCommands);
			m_StatusCommands.AddRange(m_EGCs.StatusCommands);
			m_StatusCommands.AddRange(m_Pumps.StatusCommands);
			return m_StatusCommands;
		}

		/// <summary>
		/// Runs on connection. Clears the configuring flag and all error holders, sets the firmware
		/// clock to the current UTC time, and audits the versions. It then clears every
		/// configuration without disabling tag tracking or issuing disapproval warnings.
		/// CommunicationStarted later rebuilds the configuration from the saved files.
		/// </summary>
		public void CommunicationInit()
		{
			lock (m_MonitoringDevicesLock)
			{
				m_IsConfiguringConsumableGroups = false;
			}
			m_Errors.ClearAll();
			m_DeviceProperty.Errors.ClearAll();
			m_DevicePropertyCommand.Errors.ClearAll();
			SetFirmwareDateTime();
			string versions = "Firmware Version " + DriverCommonSymbol.FirmwareVersion.Value + ", Firmware Serial Number " + DriverCommonSymbol.FirmwareSerialNumber.Value + ", RFID Module Version " + m_Symbol.RfidModuleVersion.Value + ", RFID Module Serial Number " + m_Symbol.RfidModuleSerialNumber.Value;
			AuditMessage(AuditLevel.Debug, versions);
			if (IsSimulated)
			{
				SimulateSomeConsumablesUserDatIsNotRead();
			}
			ClearConfigurationAll(disableTagsTracking: false, issueWarning: false);
		}

		/// <summary>
		/// Loads each instrument's saved configuration through
		/// ConfigureConsumablesOnCommunicationStarted.
		/// </summary>
		public void CommunicationStarted()
		{
			ConfigureConsumablesOnCommunicationStarted();
		}

		/// <summary>
		/// Marks the tags of the first two separator slots as having unread user data. A slot
		/// without a TagIndex maps to tag 0.
		/// </summary>
		private void SimulateSomeConsumablesUserDatIsNotRead()
		{
			IEnumerable<Consumable> separators = m_ConsumablesByType[Consumable.ConsumableType.Separator];
			int count = 0;
			foreach (Consumable item in separators)
			{
				int value = item.TagIndex.GetValueOrDefault();
				RfidTag rfidTag = m_Tags[value];
				rfidTag.SimulateConsumableIsUserDataRead(isUserDataRead: false);
				count++;
				if (count == 2)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Reads the Connected property of this device on the first instrument through
		/// m_DevicePropertyCommand. Errors are cleared before and after, so a failed lookup leaves
		/// no error behind.
		/// </summary>
		public bool GetDdkConnected()
		{
			m_DevicePropertyCommand.Errors.ClearAll();
			bool value = false;
			try
			{
				string instrumentName = m_Instruments[0].Name;
				m_DevicePropertyCommand.TryGetValue(instrumentName, Name, Property.Name.Connected, out value);
				return value;
			}
			finally
			{
				m_DevicePropertyCommand.Errors.ClearAll();
			}
		}

		/// <summary>
		/// Sets approved to False on the instrument's element in its stored config and writes the
		/// text back. An empty config or a missing element leaves the store unchanged.
		/// ConfigGetApprove reads this attribute during the next configuration.
		/// </summary>
		public static void ConfigDisapprove(Instrument instrument)
		{
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			string xmlText = instrument.ConfigReadText();
			if (string.IsNullOrEmpty(xmlText))
			{
				return;
			}
			XDocument doc = XDocument.Parse(xmlText);
			XElement instrumentElement = doc.Root.XPathSelectElement(s_InstrumentXPath + "[@name='" + instrument.Name + "']");
			if (instrumentElement == null)
			{
				return;
			}
			string approvedText = false.ToString(CultureInfo.InvariantCulture);
			XAttribute approvedAttribute = XmlHelper.GetAttribute(instrumentElement, s_AttrApproved, false);
			if (approvedAttribute == null)
			{
				approvedAttribute = new XAttribute(s_AttrApproved, approvedText);
				instrumentElement.Add(approvedAttribute);
			}
			else
			{
				approvedAttribute.Value = approvedText;
			}
			instrument.ConfigWriteText(doc.ToString());
		}

		/// <summary>
		/// Returns false only when the instrument's element has an approved attribute that
		/// bool.TryParse reads as false, ignoring case. A missing element, a missing attribute or
		/// unparseable text all count as approved.
		/// </summary>
		private static bool ConfigGetApprove(XDocument doc, Instrument instrument)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			string instrumentName = instrument.Name;
			XElement instrumentElement = doc.Root.XPathSelectElement(s_InstrumentXPath + "[@name='" + instrumentName + "']");
			if (instrumentElement == null)
			{
				return true;
			}
			string approvedText = XmlHelper.GetAttributeValue(instrumentElement, s_AttrApproved, false);
			if (string.IsNullOrEmpty(approvedText))
			{
				return true;
			}
			bool approved;
			if (!bool.TryParse(approvedText, out approved))
			{
				return true;
			}
			return approved;
		}

		/// <summary>
		/// Removes every root child whose name attribute differs from instrumentName, including
		/// children with no name. A root holding instruments A and B, asked for B, yields a
		/// document with only B. Returns null when no child matches.
		/// </summary>
		private static string GetInstrumentConfig(string instrumentName, string xmlText)
		{
			if (string.IsNullOrEmpty(instrumentName))
			{
				throw new ArgumentNullException("instrumentName");
			}
			if (string.IsNullOrEmpty(xmlText))
			{
				throw new ArgumentNullException("xmlText");
			}
			XDocument doc = XDocument.Parse(xmlText);
			List<XElement> elements = doc.Root.Elements().ToList();
			bool isFound = false;
			foreach (XElement element in elements)
			{
				string name = XmlHelper.GetAttributeValue(element, "name", false);
				if (name == instrumentName)
				{
					isFound = true;
				}
				else
				{
					element.Remove();
				}
			}
			if (!isFound)
			{
				return null;
			}
			return doc.ToString();
		}

		/// <summary>
		/// Maps each Instrument element to one of m_Instruments in document order. A second element
		/// naming the same instrument throws ConsumablesConfigurationException. The elements are
		/// also returned for the caller's second pass.
		/// </summary>
		private IList<Instrument> GetConfiguredInstruments(XDocument doc, out IList<XElement> instrumentElements)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			List<Instrument> instruments = new List<Instrument>();
			instrumentElements = doc.Root.XPathSelectElements(s_InstrumentXPath).ToList();
			foreach (XElement instrumentElement in instrumentElements)
			{
				Instrument instrument = GetConfiguredInstrument(instrumentElement);
				if (instruments.Contains(instrument))
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InstrumentCannotHaveMoreThanOneConfiguration, instrument.Name));
				}
				instruments.Add(instrument);
			}
			return instruments;
		}

		/// <summary>
		/// The name attribute is required, and a name not among this device's instruments throws.
		/// The driver name in that message is empty when the device name equals
		/// DriverInfo.FriendlyName.
		/// </summary>
		private Instrument GetConfiguredInstrument(XElement instrumentElement)
		{
			string instrumentName = XmlHelper.GetAttributeValue(instrumentElement, "name", true);
			Instrument instrument = m_Instruments.FirstOrDefault((Instrument item) => item.Name == instrumentName);
			if (instrument == null)
			{
				string driverName = ((Name == DriverInfo.FriendlyName) ? string.Empty : DriverInfo.FriendlyName);
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DriverIsNotPartOfInstrumentConfiguration, driverName, Name, instrumentName));
			}
			return instrument;
		}

		/// <summary>
		/// Returns the pump slot already bound to this instrument and name. Otherwise it binds the
		/// first unconfigured slot with Init. The name must match a flow provider, and when every
		/// slot is configured it throws with the pool size.
		/// </summary>
		private Pump GetConfiguredPump(DeviceProperty deviceProperty, Providers providerFlows, Instrument instrument, string pumpName)
		{
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (providerFlows == null)
			{
				throw new ArgumentNullException("providerFlows");
			}
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			if (string.IsNullOrEmpty(pumpName))
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DevicePumpHasNoName, string.Empty));
			}
			Provider provider = providerFlows.GetItem(pumpName);
			if (provider == null)
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.PumpProviderIsNotFound, pumpName));
			}
			// Reuse keeps one slot per instrument and pump name across groups and cartridges that
			// name the same pump.
			Pump pump = m_Pumps.FirstOrDefault((Pump item) => item.Instrument == instrument && item.Name == pumpName);
			if (pump != null)
			{
				return pump;
			}
			pump = m_Pumps.FirstOrDefault((Pump item) => !item.IsConfigured);
			if (pump == null)
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.PumpsNumberExceedsMaxAllowed, m_Pumps.Count));
			}
			pump.Init(deviceProperty, instrument, provider);
			return pump;
		}

		/// <summary>
		/// For each eluent provider, resolves the linked pump, which may bind a new pump slot. A
		/// cartridge slot is bound only when one of the instrument's groups uses that pump. An
		/// existing cartridge with the same instrument and name is reused without calling Init.
		/// </summary>
		private void ConfiguredEluentGenerators(XElement instrumentElement, DeviceProperty deviceProperty, Providers providerEluents, Providers providerFlows, Instrument instrument)
		{
			if (instrumentElement == null)
			{
				throw new ArgumentNullException("instrumentElement");
			}
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (providerEluents == null)
			{
				throw new ArgumentNullException("providerEluents");
			}
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			foreach (Provider provider in providerEluents)
			{
				string deviceName = provider.DeviceName;
				string linkedDeviceName = provider.LinkedDeviceName;
				if (string.IsNullOrEmpty(linkedDeviceName))
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DevicePumpHasNoName, deviceName));
				}
				Pump pump = GetConfiguredPump(deviceProperty, providerFlows, instrument, linkedDeviceName);
				IList<Pump> pumps = instrument.GetPumps();
				// Cartridges whose pump feeds no group of this instrument are skipped.
				if (!pumps.Any((Pump instrumentPump) => instrumentPump.Groups.Any((ConsumableGroup group) => group.Pump == pump)))
				{
					continue;
				}
				EluentGeneratorCartridge egc = m_EGCs.FirstOrDefault((EluentGeneratorCartridge item) => item.Instrument == instrument && item.Name == deviceName);
				if (egc == null)
				{
					egc = m_EGCs.FirstOrDefault((EluentGeneratorCartridge item) => !item.IsConfigured);
					if (egc == null)
					{
						throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.EluentGeneratorCartridgesNumberExceedsMaxAllowed, m_EGCs.Count));
					}
					egc.Init(deviceProperty, instrument, provider, pump);
				}
			}
		}

		/// <summary>
		/// Creates consumable groups from the instrument's Data/Groups/Group elements. Groups that
		/// no tracked consumable references are logged and skipped, and a name already used on any
		/// of the instrument's pumps throws. Each group gets its pump, valves and a running index.
		/// If the instrument ends with no groups, it throws.
		/// </summary>
		private void ConfigureGroups(XElement instrumentElement, DeviceProperty deviceProperty, Providers providerFlows, Instrument instrument, IDictionary<XElement, RfidTag> consumableElementsToTrack)
		{
			if (instrumentElement == null)
			{
				throw new ArgumentNullException("instrumentElement");
			}
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (providerFlows == null)
			{
				throw new ArgumentNullException("providerFlows");
			}
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			if (consumableElementsToTrack == null)
			{
				throw new ArgumentNullException("consumableElementsToTrack");
			}
			IList<Pump> pumps = instrument.GetPumps();
			List<XElement> groupElements = instrumentElement.XPathSelectElements(s_DataXPath + "Groups/Group").ToList();
			foreach (XElement groupElement in groupElements)
			{
				string groupName = XmlHelper.GetAttributeValue(groupElement, "name", true);
				XElement consumableElement = consumableElementsToTrack.FirstOrDefault((KeyValuePair<XElement, RfidTag> item) => item.Key.XPathSelectElements("//Consumable/Groups/Group[text()='" + groupName + "']").Any()).Key;
				if (consumableElement == null)
				{
					Log.WriteLine(Name, "Configuration XML group \"" + groupName + "\" is skipped - it's not assigned to any consumable");
					continue;
				}
				pumps = instrument.GetPumps();
				// Group names must be unique across all of the instrument's pumps.
				if (pumps.Any((Pump item) => item.Groups.GetItem(groupName) != null))
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DuplicatedConsumableGroup, instrument.Name, groupName));
				}
				Pump pump = GetConfiguredGroupPump(deviceProperty, providerFlows, instrument, groupName, groupElement);
				pumps = instrument.GetPumps();
				// The index equals the number of groups already on the instrument's pumps: pumps
				// holding 2 and 1 groups give the new group index 3.
				int groupIndex = pumps.Sum((Pump item) => item.Groups.Count);
				ConsumableGroup group = pump.Groups.Add(groupName, pump, groupIndex);
				ConfigureInstrumentValves(deviceProperty, group, groupElement);
				string valvesInfo = string.Empty;
				if (group.Valves.Count > 0)
				{
					valvesInfo = "Valves " + group.Valves.GetInfo();
				}
				Log.WriteLine(Name, "Created Consumable Group: " + Environment.NewLine + "Instrument   \"" + instrument.Name + "\", " + Environment.NewLine + "Group Name   \"" + group.Name + "\" - Flow Path " + group.FlowPathBinary + ", " + Environment.NewLine + "Pump         \"" + group.Pump.Name + "\", " + Environment.NewLine + valvesInfo + Environment.NewLine);
			}
			pumps = instrument.GetPumps();
			if (pumps.All((Pump item) => item.Groups.Count == 0))
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InstrumentHasNoConsumableGroups, instrument.Name));
			}
		}

		/// <summary>
		/// A group needs exactly one Pump child; zero or several throw. The pump's name attribute
		/// is required.
		/// </summary>
		private Pump GetConfiguredGroupPump(DeviceProperty deviceProperty, Providers providerFlows, Instrument instrument, string groupName, XElement groupElement)
		{
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (providerFlows == null)
			{
				throw new ArgumentNullException("providerFlows");
			}
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			if (string.IsNullOrEmpty(groupName))
			{
				throw new ArgumentNullException("groupName");
			}
			if (groupElement == null)
			{
				throw new ArgumentNullException("groupElement");
			}
			List<XElement> pumpElements = groupElement.XPathSelectElements("Pump").ToList();
			if (pumpElements.Count == 0)
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableGroupHasNoPump, instrument.Name, groupName));
			}
			if (pumpElements.Count > 1)
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableGroupHasMoreThanOnePump, instrument.Name, groupName));
			}
			string pumpName = XmlHelper.GetAttributeValue(pumpElements[0], "name", true);
			return GetConfiguredPump(deviceProperty, providerFlows, instrument, pumpName);
		}

		/// <summary>
		/// Adds each Valves/AuxiliaryValve to the group. The name must have the form
		/// Device.Property with both parts non-empty, and the property must be readable for the
		/// instrument through deviceProperty. The position is a required integer.
		/// </summary>
		private void ConfigureInstrumentValves(DeviceProperty deviceProperty, ConsumableGroup group, XElement groupElement)
		{
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}
			if (groupElement == null)
			{
				throw new ArgumentNullException("groupElement");
			}
			string instrumentName = group.Instrument.Name;
			List<XElement> valveElements = groupElement.XPathSelectElements("Valves/AuxiliaryValve").ToList();
			foreach (XElement valveElement in valveElements)
			{
				string valveFullName = XmlHelper.GetAttributeValue(valveElement, "name", true);
				string deviceName;
				string propertyName;
				if (!TryGetNames(valveFullName, out deviceName, out propertyName) || string.IsNullOrEmpty(deviceName) || string.IsNullOrEmpty(propertyName))
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableGroupHasInvalidValveName, instrumentName, group.Name, valveFullName));
				}
				int position = XmlHelper.GetAttributeValueInt(valveElement, "position", true);
				string value;
				if (!deviceProperty.TryGetValue(instrumentName, deviceName, propertyName, out value))
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DeviceOrPropertyIsNotFound, deviceName, propertyName, instrumentName));
				}
				group.Valves.Add(group, deviceName, propertyName, position);
			}
		}

		/// <summary>
		/// Splits at the first dot: "Dev.Prop" gives Dev and Prop, and "A.B.C" gives A and B.C.
		/// Without a dot, name1 stays null and the whole text goes to name2, returning true. A
		/// leading or trailing dot, or empty input, returns false.
		/// </summary>
		private static bool TryGetNames(string fullName, out string name1, out string name2)
		{
			name1 = null;
			name2 = null;
			if (string.IsNullOrEmpty(fullName))
			{
				return false;
			}
			int separatorIndex = fullName.IndexOf('.');
			if (separatorIndex < 0)
			{
				name2 = fullName;
				return true;
			}
			name1 = fullName.Substring(0, separatorIndex);
			if (string.IsNullOrEmpty(name1))
			{
				return false;
			}
			name2 = fullName.Substring(separatorIndex + 1);
			if (string.IsNullOrEmpty(name2))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the required type, serialNumber and track attributes. An unparseable type becomes
		/// a ConsumablesConfigurationException.
		/// </summary>
		private static void ReadConfiguredConsumable(XElement consumbleElement, out Consumable.ConsumableType consumableType, out string consumableTypeName, out string consumableSerialNumber, out bool track)
		{
			if (consumbleElement == null)
			{
				throw new ArgumentNullException("consumbleElement");
			}
			string typeText = XmlHelper.GetAttributeValue(consumbleElement, "type", true);
			try
			{
				// Enum.Parse is case-sensitive here and also accepts numeric text.
				consumableType = (Consumable.ConsumableType)Enum.Parse(typeof(Consumable.ConsumableType), typeText);
			}
			catch
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InvalidConsumableType, typeText));
			}
			consumableTypeName = Consumable.GetTypeFullName(consumableType);
			consumableSerialNumber = XmlHelper.GetAttributeValue(consumbleElement, "serialNumber", true);
			track = XmlHelper.GetAttributeValueBool(consumbleElement, "track", true);
		}

		/// <summary>
		/// Assigns the tag's temperature compartment from the optional temperatureProvider
		/// attribute. The first column heater and the first detector compartment named in a run
		/// bind the device's single slot of each kind. A later consumable naming a different
		/// provider for a bound kind throws; the same name is accepted. The ref names persist
		/// across all instruments of one run.
		/// </summary>
		private void ConfiguredTemperatureCompartments(DeviceProperty deviceProperty, Providers temperatureProviders, XElement consumbleElement, RfidTag tag, Instrument instrument, string consumableTypeName, string consumableSerialNumber, ref string configuredTcColumnHeaterName, ref string configuredTcDetectorName)
		{
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (temperatureProviders == null)
			{
				throw new ArgumentNullException("temperatureProviders");
			}
			if (consumbleElement == null)
			{
				throw new ArgumentNullException("consumbleElement");
			}
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			string providerName = XmlHelper.GetAttributeValue(consumbleElement, "temperatureProvider", false);
			if (string.IsNullOrEmpty(providerName))
			{
				tag.SetTemperatureCompartment(Command.RFID.Tag.TemperatureCompartmentParam.None, null);
				return;
			}
			Provider provider = temperatureProviders.GetItem(providerName);
			if (provider == null)
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.TemperatureProviderIsNotFound, providerName));
			}
			Command.RFID.Tag.TemperatureCompartmentParam temperatureCompartment = TemperatureCompartment.GetTemperatureCompartment(deviceProperty, instrument, providerName);
			if (temperatureCompartment == Command.RFID.Tag.TemperatureCompartmentParam.ColumnHeater)
			{
				if (string.IsNullOrEmpty(configuredTcColumnHeaterName))
				{
					m_TCs.ColumnHeater.Init(deviceProperty, instrument, provider);
					configuredTcColumnHeaterName = providerName;
				}
				else if (configuredTcColumnHeaterName != providerName)
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ColumnHeatertHasAlreadyBeenConfigured, configuredTcColumnHeaterName, providerName));
				}
			}
			else if (temperatureCompartment == Command.RFID.Tag.TemperatureCompartmentParam.Detector)
			{
				if (string.IsNullOrEmpty(configuredTcDetectorName))
				{
					m_TCs.Detector.Init(deviceProperty, instrument, provider);
					configuredTcDetectorName = providerName;
				}
				else if (configuredTcDetectorName != providerName)
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ThermalCompartmentHasAlreadyBeenConfigured, configuredTcDetectorName, providerName));
				}
			}
			tag.SetTemperatureCompartment(temperatureCompartment, providerName);
		}

		/// <summary>
		/// Binds the tag to a conductivity detector channel from the optional conductivityProvider
		/// attribute. Only conductivity consumable types may name one. An existing channel for the
		/// instrument and name is reused; otherwise the first free channel is bound.
		/// </summary>
		private void ConfigureConductivityDetector(DeviceProperty deviceProperty, Providers providerConductivities, XElement consumbleElement, Instrument instrument, RfidTag tag, Consumable.ConsumableType consumableType, string consumableTypeName)
		{
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (providerConductivities == null)
			{
				throw new ArgumentNullException("providerConductivities");
			}
			if (consumbleElement == null)
			{
				throw new ArgumentNullException("consumbleElement");
			}
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}
			string deviceName = XmlHelper.GetAttributeValue(consumbleElement, "conductivityProvider", false);
			if (string.IsNullOrEmpty(deviceName))
			{
				tag.SetConductivityDeviceChannelName(null);
				return;
			}
			if (!ConductivityDetectorChannel.IsConductivityType(consumableType))
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DetectorChannelCannotBeAssignedToThisConsumableType, consumableTypeName, tag.ProductSerialNumber));
			}
			Provider provider = providerConductivities.GetItem(deviceName);
			if (provider == null)
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DetectorChannelProviderIsNotFound, deviceName));
			}
			ConductivityDetectorChannel channel = m_CDs.FirstOrDefault((ConductivityDetectorChannel item) => item.Instrument == instrument && item.Name == deviceName);
			if (channel == null)
			{
				channel = m_CDs.FirstOrDefault((ConductivityDetectorChannel item) => !item.IsConfigured);
				if (channel == null)
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.DetectorChannelsNumberExceedsMaxAllowed, m_CDs.Count));
				}
				channel.Init(deviceProperty, instrument, provider);
			}
			// A tag is added to a channel only once, even when several configurations name the
			// same channel.
			if (!channel.Tags.Contains(tag))
			{
				tag.SetConductivityDeviceChannelName(deviceName);
				channel.Tags.Add(tag);
			}
		}

		/// <summary>
		/// Zeroes the approved mask and marks every instrument disapproved, with an asynchronous
		/// warning when issueWarning is set. Optionally disables tracking on every tag. Then clears
		/// all pools and sends 0 flow paths to every channel, cartridge and pump.
		/// </summary>
		private void ClearConfigurationAll(bool disableTagsTracking, bool issueWarning)
		{
			m_Instruments.SendCommandSetFlowPathsApproved(0u);
			foreach (Instrument instrument in m_Instruments)
			{
				instrument.SetConsumablesApproved(false, false, null);
				if (issueWarning)
				{
					instrument.SetConsumablesDisapprovedAuditTrailAsynch(null);
				}
			}
			if (disableTagsTracking)
			{
				foreach (RfidTag tag in m_Tags)
				{
					tag.TrackDisable();
				}
			}
			m_Instruments.ClearData();
			m_TCs.ClearData(null);
			m_CDs.ClearData(null);
			m_EGCs.ClearData(null);
			m_Pumps.ClearData(null);
			foreach (ConductivityDetectorChannel channel in m_CDs)
			{
				channel.SendCommandSetFlowPaths(0u);
			}
			foreach (EluentGeneratorCartridge egc in m_EGCs)
			{
				egc.SendCommandSetFlowPaths(0u);
			}
			foreach (Pump pump in m_Pumps)
			{
				pump.SendCommandSetFlowPaths(0u);
			}
			// In simulation, resets the injection counters of the two built-in simulated
			// consumables.
			if (IsSimulated)
			{
				IList<RfidTag> tagsWithConsumables = m_Tags.GetTagsWithConsumables();
				foreach (RfidTag tag in tagsWithConsumables)
				{
					if (tag.ProductSerialNumber == CDMEmulator.SimulatedConsumable.SN_000000001.ProductSerialNumber || tag.ProductSerialNumber == CDMEmulator.SimulatedConsumable.SN_000000002.ProductSerialNumber)
					{
						tag.InjectionsNumber = 0;
						tag.InjectionsVolume = 0u;
					}
				}
			}
		}

		/// <summary>
		/// Clears the data of the instruments being reconfigured, then any sub-device whose
		/// underlying device no longer exists.
		/// </summary>
		private void ClearConfiguration(DeviceProperty deviceProperty, IList<Instrument> configuredInstruments)
		{
			if (deviceProperty == null)
			{
				throw new ArgumentNullException("deviceProperty");
			}
			if (configuredInstruments == null)
			{
				throw new ArgumentNullException("configuredInstruments");
			}
			// Compartments are cleared as a whole, and only when the run covers all instruments
			// (one instrument, or MaxCount listed) or nothing is approved.
			bool isAllInstrumentsConfigured = m_Instruments.Count == 1 || configuredInstruments.Count == Instruments.MaxCount;
			if (isAllInstrumentsConfigured || FlowPathsApproved == 0)
			{
				m_TCs.ClearData(null);
			}
			foreach (Instrument instrument in configuredInstruments)
			{
				instrument.ClearData();
				m_CDs.ClearData(instrument);
				m_EGCs.ClearData(instrument);
				m_Pumps.ClearData(instrument);
			}
			m_TCs.ClearDataIfDeviceDoesNotExists(deviceProperty);
			m_CDs.ClearDataIfDeviceDoesNotExists(deviceProperty);
			m_EGCs.ClearDataIfDeviceDoesNotExists(deviceProperty);
			m_Pumps.ClearDataIfDeviceDoesNotExists(deviceProperty);
		}

		/// <summary>
		/// Tries every instrument's saved configuration and ignores missing consumables. A failure
		/// is audited at Debug and the next instrument is tried.
		/// </summary>
		private void ConfigureConsumablesOnCommunicationStarted()
		{
			Log.TaskBegin(Name, "Configure Consumables Groups on Driver Start Up");
			bool isConfigured = false;
			foreach (Instrument instrument in m_Instruments)
			{
				try
				{
					ConfigureInstrumentConsumables(instrument, isCalledOnConnecting: true, ignoreMissingConsumables: true);
					isConfigured = true;
				}
				catch (Exception ex)
				{
					AuditMessage(AuditLevel.Debug, string.Format(CultureInfo.CurrentCulture, ConfigError.ErrorConfiguringInstrumentConsumables, instrument.Name, ex.Message));
				}
			}
			if (isConfigured)
			{
				string methodName = MethodName + "SendCommandConsumablesReadUserData";
				// Background task that polls RfidReady once per second until it is 0, then
				// requests user data. It gives up when the driver is neither communicating nor
				// connecting. Errors reach only the log, through the callback.
				Action task = delegate
				{
					RfidReadyStates rfidReady = RfidReady;
					while (rfidReady != RfidReadyStates.Ready)
					{
						string readyStatesText = " - State RfidReady = " + GetRfidReadyStates(rfidReady);
						Log.WriteLine(Name, "Waiting for RfidReady = 0. Current RfidReady = " + rfidReady.ToString("D") + " = " + readyStatesText);
						Thread.Sleep(1000);
						rfidReady = RfidReady;
						if (!m_Driver.IsCommunicating && m_Driver.CommunicationState != DriverBase.CommunicationStatus.Connecting)
						{
							return;
						}
					}
					SendCommandConsumablesReadUserData();
				};
				AsyncCallback callback = delegate(IAsyncResult ar)
				{
					try
					{
						task.EndInvoke(ar);
					}
					catch (Exception ex)
					{
						Log.WriteLine(Name, "Method " + methodName + " error: " + ex.Message);
					}
				};
				task.BeginInvoke(callback, null);
			}
			Log.TaskEnd(Name, (string)null);
		}

		/// <summary>
		/// Public entry that configures one instrument from its stored file. An unknown instrument
		/// or a missing file throws. Errors inside ConfigureConsumables are audited there rather
		/// than thrown.
		/// </summary>
		public void ExecuteCommandConsumablesApproveFromFile(CommandEventArgs args, string instrumentName)
		{
			if (string.IsNullOrEmpty(instrumentName))
			{
				throw new ArgumentNullException("instrumentName");
			}
			Instrument instrument = m_Instruments.GetItem(instrumentName);
			if (instrument == null)
			{
				throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InstrumentIsNotFound, instrumentName));
			}
			ConfigureInstrumentConsumables(instrument, isCalledOnConnecting: false, ignoreMissingConsumables: false);
		}

		/// <summary>
		/// On connect, missing configuration text or a missing entry for this instrument returns
		/// quietly. Otherwise it throws, with different messages for a missing file and for a file
		/// without this instrument.
		/// </summary>
		private void ConfigureInstrumentConsumables(Instrument instrument, bool isCalledOnConnecting, bool ignoreMissingConsumables)
		{
			if (instrument == null)
			{
				throw new ArgumentNullException("instrument");
			}
			string instrumentName = instrument.Name;
			string configText = instrument.ConfigReadText();
			if (string.IsNullOrEmpty(configText))
			{
				if (!isCalledOnConnecting)
				{
					string configFileName = instrument.ConfigFileName;
					if (!File.Exists(configFileName))
					{
						throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InstrumentConfigFileIsNotFound, instrumentName, configFileName));
					}
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InstrumentConfigIsNotFound, configFileName, instrumentName));
				}
				return;
			}
			string instrumentConfig = GetInstrumentConfig(instrumentName, configText);
			// Stored even when null, so a missing entry clears the instrument's published XML.
			instrument.ConsumablesGroupsXML = instrumentConfig;
			if (string.IsNullOrEmpty(instrumentConfig))
			{
				if (!isCalledOnConnecting)
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InstrumentConfigIsNotFound, instrument.ConfigFileName, instrumentName));
				}
				return;
			}
			Log.WriteLine(Name, "Configuring instrument Begin \"" + instrumentName + "\"");
			ConfigureConsumables(instrumentConfig, isCalledOnConnecting, false, ignoreMissingConsumables);
			Log.WriteLine(Name, "Configuring instrument End   \"" + instrumentName + "\"");
		}

		/// <summary>
		/// Entry for XML text. Empty input clears the published XML. Any exception, including parse
		/// errors, timeouts and busy RFID, is logged and audited as Error instead of propagating.
		/// </summary>
		private void ConfigureConsumables(string xmlText, bool isCalledOnConnecting, bool saveConfig, bool ignoreMissingConsumables)
		{
			if (string.IsNullOrEmpty(xmlText))
			{
				m_Symbol.ConsumablesGroupsXml.Update(Property.EmptyString);
				return;
			}
			Log.TaskBegin(Name, "Consumables Groups Configuration XML" + Environment.NewLine + xmlText);
			try
			{
				m_Symbol.ConsumablesGroupsXml.Update(xmlText);
				XDocument doc;
				try
				{
					doc = XDocument.Parse(xmlText);
				}
				catch (Exception ex)
				{
					throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumablesConfigurationInvalidXml, ex.Message));
				}
				// Outside connect, CheckIsCommunicating runs before monitoring is stopped.
				if (!isCalledOnConnecting)
				{
					m_Driver.CheckIsCommunicating();
				}
				// Raising the flag first makes new polls skip. The loop then waits up to 30 x 100
				// ms for a poll already in MonitorDevicesAndSetFlowPaths to finish; otherwise it
				// throws TimeoutException.
				lock (m_MonitoringDevicesLock)
				{
					m_IsConfiguringConsumableGroups = true;
				}
				try
				{
					int waitedMilliseconds = 0;
					bool isMonitoringStopped = false;
					do
					{
						lock (m_MonitoringDevicesLock)
						{
							isMonitoringStopped = !m_IsMonitoringDevices;
						}
						if (isMonitoringStopped)
						{
							break;
						}
						Thread.Sleep(100);
						waitedMilliseconds += 100;
					}
					while (waitedMilliseconds < 3000);
					if (!isMonitoringStopped)
					{
						throw new TimeoutException(ConfigError.WaitingToStopMonitoringDevicesTimedOut);
					}
					CheckRfidIsNotBusy();
					Log.WriteLine(Name, "ConfigureConsumables - Begin");
					ConfigureConsumables(doc, isCalledOnConnecting, saveConfig, ignoreMissingConsumables);
					Log.WriteLine(Name, "ConfigureConsumables - End");
				}
				finally
				{
					lock (m_MonitoringDevicesLock)
					{
						m_IsConfiguringConsumableGroups = false;
					}
				}
				Log.TaskEnd(Name, (string)null);
			}
			catch (Exception ex)
			{
				// Closes the log task with the exception before auditing it, so the task log and
				// the audit record the same failure.
				Log.TaskEnd(Name, ex);
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumablesConfigurationError, ex.Message));
			}
		}

		/// <summary>
		/// Core configuration. Each listed instrument's bits are removed from the approved mask,
		/// the result is sent, and the instruments are disapproved and their pools cleared. Then,
		/// per instrument, it collects tracked tags, builds groups and cartridges, binds
		/// compartments and detectors, and attaches tags to groups. Finally it optionally saves
		/// each instrument's slice and calls ApproveConfiguration. The temporary DeviceProperty is
		/// disposed in every case.
		/// </summary>
		private void ConfigureConsumables(XDocument doc, bool isCalledOnConnecting, bool saveConfig, bool ignoreMissingConsumables)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}
			Log.WriteLine(Name, "isCalledOnConnecting = " + isCalledOnConnecting + ", saveConfig = " + saveConfig + ", ignoreMissingConsumables = " + ignoreMissingConsumables);
			m_Instruments.UpdateName(m_TCs, m_CDs, m_EGCs, m_Pumps);
			IList<XElement> instrumentElements;
			IList<Instrument> configuredInstruments = GetConfiguredInstruments(doc, out instrumentElements);
			if (configuredInstruments.Count == 0)
			{
				throw new ConsumablesConfigurationException(ConfigError.ConfigurationHasNoInstruments);
			}
			// Each listed instrument passes the approved mask through GetClearedFlowPaths before
			// the result is sent.
			uint flowPathsApproved = FlowPathsApproved;
			foreach (Instrument instrument in configuredInstruments)
			{
				flowPathsApproved = instrument.GetClearedFlowPaths(flowPathsApproved);
			}
			m_Instruments.SendCommandSetFlowPathsApproved(flowPathsApproved);
			foreach (Instrument instrument in configuredInstruments)
			{
				instrument.SetConsumablesApproved(false, false, null);
			}
			// The approval flag comes from the first listed instrument only. On connect, a missing
			// or undetected tracked consumable turns it off.
			bool approve = ConfigGetApprove(doc, configuredInstruments[0]);
			HashSet<RfidTag> tagsApproved = new HashSet<RfidTag>();
			HashSet<RfidTag> tagsNotTracked = new HashSet<RfidTag>();
			string configuredTcColumnHeaterName = string.Empty;
			string configuredTcDetectorName = string.Empty;
			DeviceProperty deviceProperty = new DeviceProperty(m_Driver, null, m_DDK);
			try
			{
				ClearConfiguration(deviceProperty, configuredInstruments);
				foreach (XElement instrumentElement in instrumentElements)
				{
					Instrument instrument = GetConfiguredInstrument(instrumentElement);
					if (instrument == null)
					{
						throw new Exception("Implementation error: GetConfiguredInstrument must not return instrument = null");
					}
					if (!configuredInstruments.Contains(instrument))
					{
						throw new Exception("Implementation error: Instrument " + instrument.Name + " is not in the configuredInstruments list");
					}
					SpecificProvider specificProvider = new SpecificProvider(instrumentElement, s_DataXPath);
					List<XElement> consumableElements = instrumentElement.XPathSelectElements(s_DataXPath + "Consumables/Consumable").ToList();
					if (consumableElements.Count == 0)
					{
						continue;
					}
					Dictionary<XElement, RfidTag> consumableElementsToTrack = new Dictionary<XElement, RfidTag>();
					foreach (XElement consumableElement in consumableElements)
					{
						Consumable.ConsumableType consumableType;
						string consumableTypeName;
						string consumableSerialNumber;
						bool track;
						ReadConfiguredConsumable(consumableElement, out consumableType, out consumableTypeName, out consumableSerialNumber, out track);
						RfidTag tag = m_Tags.GetItem(consumableType, consumableSerialNumber);
						// Tracked consumables must exist and be detected unless
						// ignoreMissingConsumables is set. Untracked consumables that exist are
						// collected for track-disable.
						if (track)
						{
							if (tag == null)
							{
								if (!ignoreMissingConsumables)
								{
									throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableDoesNotExist, consumableTypeName, consumableSerialNumber));
								}
								if (isCalledOnConnecting)
								{
									approve = false;
								}
							}
							else if (!tag.IsDetected)
							{
								if (!ignoreMissingConsumables)
								{
									throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableIsNotDetected, consumableTypeName, consumableSerialNumber));
								}
								if (isCalledOnConnecting)
								{
									approve = false;
								}
							}
							else
							{
								consumableElementsToTrack.Add(consumableElement, tag);
							}
						}
						else if (tag != null)
						{
							tagsNotTracked.Add(tag);
						}
					}
					// An instrument with no detected tracked consumables gets no groups,
					// cartridges or tag bindings.
					if (consumableElementsToTrack.Count == 0)
					{
						continue;
					}
					ConfigureGroups(instrumentElement, deviceProperty, specificProvider.Flows, instrument, consumableElementsToTrack);
					ConfiguredEluentGenerators(instrumentElement, deviceProperty, specificProvider.Eluents, specificProvider.Flows, instrument);
					List<string> groupNames = new List<string>();
					foreach (KeyValuePair<XElement, RfidTag> item in consumableElementsToTrack)
					{
						XElement consumableElement = item.Key;
						RfidTag tag = item.Value;
						Consumable.ConsumableType consumableType = tag.ConsumableType.Value;
						string productTypeName = tag.ProductTypeName;
						string productSerialNumber = tag.ProductSerialNumber;
						groupNames.Clear();
						// tagsApproved spans every instrument in the document, so a tag configured
						// twice throws, even across two instruments.
						if (tagsApproved.Contains(tag))
						{
							throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableConfigurationIsDuplicated, productTypeName, productSerialNumber));
						}
						tagsApproved.Add(tag);
						ConfiguredTemperatureCompartments(deviceProperty, specificProvider.Temperatures, consumableElement, tag, instrument, productTypeName, productSerialNumber, ref configuredTcColumnHeaterName, ref configuredTcDetectorName);
						ConfigureConductivityDetector(deviceProperty, specificProvider.Conductivities, consumableElement, instrument, tag, consumableType, productTypeName);
						List<XElement> consumableGroupElements = consumableElement.XPathSelectElements("Groups/Group").ToList();
						if (consumableGroupElements.Count == 0)
						{
							throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableHasNoGroup, productTypeName, productSerialNumber));
						}
						foreach (XElement consumableGroupElement in consumableGroupElements)
						{
							string groupName = consumableGroupElement.Value;
							if (string.IsNullOrEmpty(groupName))
							{
								throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableGroupIsMissing, productTypeName, productSerialNumber));
							}
							IList<Pump> pumps = instrument.GetPumps();
							ConsumableGroup group = null;
							foreach (Pump pump in pumps)
							{
								group = pump.Groups.GetItem(groupName);
								if (group != null)
								{
									break;
								}
							}
							if (group == null)
							{
								throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.ConsumableGroupIsNotDefinedInGroups, productTypeName, productSerialNumber, groupName));
							}
							if (!group.Tags.Contains(tag))
							{
								group.Tags.Add(tag);
								groupNames.Add(group.Name);
							}
						}
						tag.SetGroupNames(groupNames);
					}
				}
				// Saving writes each instrument's own slice. A write failure is audited at Debug
				// and does not stop configuration.
				if (saveConfig)
				{
					foreach (Instrument instrument in configuredInstruments)
					{
						string instrumentName = instrument.Name;
						string instrumentConfig = GetInstrumentConfig(instrumentName, doc.ToString());
						instrument.ConsumablesGroupsXML = instrumentConfig;
						try
						{
							instrument.ConfigWriteText(instrumentConfig);
						}
						catch (Exception ex)
						{
							AuditMessage(AuditLevel.Debug, string.Format(CultureInfo.CurrentCulture, ConfigError.ErrorSavingInstrumentConsumablesConfig, instrumentName, ex.Message));
						}
					}
				}
				// Approval runs after the configuration and the saves are finished.
				m_Tags.TrySaveDocUI();
				ApproveConfiguration(configuredInstruments, tagsApproved, tagsNotTracked, isCalledOnConnecting, approve);
			}
			finally
			{
				deviceProperty.Dispose();
			}
		}

		/// <summary>
		/// Finishes configuration. Enables RFID if needed, disables tracking for untracked tags,
		/// and sends per-device and per-tag flow path masks. When approve is set, it also sends the
		/// combined approved mask and approves each instrument.
		/// </summary>
		private void ApproveConfiguration(IList<Instrument> configuredInstruments, HashSet<RfidTag> tagsApproved, HashSet<RfidTag> tagsNotTracked, bool isCalledOnConnecting, bool approve)
		{
			if (configuredInstruments == null)
			{
				throw new ArgumentNullException("configuredInstruments");
			}
			if (tagsNotTracked == null)
			{
				throw new ArgumentNullException("tagsNotTracked");
			}
			if (!RfidEnabled)
			{
				SendCommandSetRfidEnable(enable: true);
			}
			Log.WriteLine(Name, "Consumables Set as Not Tracked - Begin");
			// On connect, a tag still approved by an instrument outside this run is kept tracked.
			if (isCalledOnConnecting)
			{
				List<Instrument> notConfiguredInstruments = m_Instruments.Except(configuredInstruments).ToList();
				foreach (Instrument instrument in notConfiguredInstruments)
				{
					IEnumerable<RfidTag> approvedTags = instrument.GetApprovedTags(false);
					foreach (RfidTag tag in approvedTags)
					{
						if (tagsNotTracked.Remove(tag))
						{
							Log.WriteLine(Name, "Consumable " + tag.ProductSerialNumber + " will not be marked as not tracked, because it's tracked by instrument " + instrument.LogName);
						}
					}
				}
			}
			foreach (RfidTag tag in tagsNotTracked)
			{
				tag.TrackDisable();
			}
			Log.WriteLine(Name, "Consumables Set as Not Tracked - End");
			// The mask is rebuilt from the reduced approved value plus every flow path sent below.
			uint flowPathsApproved = FlowPathsApproved;
			foreach (Instrument instrument in configuredInstruments)
			{
				flowPathsApproved = instrument.GetClearedFlowPaths(flowPathsApproved);
			}
			// A pump's mask is the OR of its groups' flow paths: groups with 0b01 and 0b10 give
			// 0b11. Cartridges use their pump's groups the same way.
			foreach (Pump pump in m_Pumps)
			{
				if (!pump.IsConfigured || !configuredInstruments.Any((Instrument item) => item == pump.Instrument))
				{
					continue;
				}
				uint pumpFlowPaths = 0u;
				foreach (ConsumableGroup group in pump.Groups)
				{
					if (group.Pump == pump)
					{
						pumpFlowPaths |= group.FlowPath;
					}
				}
				flowPathsApproved |= pumpFlowPaths;
				pump.SendCommandSetFlowPaths(pumpFlowPaths);
			}
			foreach (EluentGeneratorCartridge egc in m_EGCs)
			{
				if (!egc.IsConfigured || !configuredInstruments.Any((Instrument item) => item == egc.Instrument))
				{
					continue;
				}
				uint egcFlowPaths = 0u;
				foreach (ConsumableGroup group in egc.Pump.Groups)
				{
					if (group.Pump == egc.Pump)
					{
						egcFlowPaths |= group.FlowPath;
					}
				}
				flowPathsApproved |= egcFlowPaths;
				egc.SendCommandSetFlowPaths(egcFlowPaths);
			}
			// A channel's mask covers every group on its instrument's pumps that contains one of
			// the channel's tags.
			foreach (ConductivityDetectorChannel channel in m_CDs)
			{
				if (!channel.IsConfigured || !configuredInstruments.Any((Instrument item) => item == channel.Instrument))
				{
					continue;
				}
				IList<Pump> pumps = channel.Instrument.GetPumps();
				uint channelFlowPaths = 0u;
				foreach (RfidTag tag in channel.Tags)
				{
					foreach (Pump pump in pumps)
					{
						foreach (ConsumableGroup group in pump.Groups.Where((ConsumableGroup item) => item.Tags.Contains(tag)))
						{
							channelFlowPaths |= group.FlowPath;
						}
					}
				}
				flowPathsApproved |= channelFlowPaths;
				channel.SendCommandSetFlowPaths(channelFlowPaths);
			}
			// For each listed instrument, every approved tag is sent track-enable with that
			// instrument's name and the OR of the flow paths of that instrument's groups
			// containing the tag.
			foreach (Instrument instrument in configuredInstruments)
			{
				string instrumentName = instrument.Name;
				IList<Pump> pumps = instrument.GetPumps();
				foreach (RfidTag tag in tagsApproved)
				{
					tag.SendCommandTrackEnable(true, instrumentName, null, Command.RFID.Tag.TemperatureCompartmentParam.None, null, null);
					uint tagFlowPaths = 0u;
					foreach (Pump pump in pumps)
					{
						foreach (ConsumableGroup group in pump.Groups.Where((ConsumableGroup item) => item.Tags.Contains(tag)))
						{
							tagFlowPaths |= group.FlowPath;
						}
					}
					flowPathsApproved |= tagFlowPaths;
					tag.SendCommandSetFlowPaths(tagFlowPaths);
				}
			}
			// Without approval, the per-device masks stay sent, but the approved mask and the
			// instrument approval are not.
			if (!approve)
			{
				return;
			}
			// Outside connect, a busy RFID throws here before the approved mask is sent, and user
			// data is requested right after it.
			if (!isCalledOnConnecting)
			{
				CheckRfidIsNotBusy();
			}
			m_Instruments.SendCommandSetFlowPathsApproved(flowPathsApproved);
			if (!isCalledOnConnecting)
			{
				SendCommandConsumablesReadUserData();
			}
			string methodName = MethodName;
			foreach (Instrument instrument in configuredInstruments)
			{
				instrument.SetConsumablesApproved(true, false, null);
				instrument.SetConsumablesApprovedAuditTrailAsynch();
				string auditText = string.Format(CultureInfo.CurrentCulture, Message.ConsumablesApproved, instrument.Name);
				// Each approval audit runs on a background delegate; a failure is only logged.
				Action task = delegate
				{
					AuditMessage(AuditLevel.Normal, auditText);
				};
				AsyncCallback callback = delegate(IAsyncResult ar)
				{
					try
					{
						task.EndInvoke(ar);
					}
					catch (Exception ex)
					{
						Log.WriteLine(Name, "Method " + methodName + " AuditMessage error: " + ex.Message);
					}
				};
				task.BeginInvoke(callback, null);
			}
			if (IsSimulated)
			{
				m_Tags.SimulateConsumablesApproved();
			}
		}

		/// <summary>
		/// Setting the XML property configures, saves each instrument's slice, and requires every
		/// tracked consumable to be present.
		/// </summary>
		private void OnPropertySetConsumablesGroupsXmlPreflightSetProperty(SetPropertyEventArgs args)
		{
			string @string = Property.GetString(args);
			ConfigureConsumables(@string, isCalledOnConnecting: false, saveConfig: true, ignoreMissingConsumables: false);
		}

		/// <summary>
		/// Preflight reports an Error when enabling is not allowed. In that case the set handler's
		/// setter would throw.
		/// </summary>
		private void OnPropertyPreflightTagsReadWriteWhileRunningInjectionsEnabled(SetPropertyEventArgs args)
		{
			bool @bool = Property.GetBool(args);
			if (@bool && !TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange)
			{
				AuditMessage(AuditLevel.Error, Message.InstrumentConfigDoesNotAllowEnablingTagsReadWriteWhileRunningInjections);
			}
		}

		private void OnPropertySetTagsReadWriteWhileRunningInjectionsEnabled(SetPropertyEventArgs args)
		{
			bool @bool = Property.GetBool(args);
			TagsReadWriteWhileRunningInjectionsEnabled = @bool;
		}

		/// <summary>
		/// Forwards the requested region to the firmware as a 16-bit signed setter argument; the
		/// symbol itself is not written here.
		/// </summary>
		private void OnPropertySetRfidRegion(SetPropertyEventArgs args)
		{
			int @int = Property.GetInt(args);
			Command.RFID.RegionParam rfidRegionParam = (Command.RFID.RegionParam)@int;
			Log.SendCommand(Name, Log.POI + "Set RfidRegion = " + rfidRegionParam.ToString() + " = " + @int);
			m_Communication.AddCommand<short>(Command.RFID.Region.CommandInfos.Setter(), args);
		}

		/// <summary>
		/// Forwards the requested antenna to the firmware as a 16-bit unsigned setter argument.
		/// </summary>
		private void OnPropertySetRfidAntenna(SetPropertyEventArgs args)
		{
			int @int = Property.GetInt(args);
			Command.RFID.AntennaParam antennaParam = (Command.RFID.AntennaParam)@int;
			Log.SendCommand(Name, Log.POI + "Set RfidAntenna = " + antennaParam.ToString() + " = " + @int);
			m_Communication.AddCommand<ushort>(Command.RFID.Antenna.CommandInfos.Setter(), args);
		}

		/// <summary>
		/// Forwards the requested antenna tune to the firmware as a 16-bit unsigned setter
		/// argument.
		/// </summary>
		private void OnPropertySetRfidAntennaTune(SetPropertyEventArgs args)
		{
			int @int = Property.GetInt(args);
			Command.RFID.AntennaTuneParam antennaTuneParam = (Command.RFID.AntennaTuneParam)@int;
			Log.SendCommand(Name, Log.POI + "Set RfidAntennaTune = " + antennaTuneParam.ToString() + " = " + @int);
			m_Communication.AddCommand<ushort>(Command.RFID.AntennaTune.CommandInfos.Setter(), args);
		}

		/// <summary>
		/// Logs the assembly version only when it differs from the last logged value, which starts
		/// at 0.
		/// </summary>
		private void OnPropertyChangedBoardCpuAssemblyVersion(ushort commandId)
		{
			if (BoardCpuAssemblyVersion != m_BoardCpuAssemblyVersionPrev)
			{
				m_BoardCpuAssemblyVersionPrev = BoardCpuAssemblyVersion;
				Log.PropertyChanged(Name, m_Symbol.BoardCpuAssemblyVersion);
			}
		}

		/// <summary>
		/// Trims the reported UTC text. When it parses, the text is rewritten in the yyyy-MM-dd
		/// HH:mm:ss form and the local time is derived from it. On a parse failure the trimmed text
		/// is kept and the local symbol stays empty.
		/// </summary>
		private void OnPropertyChangedFirmwareDateTimeUtc(ushort commandId)
		{
			string utcText = m_Symbol.FirmwareDateTimeUtc.Value;
			if (string.IsNullOrEmpty(utcText))
			{
				utcText = Property.EmptyString;
			}
			else
			{
				utcText = utcText.Trim();
			}
			string localText = Property.EmptyString;
			if (!string.IsNullOrEmpty(utcText))
			{
				try
				{
					DateTimeOffset dateTimeOffset = DateTimeHelper.GetDateTimeUtc(utcText);
					DateTimeOffset localDateTimeOffset = dateTimeOffset.ToLocalTime();
					utcText = dateTimeOffset.ToString(s_DateTimeFormat);
					localText = localDateTimeOffset.ToString(s_DateTimeFormat);
				}
				catch (Exception ex)
				{
					Log.WriteLine(Name, MethodName + " Error: " + ex.Message);
				}
			}
			m_Symbol.FirmwareDateTimeUtc.Update(utcText);
			m_Symbol.FirmwareDateTime.Update(localText);
			AuditMessage(AuditLevel.Debug, "FirmwareDateTime = " + utcText + " UTC = " + localText);
		}

		/// <summary>
		/// Audits region changes only; the constructor's -1 start value makes the first report
		/// count.
		/// </summary>
		private void OnPropertyChangedRfidRegion(ushort commandId)
		{
			if (RfidRegion != m_RfidRegionPrev)
			{
				m_RfidRegionPrev = RfidRegion;
				AuditMessage(AuditLevel.Debug, "RFID Region = " + RfidRegion.ToString());
			}
		}

		private void OnPropertyChangedRfidAntenna(ushort commandId)
		{
			if (RfidAntenna != m_RfidAntennaPrev)
			{
				m_RfidAntennaPrev = RfidAntenna;
				AuditMessage(AuditLevel.Debug, "RFID Antenna = " + RfidAntenna.ToString());
			}
		}

		private void OnPropertyChangedRfidAntennaTune(ushort commandId)
		{
			if (RfidAntennaTune != m_RfidAntennaTunePrev)
			{
				m_RfidAntennaTunePrev = RfidAntennaTune;
				Log.PropertyChangedEnum(Name, m_Symbol.RfidAntennaTune, RfidAntennaTune.ToString());
			}
		}

		/// <summary>
		/// Trims surrounding whitespace from the firmware string before publishing it.
		/// </summary>
		private void OnPropertyChangedRfidModuleVersion(ushort commandId)
		{
			string version = m_Symbol.RfidModuleVersion.Value;
			if (!string.IsNullOrEmpty(version))
			{
				version = version.Trim();
			}
			m_Symbol.RfidModuleVersion.Update(version);
			Log.PropertyChanged(Name, m_Symbol.RfidModuleVersion);
		}

		/// <summary>
		/// Trims surrounding whitespace from the firmware string before publishing it.
		/// </summary>
		private void OnPropertyChangedRfidModuleSerialNumber(ushort commandId)
		{
			string serialNumber = m_Symbol.RfidModuleSerialNumber.Value;
			if (!string.IsNullOrEmpty(serialNumber))
			{
				serialNumber = serialNumber.Trim();
			}
			m_Symbol.RfidModuleSerialNumber.Update(serialNumber);
			Log.PropertyChanged(Name, m_Symbol.RfidModuleSerialNumber);
		}

		/// <summary>
		/// Audits an error only on a change to false.
		/// </summary>
		private void OnPropertyChangedRfidOption(ushort commandId)
		{
			if (RfidOption != m_RfidOptionPrev)
			{
				m_RfidOptionPrev = RfidOption;
				if (!RfidOption)
				{
					AuditMessage(AuditLevel.Error, Message.RfidOptionIsNotPresent);
				}
			}
		}

		/// <summary>
		/// On a change, audits a message when RFID becomes enabled and a warning when it becomes
		/// disabled.
		/// </summary>
		private void OnPropertyChangedRfidDisabled(ushort commandId)
		{
			if (RfidEnabled != m_RfidEnabledPrev)
			{
				m_RfidEnabledPrev = RfidEnabled;
				if (RfidEnabled)
				{
					AuditMessage(AuditLevel.Message, Message.ConsumablesMonitoringIsEnabled);
				}
				else
				{
					AuditMessage(AuditLevel.Warning, Message.ConsumablesMonitoringIsDisabled);
				}
			}
		}

		private void OnPropertyChangedFlowPathsApprovedFW(ushort commandId)
		{
			BinaryPropertyChanged(m_Symbol.FlowPathsApprovedFW, m_Symbol.FlowPathsApprovedFWBinary);
		}

		private void OnPropertyChangedFlowPathsActive(ushort commandId)
		{
			BinaryPropertyChanged(m_Symbol.FlowPathsActive, m_Symbol.FlowPathsActiveBinary);
		}

		private void OnPropertyChangedFlowPathsTriggerInjectionVolume(ushort commandId)
		{
			BinaryPropertyChanged(m_Symbol.FlowPathsTriggerInjectionVolume, m_Symbol.FlowPathsTriggerInjectionVolumeBinary);
		}

		private void OnPropertyChangedFlowPathsTriggerStartMeasurements(ushort commandId)
		{
			BinaryPropertyChanged(m_Symbol.FlowPathsTriggerStartMeasurements, m_Symbol.FlowPathsTriggerStartMeasurementsBinary);
		}

		/// <summary>
		/// Publishes the 32-bit binary text of a mask symbol; a missing value counts as 0.
		/// </summary>
		private void BinaryPropertyChanged(IIntProperty property, IStringProperty propertyBinary)
		{
			int valueOrDefault = property.Value.GetValueOrDefault();
			uint value = (uint)valueOrDefault;
			string binaryDisplayText = Property.GetBinaryDisplayText(value, 32);
			propertyBinary.Update(binaryDisplayText);
			Log.PropertyChangedBinary(Name, property.Name, value, binaryDisplayText);
		}

		/// <summary>
		/// The stale mask has one bit per tag, so its text is RfidTags.Count digits wide. The tags
		/// then update their own stale flags.
		/// </summary>
		private void OnPropertyChangedTagsDataStale(ushort commandId)
		{
			uint staleMask = TagsUserDataStale;
			string binaryDisplayText = Property.GetBinaryDisplayText(staleMask, RfidTags.Count);
			m_Symbol.TagsUserDataStaleBinary.Update(binaryDisplayText);
			Log.PropertyChangedBinary(Name, m_Symbol.TagsUserDataStale.Name, staleMask, binaryDisplayText);
			m_Tags.SetIsUserDataStale(staleMask);
		}

		/// <summary>
		/// Read and write status are handled as a pair. Nothing happens until both values are
		/// known, and each handler passes both values to the tags.
		/// </summary>
		private void OnPropertyChangedTagsReadStatus(ushort commandId)
		{
			if (TagsWriteStatus.HasValue && TagsReadStatus.HasValue)
			{
				uint readStatus = (uint)TagsReadStatus.Value;
				string binaryDisplayText = Property.GetBinaryDisplayText(readStatus, 32);
				m_Symbol.TagsReadStatusBinary.Update(binaryDisplayText);
				Log.PropertyChangedBinary(Name, m_Symbol.TagsReadStatus.Name, readStatus, binaryDisplayText);
				m_Tags.SetTagsReadWriteStatus(readStatus, (uint)TagsWriteStatus.Value);
			}
		}

		private void OnPropertyChangedTagsWriteStatus(ushort commandId)
		{
			if (TagsWriteStatus.HasValue && TagsReadStatus.HasValue)
			{
				uint writeStatus = (uint)TagsWriteStatus.Value;
				string binaryDisplayText = Property.GetBinaryDisplayText(writeStatus, 32);
				m_Symbol.TagsWriteStatusBinary.Update(binaryDisplayText);
				Log.PropertyChangedBinary(Name, m_Symbol.TagsWriteStatus.Name, writeStatus, binaryDisplayText);
				m_Tags.SetTagsReadWriteStatus((uint)TagsReadStatus.Value, writeStatus);
			}
		}

		/// <summary>
		/// Simulated progress in 300 ms steps. With totalSeconds 3, stepCount is 10 and stepSize
		/// 6553, giving nine updates from 6553 to 58977 and then a final 65535. totalSeconds must
		/// be at least 1, since 0 makes stepCount 0 and the division throws.
		/// </summary>
		private void SimulateRfidReadWriteProgress(int totalSeconds)
		{
			ushort commandId = Command.RFID.Progress.Getter().CommandId;
			int stepCount = totalSeconds * 1000 / 300;
			int stepSize = RfidReadWriteProgressMax / stepCount;
			int step = 0;
			while (true)
			{
				step++;
				Thread.Sleep(300);
				if (step >= stepCount)
				{
					break;
				}
				int value = step * stepSize;
				m_Symbol.RfidReadWriteProgress.Update(value);
				OnPropertyChangedRfidReadWriteProgress(commandId);
			}
			m_Symbol.RfidReadWriteProgress.Update(RfidReadWriteProgressMax);
			OnPropertyChangedRfidReadWriteProgress(commandId);
		}

		/// <summary>
		/// Converts progress to a percent rounded to 3 places, clamped at the maximum: 32768 gives
		/// 50.00076... and then 50.001. Exactly 100 is reported only at the maximum, because
		/// rounding to 100 below it is replaced by truncation.
		/// </summary>
		private void OnPropertyChangedRfidReadWriteProgress(ushort commandId)
		{
			double progress = RfidReadWriteProgress;
			if (progress > (double)RfidReadWriteProgressMax)
			{
				progress = RfidReadWriteProgressMax;
			}
			double percent = ((progress == (double)RfidReadWriteProgressMax) ? 100.0 : (progress * 100.0 / (double)RfidReadWriteProgressMax));
			double roundedPercent = Math.Round(percent, 3, MidpointRounding.AwayFromZero);
			if (roundedPercent == 100.0 && progress < (double)RfidReadWriteProgressMax)
			{
				double scale = Math.Pow(10.0, 3.0);
				roundedPercent = Math.Truncate(percent * scale) / scale;
			}
			RfidReadWriteProgressPercent = roundedPercent;
		}

		/// <summary>
		/// Runs 3 seconds of simulated progress on a background delegate; it may be called only in
		/// simulation.
		/// </summary>
		private void SimulateScanningProgress()
		{
			string methodName = MethodName;
			if (!IsSimulated)
			{
				throw new InvalidOperationException("Method " + methodName + " can be called in simulation only");
			}
			Action task = delegate
			{
				SimulateRfidReadWriteProgress(3);
			};
			AsyncCallback callback = delegate(IAsyncResult ar)
			{
				try
				{
					task.EndInvoke(ar);
				}
				catch (Exception ex)
				{
					Log.WriteLine(Name, "Method " + methodName + " error: " + ex.Message);
				}
			};
			task.BeginInvoke(callback, null);
		}

		/// <summary>
		/// Logs scan state changes. In simulation, a newly started scan starts simulated progress.
		/// </summary>
		private void OnPropertyChangedRfidIsScanning(ushort commandId)
		{
			if (RfidIsScanning != m_RfidIsScanningPrev)
			{
				m_RfidIsScanningPrev = RfidIsScanning;
				Log.PropertyChangedBool(Name, m_Symbol.RfidIsScanning);
				if (IsSimulated && RfidIsScanning)
				{
					SimulateScanningProgress();
				}
			}
		}

		/// <summary>
		/// Publishes the flag text and the combination name. Reaching Ready refreshes the
		/// consumables with warnings for tracked but undetected tags.
		/// </summary>
		private void OnPropertyChangedRfidReady(ushort commandId)
		{
			RfidReadyStates rfidReady = RfidReady;
			string rfidReadyStates = GetRfidReadyStates(rfidReady);
			m_Symbol.RfidReadyStates.Update(rfidReadyStates);
			m_Symbol.RfidReadyStatesCombination.Update(((RfidReadyStatesCombination)rfidReady).ToString());
			Log.PropertyChangedEnum(Name, m_Symbol.RfidReady, rfidReadyStates);
			// Simulation only: blocks this callback for up to about 12 seconds (1 s, then up to 11
			// more) while waiting for the progress percent to reach 100.
			if (IsSimulated && rfidReady != RfidReadyStates.Ready && m_Driver.IsCommunicating)
			{
				int secondsWaited = 0;
				Thread.Sleep(1000);
				while (RfidReadWriteProgressPercent < 100.0)
				{
					secondsWaited++;
					Thread.Sleep(1000);
					if (secondsWaited > 10)
					{
						break;
					}
				}
			}
			if (rfidReady == RfidReadyStates.Ready)
			{
				ConsumablesUpdate(isRfidReadyChanged: true);
			}
		}

		/// <summary>
		/// When user data scanning returns to Ready, the slots are refreshed without the undetected
		/// warnings. The status bits are then pushed to the tags if both are known.
		/// </summary>
		private void OnPropertyChangedRfidScanUserData(ushort commandId)
		{
			RfidScanUserDataState rfidScanUserData = RfidScanUserData;
			Log.PropertyChangedEnum(Name, m_Symbol.RfidScanUserData, rfidScanUserData.ToString());
			if (rfidScanUserData == RfidScanUserDataState.Ready)
			{
				ConsumablesUpdate(isRfidReadyChanged: false);
			}
			if (TagsWriteStatus.HasValue && TagsReadStatus.HasValue)
			{
				m_Tags.SetTagsReadWriteStatus((uint)TagsReadStatus.Value, (uint)TagsWriteStatus.Value);
			}
		}

		/// <summary>
		/// Refreshes the consumable slots from tags that carry consumables. It marks all slots not
		/// updated, optionally warns about tracked but undetected tags, and adjusts approvals. It
		/// then updates slots whose type and serial number match, clears slots left untouched, and
		/// places the remaining tags into free slots of their type.
		/// </summary>
		private void ConsumablesUpdate(bool isRfidReadyChanged)
		{
			foreach (KeyValuePair<Consumable.ConsumableType, IEnumerable<Consumable>> item in m_ConsumablesByType)
			{
				foreach (Consumable item2 in item.Value)
				{
					item2.IsUpdated = false;
				}
			}
			IList<RfidTag> tagsWithConsumables = m_Tags.GetTagsWithConsumables();
			// Warnings for tracked but undetected consumables are issued only when the refresh
			// comes from RfidReady or the manual command.
			if (isRfidReadyChanged)
			{
				foreach (RfidTag item3 in tagsWithConsumables)
				{
					if (item3.IsTracked && !item3.IsDetected)
					{
						AuditMessage(AuditLevel.Warning, string.Format(CultureInfo.CurrentCulture, Message.TrackedConsumableIsNotDetected, item3.ProductTypeName, item3.ProductSerialNumber));
					}
				}
			}
			AdjustConsumablesApprovals(tagsWithConsumables);
			// Matched tags are removed from the list, so i steps back. A second tag matching an
			// already updated slot is audited as a duplicate and stays in the list for the
			// free-slot pass below.
			for (int i = 0; i < tagsWithConsumables.Count; i++)
			{
				RfidTag rfidTag = tagsWithConsumables[i];
				Consumable item4 = m_ConsumablesByType.GetItem(rfidTag.ConsumableType.GetValueOrDefault(), rfidTag.ProductSerialNumber);
				if (item4 != null)
				{
					if (item4.IsUpdated)
					{
						string arg = (rfidTag.ConsumableType.HasValue ? Consumable.GetTypeFullName(rfidTag.ConsumableType.Value) : string.Empty);
						AuditMessage(AuditLevel.Warning, string.Format(Message.DetectedDuplicatedConsumableSerialNumber, arg, rfidTag.ProductSerialNumber));
						continue;
					}
					item4.Update(rfidTag);
					tagsWithConsumables.RemoveAt(i);
					i--;
				}
			}
			// Slots not updated in this call lose their data, so a consumable that disappeared
			// frees its slot.
			foreach (KeyValuePair<Consumable.ConsumableType, IEnumerable<Consumable>> item5 in m_ConsumablesByType)
			{
				foreach (Consumable item6 in item5.Value)
				{
					if (!item6.IsUpdated)
					{
						item6.ClearData();
					}
				}
			}
			// Each leftover tag takes the first slot of its type not updated in this call. When
			// the type has no free slot, the tag is only logged.
			foreach (RfidTag item7 in tagsWithConsumables)
			{
				IEnumerable<Consumable> enumerable = m_ConsumablesByType[item7.ConsumableType.GetValueOrDefault()];
				Consumable consumable = enumerable.FirstOrDefault((Consumable item) => !item.IsUpdated);
				if (consumable == null)
				{
					DebugAuditMessage(AuditLevel.Error, "ConsumablesUpdate: There is no available slot to save the detected consumable " + item7.ConsumableType.GetValueOrDefault().ToString() + " data from " + item7.Name + " with Product Type \"" + item7.ProductType + "\", Id \"" + item7.ProductId + "\", Serial Number \"" + item7.ProductSerialNumber + "\"");
				}
				else
				{
					consumable.Update(item7);
				}
			}
		}

		/// <summary>
		/// For each approved instrument, an approved tag that is missing from the list, undetected
		/// or untracked disapproves the instrument.
		/// </summary>
		private void AdjustConsumablesApprovals(IList<RfidTag> tagsWithConsumable)
		{
			foreach (Instrument instrument in m_Instruments)
			{
				if (!instrument.ConsumablesAreApproved)
				{
					continue;
				}
				IEnumerable<RfidTag> approvedTags = instrument.GetApprovedTags(true);
				foreach (RfidTag item in approvedTags)
				{
					bool disapprove = false;
					string auditMessage = null;
					if (tagsWithConsumable.Contains(item))
					{
						if (!item.IsDetected)
						{
							disapprove = true;
							auditMessage = string.Format(CultureInfo.CurrentCulture, Message.DueToConsumableNotDetected, item.ProductId, item.ProductSerialNumber);
						}
						else if (!item.IsTracked)
						{
							disapprove = true;
							auditMessage = string.Format(CultureInfo.CurrentCulture, Message.DueToConsumableNotTracked, item.ProductId, item.ProductSerialNumber);
						}
					}
					else
					{
						disapprove = true;
						auditMessage = string.Format(CultureInfo.CurrentCulture, Message.DueToConsumableNotDetected, item.ProductId, item.ProductSerialNumber);
					}
					// When SetConsumablesApproved returns false, the audit trail entry is written
					// directly instead.
					if (disapprove && !instrument.SetConsumablesApproved(false, true, auditMessage))
					{
						instrument.SetConsumablesDisapprovedAuditTrail(auditMessage);
					}
				}
			}
		}

		/// <summary>
		/// Delegates resume preflight and execution to the driver; execution errors are audited as
		/// Error.
		/// </summary>
		private void OnCommandResumeCommunicationPreflight(CommandEventArgs args)
		{
			m_Driver.ResumeCommunicationPreflight(args);
		}

		private void OnCommandResumeCommunication(CommandEventArgs args)
		{
			try
			{
				m_Driver.ResumeCommunication(args);
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		private void OnCommandFirmwareDateTimeGetPreflight(CommandEventArgs args)
		{
			m_Driver.IsCommunicatingPreflightSuccess();
		}

		private void OnCommandFirmwareDateTimeGet(CommandEventArgs args)
		{
			try
			{
				GetFirmwareDateTime();
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Validates a non-empty DateTimeUtcText by parsing it. A parse error is audited as Error,
		/// which is how a bad value is reported in preflight.
		/// </summary>
		private void OnCommandFirmwareDateTimeSetPreflight(CommandEventArgs args)
		{
			try
			{
				if (!m_Driver.IsCommunicatingPreflightSuccess())
				{
					return;
				}
				Property.TryGetParameterString(args, "DateTimeUtcText", out var dateTimeUtcText);
				if (!string.IsNullOrEmpty(dateTimeUtcText))
				{
					DateTimeOffset dateTimeOffset = DateTimeHelper.GetDateTime(dateTimeUtcText);
					Trace.WriteLine(Name, "Preflight command FirmwareDateTime = " + dateTimeUtcText + " UTC = " + dateTimeOffset.ToString(s_DateTimeFormat));
				}
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		private void OnCommandFirmwareDateTimeSet(CommandEventArgs args)
		{
			try
			{
				Property.TryGetParameterString(args, "DateTimeUtcText", out var value);
				SetFirmwareDateTime(value);
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Empty or blank text sends the current UTC time; other text is normalized by
		/// DateTimeHelper first.
		/// </summary>
		private void SetFirmwareDateTime(string dateTimeUtcText = null)
		{
			if (!string.IsNullOrEmpty(dateTimeUtcText))
			{
				dateTimeUtcText = dateTimeUtcText.Trim();
			}
			if (string.IsNullOrEmpty(dateTimeUtcText))
			{
				dateTimeUtcText = DateTimeHelper.GetDateTimeUtcNowText();
			}
			else
			{
				dateTimeUtcText = DateTimeHelper.GetDateTimeUtcText(dateTimeUtcText);
			}
			DateTimeOffset dateTimeOffset = DateTimeHelper.GetDateTime(dateTimeUtcText);
			string dateTimeText = "\"" + dateTimeUtcText + "\" UTC = " + dateTimeOffset.ToString(s_DateTimeFormat) + " local";
			Log.SendCommand(Name, Log.POI + "Set FirmwareDateTime = " + dateTimeText);
			FirmwareString param = new FirmwareString(dateTimeUtcText);
			m_Communication.AddCommand(Command.SystemHardware.FirmwareDateTimeUtc.CommandInfos.Setter(), param);
			AuditMessage(AuditLevel.Debug, "Send command Set Firmware Date Time " + dateTimeText);
			// After sending, a background delegate waits 3 seconds and then requests the firmware
			// time, so the symbols show the value the firmware holds.
			Action task = delegate
			{
				Thread.Sleep(3000);
				GetFirmwareDateTime();
			};
			AsyncCallback callback = delegate(IAsyncResult ar)
			{
				try
				{
					task.EndInvoke(ar);
				}
				catch (Exception ex2)
				{
					AuditMessage(AuditLevel.Debug, "Error: failed to get the firmware date time, after it has been sent to the firmware: " + ex2.Message);
				}
			};
			task.BeginInvoke(callback, null);
		}

		private void GetFirmwareDateTime()
		{
			Log.SendCommand(Name, "Get FirmwareDateTime");
			m_Communication.AddCommand(Command.SystemHardware.FirmwareDateTimeUtc.CommandInfos.Getter());
		}

		/// <summary>
		/// Returns early when the driver preflight fails; otherwise a missing RFID option is
		/// reported as an Error.
		/// </summary>
		private void OnCommandRfidEnablePreflight(CommandEventArgs args)
		{
			if (!m_Driver.IsCommunicatingPreflightSuccess())
			{
				return;
			}
			if (!RfidOption)
			{
				AuditMessage(AuditLevel.Error, Message.RfidOptionIsNotPresent);
			}
		}

		private void OnCommandRfidEnable(CommandEventArgs args)
		{
			try
			{
				SendCommandSetRfidEnable(enable: true);
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		private void OnCommandRfidDisablePreflight(CommandEventArgs args)
		{
			m_Driver.IsCommunicatingPreflightSuccess();
		}

		private void OnCommandRfidDisable(CommandEventArgs args)
		{
			try
			{
				SendCommandSetRfidEnable(enable: false);
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// The firmware command is Disable, so the value sent is the negation: enable true sends
		/// the number for false.
		/// </summary>
		private void SendCommandSetRfidEnable(bool enable)
		{
			Log.SendCommand(Name, Log.POI + "Set RfidEnable = " + enable, CallerMethodName);
			bool param = !enable;
			short param2 = Property.GetBoolNumber(param);
			m_Communication.AddCommand(Command.RFID.Disable.CommandInfos.Setter(), param2);
		}

		/// <summary>
		/// The work happens in preflight. It stops monitoring with the same 3-second handshake as
		/// ConfigureConsumables and requires idle RFID. It then clears all configuration, disabling
		/// tracking and issuing disapproval warnings. Failures are audited as Error.
		/// </summary>
		private void OnCommandInstrumentsConsumablesDisapprovePreflight(CommandEventArgs args)
		{
			if (!m_Driver.IsCommunicatingPreflightSuccess())
			{
				return;
			}
			Log.TaskBegin(Name);
			try
			{
				lock (m_MonitoringDevicesLock)
				{
					m_IsConfiguringConsumableGroups = true;
				}
				try
				{
					int waitedMs = 0;
					bool isMonitoringStopped = false;
					do
					{
						lock (m_MonitoringDevicesLock)
						{
							isMonitoringStopped = !m_IsMonitoringDevices;
						}
						if (isMonitoringStopped)
						{
							break;
						}
						Thread.Sleep(100);
						waitedMs += 100;
					}
					while (waitedMs < 3000);
					if (!isMonitoringStopped)
					{
						throw new TimeoutException(ConfigError.WaitingToStopMonitoringDevicesTimedOut);
					}
					CheckRfidIsNotBusy();
					ClearConfigurationAll(disableTagsTracking: true, issueWarning: true);
				}
				finally
				{
					lock (m_MonitoringDevicesLock)
					{
						m_IsConfiguringConsumableGroups = false;
					}
				}
				Log.TaskEnd(Name, (string)null);
			}
			catch (Exception ex)
			{
				Log.TaskEnd(Name, ex);
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Tracking is enabled only for tags that are detected and hold a consumable; every other
		/// tag is sent a disable.
		/// </summary>
		private void OnCommandTagsTrackEnable(CommandEventArgs args)
		{
			try
			{
				foreach (RfidTag tag in m_Tags)
				{
					bool trackEnable = tag.IsDetected && tag.HasConsumable;
					tag.SendCommandTrackEnable(trackEnable, null);
				}
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		private void OnCommandTagsTrackDisable(CommandEventArgs args)
		{
			try
			{
				foreach (RfidTag tag in m_Tags)
				{
					tag.SendCommandTrackEnable(false, null);
				}
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Throws DriverNotReadyException unless RfidReady is 0. Checks run in priority order, so 6
		/// (product and user data) reports product data. Bits matching none of the checks give the
		/// generic not-ready message.
		/// </summary>
		private void CheckRfidIsNotBusy()
		{
			RfidReadyStates rfidReady = RfidReady;
			if (rfidReady == RfidReadyStates.Ready)
			{
				return;
			}
			if (IsDetectingTags(rfidReady))
			{
				throw new DriverNotReadyException(Message.DetectingConsumablesIsInProgress);
			}
			if (IsReadingTagsProductData(rfidReady))
			{
				throw new DriverNotReadyException(Message.ReadingConsumablesProductDataIsInProgress);
			}
			if (IsReadingOrWritingTagsUserData(rfidReady))
			{
				throw new DriverNotReadyException(Message.ReadingOrWritingConsumablesUserDataIsInProgress);
			}
			if (IsTuningAntenna(rfidReady))
			{
				throw new DriverNotReadyException(Message.AntennaTuningIsInProgress);
			}
			throw new DriverNotReadyException(Message.RfidIsNotReady);
		}

		/// <summary>
		/// Shared preflight for Scan, ScanUserData, SaveUserData and CheckTags. It fails with an
		/// Error audit when not communicating, when the RFID option is missing, or when RFID is
		/// busy, with the same priority as CheckRfidIsNotBusy. It also fails during injections
		/// unless tag access during injections is enabled. The handlers discard the return value.
		/// </summary>
		private bool CommandPreflight_RfidReadyState_RunningInjections(CommandEventArgs args)
		{
			if (!m_Driver.IsCommunicatingPreflightSuccess())
			{
				return false;
			}
			if (!RfidOption)
			{
				AuditMessage(AuditLevel.Error, Message.RfidOptionIsNotPresent);
				return false;
			}
			RfidReadyStates rfidReady = RfidReady;
			if (rfidReady != 0)
			{
				if (IsDetectingTags(rfidReady))
				{
					AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandIsNotAllowedWhileDetectingConsumables, args.Command.Name));
					return false;
				}
				if (IsReadingTagsProductData(rfidReady))
				{
					AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandIsNotAllowedWhileReadingConsumablesProductData, args.Command.Name));
					return false;
				}
				if (IsReadingOrWritingTagsUserData(rfidReady))
				{
					AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandIsNotAllowedWhileReadingOrWritingConsumablesData, args.Command.Name));
					return false;
				}
				if (IsTuningAntenna(rfidReady))
				{
					AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandIsNotAllowedWhileRfidAntennaTuning, args.Command.Name));
					return false;
				}
				AuditMessage(AuditLevel.Error, Message.RfidIsNotReady);
				return false;
			}
			// During injections, the message distinguishes baseline monitoring from a running
			// injection.
			if (!TagsReadWriteWhileRunningInjectionsEnabled && IsRunningInjections)
			{
				if (m_Instruments.IsMonitoringBaseline)
				{
					AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandIsNotAllowedWhileInjectionIsMonitoringBaseline, args.Command.Name));
				}
				else
				{
					AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandIsNotAllowedWhileInjectionIsRunning, args.Command.Name));
				}
				return false;
			}
			return true;
		}

		private void OnCommandConsumablesDetectPreflight(CommandEventArgs args)
		{
			CommandPreflight_RfidReadyState_RunningInjections(args);
		}

		/// <summary>
		/// Logs the context, queues the Scan setter and, in simulation, runs 2 seconds of progress
		/// on this thread.
		/// </summary>
		private void OnCommandConsumablesDetect(CommandEventArgs args)
		{
			try
			{
				if (IsSimulated && Property.TryGetParameterInt(args, "ConsumablesNumber", out var value))
				{
					CDMEmulator.SetConsumablesNumber(value);
				}
				bool isRunningInjections = IsRunningInjections;
				bool isMonitoringBaseline = false;
				if (!isRunningInjections)
				{
					isMonitoringBaseline = m_Instruments.IsMonitoringBaseline;
				}
				RfidReadyStates rfidReady = RfidReady;
				string readyStatesText = ((rfidReady != 0) ? (" - State RfidReady = " + GetRfidReadyStates(rfidReady)) : string.Empty);
				Log.SendCommand(Name, Log.POI + "Consumables Detect (Scan)" + (isRunningInjections ? ", while running injections" : string.Empty) + (isMonitoringBaseline ? ", while monitoring the baseline" : string.Empty) + readyStatesText);
				m_Communication.AddCommand(Command.RFID.Scan.CommandInfos.Setter(), Command.RFID.ScanParam);
				// Simulated progress here is synchronous, so the command returns only after it
				// finishes.
				if (IsSimulated)
				{
					SimulateRfidReadWriteProgress(2);
				}
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		private void OnCommandConsumablesReadUserDataPreflight(CommandEventArgs args)
		{
			CommandPreflight_RfidReadyState_RunningInjections(args);
		}

		private void OnCommandConsumablesReadUserData(CommandEventArgs args)
		{
			try
			{
				SendCommandConsumablesReadUserData();
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Queues ScanUserData after logging the context; in simulation, a background delegate
		/// completes the request.
		/// </summary>
		private void SendCommandConsumablesReadUserData()
		{
			bool isRunningInjections = IsRunningInjections;
			bool isMonitoringBaseline = false;
			if (!isRunningInjections)
			{
				isMonitoringBaseline = m_Instruments.IsMonitoringBaseline;
			}
			RfidReadyStates rfidReady = RfidReady;
			string readyStatesText = ((rfidReady != 0) ? (" - State RfidReady = " + GetRfidReadyStates(rfidReady)) : string.Empty);
			Log.SendCommand(Name, Log.POI + "Consumables Read User Data (ScanUserData)" + (isRunningInjections ? ", while running injections" : string.Empty) + (isMonitoringBaseline ? ", while monitoring the baseline" : string.Empty) + readyStatesText, CallerMethodName);
			m_Communication.AddCommand(Command.RFID.ScanUserData.CommandInfos.Setter(), Command.RFID.ScanParam);
			if (IsSimulated)
			{
				SimulateConsumablesReadUserDataCompleted();
			}
		}

		/// <summary>
		/// Simulation only: after 3 seconds of progress, marks detected and tracked tags as read.
		/// The finally block sends ScanUserData 0 even if marking fails.
		/// </summary>
		private void SimulateConsumablesReadUserDataCompleted()
		{
			string methodName = MethodName;
			if (!IsSimulated)
			{
				throw new InvalidOperationException("Method " + methodName + " can be called in simulation only");
			}
			Action task = delegate
			{
				try
				{
					SimulateRfidReadWriteProgress(3);
					foreach (RfidTag tag in m_Tags)
					{
						if (tag.IsDetected && tag.IsTracked)
						{
							tag.SimulateConsumableIsUserDataRead(isUserDataRead: true);
						}
					}
				}
				finally
				{
					short param = 0;
					m_Communication.AddCommand(Command.RFID.ScanUserData.CommandInfos.Setter(), param);
				}
			};
			AsyncCallback callback = delegate(IAsyncResult ar)
			{
				try
				{
					task.EndInvoke(ar);
				}
				catch (Exception ex)
				{
					Log.WriteLine(Name, "Method " + methodName + " error: " + ex.Message);
				}
			};
			task.BeginInvoke(callback, null);
			Thread.Sleep(0);
		}

		/// <summary>
		/// Manual refresh of the consumable slots, including the undetected warnings.
		/// </summary>
		private void OnCommandConsumablesUpdate(CommandEventArgs args)
		{
			try
			{
				ConsumablesUpdate(isRfidReadyChanged: true);
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		private void OnCommandConsumablesSaveUserDataPreflight(CommandEventArgs args)
		{
			CommandPreflight_RfidReadyState_RunningInjections(args);
		}

		private void OnCommandConsumablesSaveUserData(CommandEventArgs args)
		{
			try
			{
				SendCommandConsumablesSaveUserData(isRequestedByUser: true);
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Queues SaveUserData after logging whether the user or the driver asked for it.
		/// </summary>
		private void SendCommandConsumablesSaveUserData(bool isRequestedByUser = false)
		{
			bool isRunningInjections = IsRunningInjections;
			bool isMonitoringBaseline = false;
			if (!isRunningInjections)
			{
				isMonitoringBaseline = m_Instruments.IsMonitoringBaseline;
			}
			RfidReadyStates rfidReady = RfidReady;
			string readyStatesText = ((rfidReady != 0) ? (" - State RfidReady = " + GetRfidReadyStates(rfidReady)) : string.Empty);
			string message = "Consumables Save User Data (SaveUserData) requested by the " + (isRequestedByUser ? "User" : "Driver") + (isRunningInjections ? ", while running injections" : string.Empty) + (isMonitoringBaseline ? ", while monitoring the baseline" : string.Empty) + readyStatesText;
			Log.SendCommand(Name, Log.POI + message);
			AuditMessage(AuditLevel.Debug, "Send command " + message);
			short param = Property.GetBoolNumber(true);
			m_Communication.AddCommand(Command.RFID.SaveUserData.CommandInfos.Setter(), param);
			// IsUserDataSaved is set only outside injections. During injections
			// MonitorDevicesAndSetFlowPaths clears it each cycle, so polling can send the save
			// again.
			if (!isRunningInjections)
			{
				m_Tags.IsUserDataSaved = true;
			}
		}

		private void OnCommandConsumablesCheckTagsPreflight(CommandEventArgs args)
		{
			CommandPreflight_RfidReadyState_RunningInjections(args);
		}

		private void OnCommandConsumablesCheckTags(CommandEventArgs args)
		{
			try
			{
				SendCommandConsumablesCheckTags();
			}
			catch (Exception ex)
			{
				AuditMessage(AuditLevel.Error, string.Format(CultureInfo.CurrentCulture, Message.CommandError, args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Queues the CheckTags setter with 1 after logging the context.
		/// </summary>
		private void SendCommandConsumablesCheckTags()
		{
			bool isRunningInjections = IsRunningInjections;
			bool isMonitoringBaseline = false;
			if (!isRunningInjections)
			{
				isMonitoringBaseline = m_Instruments.IsMonitoringBaseline;
			}
			RfidReadyStates rfidReady = RfidReady;
			string readyStatesText = ((rfidReady != 0) ? (" - State RfidReady = " + GetRfidReadyStates(rfidReady)) : string.Empty);
			string message = "Consumables Check Tags (CheckTags) requested by the User" + (isRunningInjections ? ", while running injections" : string.Empty) + (isMonitoringBaseline ? ", while monitoring the baseline" : string.Empty) + readyStatesText;
			Log.SendCommand(Name, message);
			AuditMessage(AuditLevel.Debug, "Send command " + message);
			int param = 1;
			m_Communication.AddCommand(Command.RFID.CheckTags.CommandInfos.Setter(), param);
		}

		/// <summary>
		/// Per instrument, a non-empty QueueStartTime means a queue is running. A change of the
		/// injection URL to a non-empty value starts an injection. The injection type and retention
		/// time are then copied. A failed lookup skips the rest of that instrument.
		/// IsRunningInjections ends as the OR over queue and baseline states.
		/// </summary>
		private void MonitorInstrumentsSystem()
		{
			m_Instruments.UpdateName(m_TCs, m_CDs, m_EGCs, m_Pumps);
			bool isRunningInjections = false;
			foreach (Instrument instrument in m_Instruments)
			{
				string instrumentName = instrument.Name;
				string queueStartTime;
				if (!m_DeviceProperty.TryGetValue(instrumentName, Instrument.SystemDevice.Name, Instrument.SystemDevice.PropertyName.QueueStartTime, out queueStartTime))
				{
					continue;
				}
				bool isQueueRunning = !string.IsNullOrEmpty(queueStartTime);
				if (isQueueRunning)
				{
					isRunningInjections = true;
					IsRunningInjections = true;
				}
				// When SetIsRunningInjections returns true for a stopped queue and tag access
				// during injections is enabled, the next poll with idle RFID forces SaveUserData.
				if (instrument.SetIsRunningInjections(isQueueRunning) && TagsReadWriteWhileRunningInjectionsEnabled && !isQueueRunning)
				{
					m_ForceConsumablesSaveUserData = true;
				}
				string injectionUri;
				if (!m_DeviceProperty.TryGetValue(instrumentName, Instrument.InjectionDevice.Name, Instrument.InjectionDevice.PropertyName.URL, out injectionUri))
				{
					continue;
				}
				// At injection start, errors are cleared, SetFlagsSentToFW is called and leftover
				// triggers are reset.
				if (instrument.SetRunningInjectionUri(injectionUri) && !string.IsNullOrEmpty(injectionUri))
				{
					Log.WriteLine(Name, instrument.LogName + " Injection Begin");
					m_Errors.ClearAll();
					m_DeviceProperty.Errors.ClearAll();
					instrument.SetFlagsSentToFW();
					ResetFlowPathsTriggers(instrument);
				}
				if (instrument.IsMonitoringBaseline)
				{
					isRunningInjections = true;
					IsRunningInjections = true;
				}
				string injectionTypeText;
				if (!m_DeviceProperty.TryGetValue(instrumentName, Instrument.InjectionDevice.Name, Instrument.InjectionDevice.PropertyName.Type, out injectionTypeText))
				{
					continue;
				}
				int injectionType;
				// Types above InjectionTypeLastNumber and unparseable text leave
				// RunningInjectionType null.
				if (int.TryParse(injectionTypeText, NumberStyles.Any, CultureInfo.InvariantCulture, out injectionType) && injectionType <= Instrument.InjectionTypeLastNumber)
				{
					instrument.RunningInjectionType = (SampleType)injectionType;
				}
				else
				{
					instrument.RunningInjectionType = null;
				}
				string retentionText;
				if (m_DeviceProperty.TryGetValue(instrumentName, Instrument.SystemDevice.Name, Instrument.SystemDevice.PropertyName.Retention, out retentionText))
				{
					double retentionTime;
					if (double.TryParse(retentionText, NumberStyles.Any, CultureInfo.InvariantCulture, out retentionTime))
					{
						instrument.RunningInjectionRetentionTime = retentionTime;
					}
					else
					{
						instrument.RunningInjectionRetentionTime = null;
					}
				}
			}
			// The aggregate overwrites the per-instrument true values set above, so the symbol
			// ends false when no instrument runs or monitors.
			IsRunningInjections = isRunningInjections;
			if (!isRunningInjections)
			{
				m_ForceConsumablesSaveUserData = false;
			}
		}

		/// <summary>
		/// At injection start, trigger masks the firmware has not reset are zeroed in the driver
		/// copy and reported at Debug; no command is sent.
		/// </summary>
		private void ResetFlowPathsTriggers(Instrument instrument)
		{
			string triggers = null;
			if (FlowPathsTriggerInjectionVolume != 0)
			{
				triggers = "FlowPathsTriggerInjectionVolume = " + FlowPathsTriggerInjectionVolume;
				FlowPathsTriggerInjectionVolume = 0u;
			}
			if (FlowPathsTriggerStartMeasurements != 0)
			{
				triggers = (string.IsNullOrEmpty(triggers) ? string.Empty : (triggers + ", ")) + "FlowPathsTriggerStartMeasurements = " + FlowPathsTriggerStartMeasurements;
				FlowPathsTriggerStartMeasurements = 0u;
			}
			if (!string.IsNullOrEmpty(triggers))
			{
				AuditMessage(AuditLevel.Debug, "Warning: New injection started, but the firmware did not set to 0 flow paths triggers: " + triggers);
			}
		}

		/// <summary>
		/// Returns true if any instrument has a configured pump. For such instruments it reads the
		/// injection volume in Pump.InjectionVolumeUnit and every group valve position. A failed
		/// volume lookup skips that instrument's valves and its ForceUpdate reset.
		/// </summary>
		private bool MonitorInstruments()
		{
			bool isConfigured = false;
			foreach (Instrument instrument in m_Instruments)
			{
				IList<Pump> pumps = instrument.GetPumps();
				if (!pumps.Any((Pump item) => item.IsConfigured))
				{
					continue;
				}
				isConfigured = true;
				string instrumentName = instrument.Name;
				double injectionVolume;
				CmHelpers.UnitConversion.PhysUnitEnum injectionVolumeUnit;
				if (!m_DeviceProperty.TryGetValue(instrumentName, Instrument.InjectionDevice.Name, Instrument.InjectionDevice.PropertyName.Volume, out injectionVolume, out injectionVolumeUnit, Pump.InjectionVolumeUnit))
				{
					continue;
				}
				instrument.SetInjectionVolume(pumps, injectionVolume, injectionVolumeUnit);
				foreach (Pump pump in pumps)
				{
					foreach (ConsumableGroup group in pump.Groups)
					{
						foreach (Valve valve in group.Valves)
						{
							int position;
							if (m_DeviceProperty.TryGetValue(instrumentName, valve.Name, valve.PositionPropertyName, out position))
							{
								valve.SetPosition(position);
							}
						}
					}
				}
				instrument.ForceUpdate = false;
			}
			return isConfigured;
		}

		/// <summary>
		/// All four pump properties must be read before any of them is applied, so one failure
		/// leaves the pump unchanged for this poll.
		/// </summary>
		private void MonitorPumps()
		{
			foreach (Pump pump in m_Pumps)
			{
				if (!pump.IsConfigured)
				{
					continue;
				}
				string instrumentName = pump.Instrument.Name;
				string pumpName = pump.Name;
				Pump.PropertyNames propertyName = pump.PropertyName;
				bool isOn;
				bool isPriming;
				double flowRate;
				CmHelpers.UnitConversion.PhysUnitEnum flowRateUnit;
				double pressure;
				CmHelpers.UnitConversion.PhysUnitEnum pressureUnit;
				if (m_DeviceProperty.TryGetValue(instrumentName, pumpName, propertyName.Motor, out isOn) && m_DeviceProperty.TryGetValue(instrumentName, pumpName, propertyName.Purge, out isPriming) && m_DeviceProperty.TryGetValue(instrumentName, pumpName, propertyName.Flow, out flowRate, out flowRateUnit, default(CmHelpers.UnitConversion.PhysUnitEnum)) && m_DeviceProperty.TryGetValue(instrumentName, pumpName, propertyName.Pressure, out pressure, out pressureUnit, default(CmHelpers.UnitConversion.PhysUnitEnum)))
				{
					pump.SetIsOn(isOn);
					pump.SetIsPriming(isPriming);
					pump.SetMode();
					pump.SetFlowRate(flowRate, flowRateUnit);
					pump.SetPressure(pressure, pressureUnit);
					pump.ForceUpdate = false;
				}
			}
		}

		/// <summary>
		/// Reads the signal of each configured channel. Reaching a configured channel without its
		/// option ends the loop for the remaining channels.
		/// </summary>
		private void MonitorConductivityDetectors()
		{
			foreach (ConductivityDetectorChannel channel in m_CDs)
			{
				if (!channel.IsConfigured)
				{
					continue;
				}
				if (!channel.Option)
				{
					return;
				}
				string instrumentName = channel.Instrument.Name;
				string channelName = channel.Name;
				ConductivityDetectorChannel.PropertyNames propertyName = channel.PropertyName;
				double conductivity;
				CmHelpers.UnitConversion.PhysUnitEnum conductivityUnit;
				if (m_DeviceProperty.TryGetValue(instrumentName, channelName, propertyName.Signal, out conductivity, out conductivityUnit, default(CmHelpers.UnitConversion.PhysUnitEnum)))
				{
					channel.SetTotalConductivity(conductivity, conductivityUnit);
					channel.ForceUpdate = false;
				}
			}
		}

		/// <summary>
		/// Reads mode and temperature of each configured compartment. Reaching a configured
		/// compartment without its option ends the loop for the remaining ones.
		/// </summary>
		private void MonitorTemperatureCompartments()
		{
			foreach (TemperatureCompartment compartment in m_TCs)
			{
				if (!compartment.IsConfigured)
				{
					continue;
				}
				if (!compartment.Option)
				{
					return;
				}
				string instrumentName = compartment.Instrument.Name;
				string compartmentName = compartment.Name;
				TemperatureCompartment.PropertyNames propertyName = compartment.PropertyName;
				bool isOn;
				double temperature;
				CmHelpers.UnitConversion.PhysUnitEnum temperatureUnit;
				if (m_DeviceProperty.TryGetValue(instrumentName, compartmentName, propertyName.Mode, out isOn) && m_DeviceProperty.TryGetValue(instrumentName, compartmentName, propertyName.Temperature, out temperature, out temperatureUnit, default(CmHelpers.UnitConversion.PhysUnitEnum)))
				{
					compartment.SetIsOn(isOn);
					compartment.SetTemperature(temperature, temperatureUnit);
					compartment.ForceUpdate = false;
				}
			}
		}

		/// <summary>
		/// Polling handler. It handles instrument system state first, then any pending
		/// SaveUserData. Device monitoring runs only when something is approved, RFID is enabled
		/// and m_IsConfiguringConsumableGroups is clear. m_IsMonitoringDevices brackets the
		/// monitoring so configuration can wait for it.
		/// </summary>
		private void OnCommunicationPolling(int changesCount)
		{
			if (!m_Driver.IsCommunicating)
			{
				return;
			}
			MonitorInstrumentsSystem();
			// Outside injections, a pending save is sent when RFID is idle. During injections it
			// is sent only when tag access is enabled and a queue stop forced it.
			if (!m_Tags.IsUserDataSaved)
			{
				bool saveUserData;
				if (IsRunningInjections)
				{
					saveUserData = TagsReadWriteWhileRunningInjectionsEnabled && m_ForceConsumablesSaveUserData;
				}
				else
				{
					saveUserData = true;
				}
				if (saveUserData && RfidReady == RfidReadyStates.Ready)
				{
					m_ForceConsumablesSaveUserData = false;
					SendCommandConsumablesSaveUserData();
				}
			}
			// With nothing approved, neither monitoring nor the RFID-disabled error applies.
			if (FlowPathsApproved == 0)
			{
				return;
			}
			if (!RfidEnabled)
			{
				m_Errors.Set(ErrorId.RfidIsDisabled, Message.RfidIsDisabled, AuditLevel.Error);
				return;
			}
			m_Errors.Clear(ErrorId.RfidIsDisabled);
			// Checking the configuring flag and raising the monitoring flag under one lock closes
			// the gap in which configuration could start between the two steps.
			lock (m_MonitoringDevicesLock)
			{
				if (m_IsConfiguringConsumableGroups)
				{
					return;
				}
				m_IsMonitoringDevices = true;
			}
			try
			{
				MonitorDevicesAndSetFlowPaths();
			}
			finally
			{
				lock (m_MonitoringDevicesLock)
				{
					m_IsMonitoringDevices = false;
				}
			}
		}

		/// <summary>
		/// Monitors devices and then computes flow paths. An ICException.Abort ends this cycle
		/// without sending flow paths; other exceptions propagate.
		/// </summary>
		private void MonitorDevicesAndSetFlowPaths()
		{
			Log.TaskBegin(Name, null, null, true);
			try
			{
				if (!MonitorInstruments())
				{
					Log.TaskEnd(Name, "Consumables Groups are not configured" + Environment.NewLine);
					return;
				}
				MonitorPumps();
				foreach (EluentGeneratorCartridge egc in m_EGCs)
				{
					egc.SetProperties(m_DeviceProperty);
				}
				MonitorConductivityDetectors();
				MonitorTemperatureCompartments();
			}
			catch (ICException.Abort ex)
			{
				// An abort skips the user data flag reset and SetFlowPaths for this cycle.
				Log.TaskEnd(Name, "Monitoring devices has been aborted: " + ex.Message + Environment.NewLine);
				return;
			}
			// During injections, the saved flag is reset each cycle so a later save can be sent.
			if (IsRunningInjections)
			{
				m_Tags.IsUserDataSaved = false;
			}
			SetFlowPaths();
			Log.TaskEnd(Name, Environment.NewLine);
		}

		/// <summary>
		/// Computes three masks over instruments with configured consumables: active paths,
		/// injection volume triggers and start-measurement triggers. Pending flags in pump.Temp and
		/// on the instrument are committed only if the trigger is actually sent.
		/// </summary>
		private void SetFlowPaths()
		{
			uint flowPathsActive = 0u;
			uint flowPathsTriggerInjectionVolume = 0u;
			uint flowPathsTriggerStartMeasurements = 0u;
			Thread.Sleep(100);
			foreach (Instrument instrument in m_Instruments)
			{
				if (!instrument.ConsumablesAreConfigured)
				{
					continue;
				}
				bool isRunningInjectionDataSet = instrument.IsRunningInjectionDataSet;
				bool isBlankInjection = instrument.RunningInjectionType == SampleType.Blank;
				IList<Pump> pumps = instrument.GetPumps();
				foreach (Pump pump in pumps)
				{
					pump.Temp.FlowPathsActivePending = 0u;
					pump.Temp.IsInjectionVolumeSentToFWPending = false;
					foreach (ConsumableGroup group in pump.Groups)
					{
						// A group is active when its pump mode is nonzero and its valves are on
						// the active position.
						if (group.Pump.Mode != 0 && group.Valves.IsOnActivePosition)
						{
							flowPathsActive |= group.FlowPath;
							pump.Temp.FlowPathsActivePending |= group.FlowPath;
						}
					}
					// The injection volume trigger needs injection data set, active paths on this
					// pump, a volume not yet sent, and a firmware volume at least the minimum and
					// equal to the requested volume. Blank injections still add the flow paths for
					// start measurements but add no volume trigger.
					if (isRunningInjectionDataSet && pump.Temp.FlowPathsActivePending != 0 && !pump.IsInjectionVolumeSentToFW && pump.InjectionVolumeFW >= Pump.InjectionVolumeMin && pump.InjectionVolumeFW == pump.InjectionVolume)
					{
						pump.Temp.IsInjectionVolumeSentToFWPending = true;
						if (!isBlankInjection)
						{
							flowPathsTriggerInjectionVolume |= pump.Temp.FlowPathsActivePending;
						}
						instrument.RunningInjectionFlowPaths |= pump.Temp.FlowPathsActivePending;
					}
				}
				instrument.IsStartMeasurementsSentToFWPending = false;
				// Start measurements trigger once the retention time exceeds 0.5, for the flow
				// paths collected for the running injection. A null retention time never triggers.
				if (isRunningInjectionDataSet && !instrument.IsStartMeasurementsSentToFW && instrument.RunningInjectionRetentionTime > 0.5)
				{
					instrument.IsStartMeasurementsSentToFWPending = true;
					flowPathsTriggerStartMeasurements |= instrument.RunningInjectionFlowPaths;
					Log.WriteLine(Name, Log.POI + "Init TriggerStartMeasurements Instrument \"" + instrument.Name + "\" " + instrument.RunningInjectionRetentionTime);
				}
			}
			SetFlowPathsActive(flowPathsActive);
			TriggerTriggerInjectionVolume(flowPathsTriggerInjectionVolume);
			TriggerStartMeasurements(flowPathsTriggerStartMeasurements);
		}

		/// <summary>
		/// Sends the active mask only when it differs from the driver copy, then updates the copy.
		/// </summary>
		private void SetFlowPathsActive(uint flowPathsActive)
		{
			if (FlowPathsActive == flowPathsActive)
			{
				return;
			}
			string message = "SetTrigger - FlowPathsActive = " + Property.GetBinaryDisplayText(flowPathsActive, 32) + Environment.NewLine + m_Instruments.GetPropertiesInfo() + Environment.NewLine + m_Pumps.GetPropertiesInfo() + Environment.NewLine;
			Log.WriteLine(Name, Log.POI + message);
			m_Device.AuditMessage(AuditLevel.Debug, message);
			m_Communication.AddCommand(Command.FlowPaths.Active.CommandInfos.Setter(), flowPathsActive);
			FlowPathsActive = flowPathsActive;
		}

		/// <summary>
		/// A trigger is sent only when it is nonzero and the previous one has returned to 0, so a
		/// pending trigger is never overwritten. In simulation, the trigger is reset after 1.2 s.
		/// </summary>
		private void TriggerTriggerInjectionVolume(uint flowPathsTriggerInjectionVolume)
		{
			if (flowPathsTriggerInjectionVolume == 0 || FlowPathsTriggerInjectionVolume != 0)
			{
				return;
			}
			string message = "SetTrigger - FlowPathsTriggerInjectionVolume = " + Property.GetBinaryDisplayText(flowPathsTriggerInjectionVolume, 32) + Environment.NewLine + m_Instruments.GetPropertiesInfo() + Environment.NewLine + m_Pumps.GetPropertiesInfo() + Environment.NewLine;
			Log.WriteLine(Name, Log.POI + message);
			m_Device.AuditMessage(AuditLevel.Debug, message);
			m_Communication.AddCommand(Command.FlowPaths.TriggerInjectionVolume.CommandInfos.Setter(), flowPathsTriggerInjectionVolume);
			FlowPathsTriggerInjectionVolume = flowPathsTriggerInjectionVolume;
			if (IsSimulated)
			{
				SimulateFlowPathsTriggerInjectionVolumeCleared();
			}
			// Pumps with pending flags are marked as having sent their volume; in simulation their
			// tags' injection counters are increased.
			foreach (Instrument instrument in m_Instruments)
			{
				if (!instrument.ConsumablesAreConfigured)
				{
					continue;
				}
				IList<Pump> pumps = instrument.GetPumps();
				foreach (Pump pump in pumps)
				{
					if (pump.Temp.IsInjectionVolumeSentToFWPending)
					{
						pump.IsInjectionVolumeSentToFW = true;
						if (IsSimulated)
						{
							SimulateConsumableInjectionVolume(instrument, pump);
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows the same rule as the injection volume trigger. After sending, pending
		/// instruments are marked as sent and their collected flow paths reset. In simulation, the
		/// trigger is reset after 1 s.
		/// </summary>
		private void TriggerStartMeasurements(uint flowPathsTriggerStartMeasurements)
		{
			if (flowPathsTriggerStartMeasurements == 0 || FlowPathsTriggerStartMeasurements != 0)
			{
				return;
			}
			string message = "SetTrigger - FlowPathsTriggerStartMeasurements = " + Property.GetBinaryDisplayText(flowPathsTriggerStartMeasurements, 32) + Environment.NewLine + m_Instruments.GetPropertiesInfo() + Environment.NewLine + m_Pumps.GetPropertiesInfo() + Environment.NewLine + m_CDs.GetPropertiesInfo() + Environment.NewLine + m_EGCs.GetPropertiesInfo() + Environment.NewLine;
			Log.WriteLine(Name, Log.POI + message);
			m_Device.AuditMessage(AuditLevel.Debug, message);
			m_Communication.AddCommand(Command.FlowPaths.TriggerStartMeasurements.CommandInfos.Setter(), flowPathsTriggerStartMeasurements);
			FlowPathsTriggerStartMeasurements = flowPathsTriggerStartMeasurements;
			if (IsSimulated)
			{
				SimulateFlowPathsTriggerStartMeasurementsCleared();
			}
			foreach (Instrument instrument in m_Instruments)
			{
				if (instrument.ConsumablesAreConfigured && instrument.IsStartMeasurementsSentToFWPending)
				{
					instrument.IsStartMeasurementsSentToFW = true;
					instrument.RunningInjectionFlowPaths = 0u;
				}
			}
		}

		/// <summary>
		/// Increments the counters of tags sharing flow paths with both the pump and a group. A tag
		/// matching several groups of the pump is counted once per group.
		/// </summary>
		private void SimulateConsumableInjectionVolume(Instrument instrument, Pump pump)
		{
			foreach (ConsumableGroup group in pump.Groups)
			{
				IList<RfidTag> tagsWithConsumables = m_Tags.GetTagsWithConsumables();
				foreach (RfidTag tag in tagsWithConsumables)
				{
					if ((tag.FlowPaths & pump.FlowPaths) != 0 && (tag.FlowPaths & group.FlowPath) != 0)
					{
						tag.InjectionsNumber++;
						tag.InjectionsVolume += (uint)pump.InjectionVolume;
					}
				}
			}
		}

		private void SimulateFlowPathsTriggerInjectionVolumeCleared()
		{
			string methodName = MethodName;
			if (!IsSimulated)
			{
				throw new InvalidOperationException("Method " + methodName + " can be called in simulation only");
			}
			Action task = delegate
			{
				Thread.Sleep(1200);
				uint param = 0u;
				m_Communication.AddCommand(Command.FlowPaths.TriggerInjectionVolume.CommandInfos.Setter(), param);
			};
			AsyncCallback callback = delegate(IAsyncResult ar)
			{
				try
				{
					task.EndInvoke(ar);
				}
				catch (Exception ex)
				{
					Log.WriteLine(Name, "Method " + methodName + " error: " + ex.Message);
				}
			};
			task.BeginInvoke(callback, null);
		}

		private void SimulateFlowPathsTriggerStartMeasurementsCleared()
		{
			string methodName = MethodName;
			if (!IsSimulated)
			{
				throw new InvalidOperationException("Method " + methodName + " can be called in simulation only");
			}
			Action task = delegate
			{
				Thread.Sleep(1000);
				uint param = 0u;
				m_Communication.AddCommand(Command.FlowPaths.TriggerStartMeasurements.CommandInfos.Setter(), param);
			};
			AsyncCallback callback = delegate(IAsyncResult ar)
			{
				try
				{
					task.EndInvoke(ar);
				}
				catch (Exception ex)
				{
					Log.WriteLine(Name, "Method " + methodName + " error: " + ex.Message);
				}
			};
			task.BeginInvoke(callback, null);
		}

		/// <summary>
		/// Batch preflight checks for one instrument, skipped while it runs injections or monitors
		/// the baseline, or when the driver preflight fails. A missing option or disabled RFID
		/// gives a warning. Unapproved consumables warn and stop the checks.
		/// </summary>
		private void OnDeviceBatchPreflightEnd(BatchPreflightEventArgs args)
		{
			if (args.BatchPreflight == null)
			{
				return;
			}
			Instrument item = m_Instruments.GetItem(args.BatchPreflight.InstrumentID);
			if (item == null)
			{
				DebugAuditMessage(AuditLevel.Error, "Cannot find instrument with RunContext_InstrumentID " + args.BatchPreflight.InstrumentID.ToString() + " = " + (int)args.BatchPreflight.InstrumentID);
			}
			else
			{
				if (item.IsRunningInjections || item.IsMonitoringBaseline || !m_Driver.IsCommunicatingPreflightSuccess())
				{
					return;
				}
				if (!RfidOption)
				{
					AuditMessage(AuditLevel.Warning, Message.RfidOptionIsNotPresent);
				}
				if (!RfidEnabled)
				{
					AuditMessage(AuditLevel.Warning, Message.RfidIsDisabled);
				}
				if (!item.ConsumablesAreApproved)
				{
					AuditMessage(AuditLevel.Warning, string.Format(CultureInfo.CurrentCulture, Message.InstrumentConsumablesAreNotApproved, item.Name));
					return;
				}
				RfidReadyStates rfidReady = RfidReady;
				// Busy RFID is an Error, or only a Warning when tag access during injections is
				// enabled. The first matching busy reason is reported.
				if (rfidReady != 0)
				{
					AuditLevel auditLevel = ((!TagsReadWriteWhileRunningInjectionsEnabled) ? AuditLevel.Error : AuditLevel.Warning);
					if (IsDetectingTags(rfidReady))
					{
						AuditMessage(auditLevel, Message.DetectingConsumablesIsInProgress);
					}
					else if (IsReadingTagsProductData(rfidReady))
					{
						AuditMessage(auditLevel, Message.ReadingConsumablesProductDataIsInProgress);
					}
					else if (IsReadingOrWritingTagsUserData(rfidReady))
					{
						AuditMessage(auditLevel, Message.ReadingOrWritingConsumablesUserDataIsInProgress);
					}
					else if (IsTuningAntenna(rfidReady))
					{
						AuditMessage(auditLevel, Message.AntennaTuningIsInProgress);
					}
					else
					{
						AuditMessage(auditLevel, Message.RfidIsNotReadyToTrackConsumables);
					}
				}
				else
				{
					// When RFID is idle, all approved tags with unread user data are listed as
					// ProductId / serial number pairs in one warning.
					bool anyNotRead = false;
					IEnumerable<RfidTag> approvedTags = item.GetApprovedTags();
					StringBuilder stringBuilder = new StringBuilder();
					foreach (RfidTag item2 in approvedTags)
					{
						if (!item2.IsUserDataRead)
						{
							anyNotRead = true;
							stringBuilder.Append(((stringBuilder.Length != 0) ? ", " : string.Empty) + item2.ProductId + " / " + item2.ProductSerialNumber);
						}
					}
					if (anyNotRead)
					{
						string arg = stringBuilder.ToString();
						AuditMessage(AuditLevel.Warning, string.Format(CultureInfo.CurrentCulture, Message.CannotBeTrackConsumablesWithNotReadUserData, arg));
					}
				}
			}
		}

		/// <summary>
		/// Disposes the two readers once and suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// A second call returns at once. The temporary reader in ConfigureConsumables is disposed
		/// there, not here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (m_Disposed)
			{
				return;
			}
			m_Disposed = true;
			if (disposing)
			{
				if (m_DeviceProperty != null)
				{
					m_DeviceProperty.Dispose();
				}
				if (m_DevicePropertyCommand != null)
				{
					m_DevicePropertyCommand.Dispose();
				}
			}
		}
	}
}
