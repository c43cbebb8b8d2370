using System;

namespace Mivotor.Torrerix.Common.UserManagement.Data
{
    /// <summary>
    /// An organizational unit of the user management.
    /// </summary>
    [Serializable]
    public sealed partial class OrgUnit
    {
        public OrgUnit(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }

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
