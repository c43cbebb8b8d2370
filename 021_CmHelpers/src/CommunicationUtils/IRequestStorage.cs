using System;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents storage container for request objects which will be dispatched
    /// </summary>
    [CLSCompliant(true)]
    public interface IRequestStorage: IGenericStorage<IRequest>, IDisposable
    {
        #region Methods

        /// <summary>
        /// Clears the container
        /// </summary>
        /// <param name="priority"></param>
        void Clear(RequestPriority priority);

        #endregion
    }
}
