using System;
using Telbezo.Palplus.Base;


namespace Telbezo.Palplus.PalPlusApi
{
  /// <summary>
  /// Provides means to create a service factory object for retrieving instances of the different types of PAL+ machine services.
  /// </summary>
  public class PalPlusMachineServiceFactory
  {
    // static factory class
    private PalPlusMachineServiceFactory() { }

    /// <summary>
    /// Creates the service factory object that allows to access remote services implemented in the PAL Machine
    /// using the default (and recommended) transport protocol.
    /// </summary>
    /// <returns>The service factory object that allows to access remote PAL+ machine services.</returns>
    /// <seealso cref="TransportProtocol.Http"/>
    public static IServiceFactory CreateRemote()
    {
      // use Http as standard transport
      return CreateRemote(Remote.TransportProtocol.Http);
    }
    /// <summary>
    /// Creates the service factory object that allows to access remote services implemented in the PAL Machine
    /// using the specified (and supported) transport protocol.
    /// </summary>
    /// <param name="transport">The transport protocol supported by the remote service implementation of the PAL Machine.</param>
    /// <returns>The service factory object that allows to access remote PAL+ machine services.</returns>
    /// <seealso cref="TransportProtocol.Netp"/>
    public static IServiceFactory CreateRemote(Remote.TransportProtocol transport)
    {
      return new Remote.RemoteMachineServiceFactory(transport);
    }
    /// <summary>
    /// Creates the service factory object that allows to access remote services implemented in the PAL Machine
    /// using the specified (and supported) transport protocol and the specified client GUID.
    /// </summary>
    /// <param name="transport">The transport protocol supported by the remote service implementation of the PAL Machine.</param>
    /// <param name="clientId">The client GUID to use to associate the remote user service with.</param>
    /// <returns>The service factory object that allows to access remote PAL+ machine services.</returns>
    /// <seealso cref="TransportProtocol.Netp"/>
    public static IServiceFactory CreateRemote(Remote.TransportProtocol transport, Guid clientId)
    {
      return new Remote.RemoteMachineServiceFactory(transport, clientId);
    }

    public static IServiceFactory CreateRemote(Remote.TransportProtocol transport, Guid clientId, Remote.RemoteSettings settings)
    {
      return new Remote.RemoteMachineServiceFactory(transport, clientId, settings);
    }

