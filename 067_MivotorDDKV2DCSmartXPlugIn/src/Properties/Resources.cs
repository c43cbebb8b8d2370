namespace Mivotor.DDK.V2.DC.SmartXPlugIn.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode, CompilerGenerated, SuppressMessage("Microsoft.Reliability", "CA2017:UseOfInvalidClassNameResultInUnintentionalRuntimeBehavior", Justification="The auto-generated code follows the standard pattern.")]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.DC.SmartXPlugIn.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string CategoryColumnTemperature
        {
            get
            {
                return ResourceManager.GetString("CategoryColumnTemperature", resourceCulture);
            }
        }

        internal static string CategoryCompartmentTemperature
        {
            get
            {
                return ResourceManager.GetString("CategoryCompartmentTemperature", resourceCulture);
            }
        }

        internal static string CategoryReactionCoilHeater
        {
            get
            {
                return ResourceManager.GetString("CategoryReactionCoilHeater", resourceCulture);
            }
        }

        internal static string CategoryUseCube1
        {
            get
            {
                return ResourceManager.GetString("CategoryUseCube1", resourceCulture);
            }
        }

        internal static string CategoryUseCube2
        {
            get
            {
                return ResourceManager.GetString("CategoryUseCube2", resourceCulture);
            }
        }

        internal static string DC6000
        {
            get
            {
                return ResourceManager.GetString("DC6000", resourceCulture);
            }
        }

        internal static string SettingTemperatureNominal
        {
            get
            {
                return ResourceManager.GetString("SettingTemperatureNominal", resourceCulture);
            }
        }

        internal static string SettingUse
        {
            get
            {
                return ResourceManager.GetString("SettingUse", resourceCulture);
            }
        }

        internal static string StartupSettingCurrent
        {
            get
            {
                return ResourceManager.GetString("StartupSettingCurrent", resourceCulture);
            }
        }

        internal static string StartupSettingFlowStatus
        {
            get
            {
                return ResourceManager.GetString("StartupSettingFlowStatus", resourceCulture);
            }
        }

        internal static string StartupSettingLinkedPump
        {
            get
            {
                return ResourceManager.GetString("StartupSettingLinkedPump", resourceCulture);
            }
        }

        internal static string StartupSettingMode
        {
            get
            {
                return ResourceManager.GetString("StartupSettingMode", resourceCulture);
            }
        }

        internal static string StartupSettingReadyTempDelta
        {
            get
            {
                return ResourceManager.GetString("StartupSettingReadyTempDelta", resourceCulture);
            }
        }

        internal static string StartupSettingVoltage
        {
            get
            {
                return ResourceManager.GetString("StartupSettingVoltage", resourceCulture);
            }
        }
    }
}
