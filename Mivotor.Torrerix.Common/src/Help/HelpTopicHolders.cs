namespace Mivotor.Torrerix.Help
{
    // Holders of help topics under the names some plug-ins use for them: each constant is a topic of HelpTopicId.

    public static partial class HelpTopicIds
    {
        public const HelpTopicId ClickHelpTopic_2SRFZE = (HelpTopicId)3101;
    }

    public static class HelpTocIds
    {
        public const HelpTopicId DDK_GC_5890_OVEN = (HelpTopicId)3102;
        public const HelpTopicId DDK_GC_5890_INLET = (HelpTopicId)3103;
        public const HelpTopicId DDK_GC_5890_EVENT = (HelpTopicId)3104;
    }

    public static class HelpTopics_FluidManagerPropsEditor
    {
        public const HelpTopicId FluidManagerPropsEditor_AS2000 = (HelpTopicId)3105;
        public const HelpTopicId FluidManagerPropsEditor_Autosampler = (HelpTopicId)3106;
    }
}
