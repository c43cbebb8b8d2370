using System.Collections.Generic;
using System.Linq;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// The Parameters class.
    /// </summary>
    public class Parameters : IEnumerable<Parameter>
    {
        /// <summary>
        /// Get the Parameters list as an IEnumerator.
        /// </summary>
        public IEnumerator<Parameter> GetEnumerator()
        {
            return _parms.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private readonly List<Parameter> _parms = new List<Parameter>();

        /// <summary>
        /// Count of the number of Parameter objects in the Parameters collection.
        /// </summary>
        public long Count
        {
            get { return _parms.Count; }
        }

        /// <summary>
        /// Adds an empty Parameter to the Parameters list.
        /// </summary> 
        /// <returns>The Parameter added.</returns>
        public Parameter AddNew()
        {
            var parm = new Parameter();
            _parms.Add(parm);
            return parm;
        }

        /// <summary>
        /// Adds a Parameter to the Parameters list.
        /// </summary> 
        /// <param name="parm">The Parameter to be added.</param>
        public void AddNew(Parameter parm)
        {
            if (parm != null)
            {
                _parms.Add(parm);
            }
        }

        /// <summary>
        /// Adds a range of Parameter objects to the Parameters list.
        /// </summary> 
        /// <param name="parms">The Parameters object containing a list of Parameter objects to be added.</param>
        public void AddRange(Parameters parms)
        {
            // The list holds references to the other collection's Parameter objects rather than
            // copies, so an edit made through either collection shows in both.
            if (parms != null)
                _parms.AddRange(parms);
        }

        /// <summary>
        /// Adds a Parameter to the Parameters list. Initialized by the name, value, group and label.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="value">The parameter value.</param>
        /// <param name="group">The parameter group.</param>
        /// <param name="label">The label for the parameter.</param>
        /// <param name="alias">The parameter alias.</param> 
        /// <returns>The Parameter added to the Parameters list.</returns>
        public Parameter AddNew(string name, string value, string group, string label, string alias)
        {
            var parm = new Parameter(name, value, group, label, alias);
            _parms.Add(parm);
            return parm;
        }

        /// <summary>
        /// Gets the Parameter at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>The Parameter at index.</returns>
        public Parameter this[int index]
        {
            get
            {
                if (index >= 0 && _parms.Count > 0 && index < _parms.Count)
                {
                    return _parms[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Removes the Parameter at the specified index.
        /// </summary>
        /// <param name="index">Index of the Parameter to be removed.</param>
        public void RemoveAt(int index)
        {
            if (index >= 0 && _parms.Count > 0 && index < _parms.Count)
            {
                _parms.RemoveAt(index);
            }
        }

        /// <summary>
        /// Clears the list of Parameters.
        /// </summary> 
        public void Clear()
        {
            _parms.Clear();
        }

        /// <summary>
        /// Method to return all parameters with the specified group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>Parameters with the specified group.</returns>
        public Parameters ByGroup(string group)
        {
            // The results hold references to the same Parameter objects, so editing one changes
            // the original.
            var newParms = new Parameters();

            if (!string.IsNullOrWhiteSpace(group))
            {
                foreach (var parm in _parms)
                {
                    // Matching ignores case. A blank group never matches, so ByGroup("") returns
                    // an empty collection.
                    if (!string.IsNullOrWhiteSpace(parm.Group) && string.Compare(parm.Group, group, System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        newParms.AddNew(parm);
                    }
                }
            }
            return newParms;
        }

        /// <summary>
        /// Method to return all parameters with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Parameters with the specified name.</returns>
        public Parameters ByName(string name)
        {
            var newParms = new Parameters();

            if (!string.IsNullOrWhiteSpace(name))
            {
                foreach (var parm in _parms)
                {
                    if (!string.IsNullOrWhiteSpace(parm.Name) && string.Compare(parm.Name, name, System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        newParms.AddNew(parm);
                    }
                }
            }
            return newParms;
        }

        /// <summary>
        /// Method to return all parameters with the specified alias.
        /// </summary>
        /// <param name="alias">The alias.</param>
        /// <returns>Parameters with the specified alias.</returns>
        public Parameters ByAlias(string alias)
        {
            var newParms = new Parameters();

            if (!string.IsNullOrWhiteSpace(alias))
            {
                foreach (var parm in _parms)
                {
                    if (!string.IsNullOrWhiteSpace(parm.Alias) && string.Compare(parm.Alias, alias, System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        newParms.AddNew(parm);
                    }
                }
            }
            return newParms;
        }

        /// <summary>
        /// Method to return all parameters with the specified name or alias.
        /// </summary>
        /// <param name="nameOrAlias">The name or alias.</param>
        /// <returns>Parameters with the specified name or alias.</returns>
        public Parameters ByNameOrAlias(string nameOrAlias)
        {
            var newParms = new Parameters();

            if (!string.IsNullOrWhiteSpace(nameOrAlias))
            {
                foreach (var parm in _parms)
                {
                    // When a parameter has an alias, only the alias is compared, and its name is
                    // ignored.
                    if (!string.IsNullOrWhiteSpace(parm.Alias))
                    {
                        if (string.Compare(parm.Alias, nameOrAlias, System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            newParms.AddNew(parm);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(parm.Name) && string.Compare(parm.Name, nameOrAlias, System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            newParms.AddNew(parm);
                        }
                    }
                }
            }
            return newParms;
        }

        /// <summary>
        /// Gets the list of groups.
        /// </summary>
        /// <value>
        /// The list of groups.
        /// </value>
        public List<string> GroupList
        {
            get
            {
                // Grouping is by the exact group string, so groups that differ only in case are
                // listed separately. The empty group appears too if any parameter has one. Order
                // is first appearance.
                var unqList = _parms.GroupBy(test => test.Group).Select(grp => grp.First()).ToList();
                var grpList = new List<string>();
                foreach (var test in unqList)
                {
                    grpList.Add(test.Group);
                }
                return grpList;
            }
        }
    }
}
