using System.Collections.Generic;

namespace Brimerel.Chromeleon.Sdk.Data
{
    internal enum PrivilegedOperation
    {
        Create,
        Copy,
        Move,
        Delete,
        Rename,
        Lock,
        Unlock,
        Modify
    }
    internal interface ISupportCheckPrivileges
    {
        /// <summary>
        /// Gives the privilege ids for an operation; there can be several.
        /// </summary>
        IEnumerable<string> GetPrivilegeIds(PrivilegedOperation operation);
    }
}
