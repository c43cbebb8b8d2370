/*
 * Tracks one asynchronous operation that has no result value. SetAsCompleted records the outcome
 * once under a lock, signals any wait handle already handed out and then runs the callback.
 * EndInvoke blocks until completion and rethrows a stored failure.
 */
using System;
using System.Threading;

namespace Brimerel.Torrerix.Sdk.Common
{
  /// <summary>
  /// An asynchronous operation without a result (IAsyncResult of a Begin/End pair): completed once, with an
  /// exception when it failed; EndInvoke waits for it and throws that exception.
  /// </summary>
  internal class AsyncResultNoResult : IAsyncResult
  {
    private readonly AsyncCallback m_AsyncCallback;
    private readonly object m_AsyncState;
    private readonly object m_Sync = new object();
    private ManualResetEvent m_AsyncWaitHandle;
    private bool m_Completed;
    private bool m_CompletedSynchronously;
    private Exception m_Exception;

    public AsyncResultNoResult(AsyncCallback asyncCallback, object state)
    {
      m_AsyncCallback = asyncCallback;
      m_AsyncState = state;
    }

    public object AsyncState
    {
      get { return m_AsyncState; }
    }

    public bool CompletedSynchronously
    {
      get { return m_CompletedSynchronously; }
    }

    public bool IsCompleted
    {
      get { lock (m_Sync) { return m_Completed; } }
    }

    public WaitHandle AsyncWaitHandle
    {
      get
      {
        lock (m_Sync)
        {
          // The handle is created on first request with the current completion state, so a handle
          // asked for after completion is already signalled and a waiter never hangs.
          return m_AsyncWaitHandle ?? (m_AsyncWaitHandle = new ManualResetEvent(m_Completed));
        }
      }
    }

    /// <exception cref="InvalidOperationException">The operation was completed before.</exception>
    public void SetAsCompleted(Exception exception, bool completedSynchronously)
    {
      lock (m_Sync)
      {
        if (m_Completed)
        {
          throw new InvalidOperationException("The operation has completed already.");
        }
        m_Exception = exception;
        m_CompletedSynchronously = completedSynchronously;
        m_Completed = true;
        if (m_AsyncWaitHandle != null)
        {
          m_AsyncWaitHandle.Set();
        }
      }
      // The callback runs outside the lock, so other threads reading IsCompleted or the handle are
      // not held up while it works; a second SetAsCompleted throws before reaching it.
      if (m_AsyncCallback != null)
      {
        m_AsyncCallback(this);
      }
    }

    public void EndInvoke()
    {
      if (!IsCompleted)
      {
        AsyncWaitHandle.WaitOne();
      }
      if (m_Exception != null)
      {
        throw m_Exception;
      }
    }
  }
}
