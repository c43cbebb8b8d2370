using Brimerel.Torrerix.Sdk.Data.Collections;
using System.ComponentModel;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Pairs a changing event, raised before a property changes, with the changed event after.
    /// </summary>
    internal interface IPropertyNotifications
    {
        /// <summary>
        /// Event that is raised when a property changed.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event that is raised when a property is changing.
        /// </summary>
        event PropertyChangingEventHandler PropertyChanging;
    }
}
