/*
 * Lets callers make an object raise property-changing and property-changed notifications for a
 * named property.
 */
using Brimerel.Torrerix.Sdk.Data.Collections;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal interface ISupportPropertyNotification
    {
        void RaisePropertyChanging(string propertyName);
        void RaisePropertyChanged(string propertyName);
    }
}
