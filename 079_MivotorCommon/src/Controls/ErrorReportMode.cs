namespace Mivotor.Common.Controls
{
    /// <summary>
    /// How the exception handler of the programs reports an error to the user.
    /// </summary>
    public enum ErrorReportMode
    {
        /// <summary>The exception's message in a message box; from a worker thread it is shown
        /// on the owner's thread without waiting.</summary>
        ExceptionMessageBox,
        /// <summary>As <see cref="ExceptionMessageBox"/>, and the caller waits until the user has
        /// closed the message box, also from a worker thread.</summary>
        Blocking,
        /// <summary>The messages of the exception and of all its inner exceptions.</summary>
        ExpandMessages,
        /// <summary>The caller's message, followed by the messages of the exception as details.</summary>
        ShowDetailMessage,
        /// <summary>The type and message of the exception and of each inner exception.</summary>
        Verbose,
        /// <summary>As <see cref="Verbose"/>, with the stack trace.</summary>
        Technical,
    }
}
