/*
 * Declares a single read-only Source string property, whose value each implementer supplies.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Common
{
    #region DiscoveryAccess

    internal interface IDiscoveryAccess
    {
        string Source { get; }
    }
    #endregion
}
