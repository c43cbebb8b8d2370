using Brimerel.Chromeleon.Sdk.Interfaces.Common;
using Brimerel.Chromeleon.Sdk.Interfaces.Types;

namespace Brimerel.Chromeleon.Sdk.Common
{
    #region DiscoveryAccess

    /// <summary>
    /// Gives the discovery source of the implementing object.
    /// </summary>
    internal interface IDiscoveryAccess
    {
        string Source { get; }
    }
    #endregion
}
