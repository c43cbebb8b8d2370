namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  /// <summary>
  /// defines the data to hold all devices inside a list;
  /// </summary>
  [XmlRoot]
  public class HardwareList
  {
    /// <summary>
    /// List of all discovered hardware modules
    /// </summary>
    public List<Hardware> Devices;
  }

  /// <summary>
  /// Data about hardware.
  /// </summary>
  public class Hardware
  {
    #region Fields

    /// <summary>
    /// The id fixed in the firmware which identifies the module.
    /// </summary>
    private string m_Address;

    /// <summary>
    /// The ip address the module is bound to.
    /// </summary>
    private string m_Ethernet;

    /// <summary>
    /// The serial number of the module.
    /// </summary>
    private string m_SerialNumber;

    /// <summary>
    /// Defines a specific name for a module.
    /// </summary>
    private string m_ServerName;

    /// <summary>
    /// Defines the module type (VF-XX-XX)
    /// </summary>
    private string m_ModuleType;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Hardware"/> class.
    /// </summary>
    public Hardware()
    {
      // Empty strings rather than null, so Equals can call CompareTo on Address of a default-built
      // object, and XmlSerializer writes every element.
      this.m_Address = string.Empty;
      this.m_Ethernet = string.Empty;
      this.m_SerialNumber = string.Empty;
      this.m_ServerName = string.Empty;
      this.m_ModuleType = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Hardware"/> class.
    /// </summary>
    /// <param name="address">Defines the Module address.</param>
    /// <param name="ethernet">Defines the ip the module ìs attached to.</param>
    /// <param name="serialNumber">The serial number of the module.</param>
    /// <param name="serverName">Defines the module type name.</param>
    /// <param name="moduleType">Defines the module type.</param>
    public Hardware(string address, string ethernet, string serialNumber, string serverName, string moduleType)
    {
      // Arguments are stored as given, so null values are kept.
      m_Address = address;
      m_Ethernet = ethernet;
      m_SerialNumber = serialNumber;
      m_ServerName = serverName;
      m_ModuleType = moduleType;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the module address.
    /// </summary>
    public string Address { get => m_Address; set => m_Address = value; }

    /// <summary>
    /// Gets or sets the modules serial number.
    /// </summary>
    public string SerialNumber { get => m_SerialNumber; set => m_SerialNumber = value; }

    /// <summary>
    /// Gets or sets the name of the module type.
    /// </summary>
    public string ServerName { get => m_ServerName; set => m_ServerName = value; }

    /// <summary>
    /// Gets or sets the ip address.
    /// </summary>
    public string Ethernet { get => m_Ethernet; set => m_Ethernet = value; }

    /// <summary>
    /// Gets or sets the module type.
    /// </summary>
    public string ModuleType { get => m_ModuleType; set => m_ModuleType = value; }

    /// <summary>
    /// Gets the commercial name of the detector (always equal to module type)
    /// </summary>
    public string CommercialName
    {
      // There is no setter, so XmlSerializer does not write this property and it always follows
      // ModuleType.
      get { return m_ModuleType; }
    }


    #endregion

    #region Methods 

    /// <summary>
    /// overrides equal operator for getting keys
    /// </summary>
    /// <param name="obj">item to compare with</param>
    /// <returns>true if compares equal; else false.</returns>
    public override bool Equals(object obj)
    {
      bool eq = false;
      // Any object that is not a Hardware, including null, is never equal.
      Hardware other = obj as Hardware;
      if (other == null)
      {
        return false;
      }

      // Identity is the address alone. Two entries with the same Address but a different serial
      // number, IP or type compare equal. string.CompareTo uses the current culture.
      if (Address.CompareTo(other.Address) == 0)
      {
        eq = true;
      }
      return eq;
    }

    /// <summary>
    /// Get equality hash code.
    /// </summary>
    /// <returns>the resulting hash code.</returns>
    public override int GetHashCode()
    {
      return m_Address == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_Address);
    }

    #endregion
  }
}
