using System;

namespace Mivotor.Torrerix.IntegralSP
{
    /// <summary>
    /// Base of all requests. It adds the simulation flag, which is serialized next to the command
    /// name.
    /// </summary>
    [Serializable]
    public abstract class CommandRequest : Command
    {
        #region Public methods
            /// <summary>
            /// Initialize an instance of a fresh CommandRequest class.
            /// It is Protected just to avoid direct calls.
            /// </summary>
            protected CommandRequest()
            {
                // 'Protected' has the same behavior as 'Public'
                //   as long as the command class is in a different assembly
                //
                // Important: the constructor must be exposed at least as 'Protected'
                //   to keep serialization working on .NET 4 !
            }

            /// <summary>
            /// Initialize an instance of a fresh CommandRequest class.
            /// </summary>
            /// <param name="name"></param>
            /// <param name="isSimulated"></param>
            public CommandRequest(string name, bool isSimulated)
            : base(name)
            {
                // Only this constructor or the serializer sets it. The parameterless constructor
                // leaves it false.
                IsSimulated = isSimulated;
            }
        #endregion
       
        #region Public properties
        public bool IsSimulated { get; set; }
        #endregion
    }
}
