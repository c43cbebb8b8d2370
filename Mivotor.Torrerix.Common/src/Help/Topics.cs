namespace Mivotor.Torrerix.Help
{
    /// <summary>Help topics of the editor plug-ins by the name of the editor they belong to.</summary>
    public static class Topics
    {
        public const HelpTopicId Editors_TriPlus = HelpTopicId.Editors_TriPlus;
    }
}
