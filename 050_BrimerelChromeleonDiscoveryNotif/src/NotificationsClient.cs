/*
 * Connects to a SignalR hub at "/hub/notifications" and turns each "SendToAll" message into a
 * DataChanged event. The constructor only builds the connection, with caller and auth headers, a
 * certificate handler and a reconnect policy. StartMonitoring opens the connection through its own
 * retry loop and then registers the message handler. RetryMaxCount limits both that loop and later
 * automatic reconnects.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using Brimerel.Torrerix.Discovery.Common.Auth;
using Brimerel.Torrerix.Discovery.Data;
using Brimerel.Torrerix.Discovery.Data.Shared;

namespace Brimerel.Chromeleon.Discovery.Notifications.Client
{
    public class NotificationsClient : IDataChangeEventProvider, IDisposable
    {
        private readonly ILogger<IDataChangeEventProvider> _logger;
        private readonly NotificationsClientSettings _settings;
        private HubConnection _hubConnection;

        public NotificationsClient(NotificationsClientSettings settings, ILogger<IDataChangeEventProvider> logger)
        {
            _logger = logger;
            _settings = settings;
            var serverUri = new Uri(settings.NotificationsServerUrl);
            // The hub path begins with a slash, so it replaces any path already in
            // NotificationsServerUrl.
            _hubConnection = new HubConnectionBuilder()
                .WithUrl(new Uri(serverUri, "/hub/notifications"), options =>
                {
                    var callerHeader = DiscoveryHttpMessageHandler.GetCallerHeader();
                    options.Headers.Add(callerHeader.Key, callerHeader.Value);
                    var authHeader = DiscoveryHttpMessageHandler.GetAuthHeader(_settings.ClientAuthKey, _settings.CertPath, _settings.CertPassword);
                    // The auth value is bytes, so it is sent as Base64 text.
                    options.Headers.Add(authHeader.Key, Convert.ToBase64String(authHeader.Value));
                    // With IgnoreCertificateErrors the handler gets DefaultCertIgnorredErrors;
                    // otherwise it gets NoError.
                    options.HttpMessageHandlerFactory = message =>
                        DiscoveryHttpMessageHandler.MessageHandler(message, settings.IgnoreCertificateErrors ?
                            DiscoveryHttpMessageHandler.DefaultCertIgnorredErrors : X509ChainStatusFlags.NoError);
                })
                .WithAutomaticReconnect(new NotificationsRetryPolicy(_settings.RetryMaxCount))
                .Build();
        }

        public event EventHandler<DataChangeEventArgs> DataChanged;

        public async void Dispose()
        {
            if (_hubConnection != null) await _hubConnection.DisposeAsync();
        }

        /// <summary>
        /// When waitForConnection is false, the start runs in the background and only a failure is
        /// logged. The handler is wired immediately in both cases.
        /// </summary>
        public async Task StartMonitoring(bool waitForConnection = true)
        {
            var initTask = InitSignalR();
            if (waitForConnection) await initTask;
            else _ = initTask.ContinueWith(t => _logger?.LogError(t.Exception, "Could not connect to SignalR hub"), TaskContinuationOptions.OnlyOnFaulted);
            WireEvents();
        }

        private async Task InitSignalR()
        {
            var retryCount = 0;
            while (true)
            {
                try
                {
                    await _hubConnection.StartAsync();
                    break;
                }
                catch (Exception ex)
                {
                    _logger?.LogWarning(ex, "Error occured connecting to SignalR hub, retrying");
                    // With no RetryMaxCount, each wait is 5 s and the loop never gives up.
                    // Otherwise the wait is 2 s times the failures counted before this one. For a
                    // maximum of 3, the waits are 0 s and 2 s, and the third failure throws
                    // TimeoutException.
                    var retryDelay = _settings.RetryMaxCount == null ? 5 * 1000 :
                        2 * retryCount++ * 1000;
                    if (_settings.RetryMaxCount != null && retryCount >= _settings.RetryMaxCount) throw new TimeoutException();
                    await Task.Delay(retryDelay);
                }
            }
        }

        private void WireEvents()
        {
            _hubConnection.On<NotificationMessage>("SendToAll", message =>
            {
                // The sender argument is a fixed string; the message's own Sender goes into the
                // event args.
                DataChanged?.Invoke("Notifications client", new DataChangeEventArgs
                    {
                        DataChangeRecord = message.Data,
                        Sender = message.Sender,
                    });
            });
        }
    }
}
