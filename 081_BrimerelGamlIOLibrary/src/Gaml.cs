/*
 * Serves as the in-memory root of a document: its name, version strings, file path, root-level
 * parameters and the experiments collection. The constructor clears everything and then sets the
 * version. The add and lookup members forward to the Experiments and Parameters collections.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.GamlIO.Library
{
    public class Gaml
    {
        private string _filePath;
        private string _name = string.Empty;
        private string _version = string.Empty;
        /// <summary>
        /// Field initializers create both collections before the constructor runs, so ClearGamlData
        /// can call Clear on them.
        /// </summary>
        private Experiments _experiments = new Experiments();
        private Parameters _parameters = new Parameters();
        private string _xmlVersion = string.Empty;

        public Gaml()
        {
            // Must run before the version is assigned, because ClearGamlData empties _version;
            // swapping these steps would leave a new object with an empty Version.
            ClearGamlData();

            _filePath = string.Empty;
            _version = Utils.GamlCurrentVersionStr;
        }

        /// <summary>
        /// Deletes data accumulated in Gaml data structure.
        /// </summary>
        public void ClearGamlData()
        {
            // Empties the current collections in place rather than replacing them, so references a
            // caller holds to Experiments or Parameters see the cleared state. FilePath is not
            // reset, and Version ends up empty rather than the current version string.
            _experiments.Clear();
            _parameters.Clear();

            _name = string.Empty;
            _version = string.Empty;
            _xmlVersion = string.Empty;
        }

        public string Name
        {
            get => _name;
            set
            {
                if (value != null)
                {
                    _name = value;
                }
            }
        }

        public string Version
        {
            get => _version;
            set
            {
                if (value != null)
                {
                    _version = value;
                }
            }
        }

        public string XmlVersion
        {
            get => _xmlVersion;
            set
            {
                if (value != null)
                {
                    _xmlVersion = value;
                }
            }
        }

        public string FilePath
        {
            get => _filePath;
            set
            {
                if (value != null)
                {
                    _filePath = value;
                }
            }
        }

        public Experiments Experiments
        {
            get => _experiments;
            set
            {
                // Null is ignored, so the collection is never null; a new collection replaces the
                // old one, and later clears no longer reach references to the old one.
                if (value != null)
                {
                    _experiments = value;
                }
            }
        }

        public Parameters Parameters
        {
            get => _parameters;
            set
            {
                if (value != null)
                {
                    _parameters = value;
                }
            }
        }

        /// <summary>
        /// Add a new, empty experiment to the Experiments collection.
        /// </summary>
        /// <returns>An empty experiment that can be updated by the caller.</returns>
        public Experiment AddNewExperiment()
        {
            return _experiments.AddNew();
        }


        public void AddNewExperiment(Experiment experiment)
        {
            _experiments.AddNew(experiment);
        }


        public Experiment AddNewExperiment(string label, DateTime injectionDate, Traces traces, Parameters parameters)
        {
            // The injection date is passed on as the experiment's collect date, and the experiment
            // is marked as having one.
            return _experiments.AddNew(label, injectionDate, traces, parameters);
        }


        public void AddParameter(string name, string value, string group, string label, string alias)
        {
            _parameters.AddNew(name, value, group, label, alias);
        }

        public Parameters GetParametersByGroup(string group)
        {
            return _parameters.ByGroup(group);
        }
        
        
        public Parameters GetParametersByName(string name)
        {
            return _parameters.ByName(name);
        }
        
        
        public Parameters GetParmsByAlias(string alias)
        {
            return _parameters.ByAlias(alias);
        }
        
        
        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _parameters.ByNameOrAlias(nameOrAlias);
        }

        public Parameters GetAllParametersByNameOrAlias(string nameOrAlias)
        {
            // Hands the whole object to Utils, while the other lookups here search only the
            // root-level Parameters.
            return Utils.GetAllParametersByNameOrAlias(this, nameOrAlias);
        }

        public List<string> GetParametersGroupList => _parameters.GroupList;
    }
}
