/*
 * Defines the two concrete compartments, which differ only in fixed name, command set and
 * compartment kind. It also defines a collection that creates one of each on the shared driver
 * objects.
 */
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.Symbols;
using static Mivotor.Torrerix.DDK.IC.CDM.Command;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
	internal class ColumnHeater : TemperatureCompartment
	{
		public ColumnHeater(ICDMDriver driver, IAudit audit, CommonV2.Communication.ICommunication communication, IDDK ddk, IDevice device)
		  : base(driver, audit, communication, ddk, device, fixedName: "TC_Column", commands: TC_ColumnHeater, compartment: RFID.Tag.TemperatureCompartmentParam.ColumnHeater)
		{
		}
	}

	internal class DetectorThermalCompartment : TemperatureCompartment
	{
		public DetectorThermalCompartment(ICDMDriver driver, IAudit audit, CommonV2.Communication.ICommunication communication, IDDK ddk, IDevice device)
		  : base(driver, audit, communication, ddk, device, fixedName: "TC_Detector", commands: TC_Detector, compartment: RFID.Tag.TemperatureCompartmentParam.Detector)
		{
		}
	}

	/// <summary>
	/// Adds the column heater before the detector compartment and keeps typed references, so
	/// callers can reach each one without searching the collection.
	/// </summary>
	internal class TemperatureCompartments : MonitoredDevices<TemperatureCompartment>
	{
		private readonly ColumnHeater m_ColumnHeater;
		private readonly DetectorThermalCompartment m_Detector;

		public TemperatureCompartments(ICDMDriver driver, IAudit audit, CommonV2.Communication.ICommunication communication, IDDK ddk, IDevice device)
		{
			m_ColumnHeater = new ColumnHeater(driver, audit, communication, ddk, device);
			m_Detector = new DetectorThermalCompartment(driver, audit, communication, ddk, device);

			Add(m_ColumnHeater);
			Add(m_Detector);
		}

		public ColumnHeater ColumnHeater { get { return m_ColumnHeater; } }
		public DetectorThermalCompartment Detector { get { return m_Detector; } }
	}
}
