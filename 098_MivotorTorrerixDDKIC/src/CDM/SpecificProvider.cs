using System;
using System.Xml.Linq;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// Specific devices providers in a chromeleon instrument class.
    /// </summary>
    internal class SpecificProvider
    {
        /// <summary>
        /// Gets the temperature providers.
        /// </summary>
        /// <value>The temperature providers.</value>
        public Providers Temperatures { get; private set; }

        /// <summary>
        /// Gets the eluent generator providers.
        /// </summary>
        /// <value>The eluent generator providers.</value>
        public Providers Eluents { get; private set; }

        /// <summary>
        /// Gets the conductivity providers.
        /// </summary>
        /// <value>The conductivity providers.</value>
        public Providers Conductivities { get; private set; }

        /// <summary>
        /// Gets the Mult-Pump flow providers.
        /// </summary>
        /// <value>The Mult-Pump flow providers.</value>
        public Providers Flows { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecificProvider"/> class.
        /// </summary>
        public SpecificProvider(XElement instrumentElement, string dataXPath)
        {
            // Only the element is checked; a null dataXPath simply concatenates as empty, so the
            // container tags are then looked up directly under the instrument element.
            if (instrumentElement == null)
            {
                throw new ArgumentNullException("instrumentElement");
            }

            // dataXPath is prefixed verbatim, so it must already end with a path separator, for
            // example "Data/" giving "Data/TemperatureProviders".
            Temperatures = new Providers(instrumentElement, dataXPath + "TemperatureProviders");
            Eluents = new Providers(instrumentElement, dataXPath + "EluentProviders");
            Conductivities = new Providers(instrumentElement, dataXPath + "ConductivityProviders");
            // Each container is parsed independently, so the same device name may appear under
            // different device kinds without conflict.
            Flows = new Providers(instrumentElement, dataXPath + "FlowProviders");
        }
    }
}
