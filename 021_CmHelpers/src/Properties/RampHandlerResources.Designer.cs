namespace CmHelpers.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RampHandlerResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RampHandlerResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CmHelpers.Properties.RampHandlerResources", typeof(RampHandlerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string EluentConsumption_F {
            get {
                return ResourceManager.GetString("EluentConsumption_F", resourceCulture);
            }
        }
        
        internal static string NoEluentConsumptionPossible {
            get {
                return ResourceManager.GetString("NoEluentConsumptionPossible", resourceCulture);
            }
        }
        
        internal static string PF_Error_HPG_Selector_AfterGradientStep {
            get {
                return ResourceManager.GetString("PF_Error_HPG_Selector_AfterGradientStep", resourceCulture);
            }
        }
        
        internal static string PF_Error_MaxRampExceeded {
            get {
                return ResourceManager.GetString("PF_Error_MaxRampExceeded", resourceCulture);
            }
        }
        
        internal static string PF_Error_MaxRampExceeded_Step {
            get {
                return ResourceManager.GetString("PF_Error_MaxRampExceeded_Step", resourceCulture);
            }
        }
        
        internal static string PF_Error_SolventNotSetExplicitly {
            get {
                return ResourceManager.GetString("PF_Error_SolventNotSetExplicitly", resourceCulture);
            }
        }
        
        internal static string PF_Error_SolventSelectorMixError_F {
            get {
                return ResourceManager.GetString("PF_Error_SolventSelectorMixError_F", resourceCulture);
            }
        }
        
        internal static string PF_Error_SolventSelectorMixErrorMidRamp_F {
            get {
                return ResourceManager.GetString("PF_Error_SolventSelectorMixErrorMidRamp_F", resourceCulture);
            }
        }
        
        internal static string PF_Error_SumOfSolventsLargerThan100Percent_F {
            get {
                return ResourceManager.GetString("PF_Error_SumOfSolventsLargerThan100Percent_F", resourceCulture);
            }
        }
    }
}
