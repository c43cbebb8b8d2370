namespace Agilent.G1888HSConfig.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Agilent.G1888HSConfig.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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

        internal static string MSG_REP_COM_PORT_F
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_COM_PORT_F", resourceCulture);
            }
        }

        internal static string MSG_REP_DEMO_OFF
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_DEMO_OFF", resourceCulture);
            }
        }

        internal static string MSG_REP_DEMO_ON
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_DEMO_ON", resourceCulture);
            }
        }

        internal static string MSG_REP_DEVICE_NAME_F
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_DEVICE_NAME_F", resourceCulture);
            }
        }

        internal static string MSG_REP_GC_HANDSHAKE_F
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_GC_HANDSHAKE_F", resourceCulture);
            }
        }

        internal static string MSG_REP_INJECTOR_F
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_INJECTOR_F", resourceCulture);
            }
        }

        internal static string MSG_REP_IP_ADDR_F
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_IP_ADDR_F", resourceCulture);
            }
        }

        internal static string MSG_REP_LOOP_VOLUME_F
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_LOOP_VOLUME_F", resourceCulture);
            }
        }

        internal static string MSG_REP_PRESSURE_UNIT_F
        {
            get
            {
                return ResourceManager.GetString("MSG_REP_PRESSURE_UNIT_F", resourceCulture);
            }
        }
    }
}
