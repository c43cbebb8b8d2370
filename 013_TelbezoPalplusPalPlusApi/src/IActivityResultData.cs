using System.Xml.Serialization;

using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Exceptions;


namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Data transfer object provides the result of an activity.
    /// </summary>
    public interface IActivityResultData : IParameterContainer, IXmlSerializable
    {
        /// <summary>
        /// Gets a flag indicating whether the activity has run successfully.
        /// </summary>
        bool HasFailed { get; }

        /// <summary>
        /// Gets an PalActivityRuntimeError object providing error details.
        /// </summary>
        PalActivityRuntimeError RuntimeError { get; }

        /// <summary>
        /// Gets the activity description data transfer object.
        /// </summary>
        IActivityDescriptionData ActivityDescription { get; }
    }
}
