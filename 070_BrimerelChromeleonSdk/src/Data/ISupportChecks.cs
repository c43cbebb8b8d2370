/*
 * Names operations that can require privileges, and lets implementers return the privilege ids for
 * each one; LockReadOnly and UnlockReadOnly have the same values as Lock and Unlock, so
 * implementers cannot tell them apart.
 */
using System.Collections.Generic;

namespace Brimerel.Torrerix.Sdk.Data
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
        Modify,
        Generic,
        LockReadOnly = Lock,
        UnlockReadOnly = Unlock
    }
    internal interface ISupportCheckPrivileges
    {
        IEnumerable<string> GetPrivilegeIds(PrivilegedOperation operation);
    }
}
