/*
 * Models the scheduler's Windows service for a client. LocalServiceStarter reads and changes the
 * service's status and logon account through WindowsServiceManager.Current. It keeps the latest
 * result in one shared ServiceControllerState and raises events on start, stop and running-state
 * changes. Start, stop and restart each end by reloading the status, so the state is current once
 * they return. The domain members forward to their local counterparts, and DomainServiceStarter
 * inherits them unchanged. Reading the account reports a failure in the returned setting's
 * Message, while changing it returns false and leaves the failure text in ErrorMessage.
 */
using System;
using System.Security;
using System.Security.Principal;
using System.ServiceProcess;
using Mivotor.Torrerix.Common.Services;

namespace Mivotor.Torrerix.Common.Scheduler.Exceptions
{
    public class SchedulerVersionMismatchException : Exception
    {
        public SchedulerVersionMismatchException(string message)
            : base(message)
        {
        }
    }
}

namespace Mivotor.Torrerix.Common.Scheduler.Helpers
{
    /// <summary>
    /// One instance of <typeparamref name="T"/> per process, created on first use.
    /// </summary>
    public static class ClientSingletonProvider<T> where T : class, new()
    {
        /// <summary>
        /// Lazy&lt;T&gt; built from a factory alone is thread-safe by default, so the instance is
        /// created at most once even under concurrent first reads, and only when Instance is first
        /// read.
        /// </summary>
        private static readonly Lazy<T> s_Instance = new Lazy<T>(() => new T());

        public static T Instance
        {
            get { return s_Instance.Value; }
        }
    }
}

namespace Mivotor.Torrerix.Common.Scheduler.Model
{
    public interface IServiceAccountSetting
    {
        ServiceAccountType AccountType { get; set; }

        string Domain { get; set; }

        string Name { get; set; }

        /// <summary>
        /// GetLocalServiceAccount fills this with the exception text when the lookup fails and
        /// leaves it empty otherwise.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Only read when changing the account; a null password is passed on to SetAccount as null.
        /// </summary>
        SecureString Password { get; set; }
    }

    public class ServiceAccountSetting : IServiceAccountSetting
    {
        public ServiceAccountType AccountType { get; set; }

        public string Domain { get; set; }

        public string Name { get; set; }

        public string Message { get; set; }

        public SecureString Password { get; set; }
    }

    /// <summary>
    /// What the model last learned of the scheduler's Windows service.
    /// </summary>
    public sealed class ServiceControllerState
    {
        /// <summary>
        /// True while the last load saw StartPending or StopPending; reset to false by any load
        /// that fails with an error other than access denied.
        /// </summary>
        public bool IsInProgress { get; internal set; }

        /// <summary>
        /// True only after the last load was denied access; such a load changes this flag and
        /// Message and leaves IsInProgress and ServiceIsRunning as they were.
        /// </summary>
        public bool ServiceControllerAccessDenied { get; internal set; }

        public string Message { get; internal set; }
    }

    public sealed class SchedulerServerInfo
    {
        public string SchedulerVersion { get; internal set; }
    }

    public interface ISchedulerServiceStarter
    {
        event EventHandler StartSignalReceived;

        event EventHandler StopSignalReceived;

        event EventHandler ServiceStatusChanged;

        SchedulerServerInfo ServerInfo { get; }

        bool ServiceIsRunning { get; }

        string ErrorMessage { get; }

        void LoadWindowsServiceControllerInfo();

        void LoadLocalWindowsServiceControllerInfo();

        void LoadServerInfo();

        ServiceControllerState GetServiceControllerState();

        void StartService();

        void StopService();

        void RestartService();

        void StartLocalService();

        void StopLocalService();

        void RestartLocalService();

        IServiceAccountSetting GetServiceAccount();

        IServiceAccountSetting GetLocalServiceAccount();

        bool ChangeServiceAccount(IServiceAccountSetting setting);

        bool ChangeLocalServiceAccount(IServiceAccountSetting setting);

        bool IsVistaAdmin();

        void ResetErrorMessage();
    }

    /// <summary>
    /// The scheduler's Windows service on this machine, through <see cref="WindowsServiceManager"/>.
    /// The "domain" members act on the scheduler of the domain controller: the same service, where this
    /// machine is the domain controller (<see cref="DomainServiceStarter"/>).
    /// </summary>
    public class LocalServiceStarter : ISchedulerServiceStarter
    {
        private const string LocalSystemAccount = "LocalSystem";
        /// <summary>
        /// The same object is returned by every call to GetServiceControllerState and is updated in
        /// place, so a reference a caller already holds sees later loads.
        /// </summary>
        private readonly ServiceControllerState m_State = new ServiceControllerState();

        public event EventHandler StartSignalReceived;

        public event EventHandler StopSignalReceived;

        public event EventHandler ServiceStatusChanged;

        /// <summary>
        /// Carries no version until LoadServerInfo replaces it.
        /// </summary>
        public SchedulerServerInfo ServerInfo { get; private set; } = new SchedulerServerInfo();

        public bool ServiceIsRunning { get; private set; }

        /// <summary>
        /// Set only by ChangeLocalServiceAccount and ResetErrorMessage; a successful change clears
        /// it.
        /// </summary>
        public string ErrorMessage { get; private set; } = string.Empty;

        public void LoadWindowsServiceControllerInfo()
        {
            LoadLocalWindowsServiceControllerInfo();
        }

