using System;
using System.Globalization;
using System.Xml.Linq;

namespace Mivotor.Torrerix.Common.MaintenanceWindow
{
    public enum MaintenanceState
    {
        None,
        Announced,
        ShutdownRequested,
        Maintenance,
    }

    /// <summary>
    /// A maintenance window as the maintenance-window controller publishes it:
    /// &lt;MaintenanceWindow Start="..." End="..." Announcement="minutes" ShutdownRequest="minutes" /&gt;.
    /// </summary>
    public class MaintenanceWindowSettings
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Announcement { get; set; }
        public TimeSpan ShutdownRequest { get; set; }

        public static MaintenanceWindowSettings FromXml(XElement xml)
        {
            if (xml == null || xml.Attribute("Start") == null || xml.Attribute("End") == null)
            {
                return null;
            }
            return new MaintenanceWindowSettings
            {
                Start = ((DateTime)xml.Attribute("Start")).ToLocalTime(),
                End = ((DateTime)xml.Attribute("End")).ToLocalTime(),
                Announcement = TimeSpan.FromMinutes((double?)xml.Attribute("Announcement") ?? 0),
                ShutdownRequest = TimeSpan.FromMinutes((double?)xml.Attribute("ShutdownRequest") ?? 0),
            };
        }
    }

    public static class MaintenanceWindowService
    {
        /// <summary>
        /// Maintenance between start and end, shutdown requested in the span before the start that the
        /// settings give, announced in the span before that.
        /// </summary>
        public static MaintenanceState CalculateCurrentState(MaintenanceWindowSettings settings)
        {
            return CalculateState(settings, DateTime.Now);
        }

        public static MaintenanceState CalculateState(MaintenanceWindowSettings settings, DateTime now)
        {
            if (settings == null || now >= settings.End)
            {
                return MaintenanceState.None;
            }
            if (now >= settings.Start)
            {
                return MaintenanceState.Maintenance;
            }
            if (now >= settings.Start - settings.ShutdownRequest)
            {
                return MaintenanceState.ShutdownRequested;
            }
            return now >= settings.Start - settings.ShutdownRequest - settings.Announcement ? MaintenanceState.Announced : MaintenanceState.None;
        }

        public static MaintenanceState GetState(XElement maintenanceData)
        {
            return CalculateCurrentState(MaintenanceWindowSettings.FromXml(maintenanceData));
        }

        /// <summary>
        /// The message for the host's users; empty when no window is near.
        /// </summary>
        public static string GetNotification(XElement maintenanceData, string hostName)
        {
            MaintenanceWindowSettings settings = MaintenanceWindowSettings.FromXml(maintenanceData);
            switch (CalculateCurrentState(settings))
            {
                case MaintenanceState.Announced:
                case MaintenanceState.ShutdownRequested:
                    return "Maintenance of {0} from {1} to {2}.".FormatMessageWithDates(settings.Start, settings.End).Replace("{0}", hostName);
                case MaintenanceState.Maintenance:
                    return "{0} is in maintenance from {1} to {2}.".FormatMessageWithDates(settings.Start, settings.End).Replace("{0}", hostName);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Puts the start and end into the text's places {1} and {2} ({0} when the text has no {2}: start only).
        /// </summary>
        public static string FormatMessageWithDates(this string text, DateTime start, DateTime end)
        {
            string startText = start.ToString("g", CultureInfo.CurrentCulture);
            string endText = end.ToString("g", CultureInfo.CurrentCulture);
            return text.Replace("{1}", startText).Replace("{2}", endText);
        }
    }
}
