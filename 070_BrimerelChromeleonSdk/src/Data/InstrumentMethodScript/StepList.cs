/*
 * Exposes the child syntax nodes of a script element as a mutable IList<IStep>. Reads such as
 * Count, IndexOf, Contains and the indexer go through the adapter list kept by ElementCollection.
 * Each edit goes through the base class's add, insert, remove or script-action helpers, or, for
 * Remove, through Context.PerformScriptAction on the mapped syntax node. Index and null checks run
 * before any change, so a rejected call leaves the script untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class StepList : ElementCollection, IList<IStep>
    {
        public StepList(ScriptContext context, ISyntaxNodeCollection adaptee)
            : base(context, adaptee)
        {
        }

        #region IList<IStep>

        #region IList<IStep> Members

        public int IndexOf(IStep item)
        {
            return AdapterList.IndexOf(item);
        }

        public void Insert(int index, IStep item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (!IsValidInsertIndex(index))
            {
                throw new IndexOutOfRangeException();
            }

            InsertElement(index, item);
        }

        public void RemoveAt(int index)
        {
            if (!AdapterList.IsValidIndex(index))
            {
                throw new IndexOutOfRangeException();
            }

            RemoveElementAt(index);
        }

        public IStep this[int index]
        {
            get
            {
                if (!AdapterList.IsValidIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }

                // The index is checked against the full adapter list; the element is then taken
                // from the same list.
                return AdapterList.Cast<object>().ElementAt(index) as IStep;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                if (!AdapterList.IsValidIndex(index))
                {
                    throw new IndexOutOfRangeException();
                }

                // Replacement is a remove followed by an insert at the same position. With three
                // steps, setting [2] removes the last step, leaving two, and the new step goes
                // back in at position 2, the end.
                RemoveElementAt(index);
                InsertElement(index, value);
            }
        }

        #endregion

        #region ICollection<IStep> Members

        public void Add(IStep item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            AddElement(item);
        }

        public void Clear()
        {
            // Clear passes RemoveAll to a single PerformScriptAction call rather than removing
            // steps one call at a time.
            PerformScriptAction(RemoveAll);
        }

        public bool Contains(IStep item)
        {
            return AdapterList.Contains(item);
        }

        /// <summary>
        /// Copies in enumeration order starting at arrayIndex. Earlier elements are already written
        /// when the array runs out of room and the exception is thrown. For example, three steps
        /// copied into a length-4 array at index 2 fill [2] and [3], then throw.
        /// </summary>
        public void CopyTo(IStep[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            if (arrayIndex < 0)
            {
                throw new IndexOutOfRangeException();
            }

            IEnumerator<IStep> itemEnumerator = this.OfType<IStep>().GetEnumerator();
            int index = arrayIndex;
            while (itemEnumerator.MoveNext())
            {
                if (index >= array.Length)
                {
                    throw new IndexOutOfRangeException();
                }

                array[index++] = itemEnumerator.Current;
            }
        }

        public int Count
        {
            get { return AdapterList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Returns false without any change when the step is not in the list. Otherwise the
        /// matching syntax node is looked up through the element mapper and removed inside a script
        /// action.
        /// </summary>
        public bool Remove(IStep item)
        {
            if (AdapterList.Contains(item))
            {
                ISyntaxNode cmItem = Context.ElementMapper.GetAdaptee(item);

                Context.PerformScriptAction(() => cmItem.Remove());
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<IStep> Members

        /// <summary>
        /// Only entries that are IStep are yielded here, whereas the non-generic GetEnumerator
        /// returns every adapter list entry.
        /// </summary>
        IEnumerator<IStep> IEnumerable<IStep>.GetEnumerator()
        {
            return AdapterList.OfType<IStep>().GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Snapshots the nodes last to first with ToArray before removing any, so the removals do
        /// not alter the sequence being walked.
        /// </summary>
        private void RemoveAll()
        {
            foreach (ISyntaxNode cmItem in Adaptee.Reverse().ToArray())
            {
                cmItem.Remove();
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// This hides ElementCollection's GetEnumerator and enumerates the adapter list without
        /// type filtering.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return AdapterList.GetEnumerator();
        }

        #endregion
    }
}
