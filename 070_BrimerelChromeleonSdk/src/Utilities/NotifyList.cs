using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Properties;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  /// <summary>
  /// Propagates the notification events of registered child objects and lists
  /// as property notifications of the owner.
  /// </summary>
  internal class NotificationHelper : IPropertyNotifications
  {
    #region Data members

    /// <summary>
    /// Contains registered collections which will propagate their notification events.
    /// </summary>
    private List<NotifyHelper> m_NotifyHelpers;

    #endregion

    #region Constructors

    /// <summary>
    /// Create a new instance of a <see cref="NotificationHelper"/> object.
    /// </summary>
    public NotificationHelper()
    {
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the list of registerd objects to that a property change and list change can be fired.
    /// </summary>
    private List<NotifyHelper> NotifyHelpers
    {
      get
      {
        // The list is created on first use, so an owner that never hooks anything allocates none.
        if( m_NotifyHelpers == null )
        {
          m_NotifyHelpers = new List<NotifyHelper>();
        }

        return m_NotifyHelpers;
      }
    }

    #endregion

    #region IPropertyNotifications Members

    /// <summary>Occurs when a registered child object or list has changed.</summary>
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>Occurs when a registered child object or list is about to change.</summary>
    public event PropertyChangingEventHandler PropertyChanging;

    #endregion

    /// <summary>
    /// Hook to listen to the notification of the changes in the list inside.
    /// </summary>
    /// <typeparam name="TValue">The type of the item.</typeparam>
    /// <param name="item">The notify list.</param>
    /// <param name="expression">The list property on which the helper will be available.</param>
    public void HookChildPropertyNotification<TValue>(TValue item, System.Linq.Expressions.Expression<Func<TValue>> expression)
    {
      // Only a plain member access such as () => Peaks is accepted; any other lambda body throws
      // SdkException before anything is hooked. The member name becomes the property name the
      // owner re-announces.
      var memberExpr = expression.Body as System.Linq.Expressions.MemberExpression;
      if( memberExpr == null )
        throw new SdkException( ImplResources.InternalError );
      var propName = memberExpr.Member.Name;

      // Items that do not implement IPropertyNotifications, including null, are ignored without
      // error.
      var helper = item as IPropertyNotifications;
      if ( helper != null )
      {
        // Handlers are attached on every call, even when the name is already registered, while the
        // entry below is added only once per name.
        helper.PropertyChanging += OnChildPropertyChanging;
        helper.PropertyChanged += OnChildPropertyChanged;

        // Names match case-insensitively. If the name is already registered to another item, the
        // first item stays; events from the newer item then find no entry and are not
        // re-announced.
        if( NotifyHelpers.FirstOrDefault( candidate => string.Equals(propName, candidate.PropertyName, StringComparison.InvariantCultureIgnoreCase)) == null)
        {
          var notifHelper = new NotifyHelper
          {
            Item = item,
            PropertyName = propName
          };

          NotifyHelpers.Add( notifHelper );
        }
      }
    }

    /// <summary>
    /// UnHooks the <see cref="HookChildPropertyNotification{TValue}"/>
    /// </summary>
    /// <typeparam name="TValue">The type of the help will the property change.</typeparam>
    /// <param name="item">Item.</param>
    /// <param name="expression">The property on which the helper is available.</param>
    public void UnHookChildPropertyNotification<TValue>(TValue item, System.Linq.Expressions.Expression<Func<TValue>> expression)
    {
      var memberExpr = expression.Body as System.Linq.Expressions.MemberExpression;
      if( memberExpr == null )
        throw new SdkException( ImplResources.InternalError );
      var propName = memberExpr.Member.Name;

      var helper = item as IPropertyNotifications;
      if( helper != null )
      {
        helper.PropertyChanging -= OnChildPropertyChanging;
        helper.PropertyChanged -= OnChildPropertyChanged;

        // The entry is chosen by name alone, so it is removed even when it was registered for a
        // different item.
        var toBeRemoved = NotifyHelpers.FirstOrDefault( candidate => string.Equals( propName, candidate.PropertyName, StringComparison.InvariantCultureIgnoreCase ) );
        if( toBeRemoved != null )
        {
          NotifyHelpers.Remove( toBeRemoved );
        }
      }
    }

    /// <summary>
    /// Hook to listen to the notification of the changes in the list inside.
    /// </summary>
    /// <typeparam name="TValue">The type of the item.</typeparam>
    /// <typeparam name="TProp">The type of the property.</typeparam>
    /// <param name="item">The notify list.</param>
    /// <param name="expression">The <see cref="IEnumeration{T}"/> property on which the helper will be available.</param>
    public void HookListNotification<TValue,TProp>(TValue item, System.Linq.Expressions.Expression<Func<TProp>> expression)
    {
      // Unlike the child hook, the item and the property may have different types.
      var memberExpr = expression.Body as System.Linq.Expressions.MemberExpression;
      if( memberExpr == null )
        throw new SdkException( ImplResources.InternalError );
      var propName = memberExpr.Member.Name;

      // Only IListNotifications items are hooked; their list events are re-announced as property
      // notifications of the owner.
      var helper = item as IListNotifications;
      if ( helper != null )
      {
        helper.ListChanging += OnListChanging;
        helper.ListChanged += OnListChanged;

        if( NotifyHelpers.FirstOrDefault(candidate => string.Equals(propName,candidate.PropertyName,StringComparison.InvariantCultureIgnoreCase)) == null)
        {
          var notifHelper = new NotifyHelper
          {
            Item = item,
            PropertyName = propName
          };

          NotifyHelpers.Add( notifHelper );
        }
      }
    }

    /// <summary>
    /// UnHooks the <see cref="HookListNotification{TValue,TProp}"/>
    /// </summary>
    /// <typeparam name="TValue">The type of the help will the property change.</typeparam>
    /// <typeparam name="TProp">The type of the property.</typeparam>
    /// <param name="item">Item.</param>
    /// <param name="expression">The <see cref="IEnumeration{T}"/> property on which the helper is available.</param>
    public void UnHookListNotification<TValue,TProp>(TValue item, System.Linq.Expressions.Expression<Func<TProp>> expression)
    {
      var memberExpr = expression.Body as System.Linq.Expressions.MemberExpression;
      if( memberExpr == null )
        throw new SdkException( ImplResources.InternalError );
      var propName = memberExpr.Member.Name;

      var helper = item as IListNotifications;
      if( helper != null )
      {
        helper.ListChanging -= OnListChanging;
        helper.ListChanged -= OnListChanged;

        // Removal again goes by name only, not by item.
        var toBeRemoved = NotifyHelpers.FirstOrDefault( candidate => string.Equals( propName, candidate.PropertyName, StringComparison.InvariantCultureIgnoreCase ) );
        if( toBeRemoved != null )
        {
          NotifyHelpers.Remove( toBeRemoved );
        }
      }
    }

    /// <summary>
    /// Raised with this helper as sender, not the child, and carrying only the owner's property
    /// name.
    /// </summary>
    protected virtual void NotifyPropertyChanged(string info)
    {
      if( PropertyChanged != null )
      {
        PropertyChanged( this, new PropertyChangedEventArgs( info ) );
      }
    }

    protected virtual void NotifyPropertyChanging(string info)
    {
      if( PropertyChanging != null )
      {
        PropertyChanging( this, new PropertyChangingEventArgs( info ) );
      }
    }

    /// <summary>
    /// Senders are matched by reference. The change details in e are dropped, so listeners learn
    /// only which owner property changed. Events from unregistered senders are ignored.
    /// </summary>
    private void OnListChanged(object sender, ListChangedEventArgs e)
    {
      var helper = NotifyHelpers.FirstOrDefault( candidate => candidate.Item == sender );
      if( helper != null )
      {
        NotifyPropertyChanged( helper.PropertyName );
      }
    }

    private void OnListChanging(object sender, ListChangingEventArgs e)
    {
      var helper = NotifyHelpers.FirstOrDefault( candidate => candidate.Item == sender );
      if( helper != null )
      {
        NotifyPropertyChanging( helper.PropertyName );
      }
    }

    private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var helper = NotifyHelpers.FirstOrDefault( candidate => candidate.Item == sender );
      if( helper != null )
      {
        NotifyPropertyChanged( helper.PropertyName );
      }
    }

    private void OnChildPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
      var helper = NotifyHelpers.FirstOrDefault( candidate => candidate.Item == sender );
      if( helper != null )
      {
        NotifyPropertyChanging( helper.PropertyName );
      }
    }
  }

  /// <summary>
  /// One registration: a hooked child or list and the owner property under which its changes are
  /// announced.
  /// </summary>
  internal class NotifyHelper
  {
    /// <summary>
    /// Returns the type of the collection.
    /// </summary>
    public NotificationType Type { get; set; }

    /// <summary>
    /// The attached notifiable item.
    /// </summary>
    public object Item { get; set; }

    /// <summary>
    /// The attached property.
    /// </summary>
    public string PropertyName { get; set; }

    /// <summary>
    /// True when the given member has the registered name, ignoring case. The expression must be a
    /// member access such as () =&gt; Peaks.
    /// </summary>
    public bool CheckProperty<T>( System.Linq.Expressions.Expression<Func<T>> expression )
    {
      if( expression == null )
        throw new ArgumentNullException( "expression" );
      var memberExpr = expression.Body as System.Linq.Expressions.MemberExpression;

      return string.Equals( PropertyName, memberExpr.Member.Name, StringComparison.InvariantCultureIgnoreCase );
    }
  }
}
