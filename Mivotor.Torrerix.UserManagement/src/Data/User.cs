using System;

namespace Mivotor.Torrerix.Common.UserManagement.Data
{
    /// <summary>
    /// A user known to user management.
    /// </summary>
    [Serializable]
    public sealed partial class User
    {
        public User(string name, string fullName)
        {
            Name = name;
            FullName = fullName;
        }

        // Name (the logon name) and FullName come from UserData.
    }
}
