using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Common
{
    /// <summary>
    /// A base for adapters that raise their own change events and relay a hooked child's changes as
    /// changes of the owning property's name.
    /// </summary>
    internal abstract class NotificationAdapterItem<T> : AdapterItem<T>, IPropertyNotifications
    {
        private List<NotifyHelper> m_NotifyHelpers;

        #region Class Members

        /// <summary>
        /// Initializes a new instance of <see cref="NotificationAdapterItem{T}"/>.
        /// </summary>
        protected NotificationAdapterItem(T adaptee)
            : base(adaptee)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="NotificationAdapterItem{T}"/>.
        /// </summary>
        protected NotificationAdapterItem()
        {

        }

        /// <summary>
        /// Gets a collection of notification helpers hooked to children.
        /// </summary>
        protected List<NotifyHelper> NotifyHelpers
        {
            // Created on first use, so adapters that hook nothing never allocate the list.
            get { return m_NotifyHelpers ?? (m_NotifyHelpers = new List<NotifyHelper>()); }
        }

        /// <summary>
        /// Hooks a new child item to event changes.
        /// </summary>
        /// <typeparam name="TValue">The type of the item.</typeparam>
        /// <typeparam name="TProp">The type of the property</typeparam>
        /// <param name="item">The new child to be hooked.</param>
        /// <param name="expression">The expression to get the property name from.</param>
        protected void HookChildListNotification<TValue, TProp>(TValue item,
                                                          Expression<Func<TProp>> expression)
        {
            // The expression must be a plain member access such as () => Items. Anything else
            // throws.
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            var propName = memberExpression.Member.Name;

            var listNotification = item as IListNotifications;
            if (listNotification != null)
            {
                // Handlers are added on every call, even when a helper already exists. Each hook
                // must therefore be paired with exactly one unhook.
                listNotification.ListChanging += OnChildListChanging;
                listNotification.ListChanged += OnChildListChanged;

                // Lookup is by name only, case-insensitive. If a helper for this name exists, the
                // first item stays recorded, and events from a different item match no helper and
                // are not relayed until the old one is unhooked.
                if (NotifyHelpers.FirstOrDefault(helper => string.Equals(propName, helper.PropertyName, StringComparison.InvariantCultureIgnoreCase)) == null)
                {
                    var helper = new NotifyHelper
                    {
                        Item = item,
                        PropertyName = propName,
                        Type = NotificationType.List
                    };

                    NotifyHelpers.Add(helper);
                }
            }
        }

        /// <summary>
        /// Unhooks a child item from event changes.
        /// </summary>
        /// <typeparam name="TValue">The type of the item.</typeparam>
        /// <typeparam name="TProp">The type of the property</typeparam>
        /// <param name="item">The child to be unhooked.</param>
        /// <param name="expression">The expression to get the property name from.</param>
        protected void UnHookChildListNotification<TValue, TProp>(TValue item,
                                                          Expression<Func<TProp>> expression)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            var propName = memberExpression.Member.Name;

            var listNotification = item as IListNotifications;
            if (listNotification != null)
            {
                listNotification.ListChanging -= OnChildListChanging;
                listNotification.ListChanged -= OnChildListChanged;

                // Only a List helper with this name is removed. A Property helper of the same name
                // stays.
                var helper = NotifyHelpers.FirstOrDefault(h => string.Equals(propName, h.PropertyName, StringComparison.InvariantCultureIgnoreCase)
                            && h.Type == NotificationType.List);
                if (helper != null)
                {
                    NotifyHelpers.Remove(helper);
                }
            }
        }

        /// <summary>
        /// Returns false for a null or empty name. Comparison ignores case, so "items" matches ()
        /// =&gt; Items.
        /// </summary>
        protected bool CheckPropertyName<TProp>(string propertyName, Expression<Func<TProp>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");

            if (string.IsNullOrEmpty(propertyName))
                return false;

            return string.Equals((expression.Body as MemberExpression).Member.Name, propertyName,
                                 StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Hooks a new child item to property changes.
        /// </summary>
        /// <typeparam name="TValue">The type of the item.</typeparam>
        /// <param name="item">The new child to be hooked.</param>
        /// <param name="expression">The expression to get the property name from.</param>
        protected void HookChildPropertyNotification<TValue>(TValue item, 
            Expression<Func<TValue>> expression)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            var propName = memberExpression.Member.Name;

            // A child that raises no property notifications is ignored without error.
            var propertyNotification = item as IPropertyNotifications;
            if (propertyNotification != null)
            {
                propertyNotification.PropertyChanging += OnChildPropertyChanging;
                propertyNotification.PropertyChanged += OnChildPropertyChanged;

                if (NotifyHelpers.FirstOrDefault(helper => string.Equals(propName, helper.PropertyName, StringComparison.InvariantCultureIgnoreCase)) == null)
                {
                    var helper = new NotifyHelper
                    {
                        Item = item,
                        PropertyName = propName,
                        Type = NotificationType.Property
                    };
                    NotifyHelpers.Add(helper);
                }
            }
        }

        /// <summary>
        /// Hooks a new child item to property changes.
        /// </summary>
        /// <typeparam name="TValue">The type of the item.</typeparam>
        /// <param name="item">The child to be unhooked.</param>
        /// <param name="expression">The expression to get the property name from.</param>
        protected void UnHookChildPropertyNotification<TValue>(TValue item, 
            Expression<Func<TValue>> expression)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            var propName = memberExpression.Member.Name;

            var propertyNotification = item as IPropertyNotifications;
            if (propertyNotification != null)
            {
                propertyNotification.PropertyChanging -= OnChildPropertyChanging;
                propertyNotification.PropertyChanged -= OnChildPropertyChanged;

                var helper = NotifyHelpers.FirstOrDefault(h => string.Equals(propName, h.PropertyName, StringComparison.InvariantCultureIgnoreCase)
                            && h.Type == NotificationType.Property);
                if (helper != null)
                {
                    NotifyHelpers.Remove(helper);
                }
            }
        }

        /// <summary>
        /// Sets the property with specifed value, if it isn't null or equals to the old value.
        /// </summary>
        /// <typeparam name="TValue">The type of the value to be set.</typeparam>
        /// <param name="newValue">The new value, to be set.</param>
        /// <param name="oldValueExpression">References the old value to compare against.</param>
        /// <param name="setter">The setter to set the value.</param>
        protected void SetPropertyValue<TValue>(TValue newValue, Expression<Func<TValue>> oldValueExpression, Action<TValue> setter)
        {
            // Compiling and invoking reads the current value through the expression on every call.
            var oldValue = oldValueExpression.Compile().Invoke();

            // Equal values, or both default, raise no events and skip the setter. For example, an
            // int going from 0 to 0 or a reference going from null to null does nothing.
            if ( ( object.Equals(oldValue, default(TValue)) && object.Equals(newValue, default(TValue)) )
                || object.Equals(oldValue, newValue))
            {
                // no value and no new value or both value are equal
                return;
            }
            
            var memberExpression = oldValueExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            var propName = memberExpression.Member.Name;
            // Changing is raised before the setter and Changed after it, so handlers see the old
            // value and then the new one.
            NotifyPropertyChanging(propName);
            setter(newValue);
            NotifyPropertyChanged(propName);
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the list changed
        /// </summary>
        protected virtual void OnChildListChanged(object sender, ListChangedEventArgs e)
        {
            // The sender is matched by reference to the recorded item and reported under the
            // property name it was hooked with. Unknown senders are ignored.
            var helper = NotifyHelpers.FirstOrDefault(h => h.Item == sender);
            if (helper != null)
            {
                NotifyPropertyChanged(helper.PropertyName);
            }
        }

        /// <summary>
        /// Occurs when the list is about to be changed
        /// </summary>
        protected virtual void OnChildListChanging(object sender, ListChangingEventArgs e)
        {
            var helper = NotifyHelpers.FirstOrDefault(h => h.Item == sender);
            if (helper != null)
            {
                NotifyPropertyChanging(helper.PropertyName);
            }
        }

        /// <summary>
        /// Occurs when a property value has been changed.
        /// </summary>
        protected virtual void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var helper = NotifyHelpers.FirstOrDefault(h => h.Item == sender);
            if (helper != null)
            {
                NotifyPropertyChanged(helper.PropertyName);
            }
        }

        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        protected virtual void OnChildPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            var helper = NotifyHelpers.FirstOrDefault(h => h.Item == sender);
            if (helper != null)
            {
                NotifyPropertyChanging(helper.PropertyName);
            }
        }


        /// <summary>
        /// Occurs when a property value has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="info">The <see cref="string" /> containing the property name.</param>
        protected virtual void NotifyPropertyChanged(string info)
        {
            // No event is raised when nobody is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        
        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the <see cref="PropertyChanging" /> event.
        /// </summary>
        /// <param name="info">The <see cref="string" /> containing the property name.</param>
        protected virtual void NotifyPropertyChanging(string info)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(info));
            }
        }
        #endregion
    }
}
