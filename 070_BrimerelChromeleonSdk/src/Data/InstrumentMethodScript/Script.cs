/*
 * The root SDK element over the context's method. Its children are a StageList over the method's
 * child nodes, which is exposed as Stages. RootSymbol is read from the context's current symbols
 * on each access. When the context swaps its symbols after a symbol table change, this object
 * raises PropertyChanged for RootSymbol. The subscription is made with the thread's
 * synchronization context cleared and then restored.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    using Sdk = Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

    internal class Script : ScriptElement,
        Sdk.IScript
    {
        public Script(ScriptContext context)
            : base(context, context.CmMethod)
        {
            // Elements holds a StageList so that the cast in Stages finds an IStageList.
            this.Elements = new StageList(
                context,
                this.Adaptee.Children
            );
            HookUpInternalEvents();
        }
        
        /// <summary>
        /// One shared, immutable args instance is reused for every RootSymbol notification.
        /// </summary>
        private static PropertyChangedEventArgs s_RootSymbolChangedEventArgs = new PropertyChangedEventArgs("RootSymbol");

        #region IScript Members

        public Sdk.IStageList Stages
        {
            get { return this.Elements as Sdk.IStageList; }
        }

        public Interfaces.Instruments.Symbols.ISymbol RootSymbol
        {
            get { return Context.Symbols.RootSymbol; }
        }

        /// <summary>
        /// Fires when any properties have been changed, such as RootSymbol
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        public Sdk.IScriptElementFactory ElementFactory
        {
            get { return this.Context.ElementFactory; }
        }

        public Sdk.ScriptType ScriptType
        {
            // The method's own type is converted to the SDK enumeration by ScriptHelpers.
            get { return ScriptHelpers.SdkScriptType(this.TypedAdaptee.Type); }
        }

      

        #region Internal
        
        private IMethod TypedAdaptee
        {
            get
            {
                // The constructor passes context.CmMethod as the adaptee, so this cast finds the
                // method.
                return this.Adaptee as IMethod;
            }
        }

        #endregion

        #region Internal Events

        /// <summary>
        /// Subscribes to the context's client symbols changed event so that
        /// PropertyChanged is raised for RootSymbol.
        /// </summary>
        /// <remarks>Should be on any background thread, not the Client UI thread.</remarks>
        private void HookUpInternalEvents()
        {
            // The current synchronization context is saved so that it can be put back once the
            // handler is attached.
            var syncContext = SynchronizationContext.Current;
            try
            {
                SynchronizationContext.SetSynchronizationContext(null);
                Context.ClientSymbolsChanged += CmMethod_SymbolTableChanged;
            }
            finally
            {
                // Restoring in finally leaves the caller's synchronization context unchanged even
                // if subscribing throws.
                SynchronizationContext.SetSynchronizationContext(syncContext);
            }
        }

        private void CmMethod_SymbolTableChanged(object sender, EventArgs e)
        {
            // With no subscribers, a symbol change is ignored.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, s_RootSymbolChangedEventArgs);
            }
        }
        
        #endregion
    }
}
