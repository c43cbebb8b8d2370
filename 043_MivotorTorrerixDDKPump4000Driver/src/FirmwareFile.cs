/*
 * Holds a firmware file's name and version, set only by the constructor with no setters.
 */
using System;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  public class FirmwareFile
  {
    public FirmwareFile( string name, string version )
    {
      this.m_Name = name;
      this.m_Version = version;
    }

    public string Name
    {
      get => m_Name;
    }

    public string Version
    {
       get => m_Version;
    }

    public string DisplayName
    {
       // Joins both parts, so "A" and "1.2" give "A, Version: 1.2"; a null part becomes empty
       // text.
       get => m_Name + ", Version: " + m_Version;
    }

    #region Member variables

    private string m_Name;
    private string m_Version;

    #endregion
  }
}
