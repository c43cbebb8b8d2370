using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.Common.UserManagement.Service
{
    /// <summary>
    /// The tags users may give items, per category (e.g. "eWorkflow"), as the console's user-access module holds them.
    /// </summary>
    public class CmUserAccess
    {
        private readonly IDictionary<string, IList<string>> m_Tags;

        public CmUserAccess(IDictionary<string, IList<string>> tags)
        {
            m_Tags = tags;
        }

        public IEnumerable<string> GetUserTags(string category)
        {
            IList<string> tags;
            return m_Tags.TryGetValue(category, out tags) ? tags : Enumerable.Empty<string>();
        }
    }
}
