using System;
using System.Diagnostics;
using System.Globalization;
using Mivotor.Common.Utilities;
using JetBrains.Annotations;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  /// <summary>
  /// Provides support for monitoring <see cref="INotifyCollection{T}"/> <see cref="EventHandler"/> event notifications.
  /// </summary>
  /// <seealso cref="INotifyCollection{T}"/>
  internal class NotifyListNotificationHelper< T > : EventNotificationHandler<EventHandler, EventArgs>
  {
    #region Data

    /// <summary>
    /// Wait limit restored after the initial-event check in the constructor.
    /// </summary>
    private static readonly TimeSpan m_DefaultTimeout = new TimeSpan(0, 0, 5);

    /// <summary>
    /// The attached <see cref="INotifyCollection{T}"/>.
    /// </summary>
    [NotNull]
    private readonly INotifyCollection<T> m_NotifyCollection;

    #endregion

    #region Construction

    /// <summary>
    /// Constructs an <see cref="NotifyListNotificationHelper{T}"/> object.
    /// </summary>
    /// <param name="notifyCollection">The <see cref="INotifyCollection{T}"/> implementation to be monitored for events.</param>
    public NotifyListNotificationHelper( [NotNull] INotifyCollection<T> notifyCollection )
      : this( notifyCollection, true, false )
    {}

    /// <summary>
    /// Constructs an <see cref="NotifyListNotificationHelper{T}"/> object.
    /// </summary>
    /// <param name="notifyCollection">The <see cref="INotifyCollection{T}"/> implementation to be monitored for events.</param>
    /// <param name="consumeInitialEvent">Specifies whether the <see cref="NotifyListNotificationHelper{T}"/> should consume the initial collection event.</param>
    /// <param name="traceEnabled">Indicates whether or not trace output will be generated for this instance.</param>
    public NotifyListNotificationHelper( [NotNull] INotifyCollection<T> notifyCollection, bool consumeInitialEvent, bool traceEnabled )
    {
      if ( notifyCollection == null )
        throw new ArgumentNullException( "notifyCollection" );

      TraceEnabled       = traceEnabled;
      m_NotifyCollection = notifyCollection;
      // Subscribed before the initial check so that a reset fired on subscription is received.
      m_NotifyCollection.CollectionModified += OnEventRaised;

      if ( consumeInitialEvent )
      {
        // Timeout is narrowed to 100 ms only for this check, so a collection that fires nothing on
        // subscription does not hold up construction for the full 5 seconds.
        Timeout = new TimeSpan( 0, 0, 0, 0, 100 );
        // A missing initial event is only traced; construction still succeeds.
        if ( !NotificationReceived )
          Trace.WriteLineIf( TraceEnabled, String.Format( CultureInfo.InvariantCulture, "NotifyListNotificationHelper {0} attached collection does not fire reset at initial subscription", Guid ) );
        Timeout = m_DefaultTimeout;
      }
    }
    #endregion

    #region Public members

    /// <summary>
    /// Waits until a condition argument is met.
    /// </summary>
    /// <param name="contentsPredicate">The condition against which to return.</param>
    /// <returns>Returns true when contents predicate holds, or false when we get an event indicating that the collection is completed, or when we timeout.</returns>
    public bool WaitContains( [NotNull] Func<INotifyCollection<T>,bool> contentsPredicate )
    {
      if ( contentsPredicate == null )
        throw new ArgumentNullException( "contentsPredicate" );

      // The predicate is tested before any wait, so contents that already match return true at
      // once. After that it is retested after each notification until none arrives.
      do
      {
        if ( contentsPredicate( m_NotifyCollection ) )
          return true;
      }
      while ( NotificationReceived );

      return false;
    }

    /// <summary>
    /// Event arguments are ignored; each event only writes a trace line when tracing is on.
    /// </summary>
    protected override void ProcessEvent( EventArgs args )
    {
      Trace.WriteLineIf( TraceEnabled, String.Format( CultureInfo.InvariantCulture, "NotifyListNotificationHelper {0}", Guid ) );
    }
    #endregion

    #region IDisposable Members

    protected override void Dispose( bool disposing )
    {
      try
      {
        // Unsubscribes only on explicit disposal; base.Dispose runs in finally even if this
        // throws.
        if ( disposing )
        {
          m_NotifyCollection.CollectionModified -= OnEventRaised;
        }
      }
      finally
      {
        base.Dispose( disposing );
      }
    }
    #endregion
  }
}
