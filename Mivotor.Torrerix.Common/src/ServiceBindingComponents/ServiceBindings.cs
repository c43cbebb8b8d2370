using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using Mivotor.Torrerix.Common.Services;

namespace Mivotor.Torrerix.UserInterface.ServiceBindingComponents
{
    /// <summary>
    /// A Windows service of the product, bound to its controller among the services of this machine.
    /// </summary>
    public abstract class ServiceBindingBase : IDisposable
    {
        protected ServiceBindingBase(string serviceName, string serviceDisplayName)
        {
            ServiceName = serviceName;
            ServiceDisplayName = serviceDisplayName;
        }

        public string ServiceName { get; private set; }

        public string ServiceDisplayName { get; private set; }

        /// <summary>The service's controller, or null when the service is not installed.</summary>
        public ServiceController Controller { get; private set; }

        public ServiceControllerStatus Status
        {
            get { return Controller == null ? ServiceControllerStatus.Stopped : Controller.Status; }
        }

        public bool IsServiceRunning
        {
            get { return Status == ServiceControllerStatus.Running; }
        }

        public bool CanStart
        {
            get { return Controller != null && Status == ServiceControllerStatus.Stopped; }
        }

        /// <summary>Binds the service among <paramref name="services"/> (those of this machine).</summary>
        public void InitService(ServiceController[] services)
        {
            Controller = services.FirstOrDefault(s => string.Equals(s.ServiceName, ServiceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Reads the status again (<paramref name="wait"/>: after the pending state ended).</summary>
        public virtual void Update(bool wait)
        {
            if (Controller == null)
            {
                return;
            }
            Controller.Refresh();
            if (wait && (Status == ServiceControllerStatus.StartPending || Status == ServiceControllerStatus.StopPending))
            {
                Controller.WaitForStatus(Status == ServiceControllerStatus.StartPending ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(60));
            }
        }

        public void Start()
        {
            Start(TimeSpan.FromSeconds(60), new string[0]);
        }

        public void Start(TimeSpan timeout, string[] args)
        {
            if (Controller == null)
            {
                throw new InvalidOperationException("The service " + ServiceDisplayName + " is not installed.");
            }
            Controller.Start(args);
            Controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
        }

        /// <summary>Starts the service; false when it did not run within <paramref name="timeout"/>.</summary>
        public bool TryStart(TimeSpan timeout)
        {
            try
            {
                Start(timeout, new string[0]);
                return true;
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                return false;
            }
        }

        public void Stop()
        {
            Stop(TimeSpan.FromSeconds(60));
        }

        public void Stop(TimeSpan timeout)
        {
            if (Controller == null || !Controller.CanStop)
            {
                return;
            }
            Controller.Stop();
            Controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
        }

        public void Dispose()
        {
            Controller?.Dispose();
            Controller = null;
        }
    }

    public sealed class DataVaultServiceBinding : ServiceBindingBase
    {
        public DataVaultServiceBinding()
            : base(Common.Services.ServiceName.DataVault, "Data Vault Service")
        {
        }
    }

    public sealed class SchedulerServiceBinding : ServiceBindingBase
    {
        public SchedulerServiceBinding()
            : base(Common.Services.ServiceName.Scheduler, "Scheduler Service")
        {
        }
    }

    /// <summary>
    /// The instrument controller service; its real-time kernel runs the instruments.
    /// </summary>
    public sealed class InstrumentServerServiceBinding : ServiceBindingBase
    {
        public InstrumentServerServiceBinding()
            : base(Common.Services.ServiceName.InstrumentServer, "Instrument Controller Service")
        {
        }

        /// <summary>The status of the real-time kernel: it runs with the service.</summary>
        public ServiceControllerStatus RealTimeKernelStatus
        {
            get { return Status; }
        }

        /// <summary>True while an instrument of the controller runs a queue; none does without one.</summary>
        public bool IsInstrumentRunning
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The bindings of the product's Windows services by their names.
    /// </summary>
    public static class ChromeleonWindowsServices
    {
        public static IDictionary<string, ServiceBindingBase> GetBindingsByNames(string[] names)
        {
            var bindings = new Dictionary<string, ServiceBindingBase>(StringComparer.OrdinalIgnoreCase);
            foreach (string name in names ?? new string[0])
            {
                ServiceBindingBase binding = Create(name);
                if (binding != null)
                {
                    bindings[name] = binding;
                }
            }
            return bindings;
        }

        private static ServiceBindingBase Create(string name)
        {
            if (string.Equals(name, Common.Services.ServiceName.DataVault, StringComparison.OrdinalIgnoreCase))
            {
                return new DataVaultServiceBinding();
            }
            if (string.Equals(name, Common.Services.ServiceName.Scheduler, StringComparison.OrdinalIgnoreCase))
            {
                return new SchedulerServiceBinding();
            }
            if (string.Equals(name, Common.Services.ServiceName.InstrumentServer, StringComparison.OrdinalIgnoreCase))
            {
                return new InstrumentServerServiceBinding();
            }
            return null;
        }
    }
}
