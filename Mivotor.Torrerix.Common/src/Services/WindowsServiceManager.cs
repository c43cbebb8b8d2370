/*
 * Chooses the IWindowsServiceManager that every service call goes through and provides the default
 * one, built on the system's service control manager. Current is resolved on its first read: the
 * program's appSettings, or failing that the config file beside this assembly, may name a type to
 * create. Otherwise, or when that name cannot be resolved, the built-in manager is used, and the
 * setter can replace it at any time. The built-in manager opens a new ServiceController or WMI
 * Win32_Service object for each call and disposes of it afterwards. It turns access-denied
 * failures into ServiceControllerAccessDeniedException so that callers can handle them separately.
 */
using System;
using System.Configuration;
using System.Management;
using System.ServiceProcess;

namespace Mivotor.Torrerix.Common.Services
{
    /// <summary>
    /// Starts, stops and configures the Windows services of this machine. The setting "WindowsServices"
    /// (a program's appSettings, else those beside this assembly) may name a type that does it instead,
    /// as where the system's service control manager cannot be reached.
    /// </summary>
    public interface IWindowsServiceManager
    {
        /// <summary>The status of the service, or null when it is not installed.</summary>
        ServiceControllerStatus? GetStatus(string serviceName);

        void Start(string serviceName);

        void Stop(string serviceName);

        /// <summary>The account the service logs on as ("LocalSystem" or "DOMAIN\user").</summary>
        string GetAccount(string serviceName);

        void SetAccount(string serviceName, string account, string password);
    }

    public static class WindowsServiceManager
    {
        private const string Setting = "WindowsServices";
        /// <summary>
        /// Kept after the first resolution; setting it to null makes the next read resolve it again
        /// from configuration.
        /// </summary>
        private static IWindowsServiceManager s_Current;

        public static IWindowsServiceManager Current
        {
            get
            {
                if (s_Current == null)
                {
                    // Only a missing key falls back to the assembly's own config file; a key that
                    // is present but empty skips that file and selects the built-in manager.
                    string typeName = ConfigurationManager.AppSettings[Setting];
                    if (typeName == null)
                    {
                        var element = ConfigurationManager.OpenExeConfiguration(typeof(WindowsServiceManager).Assembly.Location).AppSettings.Settings[Setting];
                        typeName = element == null ? null : element.Value;
                    }
                    // With throwOnError false, a name that cannot be resolved gives null and falls
                    // back to the built-in manager. A resolved type needs a public parameterless
                    // constructor and must implement the interface, or creating it or the cast
                    // throws.
                    Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName, false);
                    s_Current = type != null ? (IWindowsServiceManager)Activator.CreateInstance(type) : new ServiceControlManager();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        /// <summary>
        /// The system's service control manager.
        /// </summary>
        private sealed class ServiceControlManager : IWindowsServiceManager
        {
            public ServiceControllerStatus? GetStatus(string serviceName)
            {
                try
                {
                    using (var controller = new ServiceController(serviceName))
                    {
                        // Reading Status queries the service control manager; any
                        // InvalidOperationException raised here becomes null, which callers treat
                        // as not installed.
                        return controller.Status;
                    }
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }

            public void Start(string serviceName)
            {
                Run(serviceName, c => c.Start());
            }

            public void Stop(string serviceName)
            {
                Run(serviceName, c => c.Stop());
            }

            public string GetAccount(string serviceName)
            {
                using (var service = new ManagementObject("Win32_Service.Name='" + serviceName + "'"))
                {
                    // StartName is the Win32_Service property that holds the logon account.
                    return (string)service["StartName"];
                }
            }

            public void SetAccount(string serviceName, string account, string password)
            {
                using (var service = new ManagementObject("Win32_Service.Name='" + serviceName + "'"))
                {
                    // Change takes eleven arguments in order, and null leaves a setting unchanged,
                    // so only the seventh (StartName) and eighth (StartPassword) are set.
                    object result = service.InvokeMethod("Change", new object[] { null, null, null, null, null, null, account, password, null, null, null });
                    // Only a return value of 2 raises an exception here; every other value returns
                    // normally.
                    if (Convert.ToInt32(result) == 2)
                    {
                        throw new ServiceControllerAccessDeniedException("Access to the service " + serviceName + " is denied.");
                    }
                }
            }

            /// <summary>
            /// Rewraps only an InvalidOperationException whose inner Win32Exception has native code
            /// 5, keeping the original as the inner exception; all other failures propagate
            /// unchanged.
            /// </summary>
            private static void Run(string serviceName, Action<ServiceController> action)
            {
                try
                {
                    using (var controller = new ServiceController(serviceName))
                    {
                        action(controller);
                    }
                }
                catch (InvalidOperationException ex) when (ex.InnerException is System.ComponentModel.Win32Exception && ((System.ComponentModel.Win32Exception)ex.InnerException).NativeErrorCode == 5)
                {
                    throw new ServiceControllerAccessDeniedException(ex.Message, ex);
                }
            }
        }
    }
}
