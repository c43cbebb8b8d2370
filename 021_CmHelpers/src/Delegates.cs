using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
    /// <summary>
    /// Fired each time a flow calculation has been updated with batches
    /// </summary>
    public delegate void BatchPreflightEluentConsumptionUpdate(object sender, ConsumptionCalculationArgs args);

    /// <summary>
    /// Fired each time a flow calculation has been updated
    /// </summary>
    public delegate void FlowUpdatedEventHandler(object sender, FlowUpdatedEventArgs args);

    /// <summary>
    /// Retrieves the solvent name symbol property by index
    /// </summary>
    public delegate IStringProperty HPGSolventNamePropCB(int solventIdx);
}
