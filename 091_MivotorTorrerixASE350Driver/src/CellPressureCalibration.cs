/*
 * Exposes the cell pressure sensor's calibration as device symbols: user and factory slope and
 * offset, each with a date string, plus a writable gauged pressure that serves as the reference
 * value for slope calibration. Init must run first. It creates the gauged pressure property in
 * PSI, then the eight calibration properties and the two commands, and it subscribes the command
 * and set-property handlers. The slope command accepts an optional gauged pressure parameter. Its
 * handler uses that parameter when present, also storing it in the property; otherwise it falls
 * back to the stored property, and it then calls the driver's Calibrate overload that takes a
 * reference pressure. UpdateStatus refreshes the eight values from the instrument.
 */
using System;
using System.Globalization;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;

namespace Mivotor.Torrerix.ASE350Driver
{
	internal class CellPressureCalibration : CalibrationBase
	{
		#region private members

		private IDDK m_DDK;
		private ASE350Device m_MainDevice;
		/// <summary>
		/// Owning device on which every property and command of this class is created.
		/// </summary>
		private IDevice m_Device;
		private ASE350Driver m_Driver;
		private string m_DeviceName;

		private IDoubleProperty m_GaugedPressureProperty;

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

		public CellPressureCalibration()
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
			m_DeviceName = Define.Cell + Define.Pressure;

			// Limits are passed by ref so CreatePressureType can hand back adjusted values; the
			// property is then seeded with whatever lowLimit holds after the call.
			double lowLimit = Define.PressureLowLimit;
			double highLimit = Define.PressureHighLimit;
			ITypeDouble td = m_Driver.CreatePressureType(ref lowLimit, ref highLimit,
				UnitConversion.PhysUnitEnum.PSI, Define.NumberOfDigitsOfPressureCalibration);
			m_GaugedPressureProperty = m_Device.CreateProperty(Define.Cell + Define.Gauged + Define.Pressure,
				HelpId.GaugedPressure, td);
			// Writeable so users can enter a reference pressure; such writes arrive in
			// OnSetProperty.
			m_GaugedPressureProperty.Writeable = true;
			m_GaugedPressureProperty.AuditLevel = AuditLevel.Debug;
			m_GaugedPressureProperty.Update(lowLimit);

			CreateSlopeSymbols();
			CreateOffsetSymbols();
			CreateSlopeDateSymbols();
			CreateOffsetDateSymbols();
			// CreateCommands must precede the handler hookups, since the command fields are null
			// until it runs.
			CreateCommands();
			m_SlopeCommand.OnCommand += new CommandEventHandler(OnCalibrationSlopeCommand);
			m_OffsetCommand.OnCommand += new CommandEventHandler(OnCalibrationOffsetCommand);
			// Subscribed last, after the property exists and has been given its initial value.
			m_GaugedPressureProperty.OnSetProperty += new SetPropertyEventHandler(OnSetProperty);
		}

