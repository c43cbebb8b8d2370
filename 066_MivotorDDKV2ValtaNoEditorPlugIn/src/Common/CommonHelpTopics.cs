namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn.Common
{
    using Mivotor.Torrerix.Help;

    /// <summary>Help topics of the pages the sampler's modes share.</summary>
    internal static class CommonHelpTopics
    {
        public const HelpTopicId HSSamplingPage = HelpTopicId.TriplusHSSampling;
        public const HelpTopicId HSInjectionParametersPage = HelpTopicId.TriplusHSInjectionParameters;
    }
}
