namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System.Collections.Generic;
  using System.Xml.Serialization;

  /// <summary>
  /// Defines the implementation to handle the Virtual mode files
  /// </summary>
  [XmlRoot]
  public class VirtualModeFiles
  {
    /// <summary>
    /// List of all filenames that are available. have to be converted to list<string> as no inheritance is allowed for c++ bindings;
    /// </summary>
    public List<string> FileNames;
  }
}
