using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.ComponentModel;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  internal static class PropertyChangeExtensions
  {
    /// <summary>
    /// Raises PropertyChanging, calls the setter, then raises PropertyChanged, in that order. Equal
    /// values return early with no events and no setter call. The expression must be a member read
    /// directly on a constant, such as () =&gt; this.Value; the constant becomes the event sender.
    /// Other shapes leave memberExpression or constExpression null.
    /// </summary>
    public static T SetPropertyValue<T>(
      this PropertyChangedEventHandler postHandler,
      PropertyChangingEventHandler preHandler,
      T newValue,
      Expression<Func<T>> oldValueExpression,
      Action<T> setter)
    {
      var oldValue = oldValueExpression.Compile()();

      if ((object.Equals(oldValue, default(T)) && object.Equals(newValue, default(T))) || object.Equals(oldValue, newValue))
      {
        return newValue;
      }

      var memberExpression = oldValueExpression.Body as MemberExpression;
      var constExpression = memberExpression.Expression as ConstantExpression;

      var propertyName = memberExpression.Member.Name;
      var sender = (constExpression).Value;

      // Each handler is copied to a local first, so an unsubscribe between the null check and the
      // call cannot null it.
      var t = preHandler;
      if (t != null)
      {
        t(sender, new PropertyChangingEventArgs(propertyName));
      }

      setter(newValue);

      var h = postHandler;
      if (h != null)
      {
        h(sender, new PropertyChangedEventArgs(propertyName));
      }

      return newValue;
    }

    public delegate void PropertyChangedHandler<T>(T sender);

    /// <summary>
    /// Attaches an event handler to the property change event of the INotifyPropertyChanged implementing objects.
    /// The handler will only be invoked when the value of the named property changes.
    /// </summary>
    internal static void SubscribeToChange<T>(this T objectThatNotifies, Expression<Func<object>> property, PropertyChangedHandler<T> handler) where T : INotifyPropertyChanged
    {
      // No way to detach is returned. The lambda stays subscribed as long as the notifying object
      // raises events.
      objectThatNotifies.PropertyChanged += (s, e) =>
      {
        var expression = property as LambdaExpression;

        MemberExpression memberExpression;
        // A value-type property boxed to object arrives wrapped in a Convert node, so the member
        // access is its operand.
        if (expression.Body is UnaryExpression)
        {
          var unaryExpression = expression.Body as UnaryExpression;
          memberExpression = unaryExpression.Operand as MemberExpression;
        }
        else
        {
          memberExpression = expression.Body as MemberExpression;
        }
        var info = memberExpression.Member as PropertyInfo;
        // This name comparison is case-sensitive, unlike CheckProperty, which ignores case.
        if (e.PropertyName.Equals(info.Name))
        {
          handler(objectThatNotifies);
        }
      };
    }

    /// <summary>
    /// Checks whether a PropertyChangingEventArgs instance is the one described by the given property expression
    /// </summary>
    /// <typeparam name="T">The value type of the property (must be inferred from the expression argument and therefore lambda)</typeparam>
    /// <param name="args">The PropertyChangingEventArgs instance, typically in the PropertyChangingEventHandler method.</param>
    /// <param name="expression">The lambda expression that describes the property that changes: () => x.Property, 
    /// where the value/return type of the expression must be same type as T</param>
    /// <returns>true if the expression describes the property about which PropertyChangingEventArgs provides notifications</returns>
    public static bool CheckProperty<T>(this PropertyChangingEventArgs args, Expression<Func<T>> expression)
    {
      if (expression == null)
        throw new ArgumentNullException("expression");

      MemberExpression memberExpression = (expression.Body as MemberExpression);

      return String.Equals(args.PropertyName, memberExpression.Member.Name, System.StringComparison.InvariantCultureIgnoreCase);
    }
    /// <summary>
    /// Checks whether a PropertyChangedEventArgs instance is the one described by the given property expression
    /// </summary>
    /// <typeparam name="T">The value type of the property (must be inferred from the expression argument and therefore lambda)</typeparam>
    /// <param name="args">The PropertyChangedEventArgs instance, typically in the PropertyChangedEventHandler method.</param>
    /// <param name="expression">The lambda expression that describes the property that changes: () => x.Property, 
    /// where the value/return type of the expression must be same type as T</param>
    /// <returns>true if the expression describes the property about which PropertyChangedEventArgs provides notifications</returns>
    public static bool CheckProperty<T>(this PropertyChangedEventArgs args, Expression<Func<T>> expression)
    {
      if (expression == null)
        throw new ArgumentNullException("expression");

      MemberExpression memberExpression = (expression.Body as MemberExpression);

      return String.Equals(args.PropertyName, memberExpression.Member.Name, System.StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
