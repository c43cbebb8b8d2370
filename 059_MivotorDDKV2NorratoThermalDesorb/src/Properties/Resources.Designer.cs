namespace Mivotor.DDK.V2.Norrato.ThermalDesorber.EditorPlugIn.Properties
{
    /// <summary>The strings of the thermal-desorber method editor: page captions, the split-ratio calculator's rows
    /// and its messages.</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Mivotor.DDK.V2.Norrato.ThermalDesorber.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string Chromeleon { get { return ResourceManager.GetString("Chromeleon"); } }
        internal static string OneMustBeSelected { get { return ResourceManager.GetString("OneMustBeSelected"); } }
        internal static string TDFlow1 { get { return ResourceManager.GetString("TDFlow1"); } }
        internal static string TDFlow2 { get { return ResourceManager.GetString("TDFlow2"); } }
        internal static string TDFlows { get { return ResourceManager.GetString("TDFlows"); } }
        internal static string TrapSplit { get { return ResourceManager.GetString("TrapSplit"); } }
        internal static string TubeSplit { get { return ResourceManager.GetString("TubeSplit"); } }
        internal static string TubeSplit1 { get { return ResourceManager.GetString("TubeSplit1"); } }
        internal static string TubeSplit2 { get { return ResourceManager.GetString("TubeSplit2"); } }
        internal static string TubeTrap { get { return ResourceManager.GetString("TubeTrap"); } }
        internal static string TubeTrap1 { get { return ResourceManager.GetString("TubeTrap1"); } }
        internal static string TubeTrap2 { get { return ResourceManager.GetString("TubeTrap2"); } }
    }
}
