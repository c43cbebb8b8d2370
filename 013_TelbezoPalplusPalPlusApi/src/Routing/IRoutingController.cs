using System;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Routing
{
    /// <summary>
    /// Source separation - allows the routing assembly to call PalPlusApi back without actually referencing it.
    /// </summary>
    /// <remarks>
    /// Breaking implicit references is mandatory to eliminate indirect references. The pattern used here is the "inversion of control" (IoC).
    /// </remarks>
    public interface IRoutingController
    {
        /// <summary>
        /// Returns the client ID used in this PalPlusApi session.
        /// </summary>
        Guid ClientId { get; }

        /// <summary>
        /// Returns the current connection state.
        /// </summary>
        ConnectionState ConnectionState { get; }

        /// <summary>
        /// Checks whether maintenance access can be guaranteed.
        /// </summary>
        /// <param name="verifyLock">Set to True if active resource lock needs to be verified</param>
        bool AllowMaintenanceAccess(bool verifyLock);

        /// <summary>
        /// Gets the current transport factory on the server side for the incoming connection.
        /// </summary>
        /// <returns></returns>
        ITransportFactory GetIncomingTransport();

        /// <summary>
        /// Gets the current transport factory on the client side for the outgoing connection.
        /// </summary>
        /// <returns></returns>
        ITransportFactory GetOutgoingTransport();
    }
}
