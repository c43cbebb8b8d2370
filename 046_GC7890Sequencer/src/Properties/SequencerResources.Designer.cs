namespace GC7890Sequencer.Properties
{
    /// <summary>The sequencer's audit texts.</summary>
    internal class SequencerResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Sequencer.Properties.SequencerResources", typeof(SequencerResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ERR_FAULT_EVENT {
            get { return ResourceManager.GetString("ERR_FAULT_EVENT", resourceCulture); }
        }

        internal static string ERR_WARNING_EVENT {
            get { return ResourceManager.GetString("ERR_WARNING_EVENT", resourceCulture); }
        }

        internal static string ERR_SHUTDOWN_EVENT {
            get { return ResourceManager.GetString("ERR_SHUTDOWN_EVENT", resourceCulture); }
        }

        internal static string ERR_GC_WAS_STOPPED {
            get { return ResourceManager.GetString("ERR_GC_WAS_STOPPED", resourceCulture); }
        }

        internal static string REPEAT_ABORT_FOR_SECOND_SEQUENCE {
            get { return ResourceManager.GetString("REPEAT_ABORT_FOR_SECOND_SEQUENCE", resourceCulture); }
        }

        internal static string WARN_SINGLE_INSTRUMENT_CANCELLED {
            get { return ResourceManager.GetString("WARN_SINGLE_INSTRUMENT_CANCELLED", resourceCulture); }
        }
    }
}
