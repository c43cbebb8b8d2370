/*
 * Represents a program step that runs a command at a retention time, optionally carrying parameter
 * values parsed once at construction from an XML string. Values are matched against the command's
 * own parameters by name, and ParameterValue later finds a stored value by parameter identity.
 */
using View = Mivotor.Torrerix.Symbols.Views;
using D = Mivotor.Torrerix.Symbols;

using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
	internal class CommandStep : ProgramStep, D.ICommandStep
	{
		#region private member data
		private D.ICommand m_command;
		/// <summary>
		/// Stays null for steps built without a parameter string, or with a null one.
		/// </summary>
		private D.IParameterValue[] m_parameterValues;
        #endregion

        #region internal methods
        internal CommandStep(D.RetentionTime retentionTime, D.ICommand command)
            : base(retentionTime)
        {
            m_command = command;
        }

        internal CommandStep(D.RetentionTime retentionTime, D.ICommand command, string parameterString)
            : base(retentionTime)
        {
            m_command = command;
            ParseParameters(parameterString);
        }
        #endregion

        #region D.ICommandStep members
        public D.ICommand Command
		{
			get { return m_command; }
		}

	    /// <summary>
	    /// Matches by reference to the parameter object and returns the first match, or null when
	    /// nothing matches or no values were parsed.
	    /// </summary>
	    public D.IParameterValue ParameterValue(D.IParameter parameter)
	    {
		    if (m_parameterValues != null)
		    {
			    // Sequential search here, but the lists are very short (max 4 or 5 commands) so speed is not an issue
			    D.IParameterValue parameterValue = null;
			    foreach (D.IParameterValue pv in m_parameterValues)
			    {
				    // Slots for unknown parameter names are left null, so such slots are
				    // skipped.
				    if (pv != null && pv.Parameter == parameter)
				    {
					    parameterValue = pv;
					    break;
				    }
			    }
			    return parameterValue;
		    }
		    return null;
	    }
	    #endregion

	    #region private member functions

	    void ParseParameters(string parameterString)
	    {
		    if (parameterString == null) return;

		    var doc = new XmlDocument();
		    doc.LoadXml(parameterString);
		    XmlNodeList list = doc.SelectNodes("Command/Parameter");
		    int paramCount = list.Count;
		    m_parameterValues = new D.IParameterValue[paramCount];
		    int ix = 0;
		    foreach (XmlNode node in list)
		    {
			    string name = node.Attributes.GetNamedItem("Name").Value;
			    string val = node.Attributes.GetNamedItem("Value").Value;
			    // A parameter that is found but is not of the Parameter class is treated like an
			    // unknown name, and its slot stays null.
			    var param = m_command.FindParameter(name) as Parameter;
			    if (param != null)
			    {
				    D.IParameterValue pv = param.ParameterValue(val);
				    m_parameterValues[ix] = pv;
			    }

			    ix++;
		    }
	    }

	    #endregion

	}
}