        public void LoadLocalWindowsServiceControllerInfo()
        {
            // The previous value is kept so that ServiceStatusChanged fires only when
            // ServiceIsRunning flips. For example, Stopped to StartPending does not fire, while
            // StartPending to Running does.
            bool wasRunning = ServiceIsRunning;
            try
            {
                ServiceControllerStatus? status = WindowsServiceManager.Current.GetStatus(ServiceName.Scheduler);
                // A missing service (null status) and a pending state both count as not running.
                ServiceIsRunning = status == ServiceControllerStatus.Running;
                m_State.IsInProgress = status == ServiceControllerStatus.StartPending || status == ServiceControllerStatus.StopPending;
                m_State.ServiceControllerAccessDenied = false;
                // Gives, for example, "The scheduler service is Stopped." from the enum name.
                m_State.Message = status == null ? "The scheduler service is not installed." : "The scheduler service is " + status.Value + ".";
            }
            catch (ServiceControllerAccessDeniedException ex)
            {
                m_State.ServiceControllerAccessDenied = true;
                m_State.Message = ex.Message;
            }
            catch (Exception ex)
            {
                // Any other failure is recorded as a stopped, idle service, which raises
                // ServiceStatusChanged if the service was running before.
                ServiceIsRunning = false;
                m_State.IsInProgress = false;
                m_State.Message = ex.Message;
            }
            if (wasRunning != ServiceIsRunning)
            {
                ServiceStatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void LoadServerInfo()
        {
            // Takes the version of the assembly that holds this class, read in this process; no
            // service is queried.
            ServerInfo = new SchedulerServerInfo { SchedulerVersion = typeof(LocalServiceStarter).Assembly.GetName().Version.ToString() };
        }

        public ServiceControllerState GetServiceControllerState()
        {
            return m_State;
        }

        public void StartService()
        {
            StartLocalService();
        }

        public void StopService()
        {
            StopLocalService();
        }

        public void RestartService()
        {
            RestartLocalService();
        }

        public void StartLocalService()
        {
            WindowsServiceManager.Current.Start(ServiceName.Scheduler);
            // Raised as soon as Start returns, which may be while the service is still
            // StartPending; the reload then records that pending state. If Start throws, neither
            // the event nor the reload happens.
            StartSignalReceived?.Invoke(this, EventArgs.Empty);
            LoadLocalWindowsServiceControllerInfo();
        }

        public void StopLocalService()
        {
            WindowsServiceManager.Current.Stop(ServiceName.Scheduler);
            StopSignalReceived?.Invoke(this, EventArgs.Empty);
            LoadLocalWindowsServiceControllerInfo();
        }

        public void RestartLocalService()
        {
            // Stop is requested only when the service is Running; a stopped, pending or missing
            // service goes straight to the start.
            if (WindowsServiceManager.Current.GetStatus(ServiceName.Scheduler) == ServiceControllerStatus.Running)
            {
                StopLocalService();
            }
            StartLocalService();
        }

        public IServiceAccountSetting GetServiceAccount()
        {
            return GetLocalServiceAccount();
        }

        public IServiceAccountSetting GetLocalServiceAccount()
        {
            // The defaults describe LocalSystem, so an empty account, a system account and a
            // failed lookup all yield LocalSystem; a failure also stores the exception text in
            // Message.
            var setting = new ServiceAccountSetting { AccountType = ServiceAccountType.LocalSystem, Domain = string.Empty, Name = string.Empty, Message = string.Empty };
            try
            {
                string account = WindowsServiceManager.Current.GetAccount(ServiceName.Scheduler);
                // For example, "LocalSystem", "SYSTEM" and "NT AUTHORITY\SYSTEM" count as system
                // accounts; any other account is split by ServiceControllerUtil into domain and
                // name.
                if (!string.IsNullOrEmpty(account) && !IsLocalSystem(account))
                {
                    string domain, name;
                    ServiceControllerUtil.SplitAccountNameFormat(account, out domain, out name);
                    setting.AccountType = ServiceAccountType.NonSystemUser;
                    setting.Domain = domain;
                    setting.Name = name;
                }
            }
            catch (Exception ex)
            {
                setting.Message = ex.Message;
            }
            return setting;
        }

        public bool ChangeServiceAccount(IServiceAccountSetting setting)
        {
            return ChangeLocalServiceAccount(setting);
        }

        public bool ChangeLocalServiceAccount(IServiceAccountSetting setting)
        {
            // A null setting fails without calling the manager and leaves the reason in
            // ErrorMessage.
            if (setting == null)
            {
                ErrorMessage = "No service account is given.";
                return false;
            }
            try
            {
                string account = setting.AccountType == ServiceAccountType.LocalSystem ? LocalSystemAccount : setting.Domain + "\\" + setting.Name;
                // SetAccount takes a plain string, so the SecureString is read through
                // NetworkCredential.Password.
                WindowsServiceManager.Current.SetAccount(ServiceName.Scheduler, account, setting.Password == null ? null : new System.Net.NetworkCredential(string.Empty, setting.Password).Password);
                ErrorMessage = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }

        public bool IsVistaAdmin()
        {
            // Checks the current process token for the built-in Administrators role; under UAC a
            // token that is not elevated reports false.
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public void ResetErrorMessage()
        {
            ErrorMessage = string.Empty;
        }

        private static bool IsLocalSystem(string account)
        {
            // Compared case-insensitively: the exact names LocalSystem or SYSTEM, or any account
            // ending in \SYSTEM.
            return account.Equals(LocalSystemAccount, StringComparison.OrdinalIgnoreCase)
                   || account.EndsWith("\\SYSTEM", StringComparison.OrdinalIgnoreCase)
                   || account.Equals("SYSTEM", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The scheduler of the domain controller. The discovery stand-in serves this machine only, so it is
    /// the local service.
    /// </summary>
    public class DomainServiceStarter : LocalServiceStarter
    {
    }
}
