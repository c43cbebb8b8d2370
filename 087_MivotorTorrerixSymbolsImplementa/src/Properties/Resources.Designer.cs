namespace Mivotor.Torrerix.Symbols.Implementation.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Mivotor.Chromeleon.Symbols.Implementation.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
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

        internal static string EmptyFieldNotAllowed
        {
            get
            {
                return ResourceManager.GetString("EmptyFieldNotAllowed", resourceCulture);
            }
        }

        internal static string Symbol_Name_Error
        {
            get
            {
                return ResourceManager.GetString("Symbol_Name_Error", resourceCulture);
            }
        }

        internal static string SymbolValueNotWritable
        {
            get
            {
                return ResourceManager.GetString("SymbolValueNotWritable", resourceCulture);
            }
        }

        internal static string SymbolValueNoValidSymbol
        {
            get
            {
                return ResourceManager.GetString("SymbolValueNoValidSymbol", resourceCulture);
            }
        }

        internal static string ValueNoNumber
        {
            get
            {
                return ResourceManager.GetString("ValueNoNumber", resourceCulture);
            }
        }

        internal static string ValueNoWholeNumber
        {
            get
            {
                return ResourceManager.GetString("ValueNoWholeNumber", resourceCulture);
            }
        }

        internal static string ValueOutOfRange
        {
            get
            {
                return ResourceManager.GetString("ValueOutOfRange", resourceCulture);
            }
        }

        internal static string ValueNotLegal
        {
            get
            {
                return ResourceManager.GetString("ValueNotLegal", resourceCulture);
            }
        }
    }
}
