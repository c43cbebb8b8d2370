/*
 * Models one RFID tag position of the device: it creates the tag's named properties and commands,
 * registers emulator getters and setters for its firmware commands, and builds the list of
 * firmware status commands whose callbacks clean up each received value. Each callback updates the
 * matching property and, where one exists, forwards the change to the Consumable found by
 * consumable type and tag index. That lookup depends on m_ConsumableType, which only the product
 * type callback sets, so nothing is forwarded until a valid product type has arrived. Outgoing
 * changes (tracking, flow paths, temperature compartment) are queued through ICommunication, and
 * the local mirror properties and the Consumable are updated at the same time.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Xml.Linq;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using UnitConversionEx = CmHelpers.UnitConversionEx;
using UnitConversion = CmHelpers.UnitConversion;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
	/// <summary>
	/// Owns all the properties and commands of one tag slot, named with the "Tag_NN_" prefix built
	/// from the zero-based index. For example, index 0 gives names such as
	/// "Tag_01_TotalInjections".
	/// </summary>
	class RfidTag
	{
		/// <summary>
		/// Used by GetGroupNames, which always follows it with a space, so joined names read "A,
		/// B".
		/// </summary>
		public	static readonly char GroupsNameSeparator = ',';
		/// <summary>
		/// Size of the local user data buffer, and the length a received user data block is
		/// expected to have; any other length is audited as an error.
		/// </summary>
		public readonly static int UserDataLength = 400;
		/// <summary>
		/// Suffixes appended to the "Tag_NN_" prefix to form the names of the device properties
		/// created in the constructor.
		/// </summary>
		public static class PropertyName
		{
			public readonly static string IsDetected = "IsDetected";
			public readonly static string IsUserDataRead = "IsUserDataRead";
			public readonly static string IsTracked = "IsTracked";
			public readonly static string InjectionsNumber = "TotalInjections";
			public readonly static string InjectionsVolume = "VolumeOfInjections";
			public readonly static string MaxTemperatureSeen = "MaxTemperatureSeen";
			public readonly static string MaxPumpPressureSeen = "MaxPressureSeen";
			public readonly static string MaxPumpFlowRateSeen = "MaxFlowRateSeen";
			public readonly static string FlowPaths = "FlowPaths";
			public readonly static string MinutesSinceDataStale = "MinutesSinceDataStale";
			public readonly static string ReadWriteStatus = "ReadWriteStatus";
			public readonly static string InstrumentName = "TrackedByInstrument";
			public readonly static string GroupNames = "Groups";
			public readonly static string ConductivityDeviceChannelName = "ConductivityDevice";
			public readonly static string TemperatureCompartmentName = "ThermalDevice";
		}
		/// <summary>
		/// Suffixes for the two device commands that switch tracking on and off; each handler is
		/// wired up in the constructor.
		/// </summary>
		public static class CommandName
		{
			public readonly static string TrackEnable = "TrackEnable";
			public readonly static string TrackDisable = "TrackDisable";
		}
		static class XmlTag
		{
			public readonly static string Instrument = "instrument";
			public readonly static string Groups = "groups";
			public readonly static string TC = "tc";
			public readonly static string CD = "cd";
		}

		readonly Instruments m_Instruments;
		readonly ICommunication m_Communication;
		readonly IAudit m_Audit;
		/// <summary>
		/// Indexed by consumable type; GetConsumable searches the entry for this tag's type for the
		/// item whose TagIndex equals Index.
		/// </summary>
		readonly Consumables m_ConsumablesByType;
		readonly string m_Name;
		readonly int m_Index;
		/// <summary>
		/// Firmware command set of this tag, taken from Command.RFID.Tags at Index. It supplies the
		/// getter and setter command infos for every property.
		/// </summary>
		readonly Command.RFID.Tag m_Command;

		// Read-Only Properties
		readonly IIntProperty m_Detected;
		/// <summary>
		/// Derived from m_Detected in OnPropertyChangedDetected, not read from the firmware
		/// directly.
		/// </summary>
		readonly IIntProperty m_IsDetected;
		/// <summary>
		/// Set only when the firmware reports DetectedAndUserDataRead; derived together with
		/// m_IsDetected.
		/// </summary>
		readonly IIntProperty m_IsUserDataRead;
		readonly IIntProperty m_IsTracked;
		readonly IIntProperty m_IsUserDataStale;
		/// <summary>
		/// Null until OnPropertyChangedProductType resolves a valid type. While it is null,
		/// GetConsumable returns null, and every forwarding to a Consumable is skipped.
		/// </summary>
		Consumable.ConsumableType? m_ConsumableType;
		readonly IStringProperty m_ConsumableNamePrefix;
		readonly IStringProperty m_ProductId;
		readonly IStringProperty m_ProductType;
		readonly IStringProperty m_ProductTypeName;
		readonly IStringProperty m_ProductSerialNumber;
		readonly IStringProperty m_ProductLotNumber;
		readonly IStringProperty m_ProductBestUsedByDate;

		// Common Directly Updated Properties
		readonly IIntProperty m_MinutesSinceDataStale;

		// The ISay RfidTag Properties
		readonly IIntProperty m_TemperatureCompartment;
		readonly IIntProperty m_InjectionsNumber;
		readonly IIntProperty m_InjectionsVolume;
		readonly IIntProperty m_MaxPumpFlowRateSeen;
		readonly IIntProperty m_MaxPumpPressureSeen;
		readonly IIntProperty m_MaxTemperatureSeen;
		readonly IIntProperty m_FlowPaths;
		/// <summary>
		/// Text form of m_FlowPaths over 32 bits, refreshed each time the flow paths status
		/// arrives.
		/// </summary>
		readonly IStringProperty m_FlowPathsBinary; // Display 32 bits

		/// <summary>
		/// Holds the last user data block received. Bytes beyond a short block keep their earlier
		/// values.
		/// </summary>
		readonly byte[] m_UserData = new byte[UserDataLength];

		readonly IStringProperty m_InstrumentName;

		/// <summary>
		/// Single string of group names already joined by GetGroupNames, not a list.
		/// </summary>
		readonly IStringProperty m_GroupNames;
		readonly IStringProperty m_ConductivityDeviceChannelName;
		readonly IStringProperty m_TemperatureCompartmentName;

		// Arrays
		readonly List<IFirmwareCommand> m_StatusCommands;

		/// <summary>
		/// Validates every dependency, then creates the properties, emulator bindings, commands and
		/// status commands. m_Index has to be assigned before any use of Index, because the command
		/// set, the tag name and every property name are derived from it.
		/// </summary>
		public RfidTag(Instruments instruments, IAudit audit, ICommunication communication, IDDK ddk, IDevice device,
			EmulatorHelper emulatorHelper, CDMEmulator emulator, int tagIndex, Consumables consumablesByType,
			XElement uiElement)
		{
			if (instruments == null) { throw new ArgumentNullException("instruments"); }
			if (audit == null) { throw new ArgumentNullException("audit"); }
			if (communication == null) { throw new ArgumentNullException("communication"); }
			if (ddk == null) { throw new ArgumentNullException("ddk"); }
			if (device == null) { throw new ArgumentNullException("device"); }
			if (emulatorHelper == null) { throw new ArgumentNullException("emulatorHelper"); }
			if (emulator == null) { throw new ArgumentNullException("emulator"); }
			// Valid indices run from 0 to RfidTags.Count - 1. For example, with a count of 4,
			// index 4 throws.
			if (tagIndex < 0) { throw new IndexOutOfRangeException("tagIndex"); }
			if (tagIndex >= RfidTags.Count) { throw new IndexOutOfRangeException("tagIndex"); }

			m_Instruments = instruments;
			m_Communication = communication;
			m_Audit = audit;
			m_Index = tagIndex;
			m_ConsumablesByType = consumablesByType;
			// Index here reads m_Index, which was assigned just above; moving this line earlier
			// would always pick the command of tag 0.
			m_Command = Command.RFID.Tags[Index];
			m_Name = GetName(Index);
			// The emulator tag at the same index supplies the getter and setter delegates
			// registered below.
			var rfidTag = emulator.RfidTags[Index];

			m_ConsumableNamePrefix = Property.CreateString(
				ddk, device, GetPropertyName("ConsumableNamePrefix"),
				Properties.HelpId.ConsumableNamePrefix, 300);
			m_ConsumableNamePrefix.AuditLevel = AuditLevel.NoAuditNoCalibrationNoDailyAudit;

			// The raw detection state from the firmware; IsDetected and IsUserDataRead are derived
			// from it.
			m_Detected = Property.CreateEnum<Command.RFID.Tag.DetectedParam>(ddk, device, GetPropertyName("Detected"), null);
			
			m_Detected.AuditLevel = AuditLevel.NoAuditNoCalibration;
			// Registers both getter and setter delegates for this command's infos. Registrations
			// further down that pass only a Getter() bind read access alone.
			emulatorHelper.Add(m_Command.Detected.CommandInfos, rfidTag.GetDetected, rfidTag.SetDetected);
			m_IsDetected = Property.CreateBool(ddk, device, GetPropertyName(PropertyName.IsDetected), Properties.HelpId.TagConsumableIsDetected);
			m_IsUserDataRead = Property.CreateBoolYN(ddk, device, GetPropertyName(PropertyName.IsUserDataRead), Properties.HelpId.TagConsumableIsUserDataRead);

			m_IsTracked = Property.CreateBool(ddk, device, GetPropertyName(PropertyName.IsTracked), Properties.HelpId.TagConsumableIsTracked);
			emulatorHelper.Add(m_Command.Track.CommandInfos, rfidTag.GetIsTracked, rfidTag.SetIsTracked);

			// Data Stale and Consumable Lifetime section			
			m_IsUserDataStale = Property.CreateBoolYN(ddk, device, GetPropertyName("IsUserDataStale"), Properties.HelpId.TagIsUserDataStale);
			m_IsUserDataStale.AuditLevel = AuditLevel.NoAuditNoCalibration;
			
			m_ProductTypeName = Property.CreateString(
				ddk, device, GetPropertyName("ProductTypeName"), null, 300);
				
			m_ProductId = Property.CreateString(ddk, device, GetPropertyName(ProductDataHelper.ProductId),
				DDK.IC.Common.Properties.HelpId.ProductDataProductId, 300);
			emulatorHelper.Add(m_Command.ProductId.Getter(), rfidTag.GetProductId);
			
			m_ProductType = Property.CreateString(ddk, device, GetPropertyName(ProductDataHelper.ProductType),
				DDK.IC.Common.Properties.HelpId.ProductDataType, 300);
			emulatorHelper.Add(m_Command.ProductType.Getter(), rfidTag.GetProductType);
			
			m_ProductSerialNumber = Property.CreateString(ddk, device, GetPropertyName(ProductDataHelper.SerialNo),
				DDK.IC.Common.Properties.HelpId.ProductDataSerialNo, 300);
			emulatorHelper.Add(m_Command.ProductSerialNumber.Getter(), rfidTag.GetProductSerialNumber);
			m_ProductLotNumber = Property.CreateString(ddk, device, GetPropertyName(ProductDataHelper.LotNo),
				DDK.IC.Common.Properties.HelpId.ProductDataLotNo, 300);
			
			emulatorHelper.Add(m_Command.ProductLotNumber.Getter(), rfidTag.GetProductLotNumber);
			m_ProductBestUsedByDate = Property.CreateString(ddk, device, GetPropertyName(ProductDataHelper.BestUsedByDate),
				DDK.IC.Common.Properties.HelpId.ProductDataBestUsedByDate, 300);
			emulatorHelper.Add(m_Command.ProductBestUsedByDate.Getter(), rfidTag.GetProductBestUsedByDate);

			// Data Common Directly Updated Properties
			var propertyType = ddk.CreateInt(0, int.MaxValue);
			propertyType.Unit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.MinutesShort);
			m_MinutesSinceDataStale = device.CreateProperty(GetPropertyName("MinutesSinceDataStale"),
				Properties.HelpId.MinutesSinceDataStale, propertyType);
			m_MinutesSinceDataStale.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.MinutesSinceDataStale.Getter(), rfidTag.GetMinutesSinceDataStale);

			// The ISay RfidTag Property Objects
			m_TemperatureCompartment = Property.CreateEnum<Command.RFID.Tag.TemperatureCompartmentParam>(
				ddk, device, GetPropertyName("TemperatureCompartment"),
				Command.RFID.Tag.TemperatureCompartmentParam.None, Properties.HelpId.TagTemperatureCompartment);
			m_TemperatureCompartment.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.TemperatureCompartment.CommandInfos, rfidTag.GetTemperatureCompartment, rfidTag.SetTemperatureCompartment);

			m_InjectionsNumber = Property.CreateInt(ddk, device, GetPropertyName(PropertyName.InjectionsNumber),
				Properties.HelpId.TagInjectionsNumber);
			m_InjectionsNumber.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.InjectionsNumber.Getter(), rfidTag.GetInjectionsNumber);

			m_InjectionsVolume = Property.CreateInt(ddk, device, GetPropertyName(PropertyName.InjectionsVolume),
				Properties.HelpId.TagInjectionsVolume);
			m_InjectionsVolume.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.InjectionsVolume.Getter(), rfidTag.GetInjectionsVolume);

			m_MaxPumpFlowRateSeen = Property.CreateInt(ddk, device, GetPropertyName(PropertyName.MaxPumpFlowRateSeen),
				Properties.HelpId.TagMaxPumpFlowRateSeen);
			m_MaxPumpFlowRateSeen.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.MaxFlowRateSeen.Getter(), rfidTag.GetMaxFlowRateSeen);

			m_MaxPumpPressureSeen = Property.CreateInt(ddk, device, GetPropertyName(PropertyName.MaxPumpPressureSeen),
				Properties.HelpId.TagMaxPumpPressureSeen);
			m_MaxPumpPressureSeen.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.MaxPressureSeen.Getter(), rfidTag.GetMaxPressureSeen);

			m_MaxTemperatureSeen = Property.CreateInt(ddk, device, GetPropertyName(PropertyName.MaxTemperatureSeen),
				Properties.HelpId.TagMaxTemperatureSeen);
			m_MaxTemperatureSeen.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.MaxTemperatureSeen.Getter(), rfidTag.GetMaxTemperatureSeen);

			m_FlowPaths = Property.CreateInt(ddk, device, GetPropertyName(PropertyName.FlowPaths),
				Properties.HelpId.TagFlowPaths);
			m_FlowPaths.AuditLevel = AuditLevel.NoAuditNoCalibration;
			emulatorHelper.Add(m_Command.FlowPaths.CommandInfos, rfidTag.GetFlowPaths, rfidTag.SetFlowPaths);

			m_FlowPathsBinary = Property.CreateString(
				ddk, device, GetPropertyName("FlowPathsBinary"),
				Properties.HelpId.TagFlowPaths, 300);
			m_FlowPathsBinary.AuditLevel = AuditLevel.NoAuditNoCalibration;

			// No emulator support
			m_InstrumentName = Property.CreateString(ddk, device, GetPropertyName(PropertyName.InstrumentName), null,
				300);
			m_InstrumentName.AuditLevel = AuditLevel.NoAuditNoCalibration;
			m_GroupNames = Property.CreateString(ddk, device, GetPropertyName(PropertyName.GroupNames), null,
				300);
			m_GroupNames.AuditLevel = AuditLevel.NoAuditNoCalibration;

			m_ConductivityDeviceChannelName = Property.CreateString(ddk, device, GetPropertyName(PropertyName.ConductivityDeviceChannelName), null,
				300);
			m_ConductivityDeviceChannelName.AuditLevel = AuditLevel.NoAuditNoCalibration;

			m_TemperatureCompartmentName = Property.CreateString(ddk, device, GetPropertyName(PropertyName.TemperatureCompartmentName), null,
				300);
			m_TemperatureCompartmentName.AuditLevel = AuditLevel.NoAuditNoCalibration;

			// The user data read is emulated, but no device property mirrors it; the block is kept
			// in m_UserData.
			emulatorHelper.Add(m_Command.UserData.Getter(), rfidTag.GetUserData);

			Debug.Assert(this.Index == tagIndex, "this.Index == tagIndex");
			string namePrefix = GetNamePrefix();

			// Command names combine the tag prefix and the suffix. For example, tag index 0 yields
			// "Tag_01_TrackEnable".
			ICommand cmdTrackEnable = device.CreateCommand(namePrefix + CommandName.TrackEnable,
				DDK.IC.CDM.Properties.HelpId.TagCommandTrackEnable);
			cmdTrackEnable.AuditLevel = AuditLevel.NoAuditNoCalibration;
			cmdTrackEnable.OnCommand += OnCommandTrackEnable;
			ICommand cmdTrackDisable = device.CreateCommand(namePrefix + CommandName.TrackDisable,
				DDK.IC.CDM.Properties.HelpId.TagCommandTrackDisable);
			cmdTrackDisable.AuditLevel = AuditLevel.NoAuditNoCalibration;
			cmdTrackDisable.OnCommand += OnCommandTrackDisable;

			// Arrays
			m_StatusCommands = new List<IFirmwareCommand>();
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_ProductId, device, m_Command.ProductId,
				this.OnPropertyChangedProductId));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_ProductType, device, m_Command.ProductType,
				this.OnPropertyChangedProductType));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_ProductSerialNumber, device, m_Command.ProductSerialNumber,
				this.OnPropertyChangedProductSerialNumber));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_ProductLotNumber, device, m_Command.ProductLotNumber,
				this.OnPropertyChangedLotNumber));
			// Best-used-by date has no callback, so its raw text is stored without the zero-string
			// cleanup the other product fields get.
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_ProductBestUsedByDate, device, m_Command.ProductBestUsedByDate));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Detected, device, m_Command.Detected,
				this.OnPropertyChangedDetected));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_IsTracked, device, m_Command.Track,
				this.OnPropertyChangedIsTracked));

			// The ISay Commands / Property Objects
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_TemperatureCompartment, device, m_Command.TemperatureCompartment,
				this.OnPropertyChangedTemperatureCompartment));

			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_InjectionsNumber, device, m_Command.InjectionsNumber,
				this.OnPropertyChangedInjectionsNumber));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_InjectionsVolume, device, m_Command.InjectionsVolume,
				this.OnPropertyChangedInjectionsVolume));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_MaxPumpFlowRateSeen, device,
				m_Command.MaxFlowRateSeen, this.OnPropertyChangedMaxPumpFlowRateSeen));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_MaxPumpPressureSeen, device,
				m_Command.MaxPressureSeen, this.OnPropertyChangedMaxPumpPressureSeen));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_MaxTemperatureSeen, device,
				m_Command.MaxTemperatureSeen, this.OnPropertyChangedMaxTemperatureSeen));

			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_FlowPaths, device, m_Command.FlowPaths,
				this.OnPropertyChangedFlowPaths));
			m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_MinutesSinceDataStale, device, m_Command.MinutesSinceDataStale,
				this.OnPropertyChangedMinutesSinceDataStale));
			// User data arrives as a raw byte block, so it uses a plain FirmwareCommand with a
			// byte array handler instead of a property update command.
			m_StatusCommands.Add(new FirmwareCommand(m_Command.UserData.CommandInfos.Getter(), OnPropertyChangedUserData));

			ReadFromUIElement();
		}

		// Read-Only Properties
		public string Name { get { return this.m_Name; } }
		public int Index { get { return this.m_Index; } }
		/// <summary>
		/// A missing value becomes 0 before the cast to the enum.
		/// </summary>
		private Command.RFID.Tag.DetectedParam Detected { get { return (Command.RFID.Tag.DetectedParam)(this.m_Detected.Value.GetValueOrDefault()); } }

		public bool IsDetected { get { return Property.GetBool(this.m_IsDetected.Value.GetValueOrDefault()); } }
		public bool IsUserDataRead { get { return Property.GetBool(this.m_IsUserDataRead.Value.GetValueOrDefault()); } }
		public bool IsTracked { get { return Property.GetBool(this.m_IsTracked.Value.GetValueOrDefault()); } }

		public string ProductId { get { return this.m_ProductId.Value; } }

		public string ProductType { get { return this.m_ProductType.Value; } }

		public Consumable.ConsumableType? ConsumableType { get { return m_ConsumableType; } }
		/// <summary>
		/// True only when a product type has resolved to a consumable type and a non-empty serial
		/// number is present.
		/// </summary>
		public bool HasConsumable { get { return (this.ConsumableType.HasValue && (!string.IsNullOrEmpty(this.ProductSerialNumber))); } }

		public string ConsumableNamePrefix
		{
			get
			{
				return this.m_ConsumableNamePrefix.Value;
			}
			set
			{
				// Null is stored as the empty string, so the property never holds null through
				// this setter.
				if (value == null) { value = Property.EmptyString; }
				this.m_ConsumableNamePrefix.Update(value);
			}
		}

		// Directly Updated Properties
		public string ProductTypeName
		{
			get
			{
				return (this.m_ProductTypeName.Value);
			}
		}

		public string ProductSerialNumber
		{
			get
			{
				return (this.m_ProductSerialNumber.Value);
			}
		}

		public string ProductLotNumber
		{
			get
			{
				return (this.m_ProductLotNumber.Value);
			}
		}

		public string ProductBestUsedByDate
		{
			get
			{
				return (this.m_ProductBestUsedByDate.Value);
			}
		}

		public int InjectionsNumber
		{
			get { return this.m_InjectionsNumber.Value.GetValueOrDefault(); }
			set
			{
				this.m_InjectionsNumber.Update(value);
				Log.PropertyChanged(Name, m_InjectionsNumber, CallerMethodName);
			}
		}

		public uint InjectionsVolume
		{
			// Reverses the unchecked cast in the setter. For example, 3,000,000,000 is stored as
			// -1,294,967,296 and read back as 3,000,000,000.
			get { return (uint)this.m_InjectionsVolume.Value.GetValueOrDefault(); }
			set
			{
				// The unchecked cast keeps values above int.MaxValue by wrapping them into
				// negative ints instead of throwing.
				this.m_InjectionsVolume.Update(unchecked((int)value));
				Log.PropertyChanged(Name, m_InjectionsVolume, CallerMethodName);
			}
		}

		public int? MaxPumpFlowRateSeen
		{
			get { return this.m_MaxPumpFlowRateSeen.Value; }
		}

		public int? MaxPumpPressureSeen
		{
			get { return this.m_MaxPumpPressureSeen.Value; }
		}

		public int? MaxTemperatureSeen
		{
			get { return this.m_MaxTemperatureSeen.Value; }
		}

		public byte[] UserData
		{
			get
			{
				return m_UserData;
			}
		}

		public bool IsUserDataStale
		{
			get
			{
				return Property.GetBool(this.m_IsUserDataStale.Value);
			}
			set
			{
				var boolNumber = Property.GetBoolNumber(value);
				this.m_IsUserDataStale.Update(boolNumber);
			}
		}

		public uint MinutesSinceDataStale
		{
			get
			{
				// A missing value reads as 0; the handler has already replaced int.MaxValue with
				// 0.
				return (uint)this.m_MinutesSinceDataStale.Value.GetValueOrDefault();
			}
		}

		/// <summary>
		/// Maps the two error flags to one status: both true gives ReadWriteError, only write gives
		/// WriteError, only read gives ReadError, neither gives Good. The result goes only to the
		/// matching Consumable; nothing is stored on the tag.
		/// </summary>
		public void SetReadWriteStatus(bool hasReadError, bool hasWriteError)
		{
			var rwst = DDK.IC.CDM.Consumable.ReadWriteStatusType.Good;
			if (hasReadError && hasWriteError)
			{
				rwst = DDK.IC.CDM.Consumable.ReadWriteStatusType.ReadWriteError;
			}
			else if (hasWriteError)
			{
				rwst = DDK.IC.CDM.Consumable.ReadWriteStatusType.WriteError;
			}
			else if (hasReadError)
			{
				rwst = DDK.IC.CDM.Consumable.ReadWriteStatusType.ReadError;
			}

			var consumable = GetConsumable();
			if (consumable != null)
			{
				consumable.UpdateReadWriteStatus(rwst);
			}
		}

		public uint FlowPaths
		{
			// A missing value reads as 0, meaning no flow paths set.
			get { return ((uint)this.m_FlowPaths.Value.GetValueOrDefault()); }
		}

		public string FlowPathsBinary
		{
			get { return (this.m_FlowPathsBinary.Value); }
		}

		public string InstrumentName
		{
			get { return this.m_InstrumentName.Value; }
		}

		public string GroupNames
		{
			get { return this.m_GroupNames.Value; }
		}

		public string ConductivityDeviceChannelName
		{
			get { return this.m_ConductivityDeviceChannelName.Value; }
		}

		public string TemperatureCompartmentName
		{
			get { return this.m_TemperatureCompartmentName.Value; }
		}

		public Command.RFID.Tag.TemperatureCompartmentParam TemperatureCompartment
		{
			get
			{
				return (Command.RFID.Tag.TemperatureCompartmentParam)
					(this.m_TemperatureCompartment.Value.GetValueOrDefault());
			}
		}

		// Arrays
		public IEnumerable<IFirmwareCommand> StatusCommands { get { return m_StatusCommands; } }

		/// <summary>
		/// Frame 1 is the method that reads this property, so it names the current method.
		/// </summary>
		private static string MethodName { get { return Log.GetMethodName(new StackFrame(1).GetMethod()); } }
		/// <summary>
		/// Frame 2 skips the current method and names the one that called it; it is used to record
		/// who triggered a change or a send.
		/// </summary>
		private static string CallerMethodName { get { return Log.GetMethodName(new StackFrame(2).GetMethod()); } }

		#region OnPropertyChangedEvents

		void OnPropertyChangedProductId(ushort commandId)
		{
			// Converts an all-'0' id to empty and writes it back only when cleaning changed the
			// stored value.
			string productId = GetTextFromZeroStringProperty(m_ProductId);
			if (m_ProductId.Value != productId)
			{
				m_ProductId.Update(productId);
			}
		}
		void OnPropertyChangedProductType(ushort commandId)
		{
			// Cleared first, so a product type that fails to parse leaves the tag with no
			// consumable type, and later forwarding stops.
			m_ConsumableType = null;
			string productType = GetTextFromZeroTerminatedStringProperty(m_ProductType);
			if (!string.IsNullOrEmpty(productType))
			{
				// Normalises short types to six characters. For example, "123" becomes "000123";
				// types of six or more characters are unchanged.
				productType = productType.PadLeft(6, '0');
			}
			m_ProductType.Update(productType);

			Consumable.ConsumableType consumableType;
			// Only the last character decides the type; on failure the type name and the
			// consumable name prefix are both cleared. On success the prefix is left unchanged.
			if (!TryGetConsumableType(productType, out consumableType, m_Audit))
			{
				m_ProductTypeName.Update(Property.EmptyString);
				this.ConsumableNamePrefix = Property.EmptyString;
				return;
			}

			string productTypeName = Consumable.GetTypeFullName(consumableType);
			m_ConsumableType = consumableType;
			m_ProductTypeName.Update(productTypeName);
		}
		void OnPropertyChangedProductSerialNumber(ushort commandId)
		{
			string serialNumber = GetTextFromZeroTerminatedStringProperty(m_ProductSerialNumber);
			m_ProductSerialNumber.Update(serialNumber);
		}
		void OnPropertyChangedLotNumber(ushort commandId)
		{
			// Same all-zeros cleanup as the product id, written back only when it changed.
			string lotNumber = GetTextFromZeroStringProperty(m_ProductLotNumber);
			if (m_ProductLotNumber.Value != lotNumber)
			{
				m_ProductLotNumber.Update(lotNumber);
			}
		}

		void OnPropertyChangedIsTracked(ushort commandId)
		{
			Log.PropertyChanged(Name, m_IsTracked);

			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }
			// Reads the value the update command has just stored, so the Consumable gets the
			// firmware's tracking state, not the requested one.
			bool isTracked = this.IsTracked;
			consumable.UpdateIsTracked(isTracked);
		}

		void OnPropertyChangedDetected(ushort commandId)
		{
			Log.PropertyChangedEnum(Name, m_Detected, Detected.ToString());

			// if Detected + UserDataRead then IsUserDataRead is on.
			bool isDetected = (Detected != Command.RFID.Tag.DetectedParam.NotDetected);
			bool isUserDataRead = (isDetected && Detected == Command.RFID.Tag.DetectedParam.DetectedAndUserDataRead);
			m_IsDetected.Update(Property.GetBoolNumber(isDetected));
			m_IsUserDataRead.Update(Property.GetBoolNumber(isUserDataRead));
			Log.PropertyChangedBool(Name, m_IsDetected);
			Log.PropertyChangedBool(Name, m_IsUserDataRead);

			Consumable consumable = this.GetConsumable();
			if (consumable == null) { return; }
			// Both flags go together so the Consumable sees a consistent detection state.
			consumable.UpdateIsDetected(isDetected, isUserDataRead);
		}

		void OnPropertyChangedInjectionsNumber(ushort commandId)
		{
			Log.PropertyChanged(Name, m_InjectionsNumber);
		}

		void OnPropertyChangedInjectionsVolume(ushort commandId)
		{
			Log.PropertyChanged(Name, m_InjectionsVolume);
		}

		void OnPropertyChangedMaxPumpFlowRateSeen(ushort commandId)
		{
			Log.PropertyChanged(Name, m_MaxPumpFlowRateSeen);
		}

		void OnPropertyChangedMaxPumpPressureSeen(ushort commandId)
		{
			Log.PropertyChanged(Name, m_MaxPumpPressureSeen);
		}

		void OnPropertyChangedMaxTemperatureSeen(ushort commandId)
		{
			Log.PropertyChanged(Name, m_MaxTemperatureSeen);
		}
		#endregion

		#region OnCommands
		/// <summary>
		/// Validates and copies a received user data block, then lets the matching Consumable read
		/// it through this tag. A null block is audited and ignored.
		/// </summary>
		void OnPropertyChangedUserData(byte[] value)
		{
			if (value == null)
			{
				var message = string.Format(CultureInfo.CurrentCulture,
					Properties.Message.TagReceivedInvalidUserDataNull, Index + 1);
				m_Audit.AuditMessage(AuditLevel.EventMessageError, message);
				return;
			}

			// Copies at most the buffer size. A 500-byte block copies 400 bytes, and a 300-byte
			// block copies 300 and leaves bytes 300 to 399 as before; both cases are audited.
			int length = Math.Min(value.Length, m_UserData.Length);
			if (length != UserDataLength)
			{
				string message = string.Format(CultureInfo.CurrentCulture,
					Properties.Message.TagReceivedInvalidUserDataSize, Index + 1, value.Length, m_UserData.Length);
				m_Audit.AuditMessage(AuditLevel.EventMessageError, message);
			}
			Array.Copy(value, m_UserData, length);
			Log.WriteLine(Name, "UserData Changed");

			var consumable = this.GetConsumable();
			if (consumable == null) { return; }
			// Passes the tag itself, so the Consumable reads the updated UserData buffer.
			consumable.UpdateUserData(this);
		}

		/// <summary>
		/// Debug-only check that traces the expected and received user data, as array literals, for
		/// two known simulated serial numbers. Calls to it are removed from builds without DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		static void PropertyChangedUserDataDEBUG(string productSerialNumber, byte[] userData)
		{
			byte[] testUserData;
			if (productSerialNumber == CDMEmulator.SimulatedConsumable.SN_161110266.ProductSerialNumber)
			{
				testUserData = CDMEmulator.SimulatedConsumable.SN_161110266.UserData;
			}
			else if (productSerialNumber == CDMEmulator.SimulatedConsumable.SN_170523278.ProductSerialNumber)
			{
				testUserData = CDMEmulator.SimulatedConsumable.SN_170523278.UserData;
			}
			else
			{
				return;
			}

			// A buffer of only zeros is skipped, so nothing is traced before real data has
			// arrived.
			bool isZeros = GetIsAllZeros(userData);
			if (isZeros) { return; }

			string expected = GetArrayDefinition(testUserData);
			string received = GetArrayDefinition(userData);

			Trace.WriteLine(string.Empty);
			Trace.WriteLine("Correct  " + expected);
			Trace.WriteLine("Received " + received);
			Trace.WriteLine(string.Empty);

			for (int i = 0; i < userData.Length; i++)
			{
				if (userData[i] != testUserData[i])
				{
					break;
				}
			}

			Trace.WriteLine(string.Empty);
		}

		/// <summary>
		/// Null and empty arrays count as all zeros; otherwise the loop stops at the first non-zero
		/// byte and returns false.
		/// </summary>
		static bool GetIsAllZeros(byte[] userData)
		{
			bool isZero = true;
			if (userData == null) { return isZero; }
			if (userData.Length == 0) { return isZero; }
			foreach (byte value in userData)
			{
				isZero = (value == 0);
				if (!isZero)
				{
					break;
				}
			}
			return isZero;
		}

		/// <summary>
		/// Formats bytes as a C# array literal with two lowercase hex digits each. For example,
		/// bytes 10 and 255 give "byte[] userData = { 0x0a, 0xff };".
		/// </summary>
		static string GetArrayDefinition(byte[] data)
		{
			var messageBuilder = new StringBuilder();
			foreach (byte value in data)
			{
				if (messageBuilder.Length != 0) { messageBuilder.Append(", "); }
				messageBuilder.Append("0x" + value.ToString("x2"));
			}
			string message = "byte[] userData = { " + messageBuilder.ToString() + " };";
			return message;
		}

		/// <summary>
		/// Handler of the TrackEnable device command. It sends no instrument name and no groups, so
		/// only the track flag changes and the stored instrument name is kept. Errors are audited,
		/// not rethrown.
		/// </summary>
		void OnCommandTrackEnable(CommandEventArgs args)
		{
			try
			{
				this.SendCommandTrackEnable(true, null, null, Command.RFID.Tag.TemperatureCompartmentParam.None);
			}
			catch (Exception ex)
			{
				m_Audit.AuditMessage(
					AuditLevel.EventMessageError, string.Format(CultureInfo.CurrentCulture,
					Properties.Message.CommandError,
					args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Handler of the TrackDisable device command; errors are audited with the command name.
		/// </summary>
		void OnCommandTrackDisable(CommandEventArgs args)
		{
			try
			{
				this.SendCommandTrackEnable(false, null, null, Command.RFID.Tag.TemperatureCompartmentParam.None); // Also clears m_InstrumentName
			}
			catch (Exception ex)
			{
				m_Audit.AuditMessage(
					AuditLevel.EventMessageError, string.Format(CultureInfo.CurrentCulture,
					Properties.Message.CommandError,
					args.Command.Name, ex.Message));
			}
		}

		/// <summary>
		/// Disables tracking and then queues a flow paths value of 0, so both setters are sent in
		/// that order.
		/// </summary>
		public void TrackDisable()
		{
			Log.WriteLine(this.Name, "Set Tracked = False " + ProductTypeName +
				": Serial Number \"" + ProductSerialNumber + "\" - Called by " + CallerMethodName);

			SendCommandTrackEnable(false, null, null, Command.RFID.Tag.TemperatureCompartmentParam.None);

			var flowPaths = (uint)0;
			SendCommandSetFlowPaths(flowPaths);
		}

		/// <summary>
		/// Queues the track setter and updates the local mirrors. Enabling keeps the old instrument
		/// name unless a non-empty one is given, and disabling always clears it. The group,
		/// temperature compartment and conductivity values are applied only when groups is
		/// non-null. Finally, every affected instrument has its flow paths and approvals cleared.
		/// </summary>
		public void SendCommandTrackEnable(bool isTracked, string instrumentName,
			IList<string> groups = null, Command.RFID.Tag.TemperatureCompartmentParam tc = Command.RFID.Tag.TemperatureCompartmentParam.None,
			string tcName = null, string cdName = null)
		{
			Log.SendCommand(this.Name, "TrackEnable Tracked = " + isTracked.ToString() + " instrument \"" + instrumentName +
				"\", " + this.ProductTypeName +
				": Serial Number \"" + ProductSerialNumber +
				"\", IsDetected = " + IsDetected +
				", IsTracked = " + IsTracked, CallerMethodName);

			var trackEnableValue = Property.GetBoolNumber(isTracked);
			m_Communication.AddCommand(m_Command.Track.CommandInfos.Setter(), trackEnableValue);

			if (isTracked)
			{
				if (!string.IsNullOrEmpty(instrumentName))
				{
					SetInstrumentName(instrumentName);
				}
			}
			else
			{
				SetInstrumentName(Property.EmptyString);
			}

			// A null groups list means "leave groups, compartment and conductivity as they are".
			// An empty list still clears the group names.
			if (groups != null)
			{
				SetGroupNames(groups);
				SetTemperatureCompartment(tc, tcName);
				SetConductivityDeviceChannelName(cdName);
			}

			// The list is built first because the Where is lazy. ContainsApprovedTag is evaluated
			// before any instrument's approvals are cleared, so the set of instruments does not
			// change during the loop.
			var destInstruments = new List<Instrument>(
				m_Instruments.Where(item => ((item.Name == instrumentName) || (item.ContainsApprovedTag(this)))));

			foreach (var instrument in destInstruments)
			{
				instrument.FlowPathsClear(false);
				instrument.SetConsumablesApproved(false, true);
			}

			UpdateUIElement();
		}
		#endregion

		void UpdateUIElement()
		{
		}

		#region XDocument Methods
		public void ReadFromUIElement()
		{
		}
		#endregion

		/// <summary>
		/// Returns null when no consumable type is known or no consumable of that type has TagIndex
		/// equal to Index.
		/// </summary>
		Consumable GetConsumable()
		{
			if (!this.m_ConsumableType.HasValue) { return null; }

			Consumable.ConsumableType consumableType = this.m_ConsumableType.GetValueOrDefault();
			IEnumerable<Consumable> consumables = this.m_ConsumablesByType[consumableType];
			Consumable consumable = consumables.FirstOrDefault(
				item => { int? ii = item.TagIndex; int jj = this.Index; return (ii.GetValueOrDefault() == jj) && (ii != null); });
			return consumable;
		}

		/// <summary>
		/// Takes the last character of the product type as the consumable type number. For example,
		/// "000123" gives 3, which succeeds only if the enum defines 3. It fails on empty input, on
		/// a non-digit last character, or on an undefined value.
		/// </summary>
		public static bool TryGetConsumableType(string productType, out Consumable.ConsumableType consumableType, IAudit audit = null)
		{
			// On failure, the out value is -1 cast to the enum, so callers must check the return
			// value.
			consumableType = (Consumable.ConsumableType)(-1);
			if (string.IsNullOrEmpty(productType))
			{
				return false;
			}

			string consumableTypeDigit = productType.Substring(productType.Length - 1, 1);
			int consumableTypeValue;
			if (!int.TryParse(consumableTypeDigit,
				NumberStyles.Any, CultureInfo.InvariantCulture, out consumableTypeValue))
			{
				string message = "Product's Type \"" + productType + "\" Consumable Type character '" +
					consumableTypeDigit + "' is not a number";
				Log.WriteLine("RFID Tag", message);
				return false;
			}

			if (!Enum.IsDefined(typeof(Consumable.ConsumableType), consumableTypeValue))
			{
				string message = "Product's Type \"" + productType + "\" Consumable Type number " +
					consumableTypeValue + " is not defined in enumeration " + typeof(Consumable.ConsumableType).FullName;
				Log.WriteLine("RFID Tag", message);
				return false;
			}

			consumableType = (Consumable.ConsumableType)consumableTypeValue;
			return true;
		}

		/// <summary>
		/// Same as simulating user data read set to true, under the same guards.
		/// </summary>
		public void SimulateConsumableApproved()
		{
			SimulateConsumableIsUserDataRead(true);
		}

		/// <summary>
		/// Changes the detection state locally, without any firmware command, then runs the normal
		/// detection handler. Nothing changes when there is no consumable, the state already
		/// matches, the consumable is not detected, or setting true on an untracked consumable.
		/// </summary>
		public void SimulateConsumableIsUserDataRead(bool isUserDataRead)
		{
			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }

			if (this.IsUserDataRead == isUserDataRead) { return; }
			if (!consumable.IsDetected) { return; }
			if (isUserDataRead && (!consumable.IsTracked)) { return; }

			var detected = (isUserDataRead) ? Command.RFID.Tag.DetectedParam.DetectedAndUserDataRead : Command.RFID.Tag.DetectedParam.Detected;
			m_Detected.Update((int)detected);
			// The handler needs a command id, so the detected getter's id is passed as if the
			// firmware had answered.
			ushort commandId = this.m_Command.Detected.Getter().CommandId;
			this.OnPropertyChangedDetected(commandId);
		}

		/// <summary>
		/// Null becomes empty, and the name is stored on the tag even when there is no matching
		/// Consumable.
		/// </summary>
		public void SetInstrumentName(string value)
		{
			if (value == null) { value = Property.EmptyString; }
			m_InstrumentName.Update(value);

			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }
			consumable.SetInstrumentName(value);
		}
		/// <summary>
		/// Joins non-empty names with ", " and skips null or empty entries. For example, {"A", "",
		/// "B"} gives "A, B"; a null or empty list gives the empty string.
		/// </summary>
		static string GetGroupNames(IList<string> groups)
		{
			if ((groups == null) || (groups.Count == 0)) { return Property.EmptyString; }

			var builder = new StringBuilder();
			foreach (string groupName in groups)
			{
				if (!string.IsNullOrEmpty(groupName))
				{
					if (builder.Length > 0) { builder.Append(GroupsNameSeparator + " "); }
					builder.Append(groupName);
				}
			}
			string groupNames = builder.ToString();
			return groupNames;
		}
		public void SetGroupNames(IList<string> groups)
		{
			string groupNames = GetGroupNames(groups);
			SetGroupNames(groupNames);
		}
		/// <summary>
		/// Stores the joined string as given and forwards it to the matching Consumable, if there
		/// is one.
		/// </summary>
		public void SetGroupNames(string groupNames)
		{
			m_GroupNames.Update(groupNames);

			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }
			consumable.SetGroupNames(groupNames);
		}
		/// <summary>
		/// Null becomes empty before it is stored and forwarded.
		/// </summary>
		public void SetConductivityDeviceChannelName(string cdName)
		{
			if (cdName == null) { cdName = Property.EmptyString; }
			m_ConductivityDeviceChannelName.Update(cdName);

			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }
			consumable.SetConductivityDeviceChannelName(cdName);
		}
		/// <summary>
		/// Clears the name when the compartment enum value is 0, queues the compartment setter at
		/// once, then stores the name and forwards it through the string overload.
		/// </summary>
		public void SetTemperatureCompartment(Command.RFID.Tag.TemperatureCompartmentParam tc, string tcName)
		{
			if (tcName == null || tc == 0) { tcName = Property.EmptyString; }
			m_TemperatureCompartmentName.Update(tcName);

			Log.SendCommand(this.Name, "SetTemperatureCompartment " + tc + ", " + tcName, CallerMethodName);

			// Write the value to the instrument immediately even before it is approved
			m_Communication.AddCommand(m_Command.TemperatureCompartment.Setter(), (uint)tc);

			SetTemperatureCompartment(tcName);
		}
		/// <summary>
		/// Updates only the name and the Consumable; no firmware command is sent here.
		/// </summary>
		public void SetTemperatureCompartment(string tcName)
		{
			if (tcName == null) { tcName = Property.EmptyString; }
			m_TemperatureCompartmentName.Update(tcName);

			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }
			consumable.SetTemperatureCompartment(tcName);
		}
		void OnPropertyChangedTemperatureCompartment(ushort commandId)
		{
			Log.PropertyChangedEnum(Name, m_TemperatureCompartment, this.TemperatureCompartment.ToString(), MethodName);
		}
		/// <summary>
		/// Refreshes the 32-bit text form, logs both forms, and forwards the numeric mask to the
		/// matching Consumable.
		/// </summary>
		void OnPropertyChangedFlowPaths(ushort commandId)
		{
			uint flowPaths = this.FlowPaths;

			var flowPathsBinary = Property.GetBinaryDisplayText(flowPaths, 32);
			m_FlowPathsBinary.Update(flowPathsBinary);
			Log.PropertyChangedBinary(Name, this.m_FlowPaths.Name, flowPaths, flowPathsBinary);

			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }
			consumable.SetFlowPaths(flowPaths);
		}

		/// <summary>
		/// Only queues the setter. m_FlowPaths changes when the firmware reports the new value back
		/// through the status command.
		/// </summary>
		public void SendCommandSetFlowPaths(uint value)
		{
			string flowPathsBinary = Property.GetBinaryDisplayText(value, 32);
			Log.SendCommand(this.Name, "SetFlowPaths " + value.ToString(CultureInfo.InvariantCulture) +
				" = " + flowPathsBinary, CallerMethodName);

			// Write the value to the instrument immediately even before it is approved
			m_Communication.AddCommand(m_Command.FlowPaths.Setter(), value);
		}


		/// <summary>
		/// Treats the firmware value int.MaxValue as 0 and writes the 0 back, so the property and
		/// the Consumable both see 0, not int.MaxValue.
		/// </summary>
		void OnPropertyChangedMinutesSinceDataStale(ushort commandId)
		{
			int lifetime = m_MinutesSinceDataStale.Value.GetValueOrDefault();

			// "Unknown" means there is no data on the RfidTag so treat it as "NO TIMEOUT"
			if (lifetime == int.MaxValue)
			{
				lifetime = 0;
				m_MinutesSinceDataStale.Update(lifetime);
			}

			Log.PropertyChanged(Name, m_MinutesSinceDataStale);

			Consumable consumable = GetConsumable();
			if (consumable == null) { return; }
			consumable.SetMinutesSinceDataStale(lifetime);
		}

		/// <summary>
		/// Maps null and all-'0' strings to empty. For example, "0000" becomes empty, while "0010"
		/// is kept.
		/// </summary>
		static string GetTextFromZeroStringProperty(IStringProperty property)
		{
			// Convert strings of all 0s to empty strings
			if (property == null) { throw new ArgumentNullException("property"); }

			string text = property.Value;
			if (!string.IsNullOrEmpty(text))
			{
				bool isAllZeros = text.All(ch => ch == '0');
				if (isAllZeros)
				{
					text = Property.EmptyString;
				}
			}
			if (text == null) { text = Property.EmptyString; }
			return (text);
		}

		/// <summary>
		/// Removes every NUL character, not only trailing ones, trims whitespace, and turns a
		/// single "0" into empty. For example, "AB\0\0" gives "AB", while "00" is kept.
		/// </summary>
		static string GetTextFromZeroTerminatedStringProperty(IStringProperty property)
		{
			if (property == null) { throw new ArgumentNullException("property"); }

			string text = property.Value;
			if (!string.IsNullOrEmpty(text))
			{
				text = text.Replace("\0", string.Empty);
				if (!string.IsNullOrEmpty(text)) { text = text.Trim(); }
				if (text == "0") { text = string.Empty; }
			}
			if (text == null) { text = string.Empty; }
			return (text);
		}

		/// <summary>
		/// One-based, at least two digits. For example, index 0 gives "Tag_01", index 9 gives
		/// "Tag_10", and index 100 gives "Tag_101".
		/// </summary>
		public static string GetName(int tagIndex)
		{
			string number = (tagIndex + 1).ToString("D2", CultureInfo.InvariantCulture);
			return "Tag_" + number;
		}

		string GetNamePrefix()
		{
			return GetName(Index) + "_";
		}

		string GetPropertyName(string propertyName)
		{
			return (GetNamePrefix() + propertyName);
		}

		/// <summary>
		/// Builds a multi-line diagnostic text, or the empty string when no consumable type is
		/// known. Null string fields print as empty or "Null", and missing numbers print as "Null".
		/// </summary>
		public string GetInfo()
		{
			if (!this.ConsumableType.HasValue) { return string.Empty; }

			string text =
				"Consumable     " + (ProductTypeName == null ? string.Empty : ProductTypeName) + Environment.NewLine +

				"ProductType  = " + (m_ProductType.Value == null ? string.Empty : "\"" + ProductType + "\"") + Environment.NewLine +
				"SerialNumber = " + (m_ProductSerialNumber.Value == null ?
				string.Empty : "\"" + ProductSerialNumber + "\"") + ", " +
				(m_ProductId.Value == null ? string.Empty : "ProductId = \"" + ProductId + "\", ") +
				(m_ProductLotNumber.Value == null ?
				string.Empty : "LotNumber = \"" + ProductLotNumber + "\"") + Environment.NewLine +

				Environment.NewLine +

				"IsDetected          = " + IsDetected +
				", IsTracked           = " + IsTracked +
				", IsUserDataRead      = " + IsUserDataRead +
				", InstrumentName      = " + InstrumentName + Environment.NewLine +

				Environment.NewLine +

				"BestUsedDate        = " +
				(m_ProductBestUsedByDate.Value == null ? "Null" : "\"" + ProductBestUsedByDate + "\"") + Environment.NewLine +
				"InjectionsNumber    = " + (!m_InjectionsNumber.Value.HasValue ? "Null" : InjectionsNumber.ToString()) + Environment.NewLine +
				"InjectionsVolume    = " +	(!m_InjectionsVolume.Value.HasValue ? "Null" : InjectionsVolume.ToString()) + Environment.NewLine +
				"MaxPumpFlowRateSeen = " + (!m_MaxPumpFlowRateSeen.Value.HasValue ? "Null" : MaxPumpFlowRateSeen.ToString()) + Environment.NewLine +
				"MaxPumpPressureSeen = " + (!m_MaxPumpPressureSeen.Value.HasValue ? "Null" : MaxPumpPressureSeen.ToString()) + Environment.NewLine +
				"MaxTemperatureSeen  = " + (!m_MaxTemperatureSeen.Value.HasValue ? "Null" : MaxTemperatureSeen.ToString()) + Environment.NewLine +
				Environment.NewLine;

			return text;
		}
	}
}
