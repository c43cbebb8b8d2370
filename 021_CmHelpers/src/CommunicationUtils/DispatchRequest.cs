namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents the method that executes a request.
    /// </summary>
    /// <param name="toExecute">The request to execute.</param>
    public delegate void DispatchRequest(IRequest toExecute);
}
