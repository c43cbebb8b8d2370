using System.Xml.Serialization;

using Telbezo.Palplus.Base.ParameterFramework;


namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Definition of an activity Dto.
    /// </summary>
    public interface IActivityData : IParameterContainer, IXmlSerializable
    {
        /// <summary>
        /// Gets the name of the activity
        /// </summary>
        string ActivityName { get; }

        /// <summary>
        /// Get the description object that describes the content of this activity
        /// </summary>
        IActivityDescriptionData ActivityDescription { get; }

        /// <summary>
        /// Determines, wether the parameter identified by the given name is contained and
        /// its value is set in the dto.
        /// </summary>
        /// <param name="parameterName">Name of the parameter</param>
        /// <returns>True, if the parameter is contained and has a value set, false otherwise.</returns>
        bool IsSet(string parameterName);
    }
}
