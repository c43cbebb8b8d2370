/*
 * Read-only adapter that shows a user-management identity to SDK callers as IIdentity, passing Id
 * and Name through to the wrapped adaptee.
 */
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;

namespace Brimerel.Torrerix.Sdk.UserManagement
{
  internal class Identity : AdapterItem<Mivotor.Torrerix.Common.UserManagement.Data.IIdentity>, IIdentity
  {
    public Identity(Mivotor.Torrerix.Common.UserManagement.Data.IIdentity adaptee)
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
  }
}
