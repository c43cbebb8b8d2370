/*
 * Holds the shared state for one script: the underlying method, its client symbols, the element
 * factory, mappers from syntax nodes and step parameters to SDK objects, and a privilege-check
 * callback. Both constructors set the method, symbols and callback, then call Initialize, which
 * needs the method because it subscribes to SymbolTableChanged. The first constructor wraps an
 * existing method; the second creates a new method of the requested type over the given symbols.
 * PerformScriptAction and PerformExpressionAction call the privilege callback before running an
 * action and wrap SemanticException or ExpressionException in ScriptException. When the method's
 * symbol table changes, Symbols is rebuilt and ClientSymbolsChanged is raised.
 */
using System;
using Brimerel.Torrerix.Sdk.Common;
using Mivotor.Torrerix.Common.Symbols.Expressions;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Mivotor.Torrerix.InstrumentMethod.Implementation;
using Brimerel.Torrerix.Sdk.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
	internal class ScriptContext
	{
        private CachingObjectMapper<ISyntaxNode, Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.IScriptElement> m_ElementMapper;
        private ScriptElementFactory m_ElementFactory;
        private ClientSymbols m_Symbols;
	    private IMethod m_CmMethod;
        private CachingObjectMapper<ICommandStepParameter, Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.IStepParameter> m_StepParameterMapper;
	    private Action m_PrivilegeCheckCallback;

		public ScriptContext(Mivotor.Torrerix.InstrumentMethod.Interfaces.IMethod cmMethod, Action privilegeCheckCallback)
		{
            this.m_CmMethod = cmMethod;
            this.m_Symbols = new ClientSymbols(cmMethod.SymbolTable);
	        m_PrivilegeCheckCallback = privilegeCheckCallback;

            this.Initialize();
		}
        
        public ScriptContext(Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.ScriptType scriptType,
            ClientSymbols clientSymbols, Action privilegeCheckCallback)
        {
            MethodType cmMethodType = ScriptHelpers.CmMethodType(scriptType);
            // ScriptHelpers returns maxValue when a script type has no matching method type, so
            // that value means unsupported.
            if (cmMethodType == MethodType.maxValue)
            {
                throw new Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.ScriptException(Properties.ImplResources.ScriptErrorUnsupportedScriptType);
            }            
            
            // The new method is built over the client symbols' own underlying table, so both share
            // one symbol table.
            m_CmMethod = MethodFactory.CreateMethod(clientSymbols.CmSymbolTable, cmMethodType);
            m_Symbols = clientSymbols;
            m_PrivilegeCheckCallback = privilegeCheckCallback;
            Initialize();
        }

        private void Initialize()
        {
            // The factory is created first because both mappers take its creation methods.
            m_ElementFactory = new ScriptElementFactory(this);

            m_ElementMapper = new CachingObjectMapper<ISyntaxNode, Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.IScriptElement>(m_ElementFactory.CreateElement);
            m_StepParameterMapper = new CachingObjectMapper<ICommandStepParameter, Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.IStepParameter>(m_ElementFactory.CreateStepParameter);            

            // From here on, any change to the method's symbol table replaces Symbols.
            m_CmMethod.SymbolTableChanged += OnCmMethodSymbolTableChanged;
        }

        public ClientSymbols Symbols
        {
            get { return m_Symbols; }
            private set
            {
                // The event fires only when the new value differs from the current one.
                if (m_Symbols != value)
                {
                    m_Symbols = value;
                    RaiseClientSymbolsChanged();
                }
            }
        }

        private void RaiseClientSymbolsChanged()
        {
            // The handlers are copied to a local so the null check and the call use the same
            // delegate.
            var handlers = ClientSymbolsChanged;
            if (handlers != null)
            {
                handlers(this, EventArgs.Empty);
            }
        }

        public event EventHandler ClientSymbolsChanged;

	    public Action PrivilegeCheckCallback
	    {
	        get
	        {
	            return m_PrivilegeCheckCallback;
	        }
	    }

	    public CachingObjectMapper<ISyntaxNode, Interfaces.Data.InstrumentMethodScript.IScriptElement> ElementMapper
		{
			get
			{
				return m_ElementMapper;
			}
		}

        public CachingObjectMapper<ICommandStepParameter, Interfaces.Data.InstrumentMethodScript.IStepParameter> StepParameterMapper
        {
            get
            {
                return m_StepParameterMapper; 
            }
        }	    

        public ScriptElementFactory ElementFactory
        {
            get
            {
                return m_ElementFactory;
            }
        }
		public Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.IScript RootElement
		{
			get
			{
				// The root element is the adapter the element mapper yields for the method node
				// itself.
				return ElementMapper.GetAdapter<Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.IScript>(m_CmMethod);
			}
		}

	    public IMethod CmMethod
	    {
			get
			{
				return m_CmMethod;
			}
	    }

		public SyntaxNodeEditContext EditContext
		{
			get
			{
				// Always None; no other edit context is used.
				return SyntaxNodeEditContext.None;	
			}
		}

		public void PerformScriptAction(Action action)
		{
		    // The callback runs before every action, and anything it throws stops the action from
		    // running.
		    PrivilegeCheckCallback();

			try
			{
				action();
			}
			catch(SemanticException ex)
			{
				// Only SemanticException is wrapped; any other exception passes through unchanged.
				throw new Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.ScriptException(Properties.ImplResources.ScriptErrorGeneral, ex);
			}
		}
	    public void PerformExpressionAction(Action action)
	    {
		    PrivilegeCheckCallback();

	        try
	        {
	            action();
	        }
	        catch (ExpressionException ex)
	        {
	            // Only ExpressionException is wrapped here; the original exception becomes the
	            // inner exception.
	            throw new Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.ScriptException(Properties.ImplResources.ScriptErrorGeneral, ex);
	        }
	    }

	    #region Internal Methods
        /// <summary>
        /// Should be on any background thread, not the Client UI thread.
        /// </summary>
        private void OnCmMethodSymbolTableChanged(object sender, EventArgs e)
        {
            // Each non-null table gets a fresh ClientSymbols, which differs from the previous one,
            // so every such change raises ClientSymbolsChanged. A null table sets Symbols to null,
            // and it is raised only if Symbols was not already null.
            if (m_CmMethod.SymbolTable != null)
            {
                this.Symbols = new ClientSymbols(m_CmMethod.SymbolTable);
            }
            else
            {
                this.Symbols = null;
            }
        }
	    #endregion
	}
}
