namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents the method that is called after a request has been processed.
    /// </summary>
    /// <param name="response">The processed request.</param>
    public delegate void ResponseReceived(IRequest response);
}
