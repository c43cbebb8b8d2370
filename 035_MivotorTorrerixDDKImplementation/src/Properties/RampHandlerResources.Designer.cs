// The texts of the flow ramp handler (FlowRampHandler.cs), which came to this part from CmHelpers without its
// resource class; the strings are in RampHandlerResources.resx beside this file.
namespace Mivotor.Torrerix.DDK.Implementation.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class RampHandlerResources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Mivotor.Torrerix.DDK.Implementation.Properties.RampHandlerResources", typeof(RampHandlerResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string EluentConsumption_F {
            get {
                return ResourceManager.GetString("EluentConsumption_F");
            }
        }

        internal static string PF_Error_MaxRampExceeded {
            get {
                return ResourceManager.GetString("PF_Error_MaxRampExceeded");
            }
        }

        internal static string PF_Error_MaxRampExceeded_Step {
            get {
                return ResourceManager.GetString("PF_Error_MaxRampExceeded_Step");
            }
        }

        internal static string PF_Error_SolventNotSetExplicitly {
            get {
                return ResourceManager.GetString("PF_Error_SolventNotSetExplicitly");
            }
        }

        internal static string PF_Error_SolventSelectorMixErrorMidRamp_F {
            get {
                return ResourceManager.GetString("PF_Error_SolventSelectorMixErrorMidRamp_F");
            }
        }

        internal static string PF_Error_SolventSelectorMixError_F {
            get {
                return ResourceManager.GetString("PF_Error_SolventSelectorMixError_F");
            }
        }
    }
}
