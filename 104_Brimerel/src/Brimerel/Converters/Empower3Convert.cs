namespace Brimerel.Converters
{
    /// <summary>
    /// Provides a wrapper interface for the GAML CNVT program.
    /// </summary>
    public class Empower3Convert
    {
        /// <summary>
        /// Held back and applied only when Login is called, so it has to be set before logging in.
        /// </summary>
        private string _idList = string.Empty;
        private readonly GamlConverter _gamlConverter = new GamlConverter();

        /// <summary>
        /// IdList
        /// </summary>
        public string IdList
        {
            set
            {
                _idList = value;
            }
        }

        /// <summary>
        /// Login
        /// </summary>
        /// <param name="database">Database name.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        public void Login(string database, string userName, string password)
        {
            // The ID list is pushed onto the converter before it logs in.
            _gamlConverter.IdList = _idList;
            _gamlConverter.Login(database, userName, password);
        }

        /// <summary>
        /// GetDatabaseNames - Get the list of databases.
        /// </summary>
        /// <returns>
        /// Returns a list of database names.
        /// </returns>
        public string[] GetDatabaseNames()
        {
            // These lookups rely on Login having been called on this same instance.
            return _gamlConverter.GetDatabaseNames();
        }

        /// <summary>
        /// GetProjectNames - Get the list of projects for a particular database.
        /// </summary>
        /// <returns>
        /// Returns a list of project names.
        /// </returns>
        public string[] GetProjectNames()
        {
            return _gamlConverter.GetProjectNames();
        }

        /// <summary>
        /// GetSampleSetNames
        /// </summary>
        /// <param name="projectName">The current Project Name.</param>
        /// <returns>
        /// Returns a list of sample set names
        /// </returns>
        public string[] GetSampleSetNames(string projectName)
        {
            return _gamlConverter.GetSampleSetNames(projectName);
        }

        /// <summary>
        /// CreateGaml
        /// </summary>
        /// <param name="databaseName">The current Database Name.</param>
        /// <param name="projectName">The current Project Name.</param>
        /// <param name="sampleSetName">The current Sample Set Name.</param>
        /// <param name="gamlFileName">GAML file name (including path)</param>
        public void CreateGaml(string databaseName, string projectName, string sampleSetName, string gamlFileName)
        {
            // Passes straight through; unlike GcvtEmpower3, no export flags are set here, so the
            // converter's own defaults apply.
            _gamlConverter.CreateGamlFile(databaseName, projectName, sampleSetName, gamlFileName);
        }
    } // end class Empower3Convert
} // end namespace Brimerel.Converters
