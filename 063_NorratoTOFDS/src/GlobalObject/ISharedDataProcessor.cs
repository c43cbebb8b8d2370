namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Interface for allowing an instance to process and update sharedprocessing data 'on-the-fly'
/// </summary>
    public interface ISharedDataProcessor
    {
    /// <summary>
    /// Process the shared processing data silently as they are passed around the AnalysisInstances at runtime
    /// </summary>
    /// <param name="objInstance"></param>
    /// <param name="_multiIndex"></param>
    /// <param name="vdShared"></param>
    /// <returns></returns>
    VolatileData UpdateSharedProcessingData(object objInstance, int _multiIndex, VolatileData vdShared);
    }
}
