using System.Collections.Generic;

using Brimerel.Chromeleon.Sdk.Interfaces.Common;
using Brimerel.Chromeleon.Sdk.Interfaces.Types;
using Brimerel.Chromeleon.Sdk.Interfaces.Types.Collections;

namespace Brimerel.Chromeleon.Sdk.Data
{
    /// <summary>
    /// Supplies the custom field collections available to the implementing object.
    /// </summary>
    internal interface ICustomFieldCollectionsProvider
    {
        IEnumerable<ICustomFieldCollection> GetCustomFieldCollections();
    }
}
