using System.Collections.Generic;
using System.Linq;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// A fifo queue for requests with a priority mechanism
    /// </summary>
    public class RequestFifo : GenericFifo<IRequest>, IRequestStorage
    {
        #region IRequestFifo Members
        /// <summary>
        /// Removes all requests of a certain piority from this storage
        /// </summary>
        public void Clear(RequestPriority priority)
        {
            // Requests without IPrioritizeRequest are never removed by priority.
            this.RemoveRange(request => (request is IPrioritizeRequest) && ((request as IPrioritizeRequest).Priority == priority));
        }
        #endregion
        /// <summary>
        /// This method will be called before the item is added to the internal list to determine the place to insert the new item. 
        /// This method is called in a synchonized context.
        /// </summary>
        /// <param name="list">The internal item list</param>
        /// <param name="toInsert">The request to insert</param>
        /// <returns>The node to insert the request before, or null to append it</returns>
        protected override LinkedListNode<IRequest> FindPlaceToInsert(LinkedList<IRequest> list, IRequest toInsert)
        {
            if (toInsert == null || list == null)
            {
                return null;
            }

            LinkedListNode<IRequest> pos = list.First;
            // Requests without IPrioritizeRequest count as Normal.
            RequestPriority priority = RequestPriority.Normal;
            IPrioritizeRequest request = toInsert as IPrioritizeRequest;
            if (request != null)
            {
                priority = request.Priority;
            }
            // Inserted before the first item of lower priority, so higher values come first and
            // equal ones keep arrival order. Example: queue values [3, 1], inserting 2 gives [3,
            // 2, 1].
            while (pos != null)
            {
                IPrioritizeRequest p = pos.Value as IPrioritizeRequest;
                if (p == null)
                {
                    // A queued item without IPrioritizeRequest compares as value 1, so the new
                    // request goes ahead of it only if its value is above 1.
                    if (1 < (int)priority)
                    {
                        return pos;
                    }
                }
                else if ((int)p.Priority < (int) priority)
                {
                    return pos;
                }
                pos = pos.Next;
            }
            return null;
        }
    }
}
