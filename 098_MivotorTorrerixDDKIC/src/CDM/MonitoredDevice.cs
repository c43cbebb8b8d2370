/*
 * Adds a typed firmware command set to the monitored-device base. The constructor passes driver,
 * audit, communication, DDK, device, fixed name and prefix flag to MonitoredDeviceBase, which
 * checks them and creates the Name and InstrumentName properties. It then refuses a null command
 * set and keeps it in Commands, from which subclasses build their firmware commands.
 */
namespace Mivotor.Torrerix.DDK.IC.CDM
{
    using Mivotor.Torrerix.DDK.IC.CommonV2;
    using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
    using Mivotor.Torrerix.Symbols;

    /// <summary>
    /// Monitored device is a monitored device base which also contains the firmware commands of the device.
    /// </summary>
    internal abstract class MonitoredDevice<T> : MonitoredDeviceBase where T : Command.MonitoredDeviceCommands
    {
        #region Fields

        public readonly T Commands;
 
        #endregion

        #region Constructor
        protected MonitoredDevice(ICDMDriver driver,
                                    IAudit audit,
                                    ICommunication communication,
                                    IDDK ddk,
                                    IDevice device,
                                    string fixedName,
                                    T commands,
                                    bool addDevicePropertiesPrefix = true)
            : base(driver,
                   audit,
                   communication,
                   ddk,
                   device,
                   fixedName,
                   addDevicePropertiesPrefix)
        {
            // This check runs only after the base constructor has already created the Name and
            // InstrumentName properties.
            if (commands == null)
            {
                throw new System.ArgumentNullException("commands");
            }

            Commands = commands;
        }
        #endregion
    }
}
