/*
 * Declares a single method that returns a sequence of custom field collections, so callers can
 * enumerate every collection an implementer provides.
 */
using System.Collections.Generic;

using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal interface ICustomFieldCollectionsProvider
    {
        IEnumerable<ICustomFieldCollection> GetCustomFieldCollections();
    }
}
