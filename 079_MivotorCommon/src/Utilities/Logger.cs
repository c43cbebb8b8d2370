namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// The programs' logging entry point; its members come with the callers that need them.
    /// </summary>
    public static class Logger
    {
    }
}
