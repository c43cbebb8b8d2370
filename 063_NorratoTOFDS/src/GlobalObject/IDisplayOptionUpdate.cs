namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Interface for re-rendering a plot after updated options are applied
/// </summary>
    public interface IDisplayOptionUpdate
    {
    /// <summary>
    /// Called after new display options have been applied, so the plot can be rendered again with
    /// them.
    /// </summary>
    void OptionUpdateApplied();
    }
}
