/*
 * Base for script adapters. It holds the ScriptContext and the adaptee, and forwards script and
 * expression actions to the context, so every subclass gets the same privilege check and exception
 * wrapping.
 */
using System;
using Brimerel.Torrerix.Sdk.Common;
using Mivotor.Torrerix.Common.Symbols.Expressions;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class ScriptAdapterItem<T> : AdapterItem<T>
    {
        protected ScriptAdapterItem(ScriptContext context, T adaptee)
        {
            this.Context = context;
            this.Adaptee = adaptee;
        }

        internal ScriptContext Context
        {
            get;
            private set;
        }

        public void PerformScriptAction(Action action)
        {
            this.Context.PerformScriptAction(action);
        }

        public void PerformExpressionAction(Action action)
        {
            this.Context.PerformExpressionAction(action);
        }

        public override string ToString()
        {
            // Falls back to the default type-name text when there is no adaptee.
            return this.Adaptee == null ? base.ToString() : this.Adaptee.ToString();
        }
    }
}
