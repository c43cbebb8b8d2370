/*
 * Base SDK adapter for one syntax node, exposing its display name, parent, owning script, errors
 * and removal. Parent and Script resolve through the context's element mapper and root element.
 * Remove runs through PerformScriptAction, so it gets the privilege check and the
 * SemanticException wrapping. Elements starts empty for subclasses such as Script to replace.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class ScriptElement : ScriptAdapterItem<ISyntaxNode>,
                                   IScriptElement
    {
        public ScriptElement(ScriptContext context, ISyntaxNode adaptee)
            :
                base(context, adaptee)
        {
            Elements = Enumerable.Empty<IScriptElement>();
        }

        public IEnumerable<IScriptElement> Elements { get; protected set; }

        #region IScriptElement Members

        public IScript Script
        {
            // A node with no parent reports null. Any other node reports the context's root
            // script.
            get { return Adaptee.Parent == null ? null : this.Context.RootElement; }
        }

        public void Remove()
        {
            PerformScriptAction(() => Adaptee.Remove());
        }

        public string DisplayName
        {
            get { return Adaptee.DisplayName; }
        }

        public IScriptElement Parent
        {
            // The parent node is mapped to its SDK adapter through the shared element mapper.
            get { return this.Context.ElementMapper.GetAdapter(Adaptee.Parent); }
        }

        public IEnumerable<IScriptElementError> GetErrors()
        {
            if (this.Adaptee.HasError)
            {
                // Errors are gathered only when the node says it has any. Each one is turned into
                // an SDK error, and those that are not IsValid are dropped.
                List<SyntaxNodeError> errors = new List<SyntaxNodeError>();
                this.Adaptee.GetErrors(errors);
                
                return errors.Select(err => ScriptElementError.CreateError(this, err)).Where(err => err.IsValid).Cast<IScriptElementError>();
            }
            // A node without errors gives an empty sequence, never null.
            return Enumerable.Empty<IScriptElementError>();
        }

        #endregion
    }
}
