using System.Collections.Generic;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// The Peak class.
    /// </summary>
    public class Peak
    {
        private string _name;
        private string _group;
        private Parameters _parameters;

        /// <summary>
        /// Constructor for Peak. 
        /// </summary>
        public Peak()
        {
            _name = string.Empty;
            _group = string.Empty;
            // Number defaults to 0, and WritePeak always writes it.
            Number = 0L;
            XValue = 0.0;
            YValue = 0.0;
            // With no baseline, WritePeakBaseline writes no baseline element.
            Baseline = null;
            _parameters = new Parameters();
        }

        /// <summary>
        /// Constructor for Peak.
        /// </summary>
        /// <param name="name">The peak name.</param>
        /// <param name="group">The peak group.</param>
        /// <param name="number">The peak number.</param>
        /// <param name="xValue">The peak X value.</param>
        /// <param name="yValue">The peak Y value.</param>
        /// <param name="baseline">The peak Baseline.</param>
        /// <param name="parameters">The list of peak parameters.</param>
        public Peak( string name, string group, long number, double xValue, double yValue, Baseline baseline, Parameters parameters)
        {
            _name = !string.IsNullOrWhiteSpace(name) ? name : string.Empty;
            _group = !string.IsNullOrWhiteSpace(group) ? group : string.Empty;
            Number = number;
            XValue = xValue;
            YValue = yValue;
            Baseline = baseline;
            // A null parameters argument is replaced with an empty collection, so _parameters is
            // never null and the AddParameter methods need no check.
            _parameters = parameters ?? new Parameters();
        }

        /// <summary>
        /// Method to add a new Baseline.
        /// </summary>
        /// <returns>This Peak object.</returns>
        public Peak AddBaseline()
        {
            Baseline = new Baseline();
            return this;
        }

        /// <summary>
        /// Method to add a new Baseline.
        /// </summary>
        /// <param name="baseline">The Baseline object to the added to this Peak.</param>
        /// <returns>This Peak object.</returns>
        public Peak AddBaseline(Baseline baseline)
        {
            // A null baseline is turned into a new empty Baseline, unlike the constructor, which
            // keeps null.
            Baseline = baseline ?? new Baseline();
            return this;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != null)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        public string Group
        {
            get { return _group; }
            set
            {
                if (value != null)
                {
                    _group = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public long Number { get; set; }

        /// <summary>
        /// Gets or sets the xvalue.
        /// </summary>
        /// <value>
        /// The xvalue.
        /// </value>
        public double XValue { get; set; }

        /// <summary>
        /// Gets or sets the yvalue.
        /// </summary>
        /// <value>
        /// The yvalue.
        /// </value>
        public double YValue { get; set; }

        /// <summary>
        /// Gets or sets the baseline.
        /// </summary>
        /// <value>
        /// The baseline.
        /// </value>
        public Baseline Baseline { get; set; }

        /// <summary>
        /// Gets the baseline status.
        /// </summary>
        /// <value>
        /// The baseline status.
        /// </value>
        public PeakBaselineStatus BaselineStatus { get; protected internal set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public Parameters Parameters
        {
            get { return _parameters; }
            set
            {
                // Null is ignored, which keeps the invariant that _parameters is never null.
                if (value != null)
                {
                    _parameters = value;
                }
            }
        }

        /// <summary>
        /// Method to add a parameter.
        /// </summary>
        /// <param name="parm">The Parameter object to be added.</param>
        public void AddParameter(Parameter parm)
        {
            if (parm != null)
            {
                _parameters.AddNew(parm);
            }
        }

        /// <summary>
        /// Method to add a parameter.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="value">The parameter value.</param>
        /// <param name="group">The parameter group.</param>
        /// <param name="label">The parameter label.</param>
        /// <param name="alias">The parameter alias.</param>
        public void AddParameter(string name, string value, string group, string label, string alias)
        {
            _parameters.AddNew(name, value, group, label, alias);
        }

        /// <summary>
        /// Gets the parameters by group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns></returns>
        public Parameters GetParametersByGroup(string group)
        {
            return _parameters.ByGroup(group);
        }

        /// <summary>
        /// Gets the parameters by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A list of parameters with the specified name.</returns>
        public Parameters GetParametersByName(string name)
        {
            return _parameters.ByName(name);
        }

        /// <summary>
        /// Gets the parameters by alias.
        /// </summary>
        /// <param name="alias">The alias.</param>
        /// <returns>A list of parameters with the specified Alias.</returns>
        public Parameters GetParmsByAlias(string alias)
        {
            return _parameters.ByAlias(alias);
        }

        /// <summary>
        /// Gets the parameters by name or alias.
        /// </summary>
        /// <param name="nameOrAlias">The name or alias.</param>
        /// <returns>A list of parameters with the specified Name or Alias.</returns>
        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _parameters.ByNameOrAlias(nameOrAlias);
        }

        /// <summary>
        /// Returns the list of groups for the list of parameters.
        /// </summary>
        /// <returns>A list of unique groups found in the parameters.</returns>
        public List<string> GetParametersGroupList
        {
            // Each read builds a new list from the current parameters.
            get { return _parameters.GroupList; }
        }
    }
}
