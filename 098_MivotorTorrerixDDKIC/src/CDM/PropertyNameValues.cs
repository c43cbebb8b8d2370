/*
 * Keeps a device's named string properties as a list with unique names, and resolves a name to its
 * value while checking that value against device property data. Add and GetValue throw
 * ConsumablesConfigurationException, with a message from ConfigError that names the device, for
 * duplicate, missing or unresolvable entries.
 */
namespace Mivotor.Torrerix.DDK.IC.CDM
{
  using Mivotor.Torrerix.DDK.IC.CDM.Properties;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;

  internal class PropertyNameValues : List<PropertyNameValue>
  {
    public PropertyNameValues()
    {
    }

    public void Add(string deviceName, string name, string value)
    {
      if (String.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      if (String.IsNullOrEmpty(value))
      {
        throw new ArgumentNullException("value");
      }

      // Names are compared with ordinal, case-sensitive equality, so "Rate" and "rate" can both be
      // added, but a second "Rate" throws.
      if (this.Any(propertyNameValue => propertyNameValue.Name == name))
      {
        throw new ConsumablesConfigurationException(
          String.Format(CultureInfo.CurrentCulture, ConfigError.ProviderPropertyName, deviceName, name));
      }

      var item = new PropertyNameValue(name, value);
      // The argument is a PropertyNameValue, so this call goes to the inherited List overload and
      // does not recurse into this three-string method.
      this.Add(item);
    }

    /// <summary>
    /// Returns the first item whose Name equals name. It returns null when there is no match, which
    /// includes a null name.
    /// </summary>
    public PropertyNameValue GetItem(string name)
    {
      var item = this.FirstOrDefault(propertyNameValue => propertyNameValue.Name == name);

      return item;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="deviceProperty">The device property.</param>
    /// <param name="instrumentName">Name of the instrument.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="name">The name.</param>
    /// <exception cref="System.ArgumentNullException">
    /// deviceProperty
    /// or
    /// instrumentName
    /// or
    /// deviceName
    /// </exception>
    public string GetValue(DeviceProperty deviceProperty, string instrumentName, string deviceName, string name)
    {
      if (deviceProperty == null)
      {
        throw new ArgumentNullException("deviceProperty");
      }

      if (String.IsNullOrEmpty(instrumentName))
      {
        throw new ArgumentNullException("instrumentName");
      }

      if (String.IsNullOrEmpty(deviceName))
      {
        throw new ArgumentNullException("deviceName");
      }

      // name is not checked here, so a null or unknown name finds no item and leads to the
      // not-found exception below.
      var item = this.GetItem(name);
      if (item == null)
      {
        throw new ConsumablesConfigurationException(
          String.Format(CultureInfo.CurrentCulture, ConfigError.ProviderPropertyNameIsNotFound, deviceName, name));
      }

      var value = item.Value;

      if (String.IsNullOrEmpty(value))
      {
        throw new ConsumablesConfigurationException(
          String.Format(CultureInfo.CurrentCulture, ConfigError.ProviderPropertyHasNoValue, deviceName, name));
      }

      string result;
      // The stored value is looked up together with the instrument and device names. If that
      // lookup fails the method throws; otherwise it returns the stored value.
      if (!deviceProperty.TryGetValue(instrumentName, deviceName, value, out result))
      {
        throw new ConsumablesConfigurationException(
          String.Format(CultureInfo.CurrentCulture, ConfigError.DeviceOrPropertyIsNotFound, deviceName, value, instrumentName));
      }
      return value;
    }
  }
}
