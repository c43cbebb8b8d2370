using System;
using System.Collections.Generic;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents storage container for objects store in a fifo approach
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [CLSCompliant(true)]
    public interface IGenericStorage<T>: IDisposable
    {
        #region Methods

        /// <summary>
        /// Initialize the request storage
        /// </summary>
        void InitializeStorage(bool allowDuplicates);

        /// <summary>
        /// Add a request to the request storage
        /// </summary>
        /// <param name="toAdd">Object to add</param>
        /// <returns></returns>
        bool Add (T toAdd);

        /// <summary>
        /// Add multiple request to the request storage
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        bool AddRange(IEnumerable<T> items);

        /// <summary>
        /// Get the next available request
        /// </summary>
        /// <returns></returns>
        T GetNext();

        /// <summary>
        /// Returns if the storage can be used or manipulated
        /// </summary>
        bool IsUsable();

        /// <summary>
        /// Clear all objects contained in the storage
        /// </summary>
        void Clear();

        #endregion

        #region Properties

        /// <summary>
        /// Event signaling that an item is available
        /// </summary>
        WaitHandle ItemAvailableEvent { get; }

        /// <summary>
        /// Returns the number of requests contained in the storage
        /// </summary>
        int Count { get; }

        #endregion
    }
}
