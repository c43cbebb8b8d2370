namespace Mivotor.Torrerix.Common.Services
{
    /// <summary>
    /// The account a Windows service of the product runs under. The callers name the two kinds in
    /// three ways (the service dialog: DefaultAccount/DomainAccount, its presenters and the data-vault
    /// manager: LocalSystem/NonSystemUser/CustomUser); each name is the same value.
    /// </summary>
    public enum ServiceAccountType
    {
        LocalSystem = 0,
        DefaultAccount = LocalSystem,
        NonSystemUser = 1,
        DomainAccount = NonSystemUser,
        CustomUser = NonSystemUser
    }

    /// <summary>
    /// The base of the views that a presenter drives.
    /// </summary>
    public interface IView
    {
    }
}
