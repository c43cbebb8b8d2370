/*
 * Two immutable event-argument types: one carries a connection state change as the state before
 * and the state after it, and the other carries a progress report made of a status text with
 * completed and total task counts. Each value is fixed in the constructor and exposed only through
 * read-only properties.
 */
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    using System;

    // enum ConnectionState stands in ConnectionState.cs.

    public class ConnectionStateEventArgs : EventArgs
    {
        private readonly ConnectionState previousState;

        private readonly ConnectionState state;

        public ConnectionStateEventArgs(ConnectionState previousState, ConnectionState state)
        {
            this.previousState = previousState;
            this.state = state;
        }

        public ConnectionState PreviousState
        {
            get { return this.previousState; }
        }

        public ConnectionState State
        {
            get { return this.state; }
        }
    }

    public class ConnectionProgressEventArgs : EventArgs
    {
        private readonly string statusText;

        private readonly int completed;

        private readonly int totalTasks;

        public ConnectionProgressEventArgs(string statusText, int completed, int totalTasks)
        {
            // Only completed above total is rejected, so 3 of 2 throws while equal counts such as
            // 2 of 2 are accepted.
            if (completed > totalTasks)
            {
                throw new ArgumentException("completed tasks is greater than the total number of tasks");
            }

            // A null status text is stored as an empty string, so StatusText never returns null.
            this.statusText = statusText ?? string.Empty;
            this.completed = completed;
            this.totalTasks = totalTasks;
        }

        public string StatusText
        {
            get { return this.statusText; }
        }

        public int TotalTasks
        {
            get { return this.totalTasks; }
        }

        public int Completed
        {
            get { return this.completed; }
        }
    }
}
