/*
 * Implements a command symbol that owns an ordered list of typed parameters and raises events when
 * it is executed. Parameters are added through the public AddParameter overloads until submission.
 * Submit then writes the command and each parameter to the XML symbol table in the order they were
 * added. At run time Exec and PfExec parse an XML parameter string into values matched by name
 * against that list. They pass those values, with the run context and retention time, to OnCommand
 * or OnPreflightCommand.
 */
using System;
using System.Collections;
using System.Xml;
using View = Mivotor.Torrerix.Symbols.Views;
using D = Mivotor.Torrerix.Symbols;

using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols.Views;

namespace Mivotor.Torrerix.DDK.Implementation

{
	public class Command :
        Symbol,
		D.ICommand
    {
        /// <summary>
        /// Holds Parameter objects in the order added; that order sets each parameter's index and
        /// the order in which they are submitted.
        /// </summary>
        private ArrayList m_parameters = new ArrayList();

        internal Command(int index, string name, string helpText, Symbol owner)
            : base(index, name, helpText, owner, owner.MyDDKImpl)
		{
		}

        public D.IDevice Device
        {
            get
            {
			    // Yields null when the owner does not implement IDevice.
			    return Owner as D.IDevice;
            }
        }

        public D.IIntParameter AddParameter(string name, string helpText, ITypeInt symType)
        {
            // Adding is refused once submission has happened; the internal overloads below skip
            // this check.
            ThrowErrorIfSubmitted();
            return InternalAddParameter(name, helpText, symType);
        }

        public D.IDoubleParameter AddParameter(string name, string helpText, ITypeDouble symType)
        {
            ThrowErrorIfSubmitted();
            return InternalAddParameter(name, helpText, symType);
        }

        public D.IStringParameter AddParameter(string name, string helpText, ITypeString symType)
        {
            ThrowErrorIfSubmitted();
            return InternalAddParameter(name, helpText, symType);
        }

        /// <summary>
		/// called when command is executed
		/// </summary>
		public event D.CommandEventHandler OnCommand;

		/// <summary>
		/// called when command is executed during preflight
		/// </summary>
		public event D.CommandEventHandler OnPreflightCommand;

        /// <summary>
        /// Find a parameter by name
        /// </summary>
        /// <param name="name">Parameter Name to find</param>
        public D.IParameter FindParameter(string name)
        {
            // Linear scan with case-sensitive string equality; with duplicate names the earliest
            // added wins, and no match gives null.
            foreach (Parameter param in m_parameters)
            {
                if (param.Name == name)
                {
                    return param;
                }
            }
            return null;
        }

        #region D.ISymbol members

        public override SymbolType Type
        {
            get { return SymbolType.Command; }
        }

        public override bool UpdateAdditionalInformation(string information)
        {
            throw new System.NotSupportedException("UpdateAdditionalInformation() is not supported on Command symbols.");
        }
        #endregion

        #region internal symbol members

        internal override int Submit(XmlDocument doc, XmlNode parentNode)
		{
            // An excluded command writes nothing, not even its parameters.
            if (ExcludeFromSymbolTable) return 0;

			Submit(doc, parentNode, "Command");

			// Parameters go beneath m_xmlNode, after the base Submit call for the Command element.
			foreach (Parameter parameter in m_parameters)
			{
				parameter.Submit(doc, m_xmlNode);
			}

			return 0;
		}
		#endregion

		#region	internal command members
		internal void Exec(IRunContext runContext,  RetentionTime retention, string parameterString)
		{
			// With no handler attached, the parameter string is not parsed at all.
			if (OnCommand != null)
			{
				// Parsing sits outside the try, so malformed XML propagates to the caller instead
				// of reaching ReportHandlerError; a null string yields a null values array in the
				// event args.
				IParameterValue[] paramvals = ParseParameters(parameterString);

				CommandEventArgs args = new CommandEventArgs(this, paramvals, runContext, retention);
				try
				{
					OnCommand(args);
				}
				catch (Exception e)
				{
					// Handler exceptions are reported with the handler method's signature and are
					// not rethrown.
					MyDDKImpl.ReportHandlerError(OnCommand.Method.ToString(), e);
				}
			}
		}

		internal void PfExec(IRunContext runContext, RetentionTime retention, string parameterString)
		{
			if (OnPreflightCommand != null)
			{
				IParameterValue[] paramvals = ParseParameters(parameterString);

				CommandEventArgs args = new CommandEventArgs(this, paramvals, runContext, retention);
                try
                {
                    OnPreflightCommand(args);
                }
                catch (Exception e)
                {
                    MyDDKImpl.ReportPfHandlerError(OnPreflightCommand.Method.ToString(), e);
                }
	        }
		}

        internal IntParameter InternalAddParameter(string name, string helpText, ITypeInt symType)
        {
            // The index is the count before adding, so the first parameter gets 0 and the second
            // 1, matching its list position.
            IntParameter param = new IntParameter(m_parameters.Count, name, helpText, this, symType);
            m_parameters.Add(param);
            return param;
        }

        internal DoubleParameter InternalAddParameter(string name, string helpText, ITypeDouble symType)
        {
            DoubleParameter param = new DoubleParameter(m_parameters.Count, name, helpText, this, symType);
            m_parameters.Add(param);
            return param;
        }

        internal StringParameter InternalAddParameter(string name, string helpText, ITypeString symType)
        {
            StringParameter param = new StringParameter(m_parameters.Count, name, helpText, this, symType);
            m_parameters.Add(param);
            return param;
        }

        #endregion

        IParameterValue[] ParseParameters(string parameterString)
		{
			if (parameterString == null) return null;

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(parameterString);
			// Only Parameter children of a root Command element count, and each must carry Name
			// and Value attributes.
			XmlNodeList list = doc.SelectNodes("Command/Parameter");
			// One slot per element in document order: for a Parameter named Volume followed by one
			// with an unknown name, slot 0 holds the Volume value and slot 1 stays null because
			// the index still advances.
			IParameterValue[] paramvals = new IParameterValue[list.Count];
			int ix = 0;
			foreach (XmlNode node in list)
			{
				string name = node.Attributes.GetNamedItem("Name").Value;
				string val = node.Attributes.GetNamedItem("Value").Value;
				Parameter param = FindParameter(name) as Parameter;
				if (param != null)
				{
					IParameterValue pv = param.ParameterValue(val);
					paramvals[ix] = pv;
				}
				++ix;
			}
			return paramvals;
		}
	}
}
