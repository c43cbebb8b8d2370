namespace Mivotor.Torrerix.Common.Services
{
    /// <summary>
    /// The names of the product's Windows services.
    /// </summary>
    public class ServiceName
    {
        public const string DataVault = "TorrerixDataVault";
        public const string Scheduler = "TorrerixScheduler";
        public const string InstrumentServer = "TorrerixInstrumentServer";
    }
}
