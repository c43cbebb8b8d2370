using System.Collections.Generic;

namespace CmHelpers.CommunicationUtils
{
	/// <summary>
	/// A batch request is a <see cref="PrioritizeRequest"/> that goes to a channel. A batch request can contain several <see cref="Request"/>s;
	/// the first request gets executed and as soon as it has received a response the second request gets executed.
	/// As soon as all <see cref="Request"/>s have been executed the <see cref="ResponseReceived"/> event is fired.
	/// </summary>
	public class BatchRequest : PrioritizeRequest, IBatchRequest
	{
		private readonly List<IRequest> m_Requests;

		/// <summary>
		/// Creates a new request for a complete batch
		/// </summary>
		/// <param name="priority">The priority for all requests.</param>
		protected BatchRequest( RequestPriority priority )
			: base( null, null, null, priority )
		{
			// The base gets null delegates; a batch is driven by OnBatchComplete and its
			// sub-requests.
			m_Requests = new List<IRequest>();
		}

		/// <summary>
		/// Creates a new request for a complete batch
		/// </summary>
		/// <param name="priority">The priority for all requests.</param>
		/// <param name="onCompletion">The handler called when the batch has completed.</param>
		public BatchRequest( RequestPriority priority, ResponseReceived onCompletion )
			: this( priority )
		{
			OnBatchComplete = onCompletion;
		}

		/// <summary>
		///  Creates a new request for a complete batch
		/// </summary>
		/// <param name="priority">The priority for all requests.</param>
		/// <param name="onCompletion">The handler called when the batch has completed.</param>
		/// <param name="request">A collection of requests that will get executed in order.</param>
		public BatchRequest( RequestPriority priority, ResponseReceived onCompletion, params IRequest[] request )
			: this( priority )
		{
			OnBatchComplete = onCompletion;
			// Sub-requests keep the given order, which is the execution order; a null array or
			// sequence throws.
			m_Requests.AddRange( request );
		}

		/// <summary>
		///  Creates a new request for a complete batch
		/// </summary>
		/// <param name="priority">The priority for all requests.</param>
		/// <param name="onCompletion">The handler called when the batch has completed.</param>
		/// <param name="request">A collection of requests that will get executed in order.</param>
		public BatchRequest( RequestPriority priority, ResponseReceived onCompletion, IEnumerable<IRequest> request )
			: this( priority )
		{
			OnBatchComplete = onCompletion;
			m_Requests.AddRange( request );
		}

		#region public stuff

		/// <summary>
		/// This event is fired as soon as all request in the batch have been executed.
		/// This event overwrites the response switch supplied on construction.
		/// </summary>
		public ResponseReceived OnBatchComplete { get; private set; }

		/// <summary>
		/// Returns a collection of all subrequests of this batch request.
		/// Never returns <b>null</b>.
		/// </summary>
		public IList<IRequest> Requests
		{
			get
			{
				// The live list is returned, so callers can add requests after construction.
				return m_Requests;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [call on complete callback for each request].
		/// </summary>
		/// <value>
		///   <c>true</c> if [call on complete callback for each request]; otherwise, <c>false</c>.
		/// </value>
		public bool CallOnCompleteCallbackForEachRequest { get; set; }
		#endregion
	}
}
