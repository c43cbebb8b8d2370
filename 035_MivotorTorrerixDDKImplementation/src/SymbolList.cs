/*
 * A list of symbols in insertion order, with lookup by name. Symbol uses one to hold its children.
 * It also hands out a new SymbolList built from those children, so callers get a copy of the
 * current list rather than the live one.
 */
using System.Collections;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class SymbolList : ISymbolList
    {
        private readonly List<ISymbol> m_Children = new List<ISymbol>();

        public SymbolList()
        {
        }

        /// <summary>
        /// Takes the items as they are when constructed; later changes to the source don't appear.
        /// </summary>
        public SymbolList(IEnumerable<ISymbol> from)
        {
            m_Children.AddRange(from);
        }

        public void Add(ISymbol item)
        {
            m_Children.Add(item);
        }

        public ISymbol this[string index]
        {
            // Returns the first child with a matching name, or null if none matches; with
            // duplicate names the earliest added wins.
            get { return m_Children.Find(child => (child.Name == index)); }
        }

        #region IEnumerable<ISymbol> Members

        public IEnumerator<ISymbol> GetEnumerator()
        {
            return m_Children.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Children.GetEnumerator();
        }

        #endregion
    }
}
