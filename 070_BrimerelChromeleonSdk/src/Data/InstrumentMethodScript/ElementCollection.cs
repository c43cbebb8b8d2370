/*
 * Presents a collection of syntax nodes as a sequence of SDK script elements. An AdapterList,
 * built from the context's element mapper, turns each node into its SDK element during
 * enumeration. The protected insert, remove and add helpers go the other way: they map SDK
 * elements back to nodes and SDK indices to indices in the underlying collection. Every change
 * runs through PerformScriptAction, so the context's privilege check and exception wrapping apply.
 * Elements from a different ScriptContext are refused before anything changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Common;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    using Sdk = Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

    internal class ElementCollection : ScriptAdapterItem<ISyntaxNodeCollection>,
                                       IEnumerable<Sdk.IScriptElement>
    {
        public ElementCollection(ScriptContext context, ISyntaxNodeCollection adaptee)
            :
                base(context, adaptee)
        {
            // All reads and index translation go through this list, which keeps the underlying
            // collection and the context's element mapper.
            AdapterList =
                new AdapterList<ISyntaxNode, Sdk.IScriptElement, ISyntaxNodeCollection>(adaptee,
                                                                                        context.ElementMapper);
        }

        #region IEnumerable<IScriptElement> Members

        IEnumerator<Sdk.IScriptElement> IEnumerable<Sdk.IScriptElement>.GetEnumerator()
        {
            return AdapterList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return AdapterList.GetEnumerator();
        }

        #endregion

        protected AdapterList<ISyntaxNode, Sdk.IScriptElement, ISyntaxNodeCollection> AdapterList { get; set; }

        protected void InsertElement(int index, Sdk.IScriptElement item)
        {
            CheckElementBelongsToThisScript(item);
            ISyntaxNode sdkItem = Context.ElementMapper.GetAdaptee(item);
            // The caller's index counts SDK elements, and the underlying collection is indexed by
            // the value AdapterList maps it to, so the raw index must not be passed to Insert.
            int cmIndex = AdapterList.GetAdapteeInsertIndex(index);

            PerformScriptAction(
                () => Adaptee.Insert(cmIndex, sdkItem)
                );
        }

        protected bool IsValidInsertIndex(int index)
        {
            // The upper bound is inclusive so that Count means append at the end: with 3 elements,
            // indices 0 through 3 are accepted.
            return 0 <= index && index <= AdapterList.Count;
        }

        protected bool RemoveElementAt(int index)
        {
            // Enumerable.ElementAt throws for an index outside the range, so false is returned
            // only when the element found at the index is null.
            if (this.ElementAt(index) != null)
            {
                var adapteeIndex = AdapterList.GetAdapteeIndex(index);

                PerformScriptAction(() => Adaptee.RemoveAt(adapteeIndex));
                return true;
            }
            return false;
        }

        protected void AddElement(Sdk.IScriptElement el)
        {
            CheckElementBelongsToThisScript(el);
            
            ISyntaxNode newEl = Context.ElementMapper.GetAdaptee(el);
            PerformScriptAction(
                () => ((ICollection<ISyntaxNode>)Adaptee).Add(newEl)
                );
        }

        public override string ToString()
        {
            return String.Format("Count={0}", AdapterList.Count);
        }

        private void CheckElementBelongsToThisScript(Sdk.IScriptElement el)
        {
          // Contexts are compared directly, so an element made by any other ScriptContext is
          // refused with a ScriptException.
          if ((el as ScriptElement).Context != Context)
          {
            throw new Sdk.ScriptException(Properties.ImplResources.ScriptErrorCannotImportElementFromOtherScript);
          }  
        }
    }
}
