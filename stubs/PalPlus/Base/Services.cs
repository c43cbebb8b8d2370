// Stand-in for the messaging, session, plug-in, cryptography and status-channel parts of the robot
// vendor's base library (Telbezo.Palplus.Base.*, not available here), and for the service marker
// interface of the vendor's PalPlusApi interface assembly. Written from their callers in part 013.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// A service a service factory hands out (machine data, execution, control...).
    /// </summary>
    public interface IService
    {
    }
}

namespace Telbezo.Palplus.Base.Messaging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Telbezo.Palplus.Base.Exceptions;

    public enum SystemMessageSeverity
    {
        Error,
        Warning,
        Information,
        Question,
    }

    public enum SystemMessageDisplayMode
    {
        DisplayUncloseable,
        DisplayAutoClose,
    }

    /// <summary>
    /// An answer a user may give to a system message (its text and its action key).
    /// </summary>
    public sealed class MessageAction : IEquatable<MessageAction>
    {
        public MessageAction(string localizedAction, string action)
        {
            this.LocalizedAction = localizedAction;
            this.Action = action;
        }

        public string LocalizedAction { get; private set; }

        public string Action { get; private set; }

        public bool Equals(MessageAction other)
        {
            return other != null && this.Action == other.Action;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as MessageAction);
        }

        public override int GetHashCode()
        {
            return (this.Action ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return this.LocalizedAction ?? this.Action;
        }
    }

    /// <summary>
    /// An alarm or notice of the robot that a user may have to answer.
    /// </summary>
    public interface ISystemMessage
    {
        string Id { get; }

        SystemMessageSeverity MessageSeverity { get; }

        string LocalizationKey { get; }

        object[] Arguments { get; }

        IEnumerable<MessageAction> AvailableActions { get; }
    }

    public class SystemMessage : ISystemMessage
    {
        public SystemMessage(string id, SystemMessageSeverity severity, SystemMessageDisplayMode displayMode, MessageAction defaultAction, MessageAction[] actions, string localizationKey, object[] arguments)
            : this(id, severity, PalError.NoError, displayMode, defaultAction, actions, localizationKey, arguments)
        {
        }

        public SystemMessage(string id, SystemMessageSeverity severity, PalError errorCode, SystemMessageDisplayMode displayMode, MessageAction defaultAction, MessageAction[] actions, string localizationKey, object[] arguments)
        {
            this.Id = id;
            this.MessageSeverity = severity;
            this.AvailableActions = (actions ?? new MessageAction[0]).ToList();
            this.LocalizationKey = localizationKey;
            this.Arguments = arguments ?? new object[0];
        }

        public string Id { get; private set; }

        public SystemMessageSeverity MessageSeverity { get; private set; }

        public IEnumerable<MessageAction> AvailableActions { get; private set; }

        public string LocalizationKey { get; private set; }

        public object[] Arguments { get; private set; }
    }

    public enum ServiceState
    {
        Stopped,
        Running,
    }

    /// <summary>
    /// A service of the robot's host application that can be started and stopped.
    /// </summary>
    public interface IApplicationService
    {
        string Name { get; }

        ServiceState State { get; }

        void Start();

        void Stop();
    }

    /// <summary>
    /// Publishes status-channel packets to the robot's data-logging subscribers.
    /// </summary>
    public interface IDataLoggerPublisher
    {
        /// <summary>
        /// Waits for and handles the next publishing event; false once the publisher stopped.
        /// </summary>
        bool WaitNextEvent();

        void SimulatSendPacket(DataLoggingPacket packet);

        void Stop();
    }
}

namespace Telbezo.Palplus.Base.Session
{
    using System;
    using System.Collections.Generic;

    public enum ClientLocation
    {
        Local,
        Remote,
    }

    public enum ClientSessionState
    {
        Established,
        Closed,
    }

    /// <summary>
    /// A client session opened on the robot.
    /// </summary>
    public interface IClient
    {
        Guid ClientId { get; }

        string Role { get; }

        IEnumerable<string> SupportedEventTypes { get; }

        void RegisterEventTypes(IEnumerable<string> eventTypes);
    }

    public class ClientSessionEventArgs : EventArgs
    {
        public ClientSessionEventArgs(IClient client, ClientSessionState state)
        {
            this.Client = client;
            this.State = state;
        }

        public IClient Client { get; private set; }

        public ClientSessionState State { get; private set; }
    }
}

namespace Telbezo.Palplus.Base.PlugInSystem
{
    using System;

    public static class PlugInSystemParameters
    {
        /// <summary>
        /// The parameter of a plug-in activity that names the plug-in object it runs on.
        /// </summary>
        public const string ACTIVITY_TARGET_PARAMETER = "machineObject";
    }

    /// <summary>
    /// Calls the functions of the robot's plug-ins.
    /// </summary>
    public interface IPlugInSystemAccess
    {
        IAsyncResult BeginCallPluginServiceFunction(object session, string serviceName, string functionName, Guid pluginObject, object[] arguments);

        object EndCallPluginServiceFunction(IAsyncResult result);

        void CallPluginReset(string plugInType, Guid pluginObject);

        void ResetSystem();
    }
}

namespace Telbezo.Palplus.Base.Cryptography
{
    using System;
    using System.Security.Cryptography;

    public static class MD5Helper
    {
        /// <summary>
        /// The MD5 hash of the two ids' bytes, as a Guid.
        /// </summary>
        public static Guid CalculateMD5HashAsGuid(Guid first, Guid second)
        {
            var data = new byte[32];
            Array.Copy(first.ToByteArray(), 0, data, 0, 16);
            Array.Copy(second.ToByteArray(), 0, data, 16, 16);
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(data));
            }
        }
    }
}

namespace Telbezo.Palplus.Base.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Telbezo.Palplus.Base.ParameterFramework;

    /// <summary>
    /// Works out the data version of a set of descriptions: the highest version given, with a
    /// revision that counts every description added or changed (a change is a different set of
    /// parameter names and types).
    /// </summary>
    public sealed class DescriptionVersionCalculator
    {
        private readonly Dictionary<string, string> signatures = new Dictionary<string, string>();
        private Version baseVersion = new Version(1, 0);
        private int revision;

        public Version DataVersion
        {
            get
            {
                lock (this.signatures)
                {
                    return new Version(this.baseVersion.Major, this.baseVersion.Minor, 0, this.revision);
                }
            }
        }

        public void IncreaseDataVersion(string name, Version version, IEnumerable<IParameterDescription> descriptions)
        {
            var signature = string.Join(";", (descriptions ?? Enumerable.Empty<IParameterDescription>())
                .Select(d => d.Name + ":" + d.ValueType.Name).OrderBy(s => s, StringComparer.Ordinal).ToArray());
            lock (this.signatures)
            {
                string known;
                if (this.signatures.TryGetValue(name, out known) && known == signature)
                {
                    return;
                }

                this.signatures[name] = signature;
                if (version != null && version > this.baseVersion)
                {
                    this.baseVersion = version;
                }

                this.revision++;
            }
        }

        public void Clear()
        {
            lock (this.signatures)
            {
                this.signatures.Clear();
                this.baseVersion = new Version(1, 0);
                this.revision = 0;
            }
        }
    }
}
