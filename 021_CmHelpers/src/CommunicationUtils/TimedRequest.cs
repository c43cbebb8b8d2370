using System;

namespace CmHelpers.CommunicationUtils
{
	/// <summary>
	/// Represests a <see cref="ITimedRequest"/>.
	/// </summary>
	public class TimedRequest : Request, ITimedRequest
	{
        private DateTime m_ComputedExecutionTime;

        #region Constructor
        public TimedRequest(DispatchRequest request, ResponseReceived responseHandler, object[] parameters, DateTime time)
            : base(request, responseHandler, parameters)
        {
            StartImmediatley = false;
            m_ComputedExecutionTime = ExecutionTime = time;
            // Default tolerance of 250 ms before a one-shot request counts as late.
            AllowedExecutionDelay = new TimeSpan(0, 0, 0, 0, 250);
        }

        /// <summary>
        /// Creates an instance of the class <see cref="TimedRequest"></see> with a period.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="responseHandler">The response handler</param>
        /// <param name="parameters">The parameters for the callback function</param>
        /// <param name="period">The period of timed request execution</param>
        /// <param name="startImmediately">If set to true the first execution of the request will be at the current time</param>
        public TimedRequest(DispatchRequest request, ResponseReceived responseHandler, object[] parameters, TimeSpan period, bool startImmediately)
            : base(request, responseHandler, parameters)
        {
            StartImmediatley = startImmediately;
            // Example: period 2 s and startImmediately false gives a first run 2 s from now.
            m_ComputedExecutionTime = ExecutionTime = (startImmediately ? DateTime.Now : DateTime.Now.Add(period));
            ExecutePeriodically = true;
            Period = period;
            // Zero safe delay lets the next run fall at any time after now.
            SafeDelay = new TimeSpan(0);
            AllowedExecutionDelay = new TimeSpan(0, 0, 0, 0, 250);
        }

        /// <summary>
        /// Creates an instance of the class <see cref="TimedRequest"></see> with a period and a safe delay
        /// between the execution times.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="responseHandler">The response handler</param>
        /// <param name="parameters">The parameters for the callback function</param>
        /// <param name="period">The period of timed request execution</param>
        /// <param name="safeDelay">The safe delay between the execution times</param>
        /// <param name="startImmediately">If set to true the first execution of the request will be at the current time</param>
        public TimedRequest(DispatchRequest request, ResponseReceived responseHandler, object[] parameters, TimeSpan period, TimeSpan safeDelay, bool startImmediately)
            : this(request, responseHandler, parameters, period, startImmediately)
        {
            SafeDelay = safeDelay;
        }

        /// <summary>
        /// Creates an instance of the class <see cref="TimedRequest"></see> with a period, a safe delay
        /// and an allowed delay between the execution times.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="responseHandler">The response handler</param>
        /// <param name="parameters">The parameters for the callback function</param>
        /// <param name="period">The period of timed request execution</param>
        /// <param name="safeDelay">The safe delay between the execution times</param>
        /// <param name="allowedExecutionDelay">The allowed deley between the execution times</param>
        /// <param name="startImmediately">If set to true the first execution of the request will be at the current time</param>
        public TimedRequest(DispatchRequest request, ResponseReceived responseHandler, object[] parameters, TimeSpan period, TimeSpan safeDelay, TimeSpan allowedExecutionDelay, bool startImmediately)
            : this(request, responseHandler, parameters, period, safeDelay, startImmediately)
        {
            AllowedExecutionDelay = allowedExecutionDelay;
        }
        public TimedRequest(DispatchRequest request, ResponseReceived responseHandler, object[] parameters, DateTime? time, TimeSpan period, TimeSpan safeDelay, TimeSpan allowedExecutionDelay, bool startImmediately)
            : base(request, responseHandler, parameters)
        {
            StartImmediatley = startImmediately;
            Period = period;
            SafeDelay = safeDelay;
            m_ComputedExecutionTime = ExecutionTime = (startImmediately ? DateTime.Now : DateTime.Now.Add(period));
            if (time != null)
            {
                // Adds day, hour, minute, second and millisecond of the given time as an offset;
                // the first day of a month counts as no day. Example: day 1, 00:00:05.000 shifts
                // the start by 5 s.
                ExecutionTime = ExecutionTime.Add(new TimeSpan(time.Value.Day - 1, time.Value.Hour, time.Value.Minute, time.Value.Second, time.Value.Millisecond));
                // The schedule base becomes the shifted ExecutionTime.
                m_ComputedExecutionTime = ExecutionTime;
            }
            // A period of 1 ms or less means run once.
            ExecutePeriodically = (period.TotalMilliseconds > 1);
            AllowedExecutionDelay = allowedExecutionDelay;
        }

