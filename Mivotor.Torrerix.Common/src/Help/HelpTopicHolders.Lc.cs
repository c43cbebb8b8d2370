namespace Mivotor.Torrerix.Help
{
    // Holders of the help topics of the LC editor plug-ins (048, 052) under the names they use.

    public static partial class HelpTopicIds
    {
        public static class TCC
        {
            public const HelpTopicId ColumnsPage03705 = (HelpTopicId)3205;
        }
    }

    public static class TCC3xxx
    {
        public enum HelpTopicId
        {
            Info_TempControlControl = 3206,
        }
    }

    public static class HelpTopicIdPage
    {
        public const HelpTopicId PulsedAmperometricDetector_Pulse_Mode = (HelpTopicId)3207;
    }
}
