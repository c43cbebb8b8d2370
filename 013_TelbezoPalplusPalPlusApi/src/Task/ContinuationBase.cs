namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Not a part of the API, used internally by the framework.
    /// </summary>
    public abstract class ContinuationBase
    {
        #region protected constructors and methods

        protected ContinuationBase()
        {
        }

        /// <summary>
        /// The continuation is passed explicitly so a subclass can cast it to its own type.
        /// </summary>
        protected internal abstract void InvokeContinuationHandler(Task terminatedTask, ContinuationBase continuation);

        #endregion

    }
}
