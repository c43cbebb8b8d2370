using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Mivotor.Torrerix.ServicesStarter
{
    /// <summary>
    /// The texts and images of the scheduler service dialog.
    /// </summary>
    internal static class SchedulerEditorResources
    {
        private static ResourceManager s_ResourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_ResourceManager == null)
                {
                    s_ResourceManager = new ResourceManager("Mivotor.Torrerix.ServicesStarter.SchedulerEditorResources", typeof(SchedulerEditorResources).Assembly);
                }
                return s_ResourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Icon CmUser { get { return (Icon)ResourceManager.GetObject("CmUser", Culture); } }

        internal static Bitmap Connecting { get { return (Bitmap)ResourceManager.GetObject("Connecting", Culture); } }

        internal static string EmptyDomainValue { get { return ResourceManager.GetString("EmptyDomainValue", Culture); } }

        internal static string EmptyUserNameValue { get { return ResourceManager.GetString("EmptyUserNameValue", Culture); } }

        internal static string NAME_MAIN_NODE_ADMIN { get { return ResourceManager.GetString("NAME_MAIN_NODE_ADMIN", Culture); } }

        internal static string NAME_MAIN_NODE_LOCAL { get { return ResourceManager.GetString("NAME_MAIN_NODE_LOCAL", Culture); } }

        internal static string RestartService { get { return ResourceManager.GetString("RestartService", Culture); } }

        internal static string StartService { get { return ResourceManager.GetString("StartService", Culture); } }

        internal static string StopService { get { return ResourceManager.GetString("StopService", Culture); } }

        internal static string RetypePasswordDifference { get { return ResourceManager.GetString("RetypePasswordDifference", Culture); } }

        internal static string Scheduler_Service_Is_Uncontrollably { get { return ResourceManager.GetString("Scheduler_Service_Is_Uncontrollably", Culture); } }
    }
}
