using System.Collections.Generic;
using System.Xml.Serialization;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;


namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// A capability description object provides all information about a certain capability.<br />
    /// The description contains the base name of the capability and is able to return its
    /// machine object reference.<br />
    /// The parameter container interface provides the parameter list of the capability description. 
    /// </summary>
    public interface ICapabilityDescriptionData : IParameterDescriptionContainer, IXmlSerializable
    {
        /// <summary>
        /// Gets the name of the capability
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the list of inherited capabilities (full names)
        /// </summary>
        IEnumerable<string> InheritedCapabilities { get; }

        /// <summary>
        /// Returns the machine object reference for the capability.
        /// </summary>
        /// <returns>The reference to the capability</returns>
        MachineObjectReference GetReference();

        /// <summary>
        /// Determines whether the capability object inherits from the capability with the given name.
        /// </summary>
        /// <returns>true if the capability inherits from the given capability</returns>
        bool InheritsFrom(string capabilityName);

        /// <summary>
        /// Determines whether the capability object inherits from the given capability.
        /// </summary>
        bool InheritsFrom(ICapabilityDescriptionData capabilityDescription);

        /// <summary>
        /// Determines whether the given machine object is implemented from the capability.
        /// </summary>
        bool ImplementedBy(IMachineObjectDescriptionData machineObjectDescription);

        /// <summary>
        /// Determines whether the capability implements the given capability or a sub class name of it.
        /// </summary>
        bool Implements(string capabilityName);

        /// <summary>
        /// Determines whether the capability implements the given capability or a sub class of it.
        /// </summary>
        bool Implements(ICapabilityDescriptionData capabilityDescription);
    }
}
