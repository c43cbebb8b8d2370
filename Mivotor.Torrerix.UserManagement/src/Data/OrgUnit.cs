using System;

namespace Mivotor.Torrerix.Common.UserManagement.Data
{
    /// <summary>
    /// An organizational unit of the user management.
    /// </summary>
    [Serializable]
    public sealed class OrgUnit
    {
        public OrgUnit(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public sealed partial class User
    {
        /// <summary>
        /// The user's ID: the user management names users by their unique name.
        /// </summary>
        public string Id
        {
            get { return Name; }
        }
    }
}
