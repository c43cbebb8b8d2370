using System;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents an executable request with the option of a time based executing
    /// </summary>
    [CLSCompliant(true)]
    public interface ITimedRequest : IRequest
    {
        /// <summary>
        /// Gets the flag whether the request its canceled.
        /// </summary>
        bool IsCancled { get; }

        /// <summary>
        /// returns whether the request executes ones or periodically
        /// Default = false
        /// </summary>
        bool ExecutePeriodically { get; }

        /// <summary>
        /// Gets the flag whether the request should be started immediately when the request dispatch gets active
        /// </summary>
        bool StartImmediatley { get; }

        /// <summary>
        /// Executes the delayed request. Returns if the request was
        /// executed or if the exection should be delayed
        /// </summary>
        /// <returns></returns>
        bool ExecuteDelayedRequest();

        /// <summary>
        /// Gets the period.
        /// </summary>
        TimeSpan Period { get; }

        /// <summary>
        /// Gets a timespan that gives the request a safe amount to delay
        /// </summary>
        TimeSpan SafeDelay { get; }

        /// <summary>
        /// Gets the allowed execution delay.
        /// </summary>
        TimeSpan AllowedExecutionDelay { get; }

        /// <summary>
        /// Gets the next execution date.
        /// </summary>
        DateTime ExecutionTime { get; }

        /// <summary>
        /// Cancels the request.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Determines whether its time to execute the request, or if it should be canceled.
        /// </summary>
        /// <returns>Whether to dispatch or cancel the request.</returns>
        bool IsTimeOrCanceled();

        /// <summary>
        /// Updates the execution time.
        /// </summary>
        void UpdateTime();

        /// <summary>
        /// Occurs when <see cref="ExecuteDelayedRequest"/> returned false.
        /// </summary>
        event EventHandler<TimedRequestDelayedEventArgs> Delayed;
    }
}
