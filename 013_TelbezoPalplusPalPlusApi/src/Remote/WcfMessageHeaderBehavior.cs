using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Telbezo.Palplus.PalPlusApi.Remote {

	#region Message Header Inspector
	/// <summary>
	/// Behavior to add additional WCF headers.
	/// </summary>
	internal class MessageHeaderInspector : IDispatchMessageInspector, IClientMessageInspector {
		private readonly string clientId;

		public MessageHeaderInspector(Guid clientId) {
			// Stored once as text, so every outgoing header carries the same id string.
			this.clientId = clientId.ToString();
		}
	
		#region IDispatchMessageInspector

		/// <summary>
		/// Called after an inbound message has been received but before the message is dispatched to the intended operation.
		/// </summary>
		/// <returns>
		/// The object used to correlate state. This object is passed back in the <see cref="M:System.ServiceModel.Dispatcher.IDispatchMessageInspector.BeforeSendReply(System.ServiceModel.Channels.Message@,System.Object)" /> method.
		/// </returns>
		/// <param name="request">The request message.</param>
		/// <param name="channel">The incoming channel.</param>
		/// <param name="instanceContext">The current service instance.</param>
		public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext) {
			// A request without this header gives index -1, so GetReaderAtHeader throws. Requests
			// must always carry the PalPlusApi header.
			int index = request.Headers.FindHeader("PalPlusApi", "http://vendor.example/pal3/api/v1/");
			var palPlusHeader = PalPlusApiHeader.ReadHeader(request.Headers.GetReaderAtHeader(index));
			// Add throws if "clientId" is already in the incoming properties.
			OperationContext.Current.IncomingMessageProperties.Add("clientId", palPlusHeader.Key);
			return null;
		}

		/// <summary>
		/// Called after the operation has returned but before the reply message is sent.
		/// </summary>
		/// <param name="reply">The reply message. This value is null if the operation is one way.</param>
		/// <param name="correlationState">The correlation object returned from the <see cref="M:System.ServiceModel.Dispatcher.IDispatchMessageInspector.AfterReceiveRequest(System.ServiceModel.Channels.Message@,System.ServiceModel.IClientChannel,System.ServiceModel.InstanceContext)" /> method.</param>
		public void BeforeSendReply(ref Message reply, object correlationState) {}

		#endregion

		#region IClientMessageInspector

		/// <summary>
		/// Enables inspection or modification of a message after a reply message is received but prior to passing it back to the client application.
		/// </summary>
		/// <param name="reply">The message to be transformed into types and handed back to the client application.</param>
		/// <param name="correlationState">Correlation state data.</param>
		public void AfterReceiveReply(ref Message reply, object correlationState) {}

		/// <summary>
		/// Enables inspection or modification of a message before a request message is sent to a service.
		/// </summary>
		/// <returns>
		/// The object that is returned as the <paramref name="correlationState " />argument of the <see cref="M:System.ServiceModel.Dispatcher.IClientMessageInspector.AfterReceiveReply(System.ServiceModel.Channels.Message@,System.Object)" /> method. This is null if no correlation state is used.The best practice is to make this a <see cref="System.Guid" /> to ensure that no two <paramref name="correlationState" /> objects are the same.
		/// </returns>
		/// <param name="request">The message to be sent to the service.</param><param name="channel">The client object channel.</param>
		public object BeforeSendRequest(ref Message request, IClientChannel channel) {
			// The buffered copy lets headers be added to a fresh message; the original message is
			// not modified. int.MaxValue sets no practical size limit on the buffer.
			var buffer = request.CreateBufferedCopy(int.MaxValue);
			request = buffer.CreateMessage();
			request.Headers.Add(new PalPlusApiHeader(clientId));
			return null;
		}

		#endregion
	}
	#endregion

	#region Message Header Behavior
	/// <summary>
	/// Behavior to add additional WCF headers.
	/// </summary>
	internal class MessageHeaderBehavior : IEndpointBehavior {
		private readonly Guid clientId;

		public MessageHeaderBehavior(Guid clientId) {
			this.clientId = clientId;
		}

		#region IEndpointBehavior
		/// <summary>
		/// Implements the <see cref="M:System.ServiceModel.Description.IEndpointBehavior.Validate(System.ServiceModel.Description.ServiceEndpoint)" /> method.
		/// </summary>
		/// <param name="endpoint">The endpoint to validate.</param>
		public void Validate(ServiceEndpoint endpoint) {}

		/// <summary>
		/// Implement to pass data at runtime to bindings to support custom behavior.
		/// </summary>
		/// <param name="endpoint">The endpoint to modify.</param><param name="bindingParameters">The objects that binding elements require to support the behavior.</param>
		public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) {}

		/// <summary>
		/// Implement to pass data at runtime to bindings to support custom behavior.
		/// </summary>
		/// <param name="endpoint">The endpoint to modify.</param><param name="endpointDispatcher">The endpoint dispatcher to be modified.</param>
		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) {
			ChannelDispatcher channelDispatcher = endpointDispatcher.ChannelDispatcher;
			if (channelDispatcher != null) {
				// Adds an inspector only to this endpoint on the channel dispatcher, so
				// applying the behavior to several endpoints adds one inspector to each.
				foreach (EndpointDispatcher epDispatcher in channelDispatcher.Endpoints) {
					if (epDispatcher != endpointDispatcher) {
						continue;
					}
					var messageHeaderInspector = new MessageHeaderInspector(clientId);
					epDispatcher.DispatchRuntime.MessageInspectors.Add(messageHeaderInspector);
				}
			}
		}

		/// <summary>
		/// Implement to pass data at runtime to bindings to support custom behavior.
		/// </summary>
		/// <param name="endpoint">The endpoint to modify.</param><param name="clientRuntime">The client runtime to be modified.</param>
		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) {
			// Client side: every outgoing request gets the clientId header from this inspector.
			var messageHeaderInspector = new MessageHeaderInspector(clientId);
			clientRuntime.MessageInspectors.Add(messageHeaderInspector);
		}
		#endregion
	}
	#endregion
}
