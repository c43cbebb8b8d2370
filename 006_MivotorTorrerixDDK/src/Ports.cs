using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// The kinds of port one driver can offer another.
    /// </summary>
    public enum PortTypes
    {
        Input,
        Relay,
        PumpStroke,
        PumpFlow,
        SamplerPurge,
        Generic,
        Adc,
        Bolt,
        MicrobeADC,
        Serial,
        LeakSensors,
        // the name the pump configuration dialogs (043) give the samplers' purge ports
        PurgePorts = SamplerPurge
    }

    /// <summary>
    /// A port a driver offers other drivers, named "driver\port" across drivers.
    /// </summary>
    public interface IPort
    {
        /// <summary>
        /// The name of the port as the providing driver gave it.
        /// </summary>
        string PortName { get; }

        /// <summary>
        /// The name of the driver that provides the port.
        /// </summary>
        string DriverName { get; set; }

        /// <summary>
        /// A readable name of the kind of port, e.g. "Digital Input Port".
        /// </summary>
        string FriendlyTypeName { get; }
    }

    /// <summary>
    /// The providing driver's side of a port.
    /// </summary>
    public interface IPort_Provider : IPort
    {
        /// <summary>
        /// The drivers that allocated the port.
        /// </summary>
        List<string> AllocatedBy { get; set; }
    }

    /// <summary>
    /// The using driver's side of a port, as DDK.AllocatePort returns it.
    /// </summary>
    public interface IPort_User : IPort
    {
        /// <summary>
        /// Takes the providing driver's answer to a call made through this port.
        /// </summary>
        void ProcessResult(string result);
    }

    /// <summary>
    /// A driver that offers ports; the DDK asks it for them once its configuration is set.
    /// </summary>
    public interface IPortProvidingDriver
    {
        void InitPorts(IDDK ddk);
    }

    /// <summary>
    /// A driver that uses ports of other drivers; told when a port it allocated is taken away.
    /// </summary>
    public interface IPortUsingDriver
    {
        void OnRevoked(IPort_User port);
    }

    public interface IAdcPort_Provider : IPort_Provider
    {
    }

    public interface IInputPort_Provider : IPort_Provider
    {
        /// <summary>
        /// Sends a changed state of the input to the drivers that allocated it.
        /// </summary>
        void Update(bool newValue);
    }

    public interface IRelayPort_Provider : IPort_Provider
    {
        void SetStatus(bool newStatus);
    }

    public interface IGenericPort_Provider : IPort_Provider
    {
        string PortCall(string someXml);
    }

    public interface IPumpStrokePort_Provider : IPort_Provider
    {
        string GetPumpDeviceName();

        bool IsReady(out int errorCode, out string errorMessage);

        bool IsSyncing();

        bool IsVirtualMode();

        void StartSyncCycle();
    }

    public interface IPumpFlowPort_Provider : IPort_Provider
    {
        float GetFlowRate();

        string GetPumpDeviceName();

        int GetTypeCount(PumpFlowPort_AllocatorTypeEN enType);

        bool IsCapillaryPumpType();

        bool IsVirtualMode();
    }

    public interface ISamplerPurgePort_Provider : IPort_Provider
    {
    }

    public interface IAdcPort_User : IPort_User
    {
    }

    public interface IInputPort_User : IPort_User
    {
    }

    public interface IRelayPort_User : IPort_User
    {
    }

    public interface IGenericPort_User : IPort_User
    {
    }

    public interface IPumpStrokePort_User : IPort_User
    {
    }

    public interface IPumpFlowPort_User : IPort_User
    {
        /// <summary>
        /// The flow the pump that provides the port delivers now.
        /// </summary>
        float GetFlowRate();
    }

    public interface ISamplerPurgePort_User : IPort_User
    {
    }

    /// <summary>
    /// The pump allocator types a pump flow port counts.
    /// </summary>
    public enum PumpFlowPort_AllocatorTypeEN
    {
        STANDARD,
        EG40,
        EG3000
    }

    /// <summary>
    /// Messages a pump sends through its flow port; sent to the host as their numbers.
    /// </summary>
    public enum PumpFlowPort_MessageEN
    {
        Ready
    }

    public delegate void PortEventHandler(IPort port);

    public delegate void PortErrorHandler(IPort port, int errorCode, string errorMessage);

    /// <summary>A/D data arrived.</summary>
    public delegate void PortEventHandlerAD(IPort port, int[] data);

    public delegate void PortEventHandlerD(IPort port, double value);

    public delegate void PortEventHandlerF(IPort port, float value);

    public delegate void PortEventHandlerI(IPort port, int value);

    /// <summary>An asynchronous event of a generic port, as XML.</summary>
    public delegate void PortEventHandlerEx(IPort port, string someXml);

    public delegate void PortEventHandlerRCT(IPort port, IRunContext runContext, RetentionTime time);

    public delegate void PortEventHandlerRCTD(IPort port, IRunContext runContext, RetentionTime time, double value);

    public delegate void PortEventHandlerRCF(IPort port, IRunContext runContext, float value);

    // Handlers a providing driver attaches to answer its port's calls; the suffix names the
    // result and the arguments (B bool, F float, I int, S string, V void, IS out int and string).
    public delegate bool IPumpFlowPort_Provider_Handler_BV();

    public delegate float IPumpFlowPort_Provider_Handler_FV();

    public delegate int IPumpFlowPort_Provider_Handler_IV();

    public delegate int IPumpFlowPort_Provider_Handler_II(PumpFlowPort_AllocatorTypeEN enType);

    public delegate string IPumpFlowPort_Provider_Handler_SV();

    public delegate bool IPumpStrokePort_Provider_Handler_BV();

    public delegate bool IPumpStrokePort_Provider_Handler_BIS(out int errorCode, out string errorMessage);

    public delegate string IPumpStrokePort_Provider_Handler_SV();

    public delegate void IPumpStrokePort_Provider_Handler_VV();

    public delegate void IRelayPort_Provider_Handler_VB(bool newStatus);

    public delegate string IGenericPort_Provider_Handler_SS(string someXml);
}
