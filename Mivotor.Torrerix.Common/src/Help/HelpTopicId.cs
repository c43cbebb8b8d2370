namespace Mivotor.Torrerix.Help
{
    /// <summary>
    /// Context numbers of the topics in the product help, as the windows ask for them.
    /// </summary>
    public enum HelpTopicId
    {
        /// <summary>A control with no topic of its own.</summary>
        Invalid = -1,
        /// <summary>No topic: no help is shown.</summary>
        None = 0,
    }
}
