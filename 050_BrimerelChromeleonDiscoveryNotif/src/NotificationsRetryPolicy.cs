/*
 * Supplies automatic-reconnect delays that grow linearly, using a coefficient of 2 s when a
 * negative one is given.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;

namespace Brimerel.Chromeleon.Discovery.Notifications.Client
{
    internal class NotificationsRetryPolicy : IRetryPolicy
    {
        private readonly int? _maxRetryCount;
        private readonly int _retryCoeficientSeconds;

        public NotificationsRetryPolicy(int? maxRetryCount, int retryCoeficientSeconds = 2)
        {
            _maxRetryCount = maxRetryCount;
            _retryCoeficientSeconds = retryCoeficientSeconds < 0 ? 2 : retryCoeficientSeconds;
        }

        public TimeSpan? NextRetryDelay(RetryContext retryContext)
        {
            // Delay is coefficient × (previous retries + 1), capped at 100 s, giving 2, 4, 6 s and
            // so on. Returning null stops reconnecting, so a maximum of 3 allows four attempts.
            if (_maxRetryCount == null || retryContext.PreviousRetryCount <= _maxRetryCount)
                return TimeSpan.FromSeconds(Math.Min(_retryCoeficientSeconds + (retryContext.PreviousRetryCount * _retryCoeficientSeconds),
                    100));
            return null;
        }
    }
}
