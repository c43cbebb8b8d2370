using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Routing
{
    /// <summary>
    /// SessionMode.Allowed lets this contract run over bindings with or without a session, so both
    /// the Http and NetTcp transports can carry it. Every typed operation uses the shared API
    /// namespace for its action and ReplyAction "*", so a reply is accepted whatever action it
    /// carries. These operations also use XmlSerializerFormat, so their payloads follow the
    /// XmlSerializer types generated for the webservice namespace. ProcessMessage is the catch-all:
    /// with Action "*", any incoming message whose action matches none of the other operations
    /// lands there as a raw Message. WCF allows only one such catch-all operation per contract.
    /// Operations marked as release 3.0 may not exist on older services, and GetProtocolInformation
    /// reports which routing functions are available. Lock, session and subscription calls identify
    /// the caller by an explicit client Guid instead of relying on the channel session.
    /// </summary>
    [ServiceContract(Namespace = PalPlusApiHeaderNames.HeaderNamespace, SessionMode = SessionMode.Allowed)]
    internal interface IRouterService
    {
        /// <summary>
        /// Request for logged data, as used by PalPlusApi.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/GetDataLoggingUpdate", ReplyAction = "*")]
        [XmlSerializerFormat]
        StatusType GetDataLoggingUpdate(int subscriptionId);

        /// <summary>
        /// Gets the id of the last event message.
        /// </summary>
        /// <returns>The id of the last event message.</returns>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/GetEventMessageId", ReplyAction = "*")]
        [XmlSerializerFormat]
        long GetEventMessageId();

        /// <summary>
        /// Gets the messages to specified id. Waits if there aren't enough events available until timeout.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The messages from the specified id.</returns>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/GetEventMessages", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetEventMessagesResponse GetEventMessages(GetEventMessagesRequest request);

        /// <summary>
        /// Adds subscription for logged data, as used by PalPlusApi.
        /// </summary>
        /// <param name="subscription"></param>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/AddDataLoggingSubscription", ReplyAction = "*")]
        [XmlSerializerFormat]
        int AddDataLoggingSubscription(Guid clientId, StatusSubscriptionType subscription);
		
        /// <summary>
        /// Removes a subscription for logged data, as used by PalPlusApi.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/RemoveDataLoggingSubscription", ReplyAction = "*")]
        [XmlSerializerFormat]
        void RemoveDataLoggingSubscription(int subscriptionId);

        /// <summary>
        /// Returns supported pal plus api routing protocol functions.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/GetProtocolInformation", ReplyAction = "*")]
        [XmlSerializerFormat]
        string[] GetProtocolInformation();

        /// <summary>
        /// Locks a robot's resource. Since release 3.0.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/LockResource", ReplyAction = "*")]
        [XmlSerializerFormat]
        bool LockResource(Guid clientId, RobotResources resource);

        /// <summary>
        /// Unlocks a robot's resource. Since release 3.0.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/UnlockResource", ReplyAction = "*")]
        [XmlSerializerFormat]
        bool UnlockResource(Guid clientId, RobotResources resource);

        /// <summary>
        /// Checks whether a robot's resource can be locked by given client. Since release 3.0.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/CanLockResource", ReplyAction = "*")]
        [XmlSerializerFormat]
        bool CanLockResource(Guid clientId, RobotResources resource);

        /// <summary>
        /// Opens a session with given role and description. Since release 3.0.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/OpenClientSession", ReplyAction = "*")]
        [XmlSerializerFormat]
        Guid OpenClientSession(Guid clientId, string role, string description);

        /// <summary>
        /// Closes a session. Since release 3.0.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/CloseClientSession", ReplyAction = "*")]
        [XmlSerializerFormat]
        void CloseClientSession(Guid clientId);

        /// <summary>
        /// Used to synchronize the robot data in all clients. Since release 3.0.
        /// </summary>
        [OperationContract(Action = "http://telbezo.ch/pal3/api/v1/GetDataVersion", ReplyAction = "*")]
        [XmlSerializerFormat]
        DataVersionType GetDataVersion();

        /// <summary>
        /// If action is not specified, this operation capture all messages and decides what to do with it. Since release 3.0.
        /// </summary>
        [OperationContract(Action = "*", ReplyAction = "*")]
        Message ProcessMessage(Message requestMessage);
    }
}