    #region Simulated related methods
    /// <summary>
    /// Creates a service factory object that is dedicated to create services that access a PalPlus Machine which has an emulated hardware interface.
    /// </summary>
    /// <returns>The service factory to create services for accessing a PalPlus machine that does not have physical hardware connected.</returns>
    /// <remarks>
    /// Creation of the service factory object is somewhat expensive as the processing flows of the different machine objects are programmatically copied from an xml representation.
    /// Therefore a reference to the factory object must be kept and reused (for example in an application global singleton).
    /// </remarks>
    /// <remarks>The services provided by the returned service factory also contain a service that allows control of the simulated endpoints(e.g.the NetP process and certain process or system variables).</remarks>
    /// <seealso cref="Telbezo.Palplus.Base.TransportProtocol.Netp"/>
    public static IServiceFactory CreateSimulatedRemoteOffline()
    {
      // The remote service is included so that the simulated endpoints can be controlled;
      // ActivityExecutionTime is left at its default.
      return new Simulation.SimulatedMachineServiceFactory { IncludeRemoteService = true }.Setup();
    }
    /// <summary>
    /// Creates a service factory object that is dedicated to create services that access a PalPlus Machine which has an emulated hardware interface.
    /// </summary>
    /// <param name="activityExecutionTimeDelay">The execution duration for an activity object.</param>
    /// <returns>The service factory to create services for accessing a PalPlus machine that does not have physical hardware connected.</returns>
    /// <remarks>
    /// Creation of the service factory object is somewhat expensive as the processing flows of the different machine objects are programmatically copied from an xml representation.
    /// Therefore a reference to the factory object must be kept and reused (for example in an application global singleton).
    /// </remarks>
    /// <remarks>The services provided by the returned service factory also contain a service that allows control of the simulated endpoints(e.g.the NetP process and certain process or system variables).</remarks>
    /// <seealso cref="Telbezo.Palplus.Base.TransportProtocol.Netp"/>
    public static IServiceFactory CreateSimulatedRemoteOffline(TimeSpan? activityExecutionTimeDelay)
    {
      // A null delay leaves the factory's own default activity time in place.
      return new Simulation.SimulatedMachineServiceFactory { IncludeRemoteService = true, ActivityExecutionTime = activityExecutionTimeDelay }.Setup();
    }
    /// <summary>
    /// Creates a service factory object that is dedicated to create services that access a PalPlus Machine which has an emulated hardware interface.
    /// </summary>
    /// <param name="activityExecutionTimeDelay">The execution duration for an activity object.</param>
    /// <param name="enableSimulatedNotificationUpdates">Generate notification for the SimulatedMachineService</param>
    /// <returns>The service factory to create services for accessing a PalPlus machine that does not have physical hardware connected.</returns>
    /// <remarks>
    /// Creation of the service factory object is somewhat expensive as the processing flows of the different machine objects are programmatically copied from an xml representation.
    /// Therefore a reference to the factory object must be kept and reused (for example in an application global singleton).
    /// </remarks>
    /// <remarks>The services provided by the returned service factory also contain a service that allows control of the simulated endpoints(e.g.the NetP process and certain process or system variables).</remarks>
    /// <seealso cref="Telbezo.Palplus.Base.TransportProtocol.Netp"/>
    public static IServiceFactory CreateSimulatedRemoteOffline(TimeSpan? activityExecutionTimeDelay, bool enableSimulatedNotificationUpdates)
    {
      // Unlike the overloads above, notification updates are chosen by the caller here.
      return new Simulation.SimulatedMachineServiceFactory { IncludeRemoteService = true, ActivityExecutionTime = activityExecutionTimeDelay, EnableSimulatedNotificationUpdates = enableSimulatedNotificationUpdates }.Setup();
    }
    // do not create remote service (cause it would need a simulated web-service)
    /// <summary>
    /// Creates a service factory object for a machine without physical hardware that generates no simulated notification updates.
    /// </summary>
    /// <returns>The service factory to create services for accessing a PalPlus machine that does not have physical hardware connected and does not provided a service to simulate the NetP endpoint.</returns>
    /// <remarks>
    /// Creation of the service factory object is somewhat expensive as the processing flows of the different machine objects are programmatically copied from an xml representation.
    /// Therefore a reference to the factory object must be kept and reused (for example in an application global singleton).
    /// </remarks>
    /// <seealso cref="Telbezo.Palplus.Base.TransportProtocol.Netp"/>
    public static IServiceFactory CreateOffline()
    {
      // Notifications are off and no remote service is included, which gives the quietest
      // simulated machine.
      return new Simulation.SimulatedMachineServiceFactory { EnableSimulatedNotificationUpdates = false }.Setup();
    }

    /// <summary>
    /// Same as CreateOffline, but simulated notification updates are switched on.
    /// </summary>
    public static IServiceFactory CreateSimulatedOffline()
    {
      return new Simulation.SimulatedMachineServiceFactory { EnableSimulatedNotificationUpdates = true }.Setup();
    }
    /// <summary>
    /// Extended version that takes an desired execution time for the process flows to consider while (virtually) executing the flow states.
    /// </summary>
    /// <param name="activityExecutionTimeDelay">The execution duration for an activity object.</param>
    /// <returns>The service factory to create services for accessing a PalPlus machine that does not have physical hardware connected and does not provided a service to simulate the NetP endpoint.</returns>
    /// <remarks>
    /// Creation of the service factory object is somewhat expensive as the processing flows of the different machine objects are programmatically copied from an xml representation.
    /// Therefore a reference to the factory object must be kept and reused (for example in an application global singleton).
    /// </remarks>
    /// <seealso cref="Telbezo.Palplus.Base.TransportProtocol.Netp"/>
    public static IServiceFactory CreateSimulatedOffline(TimeSpan? activityExecutionTimeDelay)
    {
      // Adds the activity delay to CreateSimulatedOffline; a null delay keeps the default.
      return new Simulation.SimulatedMachineServiceFactory { ActivityExecutionTime = activityExecutionTimeDelay, EnableSimulatedNotificationUpdates = true }.Setup();
    }
    #endregion // Simulated related methods
  }
}
