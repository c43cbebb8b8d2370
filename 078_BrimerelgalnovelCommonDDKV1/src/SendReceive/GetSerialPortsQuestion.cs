/*
 * Serializable request that, when answered, fills in the serial port names present on the machine
 * running Answer.
 */
using System;
using System.IO.Ports;
using System.Linq;

namespace Brimerel.galnovel.CommonDDK.V1.SendReceive
{
	[Serializable]
	public class GetSerialPortsQuestion : IAnswerable
	{
		#region Answer Properties
		public string[] SerialPortNames { get; set; }
		#endregion
		#region Answer Method

		#region GetSerialPortNames ==========================================================================================
		public void Answer()
		{
			var ports = SerialPort.GetPortNames();
			// Sorted as strings, so COM10 comes before COM3.
			SerialPortNames = ports.OrderBy(item => item).ToArray();
		}
		#endregion
		#endregion
	}
}
