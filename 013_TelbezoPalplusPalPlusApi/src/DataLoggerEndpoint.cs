using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base;
using NLog;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The endpoint of a data logger.
    /// </summary>
    public class DataLoggerEndpoint : SubscriptionEndpoint
    {
        /// <summary>
        /// Gets the address.
        /// </summary>
        public Uri Address { get; protected set; }

        /// <summary>
        /// Creates a local instance of <see cref="DataLoggerEndpoint"/>.
        /// Note: This method does not filter redundant packages.
        /// </summary>
        /// <param name="receiveAction">Action executed as soon as a new data packet is available.</param>
        /// <returns>An instance of <see cref="DataLoggerEndpoint"/>.</returns>
        public static DataLoggerEndpoint CreateLocal(Action<object> receiveAction)
        {
            // Same as calling the two-argument overload with filterRedundantPackages set to false,
            // so every packet reaches receiveAction.
            return new LocalDataLoggerEndpoint(receiveAction, false);
        }

        /// <summary>
        /// Creates a local instance of <see cref="DataLoggerEndpoint"/>.
        /// </summary>
        /// <param name="receiveAction">Action executed as soon as a new data packet is available.</param>
        /// <param name="filterRedundantPackages">If this is set to true all packages which are redundant are no reported.</param>
        /// <returns>An instance of <see cref="DataLoggerEndpoint"/>.</returns>
        public static DataLoggerEndpoint CreateLocal(Action<object> receiveAction, bool filterRedundantPackages)
        {
            return new LocalDataLoggerEndpoint(receiveAction, filterRedundantPackages);
        }

        /// <summary>
        /// Creates a remote instance of a <see cref="DataLoggerEndpoint"/>.
        /// </summary>
        /// <param name="address">Address of the remote endpoint.</param>
        /// <returns>An instance of <see cref="DataLoggerEndpoint"/>.</returns>
        public static DataLoggerEndpoint CreateRemote(Uri address)
        {
            // address must not be null, because the constructor reads its Host and Port straight
            // away.
            return new RemoteDataLoggerEndpoint(address);
        }
    }

    /// <summary>
    /// The remote endpoint of a data logger.
    /// </summary>
    public class RemoteDataLoggerEndpoint : DataLoggerEndpoint
    {
        /// <summary>
        /// Creates a remote endpoint.
        /// </summary>
        /// <param name="address">The address of the endpoint.</param>
        internal RemoteDataLoggerEndpoint(Uri address)
        {
            // Host and port are copied once here and do not follow later changes to the address.
            this.Hostname = address.Host;
            this.Port = address.Port;
            this.Address = address;
        }

        /// <summary>
        /// Gets the host name.
        /// </summary>
        public string Hostname { get; private set; }

        /// <summary>
        /// Gets the port.
        /// </summary>
        public int Port { get; private set; }
    }

    /// <summary>
    /// The local endpoint of a data logger.
    /// </summary>
    public class LocalDataLoggerEndpoint : DataLoggerEndpoint
    {
        private static readonly Logger logger = LogManager.GetLogger("Telbezo.Palplus.PalPlusApi.LocalDataLoggerEndpoint");

        private readonly Action<object> receiveDelegate;
        private bool filterRedundantPackages;
        private readonly Dictionary<string, DataLoggingPacket> knownPackages;

        /// <summary>
        /// Creates a local endpoint.
        /// </summary>
        /// <param name="receiveDelegate">The action to execute when a new data packet is available.</param>
        /// <param name="filterRedundantPackages">If this is set to true all packages which are redundant are no reported.</param>
        internal LocalDataLoggerEndpoint(Action<object> receiveDelegate, bool filterRedundantPackages)
        {
            if (receiveDelegate == null)
                throw new ArgumentNullException("receiveDelegate");

            // Every local endpoint reports this same fixed address.
            this.Address = new Uri("local://localhost/dataLogging/eventing");

            this.receiveDelegate = receiveDelegate;

            this.filterRedundantPackages = filterRedundantPackages;
            if (filterRedundantPackages)
            {
                // The dictionary exists only when filtering is on. NotifyStatusUpdate reads it
                // only behind the same flag.
                knownPackages = new Dictionary<string, DataLoggingPacket>();
            }
        }

        /// <summary>
        /// Notifies this endpoint that new data is available.
        /// </summary>
        /// <param name="data">The new data packet.</param>
        public void NotifyStatusUpdate(object data)
        {
            // check for redundant packages
            if (filterRedundantPackages && data is DataLoggingPacket)
            {

                var loggingPacket = (DataLoggingPacket)data;

                // With filtering on, packets without data or marked invalid are logged and never
                // forwarded, and the stored packet for their key stays as it was.
                if (loggingPacket.Data == null || !loggingPacket.IsValid)
                {
                    logger.Warn("NotifyStatusUpdate data invalid :" + data);
                    return;
                }


                var forwardUpdate = true;

                // Lookup and store happen under one lock, so two concurrent notifications for the
                // same key cannot both be compared against the same previous packet.
                lock (knownPackages)
                {
                    // The key is the object id joined directly to the parameter name. One last
                    // packet is kept per object and parameter, and entries are never removed.
                    string packageKey = loggingPacket.ObjectId + loggingPacket.ParameterName;

                    DataLoggingPacket lastPackage;
                    // A packet is dropped if its timestamp equals the last one stored for the key.
                    // It is also dropped if its value equals the last value, except when the value
                    // is a bool or the topic is RetainedLogArrived. Those packets are dropped only
                    // on a repeated timestamp.
                    if (knownPackages.TryGetValue(packageKey, out lastPackage))
                    {
                        // Checks if the same package is offered twice or the data did not actually change (except for retained logs)
                        if (lastPackage.TimeStamp.Equals(loggingPacket.TimeStamp)
                            || (!(loggingPacket.Data is bool) && lastPackage.Data.Equals(loggingPacket.Data) &&
                                !loggingPacket.Topic.Equals(SubscriptionTopics.RetainedLogArrived)))
                        {
                            forwardUpdate = false;
                        }
                    }

                    // The newest packet is stored even when it is not forwarded, so the next
                    // comparison is against the latest packet, not the latest forwarded one.
                    knownPackages[packageKey] = loggingPacket;

                }

                if (forwardUpdate)
                {
                    receiveDelegate(data);
                }
            }
            else
            {
                // Without filtering, and for any object that is not a DataLoggingPacket, data is
                // forwarded as is, including invalid packets and null.
                receiveDelegate(data);
            }
        }
    }
}
