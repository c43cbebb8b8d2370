namespace GalleVan.LC200Series.TELNELIX
{
    /// <summary>
    /// The delegate for invokation of a callback after a command
    /// </summary>
    /// <param name="result">The response to the command sent</param>
    /// <param name="cmd">The command sent</param>
    public delegate void CommandCallback(TELNELIXCommandResponse result, TELNELIXCommand cmd);
}