        #endregion
        #region properties
        /// <summary>
        /// Gets a value that indicates if this request should be executed periodically.
        /// Implements interface <see cref="ITimedRequest.ExecutePeriodically"/>.
        /// </summary>
        public bool ExecutePeriodically { get; private set; }

        /// <summary>
        /// Gets a value that indicates if the first execution should be made immediately.
        /// Implements interface <see cref="ITimedRequest.StartImmediatley"/>.
        /// </summary>
        public bool StartImmediatley { get; private set; }

        /// <summary>
        /// Gets a value that indicates if this request has been canceled.
        /// Implements interface <see cref="ITimedRequest.IsCancled"/>.
        /// </summary>
        public bool IsCancled { get; private set; }

        /// <summary>
        /// Executes delayed request
        /// Implements interface <see cref="ITimedRequest.ExecuteDelayedRequest"/>.
        /// </summary>
        public bool ExecuteDelayedRequest()
        {
            // Late means past ExecutionTime plus the allowed delay. Example: due 10:00:00.000,
            // delay 250 ms, late from 10:00:00.251 on.
            var isOverDuePeriod = DateTime.Now > ExecutionTime.Add(AllowedExecutionDelay);
            if (Delayed != null && isOverDuePeriod)
            {
                foreach (EventHandler<TimedRequestDelayedEventArgs> method in Delayed.GetInvocationList())
                {
                    TimedRequestDelayedEventArgs args = new TimedRequestDelayedEventArgs(this);
                    // Handlers are asked in order; the first one that sets Execute runs the
                    // request and later handlers are skipped.
                    method(this, args);
                    if (args.Execute)
                    {
                        return true;
                    }
                    else
                    {
                        if (ExecutePeriodically)
                        {
                            // Shifts the periodic schedule by the lateness so UpdateTime does not
                            // produce catch-up runs. This runs once per refusing handler, so
                            // several refusals shift it several times.
                            m_ComputedExecutionTime = m_ComputedExecutionTime.Add(DateTime.Now.Subtract(ExecutionTime));
                        }
                    }
                }
            }
            // Reached when no handler asked for execution: true only when the request is not late.
            return !isOverDuePeriod;
        }

        /// <summary>
        /// Gets the period of timed execution.
        /// Implements interface <see cref="ITimedRequest.Period"/>.
        /// </summary>
        public TimeSpan Period { get; private set; }

        /// <summary>
        /// Gets a safe delay for delayed execution.
        /// Implements interface <see cref="ITimedRequest.SafeDelay"/>.
        /// </summary>
        public TimeSpan SafeDelay { get; private set; }

        /// <summary>
        /// Gets a allowed delay for execution.
        /// Implements interface <see cref="ITimedRequest.AllowedExecutionDelay"/>.
        /// </summary>
        public TimeSpan AllowedExecutionDelay { get; private set; }

        /// <summary>
        /// Gets the execution time of a request
        /// Implements interface <see cref="ITimedRequest.ExecutionTime"/>.
        /// </summary>
        public DateTime ExecutionTime { get; private set; }
        #endregion
        /// <summary>
        /// Cancels periodic execution of a request.
        /// Implements interface <see cref="ITimedRequest.Cancel"/>.
        /// </summary>
        public void Cancel()
        {
            IsCancled = true;
        }

        /// <summary>
        /// Determines if this request is ready to execute.
        /// Implements interface <see cref="ITimedRequest.IsTimeOrCanceled"/>.
        /// </summary>
        /// <returns><c>true</c> if the request is canceled or the execution time has been reached; otherwise, <c>false</c>.</returns>
        public bool IsTimeOrCanceled()
        {
            return IsCancled || DateTime.Now >= ExecutionTime;
        }

        /// <summary>
        /// Updates the execution time of the event.
        /// Implements interface <see cref="ITimedRequest.UpdateTime"/>.
        /// </summary>
        public void UpdateTime()
        {
            DateTime now = DateTime.Now;
            // Advances from the computed schedule, not from now, so small delays do not drift the
            // period.
            m_ComputedExecutionTime = m_ComputedExecutionTime.Add(Period);
            ExecutionTime = m_ComputedExecutionTime;
            // Never schedules closer to now than SafeDelay. Example: computed next run 50 ms away
            // with SafeDelay 200 ms runs 200 ms from now.
            if (ExecutionTime - now < SafeDelay)
            {
                ExecutionTime = now + SafeDelay;
            }
        }
        #region Delayed event

        /// <summary>
        /// Event is raised when a request is executed after the execution time has passed.
        /// </summary>
        public event EventHandler<TimedRequestDelayedEventArgs> Delayed;
        #endregion
    }
}
