using System.Collections.Generic;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// The Links class.
    /// </summary>
    public class Links : IEnumerable<Link>
    {
        /// <summary>
        /// Get the Link list as an IEnumerator.
        /// </summary> 
        public IEnumerator<Link> GetEnumerator()
        {
            return _links.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private readonly List<Link> _links = new List<Link>();
        /// <summary>
        /// Count of the number of Link objects in the Links collection.
        /// </summary>
        public long Count
        {
            get { return _links.Count; }
        }

        /// <summary>
        /// Adds an empty Link to the Links list.
        /// </summary>
        /// <returns>The Link added.</returns>
        public Link AddNew()
        {
            var link = new Link();
            _links.Add(link);
            return link;
        }

        /// <summary>
        /// Adds a Link to the Links list.
        /// </summary>
        /// <param name="link">The Link to be added.</param>
        public void AddNew(Link link)
        {
            // Null links are not added here, but AddNew(name, type) always adds one, even when the
            // name is blank.
            if (link != null)
            {
                _links.Add(link);
            }
        }

        /// <summary>
        /// Adds a Link to the Links list. Initialized by the name, type.
        /// </summary>
        /// <param name="name">The link name.</param>
        /// <param name="type">The link type. </param>
        /// <returns>The Link added to the Links list.</returns>
        public Link AddNew(string name, GamlLinksType type = GamlLinksType.MsOrPda)
        {
            var link = new Link(name, type);
            _links.Add(link);
            return link;
        }

        /// <summary>
        /// Gets the Link at the specified index.
        /// </summary>
        /// <param name="index">Index of the Link to get.</param>
        /// <returns>The Link at index.</returns>
        public Link this[int index]
        {
            get
            {
                // An index out of range returns null instead of throwing, the same as for a null
                // entry.
                if (index >= 0 && _links.Count > 0 && index < _links.Count)
                {
                    return _links[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Removes the Link at the specified index.
        /// </summary>
        /// <param name="index"> Index of the Link to be removed.</param>
        public void RemoveAt(int index)
        {
            // An index out of range is silently ignored.
            if (index >= 0 && _links.Count > 0 && index < _links.Count)
            {
                _links.RemoveAt(index);
            }
        }

        /// <summary>
        /// Clears the list of Links.
        /// </summary> 
        public void Clear()
        {
            _links.Clear();
        }
    }
}
