using System.Collections.Generic;
using Agilent.Analytical.WS7890.Client;
using GC7890ConfigHelper;
using Mivotor.Torrerix.Symbols;

namespace GC7890Helper
{
    /// <summary>What the communication and the sequencer ask of the driver's device manager.</summary>
    public interface IDeviceManager
    {
        /// <summary>The devices whose symbols were created.</summary>
        List<ICmDevice> DeviceList { get; }

        /// <summary>Lets every device take the new connection; true if all did.</summary>
        bool HandleConnectionEstablished();

        /// <summary>Starts passing the GC's status to the devices (once the configuration matched).</summary>
        void EnableStatusHandler();

        bool IsConnected();

        void StopGC();

        void ClearGCEvents();

        bool UseSoftStart();

        /// <summary>True when the GC's front and back halves serve two instruments.</summary>
        bool DualConfiguration { get; }

        string GetInstrumentName(Mivotor.Torrerix.DDK.InstrumentID instrument);

        void AuditMessage(AuditLevel Level, string sMsg);
    }

    /// <summary>A device of the driver, as the device manager's users see it.</summary>
    public interface ICmDevice
    {
        /// <summary>Compares the device's configuration with the one read from the GC; true if they match.</summary>
        bool CompareConfig(ConfigManager configManager);

        void PreflightEndSemanticCheck(PreflightEventArgs args);

        void PreflightEndReadyCheck(PreflightEventArgs args);

        void PreflightEndPreExecCheck(PreflightEventArgs args);
    }

    /// <summary>What a method download needs: the host's preflight arguments and the GC's status, configuration and method.</summary>
    public class PreflightData
    {
        public PreflightData(PreflightEventArgs args, Status gcStatus, GC_Configuration gcConfig, Method gcMethod)
        {
            PreflightEventArguments = args;
            GC_Status = gcStatus;
            GC_Config = gcConfig;
            GC_Method = gcMethod;
        }

        public PreflightEventArgs PreflightEventArguments { get; private set; }
        public Status GC_Status { get; private set; }
        public GC_Configuration GC_Config { get; private set; }
        public Method GC_Method { get; private set; }
    }
}
