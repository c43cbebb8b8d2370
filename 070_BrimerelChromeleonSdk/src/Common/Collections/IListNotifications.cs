using Brimerel.Torrerix.Sdk.Data.Collections;
using System;
using System.ComponentModel;

namespace Brimerel.Torrerix.Sdk.Common.Collections
{
    #region IListNotifications

    /// <summary>
    /// Defines an interface for handling notifications about changes
    /// to a list.
    /// </summary>
    internal interface IListNotifications
    {
        /// <summary>
        /// Event that is raised when the list changes.
        /// </summary>
        event EventHandler<ListChangedEventArgs> ListChanged;

        /// <summary>
        /// Event that is raised when the list is changing.
        /// </summary>
        event EventHandler<ListChangingEventArgs> ListChanging;
    }
    #endregion
}
