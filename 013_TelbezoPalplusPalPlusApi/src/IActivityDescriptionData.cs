using System.Collections.Generic;
using System.Xml.Serialization;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;


namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// An activity description object provides all information of an activity definition.<br />
    /// The definition contains information about the parameters of the activity definition.
    /// </summary>
    public interface IActivityDescriptionData : IParameterDescriptionContainer, IXmlSerializable
    {
        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        string ActivityName { get; }

        /// <summary>
        /// Get the least privileged access credentials required in order to execute this activity
        /// </summary>
        AccessLevels AccessLevel { get; }

        /// <summary>
        /// Get the visibility of this activity
        /// </summary>
        VisibilityLevels Visibility { get; }

        /// <summary>
        /// Get wether the activity is able to create output
        /// </summary>
        bool HasOutput { get; }

        /// <summary>
        /// Indicates whether the activity can be executed by an user, with the given permission level.
        /// </summary>
        /// <param name="userRole">The aggregated permissions level of all credentials of the current user.</param>
        bool HasPermission(AccessLevels userRole);

        /// <summary>
        /// Gets a collection of all output parameter descriptions.
        /// </summary>
        IEnumerable<IParameterDescription> OutputParameterDescriptions { get; }

        /// <summary>
        /// Determines wether this activity has the given capability.
        /// </summary>
        /// <param name="capabilityName">Name of the capability to test.</param>
        bool HasCapability(string capabilityName);

        /// <summary>
        /// Determines wether this activity has the given characteristic.
        /// </summary>
        /// <param name="characteristic">Characteristic to test.</param>
        bool HasCharacteristic(ActivityCharacteristics characteristic);

        /// <summary>
        /// Gets the list of capability names of the activity.
        /// </summary>
        IEnumerable<string> Capabilities { get; }

        /// <summary>
        /// Creates an activity request data object using the context of this activity description.
        /// </summary>
        IActivityData Create();
    }
}
