using System;
using static Brimerel.Vanquish.Utils.VanquishUtilities;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils.Controls
{
  /// <summary>
  /// Name and version pair for one firmware file, fixed at construction.
  /// </summary>
  public class FirmwareFile
  {
    public FirmwareFile(string name, string version)
    {
      this.m_Name = name;
      this.m_Version = version;
    }

    public string Name
    {
      get
      {
        return m_Name;
      }
    }

    public string Version
    {
      get
      {
        return m_Version;
      }
    }

    /// <summary>
    /// Used to display the fille name and version to the user in a combobox
    /// </summary>
    public override string ToString()
    {
      // The format receives {0} as Name and {1} as Version.
      return String.Format(Resources.FirmwareFileFormat, Name, Version);
    }

    private string m_Name;
    private string m_Version;
  }
}
