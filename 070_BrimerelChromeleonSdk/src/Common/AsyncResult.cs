using System;

namespace Brimerel.Torrerix.Sdk.Common
{
  /// <summary>
  /// Adds a typed result to AsyncResultNoResult. The result is stored before the base completion,
  /// and it is read only after the base EndInvoke has waited.
  /// </summary>
  internal class AsyncResult<TResult> : AsyncResultNoResult
  {
    private TResult m_Result;

    /// <summary>
    /// Create a new instance of the AsyncResult class.
    /// </summary>
    /// <param name="asyncCallback">The async callback.</param>
    /// <param name="state">The state.</param>
    public AsyncResult(AsyncCallback asyncCallback, object state) : base(asyncCallback, state)
    {
    }

    /// <summary>
    ///   Completes the async result.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="completedSynchronously">Completed synchronously?</param>
    public void SetAsCompleted(TResult result, bool completedSynchronously)
    {
      m_Result = result;
      // Call the base method but suppress the callback because this class needs to set
      // the result before calling the callback method
      SetAsCompleted(null, completedSynchronously);
    }

    /// <summary>
    ///   End the asynchronous invocation.
    /// </summary>
    public TResult EndInvoke()
    {
      // Wait until operation has completed 
      base.EndInvoke();
      return m_Result;
    }
  }
}
