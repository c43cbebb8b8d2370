namespace Brimerel.Vanquish.VFLD.ConfigHelper
{
  using System.Xml.Serialization;

  /// <summary>
  /// Class holding bool value to ensure list of devices is updated if download was sucessfull.
  /// </summary>
  [XmlRoot]
  public class FimwareDownloadResult
  {
    /// <summary>
    /// Gets or sets a value indicating whether [download started].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [download started]; otherwise, <c>false</c>.
    /// </value>
    public bool DownloadStarted { get; set; }
  }
}
