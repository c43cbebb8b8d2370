/*
 * Bundles a device name, an optional linked device name and that device's property list into one
 * immutable object.
 */
namespace Mivotor.Torrerix.DDK.IC.CDM
{
  using System;

  internal class Provider
  {
    public string DeviceName { get; private set; }

    public string LinkedDeviceName { get; private set; }

    public PropertyNameValues Properties { get; private set; }

    public Provider(string deviceName, string linkedDeviceName, PropertyNameValues properties)
    {

      if (String.IsNullOrEmpty(deviceName))
      {
        throw new ArgumentNullException("deviceName");
      }

      if (properties == null)
      {
        throw new ArgumentNullException("properties");
      }

      // An empty list is treated as a configuration error rather than an argument error, so the
      // message names the device. linkedDeviceName is stored unchecked and may be null.
      if (properties.Count == 0)
      {
        throw new ConsumablesConfigurationException("Device " + deviceName + " properties description is not found");
      }

      DeviceName = deviceName;
      LinkedDeviceName = linkedDeviceName;
      this.Properties = properties;

    }
  }
}
