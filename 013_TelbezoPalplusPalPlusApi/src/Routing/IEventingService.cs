using System;
using System.ServiceModel;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Routing
{
    /// <summary>
    /// Contract for handling event messages from robot.
    /// </summary>
    [ServiceContract(Namespace = PalPlusApiHeaderNames.HeaderNamespace, CallbackContract = typeof(IEventingCallback))]
    internal interface IEventingService : IDisposable
    {
        /// <summary>
        /// Subscribe to Events.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/Subscribe", ReplyAction = "*")]
        void Subscribe();


        /// <summary>
        /// Unsubscribe from Events.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/Unsubscribe", ReplyAction = "*")]
        void Unsubscribe();
    }
}
