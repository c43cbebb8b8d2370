/*
 * Builds ALS sample-preparation commands as text and sends them to the tray, front or back prep
 * call of a GCDevice. Communication queues these steps with PostSamplePrepTransaction. It runs one
 * step through ExecuteTransactionWorkerCode only when a status update shows no prep location
 * executing. On the next such update it passes the instrument's fail code to OnPrepCmdExecuted.
 * After a nonzero code, the steps still queued get ReleaseEventSubscriber instead of being run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Agilent.Analytical.WS7890.Client;

namespace GC7890Communication
{
    public class BaseSamplePrepTransaction : ISamplePrepTransaction
    {
        /// <summary>
        /// Invoked when the instrument has executed the command.<br />
        /// Is guaranteed to be called. Even if the command were not executed.<br />
        /// The parameter is the error code; 0 means success.<br />
        /// Reference: MCB - 16137651 - Revision 1 - SCN 1, Section 5.21.6
        /// </summary>
        protected Action<int> m_OnExecutedAction;

        public PreparationLocation PrepLocation { get; protected set; }
        public string CommandString { get; protected set; }

        /// <summary>
        /// Lets derived types such as WaitSamplePrepTransaction set the callback, location and
        /// command string themselves, skipping the parameter formatting.
        /// </summary>
        protected BaseSamplePrepTransaction()
        {}

        public BaseSamplePrepTransaction(Action<int> onExecutedAction, PreparationLocation location, string command, params string[] parameters)
        {
            m_OnExecutedAction = onExecutedAction;
            this.PrepLocation = location;

            // Tray commands carry only the given parameters, while front and back commands get the
            // tower string as their first parameter. Example: Front, command "X", parameters "1",
            // "", "2" gives "X FR,1,,2".
            if (location == PreparationLocation.Tray)
            {
                CommandString = string.Format("{0} {1}", command, FormatParameters(parameters));
            }
            else
            {
                var myParams = new List<string>(parameters);
                myParams.Insert(0, GetTowerString(location));

                CommandString = string.Format("{0} {1}", command, FormatParameters(myParams.ToArray()));
            }
        }

        public virtual void ExecuteTransactionWorkerCode(GCDevice gcDevice)
        {
            // A location other than these three sends nothing to the device.
            switch (PrepLocation)
            {
                case PreparationLocation.Tray:
                    gcDevice.AlsPrepTray(CommandString);
                    break;
                case PreparationLocation.Front:
                    gcDevice.AlsPrepFront(CommandString);
                    break;
                case PreparationLocation.Back:
                    gcDevice.AlsPrepBack(CommandString);
                    break;
            }
        }

        public virtual void OnPrepCmdExecuted(int errorCode)
        {
            if (m_OnExecutedAction != null)
            {
                m_OnExecutedAction(errorCode);
            }
        }

        public virtual void ReleaseEventSubscriber()
        {
            if (m_OnExecutedAction != null)
            {
                // Removing each delegate leaves the field null, so a later OnPrepCmdExecuted
                // invokes nothing.
                foreach (var invokation in m_OnExecutedAction.GetInvocationList())
                {
                    m_OnExecutedAction -= (Action<int>)invokation;
                }
            }
        }

        internal static string GetTowerString(PreparationLocation location)
        {
            switch (location)
            {
                case PreparationLocation.Front:
                    return "FR";
                case PreparationLocation.Back:
                    return "BK";
                default:
                    // Tray and any other location yield an empty string.
                    return string.Empty;
            }
        }

        internal static string FormatParameters(params string[] parameters)
        {
            if (parameters == null) return string.Empty;
            var buffer = new StringBuilder();
            // To insert empty parameters between the comma we do own parameter preprocessing here.
            foreach (string curParam in parameters)
            {
                // A null or empty parameter still adds its comma, which keeps the later parameters
                // in their positions.
                if (string.IsNullOrEmpty(curParam))
                {
                    buffer.Append(",");
                }
                else
                {
                    buffer.AppendFormat("{0},", curParam);
                }
            }
            // TrimEnd removes every trailing comma, so trailing empty parameters are dropped as
            // well: "a", "" gives "a".
            return buffer.ToString().TrimEnd(',');
        }
    }

    public class WaitSamplePrepTransaction : BaseSamplePrepTransaction
    {
        public WaitSamplePrepTransaction(Action<int> onExecutedAction, PreparationLocation location, string delay)
        {
            m_OnExecutedAction = onExecutedAction;
            this.PrepLocation = location;

            // A null or empty delay still yields a WAIT command, with 1 as its argument.
            if (string.IsNullOrEmpty(delay))
            {
                CommandString = "WAIT 1";
            }
            else
            {
                CommandString = "WAIT " + delay;
            }
        }
    }
}
