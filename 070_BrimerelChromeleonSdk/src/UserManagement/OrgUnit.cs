/*
 * Read-only adapter over a data-layer OrgUnit that reads Id, Name, Description and IsCommonOrgUnit
 * from the wrapped adaptee on each access. ToString prints all four as "Id: …, Name: …,
 * Description: …, IsCommonOrgUnit: True/False".
 */
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;

namespace Brimerel.Torrerix.Sdk.UserManagement
{
  internal class OrgUnit : AdapterItem<Mivotor.Torrerix.Common.UserManagement.Data.OrgUnit>, IOrgUnit
  {
    /// <summary>
    /// Constructor using the DA object.
    /// </summary>
    /// <param name="adaptee"></param>
    public OrgUnit(Mivotor.Torrerix.Common.UserManagement.Data.OrgUnit adaptee)
      : base(adaptee)
    {
    }

    public System.Guid Id
    {
      get { return Adaptee.Id; }
    }

    public string Name
    {
      get { return Adaptee.Name; }
    }

    public string Description
    {
      get { return Adaptee.Description; }
    }

    public bool IsCommonOrgUnit
    {
      get { return Adaptee.IsCommonOrgUnit; }
    }

    public override string ToString()
    {
      return string.Format("Id: {0}, Name: {1}, Description: {2}, IsCommonOrgUnit: {3}", Id, Name, Description, IsCommonOrgUnit);
    }
  }
}
