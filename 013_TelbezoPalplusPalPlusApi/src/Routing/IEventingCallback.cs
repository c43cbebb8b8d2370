using System.ServiceModel;

namespace Telbezo.Palplus.PalPlusApi.Routing
{
    /// <summary>
    /// Client-side callback contract.
    /// </summary>
    public interface IEventingCallback
    {
        /// <summary>
        /// The event messages id.
        /// </summary>
        /// <param name="id">The id.</param>
        [XmlSerializerFormat]
        [OperationContract(IsOneWay = true, Action = "http://telbezo.ch/pal3/api/v1/OnEventAvailable")]
        void OnEventAvailable(long id);
    }
}
