using System;

namespace Mivotor.Torrerix.IntegralSP
{
    // Just a default implementation of a Response to a faulted command.

    /// <summary>
    /// Response for exceptions.
    /// </summary>
    [Serializable]
    public class CommandExceptionResponse : CommandResponse
    {
        #region Public methods
            /// <summary>
            /// Initialize an instance of a fresh CommandExceptionResponse class.
            /// It is Protected just to avoid direct calls.
            /// </summary>
            protected CommandExceptionResponse()
            {
                // 'Protected' has the same behavior as 'Public'
                //   as long as the command class is in a different assembly
                //
                // Important: the constructor must be exposed at least as 'Protected'
                //   to keep serialization working on .NET 4 !
            }

            /// <summary>
            /// Initialize an instance of a fresh CommandExceptionResponse class.
            /// </summary>
            /// <param name="name"></param>
            /// <param name="exception"></param>
            public CommandExceptionResponse(string name, Exception exception)
            : base(string.IsNullOrEmpty(name) ? typeof(CommandExceptionResponse).Name : name, exception)
            {
            }
        #endregion
    }
}
