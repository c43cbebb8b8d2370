/*
 * Exposes the cell heater's temperature calibration as device symbols: a user slope and offset,
 * their factory counterparts, and a date string for each of the four. Init must run before
 * anything else. It stores the driver, DDK and owning device, creates the eight properties with
 * their defaults, then creates the two calibrate commands and hooks their handlers. UpdateStatus
 * later refreshes the properties from the instrument by sending four read commands through one
 * shared buffer. The overridden Slope, Offset and date accessors are thin wrappers that read and
 * update those properties, and each command handler forwards to the driver's Calibrate with a
 * calibrate, a get and a set command id.
 */
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;

namespace Mivotor.Torrerix.ASE350Driver
{
	internal class CellHeaterCalibration : CalibrationBase
	{
		#region private members

		private IDDK m_DDK;
		private ASE350Device m_MainDevice;
		/// <summary>
		/// Owning device on which every property and command of this class is created.
		/// </summary>
		private IDevice m_Device;
		private ASE350Driver m_Driver;
		/// <summary>
		/// Prefix for every symbol name built here; set in Init, so the Create methods depend on
		/// Init having run first.
		/// </summary>
		private string m_DeviceName;

		private IDoubleProperty m_SlopeProperty;
		private IDoubleProperty m_FactorySlopeProperty;
		private IStringProperty m_SlopeDateProperty;
		private IStringProperty m_FactorySlopeDateProperty;

		private IDoubleProperty m_OffsetProperty;
		private IDoubleProperty m_FactoryOffsetProperty;
		private IStringProperty m_OffsetDateProperty;
		private IStringProperty m_FactoryOffsetDateProperty;

		private ICommand m_SlopeCommand;
		private ICommand m_OffsetCommand;

		#endregion

		#region constructor

		public CellHeaterCalibration()
		{
		}

		#endregion

		#region public methods

		public void Init(ASE350Driver driver, IDevice owner)
		{
			m_Driver = driver;
			m_DDK = driver.DDK;
			m_MainDevice = driver.MainDevice;
			m_Device = owner;
			// Changing this prefix renames all eight properties and both commands, since each name
			// is this prefix plus a suffix.
			m_DeviceName = Define.Cell + Define.Heater;

			// The Create calls fill the property and command fields that the accessors and
			// UpdateStatus dereference, so they must run before either is used.
			CreateSlopeSymbols();
			CreateOffsetSymbols();
			CreateSlopeDateSymbols();
			CreateOffsetDateSymbols();
			CreateCommands();
			// Handlers are attached only after CreateCommands, because m_SlopeCommand and
			// m_OffsetCommand are null until then.
			m_SlopeCommand.OnCommand += new CommandEventHandler(OnCalibrationSlopeCommand);
			m_OffsetCommand.OnCommand += new CommandEventHandler(OnCalibrationOffsetCommand);
		}

