using System;

namespace ModuleCommunication
{
  /// <summary>
  /// This attribute is used to map the content in a current data set with the member data in a DataSet instance.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class StatusAttribute : Attribute
  {
    /// <summary>
    /// AllowMultiple lets one class carry several ids. The id is stored as given, and null is not
    /// rejected.
    /// </summary>
    private string m_internalId;
    /// <summary>
    /// Exposes the private <see cref="m_internalId">m_internalId</see> member via
    /// a public <see cref="InternalId">InternalId</see> property
    /// </summary>
    public string InternalId
    {
      get { return m_internalId; }
    }

    /// <summary>
    /// Creates an instance of the Status Attribute class.
    /// </summary>
    /// <param name="internalId">The internal status id sent to and from the module</param>
    public StatusAttribute(string internalId)
    {
      m_internalId = internalId;
    }
  }
}
