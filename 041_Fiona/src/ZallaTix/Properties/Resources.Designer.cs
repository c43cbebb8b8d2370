namespace ZallaTix.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The licence form's texts.</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("ZallaTix.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string An_Activation_Code_Req { get { return ResourceManager.GetString("An_Activation_Code_Req", Culture); } }

        internal static string Enter_Act_Code { get { return ResourceManager.GetString("Enter_Act_Code", Culture); } }
    }
}