		internal void UpdateStatus()
		{
			// When disconnected or simulating nothing is read, so the properties keep their
			// creation defaults or the values from the last successful read.
			if (!m_MainDevice.IsDeviceConnected || m_Driver.SimulationMode)
				return;

			// One buffer is reused for all four reads; each successful SendCommand overwrites it
			// before BytesToStruct parses it.
			byte[] ReadBuffer = new byte[Define.BufferSize];
			CalibrationStruct calib = new CalibrationStruct();
			// Each read is independent: if one SendCommand returns false, only that value and its
			// date keep their previous contents and the remaining reads still run.
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellHeaterTemperatureSlope, ReadBuffer, Define.CalibrationStructureSize))
			{
				calib = ASE350Device.BytesToStruct<CalibrationStruct>(ReadBuffer);
				Slope = calib.Value;
				// The raw date field of the structure is turned into display text by the driver's
				// shared helper.
				SlopeDate = ASE350Driver.GetDateString(calib.date);
			}
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellHeaterTemperatureSlopeFactory, ReadBuffer, Define.CalibrationStructureSize))
			{
				calib = ASE350Device.BytesToStruct<CalibrationStruct>(ReadBuffer);
				FactorySlope = calib.Value;
				FactorySlopeDate = ASE350Driver.GetDateString(calib.date);
			}
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellHeaterTemperatureOffset, ReadBuffer, Define.CalibrationStructureSize))
			{
				calib = ASE350Device.BytesToStruct<CalibrationStruct>(ReadBuffer);
				Offset = calib.Value;
				OffsetDate = ASE350Driver.GetDateString(calib.date);
			}
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellHeaterTemperatureOffsetFactory, ReadBuffer, Define.CalibrationStructureSize))
			{
				calib = ASE350Device.BytesToStruct<CalibrationStruct>(ReadBuffer);
				FactoryOffset = calib.Value;
				FactoryOffsetDate = ASE350Driver.GetDateString(calib.date);
			}
		}
		#endregion

		#region properties

		/// <summary>
		/// Create Symbols for slope of calibration
		/// </summary>
		public override void CreateSlopeSymbols()
		{
			// Both slope properties share this one type, so they always have the same range and
			// decimal digits.
			ITypeDouble td = m_DDK.CreateDouble(Define.SlopeLowLimit, Define.SlopeHighLimit, Define.TemperatureSlopeDecimalDigits);

			m_SlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Slope, HelpId.CellHeaterSlope, td);
			m_FactorySlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Slope, HelpId.CellHeaterFactorySlope, td);

			m_SlopeProperty.AuditLevel = AuditLevel.Expert;
			m_FactorySlopeProperty.AuditLevel = AuditLevel.Expert;

			// Seeded with the default so the symbols hold a value before the first UpdateStatus.
			m_SlopeProperty.Update(Define.TemperatureSlopeDefault);
			m_FactorySlopeProperty.Update(Define.TemperatureSlopeDefault);
		}

		/// <summary>
		/// Create Symbols for Offset of calibration
		/// </summary>
		public override void CreateOffsetSymbols()
		{
			// Offsets are shown with one decimal digit, unlike slopes, which use a configurable
			// digit count.
			ITypeDouble td = m_DDK.CreateDouble(Define.OffsetLowLimit, Define.OffsetHighLimit, 1);
			m_OffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Offset, HelpId.CellHeaterOffset, td);
			m_FactoryOffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Offset, HelpId.CellHeaterFactoryOffset, td);
			m_OffsetProperty.AuditLevel = AuditLevel.Expert;
			m_FactoryOffsetProperty.AuditLevel = AuditLevel.Expert;
			m_OffsetProperty.Update(Define.OffsetDefault);
			m_FactoryOffsetProperty.Update(Define.OffsetDefault);
		}

		/// <summary>
		/// Create symbols for slope date
		/// </summary>
		public override void CreateSlopeDateSymbols()
		{
			// Dashes mark a date that has not yet been read; UpdateStatus replaces them with the
			// device's date string.
			ITypeString ts = m_DDK.CreateString(Define.BufferSize);

			string szPropertyName = Define.Slope + Define.Date;
			m_SlopeDateProperty = m_Device.CreateProperty(m_DeviceName + szPropertyName, HelpId.CellHeaterSlopeDate, ts);
			m_FactorySlopeDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + szPropertyName,
				HelpId.CellHeaterFactorySlopeDate, ts);
			m_SlopeDateProperty.AuditLevel = AuditLevel.Expert;
			m_SlopeDateProperty.Update(Define.Dashes);
			m_FactorySlopeDateProperty.AuditLevel = AuditLevel.Expert;
			m_FactorySlopeDateProperty.Update(Define.Dashes);
		}

		/// <summary>
		/// Create symbols for offset date
		/// </summary>
		public override void CreateOffsetDateSymbols()
		{
			ITypeString ts = m_DDK.CreateString(Define.BufferSize);

			string szPropertyName = Define.Offset + Define.Date;
			m_OffsetDateProperty = m_Device.CreateProperty(m_DeviceName + szPropertyName, HelpId.CellHeaterOffsetDate, ts);
			m_FactoryOffsetDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + szPropertyName,
				HelpId.CellHeaterFactoryOffsetDate, ts);
			m_OffsetDateProperty.AuditLevel = AuditLevel.Expert;
			m_OffsetDateProperty.Update(Define.Dashes);
			m_FactoryOffsetDateProperty.AuditLevel = AuditLevel.Expert;
			m_FactoryOffsetDateProperty.Update(Define.Dashes);
		}

		public override void CreateCommands()
		{
			// Command names put the Calibrate prefix before the device name and then the Slope or
			// Offset suffix, matching the property naming scheme.
			m_SlopeCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Slope, HelpId.CalibrateCellHeaterSlope);
			m_SlopeCommand.AuditLevel = AuditLevel.Debug;
			m_OffsetCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Offset, HelpId.CalibrateCellHeaterOffset);
			m_OffsetCommand.AuditLevel = AuditLevel.Debug;
		}

		public override double Slope
		{
			get
			{
				// The property value is nullable; an unset value reads as 0.0 rather than
				// throwing.
				return m_SlopeProperty.Value ?? 0.0;
			}
			set
			{
				m_SlopeProperty.Update(value);
			}
		}

		public override string SlopeDate
		{
			get
			{
				return m_SlopeDateProperty.Value;
			}
			set
			{
				m_SlopeDateProperty.Update(value);
			}
		}

		public override double FactorySlope
		{
			get
			{
				return m_FactorySlopeProperty.Value ?? 0.0;
			}
			set
			{
				m_FactorySlopeProperty.Update(value);
			}
		}

		public override string FactorySlopeDate
		{
			get
			{
				return m_FactorySlopeDateProperty.Value;
			}
			set
			{
				m_FactorySlopeDateProperty.Update(value);
			}
		}

		public override double Offset
		{
			get
			{
				return m_OffsetProperty.Value ?? 0.0;
			}
			set
			{
				m_OffsetProperty.Update(value);
			}
		}

		public override string OffsetDate
		{
			get
			{
				return m_OffsetDateProperty.Value;
			}
			set
			{
				m_OffsetDateProperty.Update(value);
			}
		}

		public override double FactoryOffset
		{
			get
			{
				return m_FactoryOffsetProperty.Value ?? 0.0;
			}
			set
			{
				m_FactoryOffsetProperty.Update(value);
			}
		}

		public override string FactoryOffsetDate
		{
			get
			{
				return m_FactoryOffsetDateProperty.Value;
			}
			set
			{
				m_FactoryOffsetDateProperty.Update(value);
			}
		}

		#endregion

		#region private methods

		private void OnCalibrationSlopeCommand(CommandEventArgs args)
		{
			// Passes the calibrate, read and write command ids for the heater slope; the driver's
			// Calibrate carries out the sequence.
			m_Driver.Calibrate(CommandId.CalibrateCellTemperatureSlope, CommandId.GetCellHeaterTemperatureSlope, CommandId.SetCellHeaterTemperatureSlope);
		}

		private void OnCalibrationOffsetCommand(CommandEventArgs args)
		{
			// Same pattern as the slope handler, using the heater offset command ids.
			m_Driver.Calibrate(CommandId.CalibrateCellTemperatureOffset, CommandId.GetCellHeaterTemperatureOffset, CommandId.SetCellHeaterTemperatureOffset);
		}

		#endregion

	}

}
