/*
 * Lists the time steps of one stage by adapting the stage's syntax node collection to
 * ITimeStepList. Reads and index-based edits go through the ElementCollection base, with indexes
 * checked before any change. GetOrInsertTimeStep calls the stage node's GetOrCreateTimeStepNode
 * for a given MethodTime and maps the returned node back to its ITimeStep adapter. Both
 * enumerators yield only entries that are ITimeStep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class TimeStepList : ElementCollection, ITimeStepList
    {
        public TimeStepList(ScriptContext context, ISyntaxNodeCollection adaptee, Stage stage)
            : base(context, adaptee)
        {
            Stage = stage;
        }

        /// <summary>
        /// Used only by GetOrInsertTimeStep to reach the stage's underlying node.
        /// </summary>
        private Stage Stage { get; set; }

        #region ITimeStepList Members

        /// <summary>
        /// Gets an item at a given position (<code>MethodTime</code> sorted)
        /// </summary>
        public ITimeStep this[int index]
        {
            get
            {
                if (!AdapterList.IsValidIndex(index))
                {
                    throw new IndexOutOfRangeException(nameof(index));
                }

                return AdapterList.GetElementAt<ITimeStep>(index);
            }
        }

        public int IndexOf(ITimeStep item)
        {
            return AdapterList.IndexOf(item);
        }

        public void Insert(int index, ITimeStep item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            // Insert validates with IsValidInsertIndex, while the indexer and RemoveAt use
            // AdapterList.IsValidIndex.
            if (!IsValidInsertIndex(index))
            {
                throw new IndexOutOfRangeException(nameof(index));
            }

            InsertElement(index, item);
        }

        public void RemoveAt(int index)
        {
            if (!AdapterList.IsValidIndex(index))
            {
                throw new IndexOutOfRangeException(nameof(index));
            }
            RemoveElementAt(index);
        }

        /// <summary>
        /// Count reports every entry in the adapter list, not only those that the enumerators yield
        /// as ITimeStep.
        /// </summary>
        public int Count
        {
            get { return AdapterList.Count; }
        }

        #endregion

        #region ICollection<ITimeStep> Members

        public void Add(ITimeStep item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            AddElement(item);
        }

        public ITimeStep GetOrInsertTimeStep(MethodTime time)
        {
            // The time is converted before the script action, so only the node lookup runs inside
            // it.
            var cmTime = ScriptHelpers.CmMethodTime(time);
            ITimeStepNode cmNode = null;
            // The lambda captures and assigns cmNode, so it stays null unless PerformScriptAction
            // runs the lambda. The mapper then returns the adapter for that node.
            PerformScriptAction(
                () => cmNode = Stage.StageAdaptee.GetOrCreateTimeStepNode(cmTime, true, Context.EditContext));
            return Context.ElementMapper.GetAdapter<ITimeStep>(cmNode);

        }

        #endregion

        #region IEnumerable<ITimeStep> Members

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Legacy code not changed when code analysis was applied.")]
        public IEnumerator<ITimeStep> GetEnumerator() {
            return AdapterList.OfType<ITimeStep>().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// This yields the same filtered sequence as the generic enumerator, so foreach over either
        /// interface sees the same items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return AdapterList.OfType<ITimeStep>().GetEnumerator();
        }

        #endregion
    }
}
