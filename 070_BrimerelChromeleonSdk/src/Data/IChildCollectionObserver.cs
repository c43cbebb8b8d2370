/*
 * Receives list-change reports in two calls, changing and changed, each naming the change type and
 * the affected index.
 */
using System.ComponentModel;

using Brimerel.Torrerix.Sdk.Common.Collections;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal interface IChildCollectionObserver
    {
        void RaiseListChanging(ListChangingType type, int affectedIndex);

        void RaiseListChanged(ListChangedType type, int affectedIndex);
    }
}
