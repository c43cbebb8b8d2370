namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Executes worker functions on the main application thread - allowing sub classes to run on an explicitly non-GUI thread, but still be able to access GUI resources safely
/// </summary>
    public interface IMainSTA
    {
    /// <summary>
    /// Execute a function via a shared delegate method
    /// </summary>
    /// <param name="fn"></param>
    /// <param name="enumKey"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    object STAInvoke(InvokeSTAMethodHandler fn, System.Enum enumKey, object[] args);
    }
}
