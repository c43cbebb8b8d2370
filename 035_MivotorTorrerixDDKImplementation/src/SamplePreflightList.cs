/*
 * Holds sample preflight entries in a list that code in this assembly fills through AddEntry,
 * while callers outside see it through ISamplePreflightList as read-only. Lookups, counts,
 * indexing and enumeration pass straight to the inner List, so entries keep the order in which
 * they were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    class SamplePreflightList : ISamplePreflightList
    {
        /// <summary>
        /// Its order is the order of AddEntry calls, and it may hold duplicates or null since
        /// nothing is checked before adding.
        /// </summary>
        List<ISamplePreflight> m_List = new List<ISamplePreflight>();

        internal SamplePreflightList()
        {

        }

        /// <summary>
        /// Being internal, only code in this assembly can grow the list this way.
        /// </summary>
        internal void AddEntry(ISamplePreflight entry)
        {
            m_List.Add(entry);
        }

        #region IList<ISamplePreflight> Members

        /// <summary>
        /// Returns the first matching entry's position by the inner list's equality search, or -1
        /// when the item is absent.
        /// </summary>
        public int IndexOf(ISamplePreflight item)
        {
            return m_List.IndexOf(item);
        }

        public void Insert(int index, ISamplePreflight item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ISamplePreflight this[int index]
        {
            get
            {
                // An out-of-range index throws ArgumentOutOfRangeException from the inner list.
                return m_List[index];
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        #region ICollection<ISamplePreflight> Members

        public void Add(ISamplePreflight item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Clear()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool Contains(ISamplePreflight item)
        {
            return m_List.Contains(item);
        }

        public void CopyTo(ISamplePreflight[] array, int arrayIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// Reports true so callers treat the collection as fixed, although AddEntry can still grow
        /// it from inside the assembly.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(ISamplePreflight item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IEnumerable<ISamplePreflight> Members

        public IEnumerator<ISamplePreflight> GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        #endregion
    }
}
