namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    /// <summary>
    /// The kind of program a user logs on to.
    /// </summary>
    public enum UserManagementApplicationType
    {
        None,
        AdminConsole,
        Torrerix,
        TorrerixConsole = Torrerix
    }
}
