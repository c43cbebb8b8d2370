using System;
using System.Linq;
using CommandLine;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Brimerel.Torrerix.Sdk.Addins;
using log4net;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// The command line of an unattended job: "/command:&lt;name&gt;" runs the add-in command of that name without any
    /// window, on the items "/item:&lt;url&gt;" names; "/token:&lt;token&gt;" is the logon token the job runs with (the id of
    /// a logon session of this program).
    /// </summary>
    internal class UnattendedArguments
    {
        [Argument(ArgumentTypes.Required, LongName = "command", HelpText = "The add-in command to run.")]
        public string Command;

        [Argument(ArgumentTypes.Multiple, LongName = "item", HelpText = "The URL of an item to run the command on.")]
        public string Item;

        [Argument(ArgumentTypes.AtMostOnce, LongName = "token", HelpText = "The logon token of the job.")]
        public string Token;
    }

    /// <summary>
    /// Runs an unattended job: the add-in command it names, with the items it names.
    /// </summary>
    internal class UnattendedWorker
    {
        private static readonly ILog s_Log = LogManager.GetLogger(typeof(UnattendedWorker));
        private readonly UnattendedArguments m_Arguments;

        public UnattendedWorker(UnattendedArguments arguments)
        {
            m_Arguments = arguments;
        }

        /// <summary>
        /// True when the command ran; a command that is not there, or not enabled, is logged.
        /// </summary>
        public bool DoWork()
        {
            if (m_Arguments.Token != null && !LogOn(m_Arguments.Token))
            {
                return false;
            }
            IThirdPartyManager manager;
            try
            {
                manager = ServiceLocator.GetService<IThirdPartyManager>();
            }
            catch (InvalidOperationException)
            {
                manager = new ThirdPartyManager();
            }
            IMenuCommandInfo command = manager.GetConsoleToolsCommands()
                .FirstOrDefault(info => string.Equals(info.Name, m_Arguments.Command, StringComparison.OrdinalIgnoreCase));
            if (command == null)
            {
                s_Log.Error("Unattended job: there is no command " + m_Arguments.Command + ".");
                return false;
            }
            string reason;
            if (!command.IsEnabled(out reason))
            {
                s_Log.Error("Unattended job: the command " + m_Arguments.Command + " can't run: " + reason);
                return false;
            }
            Uri[] items = string.IsNullOrEmpty(m_Arguments.Item) ? new Uri[0] : new[] { new Uri(m_Arguments.Item) };
            command.Instance.Execute(items);
            s_Log.Info("Unattended job: " + m_Arguments.Command + " ran on " + items.Length + " item(s).");
            return true;
        }

        /// <summary>
        /// Goes on in the logon session the token names (a logon of another process of this program, as the data
        /// importer's helper does); an unknown or ended one is logged.
        /// </summary>
        private static bool LogOn(string token)
        {
            Guid session;
            LogonUserData logon = Guid.TryParse(token, out session) ? LogonData.ResumeLogon(session) : null;
            if (logon == null)
            {
                s_Log.Error("Unattended job: the token " + token + " names no logon.");
                return false;
            }
            LogonData.GlobalLogonUserData = logon;
            return true;
        }
    }
}
