/*
 * Holds a comment string given at construction and exposes it read-only through
 * IInjectionLockContext. Only the constructor sets it.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class InjectionLockContext : IInjectionLockContext
    {
        #region Constructor

        public InjectionLockContext(string comment)
        {
            Comment = comment;
        }

        #endregion

        #region IInjectionLockContext members

        public string Comment { get; private set; }

        #endregion
    }
}
