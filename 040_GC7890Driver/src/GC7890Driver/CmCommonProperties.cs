/*
 * Creates the read-only string properties a device exposes: firmware version, model number, serial
 * number and device type. Each is made through the parent device with a string type from
 * ddk.CreateString(48). Each is then set not writeable and given a complemented audit level.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace GC7890Driver
{
	class CmCommonProperties
	{
		#region StringPropertyID
		public enum StringPropertyID
		{
			FIRMWARE_VERSION,
			MODEL_NUMBER,
			SERIAL_NUMBER,
		}
		#endregion

        /// <summary>
        /// An id outside the three cases leaves symbol null. The method then returns null without
        /// setting audit level or writability.
        /// </summary>
        public static IStringProperty CreateStringProperty(IDDK ddk, IDevice parentDevice, StringPropertyID id)
		{
            IStringProperty symbol = null;

			switch (id)
			{
				case StringPropertyID.FIRMWARE_VERSION:
                    symbol = parentDevice.CreateProperty("FirmwareVersion",Properties.Resources.HID_FIRMWARE, ddk.CreateString(48));
					break;
				case StringPropertyID.MODEL_NUMBER:
                    symbol = parentDevice.CreateStandardProperty(StandardPropertyID.ModelNumber, ddk.CreateString(48));
					break;
				case StringPropertyID.SERIAL_NUMBER:
                    symbol = parentDevice.CreateStandardProperty(StandardPropertyID.SerialNumber, ddk.CreateString(48));
					break;
			}

            if (symbol != null)
            {
                symbol.AuditLevel = ~AuditLevel.All;
                symbol.Writeable = false;
            }

            return symbol;
		}

        /// <summary>
        /// The help text is HID_TYPE formatted with typeName. The audit level uses
        /// ~AuditLevel.Device rather than ~AuditLevel.All.
        /// </summary>
        public static IStringProperty CreateTypeProperty(IDDK ddk, IDevice parentDevice, string typeName)
        {
            IStringProperty symbol = null;

            symbol = parentDevice.CreateStandardProperty(StandardPropertyID.DeviceType, ddk.CreateString(48));

            if (symbol != null)
            {
                symbol.HelpText = string.Format(Properties.Resources.HID_TYPE, typeName);
                symbol.AuditLevel = ~AuditLevel.Device;
                symbol.Writeable = false;
            }

            return symbol;
        }
    }
}
