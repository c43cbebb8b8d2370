namespace Mivotor.Torrerix.Common.DataProcessing
{
    /// <summary>The component-detection command of the mass analyzer and the id its parameters are saved under.</summary>
    public static class MassAnalyzerDetectComponentsCommand
    {
        /// <summary>Id of the MassAnalyzerParameters object in a saved parameter document.</summary>
        public const string MassAnalyzerParametersSerializationId = "MassAnalyzerParameters";
    }
}
