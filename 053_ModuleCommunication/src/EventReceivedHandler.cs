namespace ModuleCommunication
{
    /// <summary>
    /// Event which is raised when a module communication event is received.
    /// </summary>
    public delegate void EventReceivedHandler(CommunicationEvent evt);
}
