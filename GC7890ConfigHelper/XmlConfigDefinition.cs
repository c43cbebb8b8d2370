namespace GC7890ConfigHelper
{
    /// <summary>Names used in the configuration's definitions.</summary>
    public static class XmlConfigDefinition
    {
        /// <summary>Features a detector may have; the names are those of the driver's symbols.</summary>
        public enum EDetectorFeature
        {
            Electrometer
        }
    }
}
