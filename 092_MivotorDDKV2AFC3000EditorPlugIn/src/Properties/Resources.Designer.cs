namespace Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties
{
    using System.Resources;

    /// <summary>The part's strings (Properties/Resources.resx).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string Collect_mode_movement_mode_incompatible
        {
            get { return ResourceManager.GetString("Collect_mode_movement_mode_incompatible", null); }
        }

        internal static string PageCaption
        {
            get { return ResourceManager.GetString("PageCaption", null); }
        }

        internal static string Rack_combination_error_10PosWPS_22PosWPS_40PosWPSGroup
        {
            get { return ResourceManager.GetString("Rack_combination_error_10PosWPS_22PosWPS_40PosWPSGroup", null); }
        }

        internal static string Rack_combination_error_1st_not_used
        {
            get { return ResourceManager.GetString("Rack_combination_error_1st_not_used", null); }
        }

        internal static string Rack_combination_error_21Pos_24Pos_40Pos_60Pos_90PosGroup
        {
            get { return ResourceManager.GetString("Rack_combination_error_21Pos_24Pos_40Pos_60Pos_90PosGroup", null); }
        }

        internal static string Rack_combination_error_96Pos
        {
            get { return ResourceManager.GetString("Rack_combination_error_96Pos", null); }
        }

        internal static string Rack_combination_error_96PosFoxy
        {
            get { return ResourceManager.GetString("Rack_combination_error_96PosFoxy", null); }
        }

        internal static string Rack_combination_error_bottle
        {
            get { return ResourceManager.GetString("Rack_combination_error_bottle", null); }
        }

        internal static string Rack_undefined_message1
        {
            get { return ResourceManager.GetString("Rack_undefined_message1", null); }
        }

        internal static string Rack_undefined_message2
        {
            get { return ResourceManager.GetString("Rack_undefined_message2", null); }
        }

        internal static string Rack_undefined_title
        {
            get { return ResourceManager.GetString("Rack_undefined_title", null); }
        }
    }
}
