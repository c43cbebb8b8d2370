using System;
using Mivotor.Torrerix.DDK;
using LorraTix.ELSD.Master.Common;
using LorraTix.ELSD.Master.DriverCore.Communication;
using LorraTix.ELSD.Master.DriverCore.ErrorHandling;
using LorraTix.ELSD.Master.DriverCore.Preflight;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.Logging;

[assembly: System.Reflection.AssemblyCompany("LorraTix")]

namespace LorraTix.ELSD.Master.DriverCore
{
    /// <summary>
    /// The driver of the light-scattering detector: builds its symbols and parts from the configuration that
    /// its configuration dialog (LorraTix.ELSD.Master.Configuration) writes, and hands the host's calls to
    /// Operations.
    /// </summary>
    [DriverID("LorraTix.ELSD")]
    public class Driver : IDriver, IDriverSendReceive
    {
        private DriverConfigurationMaster _configuration;
        private ICommunicator _communicator;
        private Operations _operations;

        public string Configuration { get; set; } = new DriverConfigurationManager(new[] { new DriverConfigurationMaster() }).XmlData;

        public void Init(IDDK ddk)
        {
            _configuration = new DriverConfigurationManager(Configuration).GetConfiguration<DriverConfigurationMaster>() ?? new DriverConfigurationMaster();
            var symbolTable = new SymbolTable.SymbolTable(ddk, _configuration);
            var logger = new TraceLogger(ddk);
            _communicator = _configuration.Mode == DriverMode.Simulation
                ? (ICommunicator)new CommunicatorVirtual(_configuration) : new CommunicatorReal(_configuration);
            var errorHandler = new ErrorHandler(symbolTable, logger, new LaserCheckEnabler());
            _operations = new Operations(ddk, symbolTable, new PreflightManager(), _configuration, _communicator, logger, errorHandler);
        }

        public void Exit()
        {
            _operations.Dispose();
            _communicator.Dispose();
        }

        public void Connect()
        {
            _operations.Connect();
        }

        public void Disconnect()
        {
            _operations.Disconnect();
        }

        /// <summary>
        /// The configuration dialog's questions; a connection test runs on a link of its own.
        /// </summary>
        public void OnSendReceive(IDDK ddk, string inputString, out string outputString)
        {
            outputString = _operations.OnSendReceive(inputString, new CommunicatorReal(_configuration));
        }
    }
}
