namespace CmHelpers.CommunicationUtils
{
	/// <summary>
	/// A priority request, e.g. INIT, QUICK, ERROR.
	/// </summary>
	public class PrioritizeRequest : Request, IPrioritizeRequest
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PrioritizeRequest"/> class.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="responseHandler">The response handler.</param>
		/// <param name="priority">The priority.</param>
		public PrioritizeRequest(DispatchRequest request, ResponseReceived responseHandler, object[] parameters, RequestPriority priority)
			: base(request, responseHandler, parameters)
		{
			// Fixed for the life of the request.
			Priority = priority;
		}

		/// <summary>
		/// Gets the priority for this request.
		/// </summary>
		public RequestPriority Priority { get; private set; }
	}
}