		internal void UpdateStatus()
		{
			// Disconnected or simulating means no reads, so properties keep their defaults or last
			// successfully read values.
			if (!m_MainDevice.IsDeviceConnected || m_Driver.SimulationMode)
				return;

			// One buffer is shared by all four reads; a failed SendCommand leaves only its own
			// value and date unchanged and the other reads still run.
			byte[] ReadBuffer = new byte[Define.BufferSize];
			CalibrationStruct calib = new CalibrationStruct();
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellPressureSlope, ReadBuffer, Define.CalibrationStructureSize))
			{
				calib = ASE350Device.BytesToStruct<CalibrationStruct>(ReadBuffer);
				Slope = calib.Value;
				SlopeDate = ASE350Driver.GetDateString(calib.date);
			}
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellPressureSlopeFactory, ReadBuffer, Define.CalibrationStructureSize))
			{
				calib = ASE350Device.BytesToStruct<CalibrationStruct>(ReadBuffer);
				FactorySlope = calib.Value;
				FactorySlopeDate = ASE350Driver.GetDateString(calib.date);
			}
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellPressureOffset, ReadBuffer, Define.CalibrationStructureSize))
			{
				calib = ASE350Device.BytesToStruct<CalibrationStruct>(ReadBuffer);
				Offset = calib.Value;
				OffsetDate = ASE350Driver.GetDateString(calib.date);
			}
			if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellPressureOffsetFactory, ReadBuffer, Define.CalibrationStructureSize))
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
			// Slope and factory slope share this type, keeping their range and precision
			// identical.
			ITypeDouble td = m_DDK.CreateDouble(Define.SlopeLowLimit, Define.SlopeHighLimit,
				Define.CellPressureSlopeDecimalDigits);

			m_SlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Slope, HelpId.CellPressureSlope, td);
			m_FactorySlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Slope,
				HelpId.CellPressureFactorySlope, td);

			m_SlopeProperty.AuditLevel = AuditLevel.Expert;
			m_FactorySlopeProperty.AuditLevel = AuditLevel.Expert;

			m_SlopeProperty.Update(Define.CellPressureSlopeDefault);
			m_FactorySlopeProperty.Update(Define.CellPressureSlopeDefault);
		}

		/// <summary>
		/// Create Symbols for Offset of calibration
		/// </summary>
		public override void CreateOffsetSymbols()
		{
			// Cell pressure offsets have their own limits and defaults, with one decimal digit.
			ITypeDouble td = m_DDK.CreateDouble(Define.CellPressureOffsetLowLimit, Define.CellPressureOffsetHighLimit, 1);
			m_OffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Offset, HelpId.CellPressureOffset, td);
			m_FactoryOffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Offset, HelpId.CellPressureFactoryOffset, td);
			m_OffsetProperty.AuditLevel = AuditLevel.Expert;
			m_FactoryOffsetProperty.AuditLevel = AuditLevel.Expert;
			m_OffsetProperty.Update(Define.CellPressureOffsetDefault);
			m_FactoryOffsetProperty.Update(Define.CellPressureOffsetDefault);
		}

		/// <summary>
		/// Create symbols for slope date
		/// </summary>
		public override void CreateSlopeDateSymbols()
		{
			// Dashes stand for a date not yet read from the instrument.
			ITypeString ts = m_DDK.CreateString(Define.BufferSize);

			string szPropertyName = Define.Slope + Define.Date;
			m_SlopeDateProperty = m_Device.CreateProperty(m_DeviceName + szPropertyName, HelpId.CellPressureSlopeDate, ts);
			m_FactorySlopeDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + szPropertyName, HelpId.CellPressureFactorySlopeDate, ts);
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
			m_OffsetDateProperty = m_Device.CreateProperty(m_DeviceName + szPropertyName, HelpId.CellPressureOffsetDate, ts);
			m_FactoryOffsetDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + szPropertyName,
				HelpId.CellPressureFactoryOffsetDate, ts);
			m_OffsetDateProperty.AuditLevel = AuditLevel.Expert;
			m_OffsetDateProperty.Update(Define.Dashes);
			m_FactoryOffsetDateProperty.AuditLevel = AuditLevel.Expert;
			m_FactoryOffsetDateProperty.Update(Define.Dashes);
		}

		public override void CreateCommands()
		{
			m_SlopeCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Slope, HelpId.CalibrateCellPressureSlope);
			m_SlopeCommand.AuditLevel = AuditLevel.Debug;
			m_OffsetCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Offset, HelpId.CalibrateCellPressureOffset);
			m_OffsetCommand.AuditLevel = AuditLevel.Debug;

			// The parameter type is built from the plain Define limits through the overload
			// without ref arguments, and its unit is then named PSI explicitly.
			ITypeDouble td = m_Driver.CreatePressureType(Define.PressureLowLimit, Define.PressureHighLimit);
			IDoubleParameter gauged = m_SlopeCommand.AddParameter(Define.Gauged + Define.Pressure, HelpId.GaugedPressure, td);
			gauged.DataType.Unit = new UnitConversion().PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PSI);
			// Not required, so the slope command can run without it; the handler then uses the
			// stored gauged pressure property.
			gauged.Required = false;
			gauged.AuditLevel = AuditLevel.Debug;
		}

		public override double Slope
		{
			get
			{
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

		/// <summary>
		/// Handles writes to the gauged pressure only; other properties of the device are ignored
		/// here.
		/// </summary>
		private void OnSetProperty(SetPropertyEventArgs args)
		{
			try
			{
				if (args.Property == m_GaugedPressureProperty)
				{
					// The incoming value is converted with the device helper before being stored.
					m_GaugedPressureProperty.Update(ASE350Device.GetFloatValue(args));
				}
			}
			catch (Exception ex)
			{
				string ErrorMessage = string.Format(CultureInfo.CurrentCulture,
					"CellPressureCalibration: OnSetProperty: {0}", ex.Message);
				// Any conversion or update failure is reported as an error audit message instead
				// of propagating, and the property keeps its previous value.
				m_MainDevice.AuditMessage(AuditLevel.Error, ErrorMessage);
			}
		}

		private void OnCalibrationSlopeCommand(CommandEventArgs args)
		{
			// Looks the parameter up by its name; the as-cast yields null when no value is
			// returned or it is not a double parameter value.
			IDoubleParameterValue gaugedPressureParameter = args.ParameterValue(m_SlopeCommand.FindParameter(Define.Gauged + Define.Pressure)) as IDoubleParameterValue;
			float gaugedPressure;
			if (gaugedPressureParameter != null)
			{
				// Requirement of USUP1177.7 - Allow the user to change the value of the "Cell Gauged Pressure" at any time.
				// If user changed the value of the "Cell Gauged Pressure" as output, this change will assert the new value to the instrument immediately. 
				gaugedPressure = (float)gaugedPressureParameter.Value;
				// Storing the parameter in the property lets later slope calibrations that omit
				// the parameter reuse this value.
				m_GaugedPressureProperty.Update(gaugedPressure);
			}
			else
				// if the parameter was not visible as output, it means that the user didn't change the value of the "Cell Gauged Pressure" since the last time the instrument was asserted.
				gaugedPressure = (float)m_GaugedPressureProperty.Value;
			// Example: if the user passes 100 as the parameter, 100 becomes the stored gauged
			// pressure and is also the reference passed to Calibrate, followed by the slope
			// calibrate, read and write ids.
			m_Driver.Calibrate(gaugedPressure, CommandId.CalibrateCellPressureSlope,
				CommandId.GetCellPressureSlope, CommandId.SetCellPressureSlope);
		}

		private void OnCalibrationOffsetCommand(CommandEventArgs args)
		{
			// The offset calibration takes no reference pressure and uses the overload without
			// one.
			m_Driver.Calibrate(CommandId.CalibrateCellPressureOffset,
				CommandId.GetCellPressureOffset, CommandId.SetCellPressureOffset);
		}

		#endregion
	}
}
