/*
 * Exposes a discrete value collection as a sequence of DiscreteValue<T> adapters. The adapter list
 * is built on first use and then kept in step with the underlying collection's change events. An
 * added value gets a new adapter appended, and a removed value has its adapter found by reference
 * to the wrapped value and dropped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Types.Collections
{
    internal class DiscreteValueCollection<T> : AdapterItem<Mivotor.Torrerix.Common.DataTypes.IDiscreteValueCollection<T>>, IEnumerable<IDiscreteValue<T>>
    {
        /// <summary>
        /// Null until first read through CachedList.
        /// </summary>
        private List<IDiscreteValue<T>> m_CachedList;

        public DiscreteValueCollection(Mivotor.Torrerix.Common.DataTypes.IDiscreteValueCollection<T> adaptee) : base(adaptee)
        {
            adaptee.DiscreteValueCollectionChanged += OnAdapteeDiscreteValueCollectionChanged;
        }

        /// <summary>
        /// Wraps a fresh, empty collection and subscribes to it the same way as the other
        /// constructor.
        /// </summary>
        public DiscreteValueCollection()
        {
            var adaptee = new Mivotor.Torrerix.Common.DataTypes.DiscreteValueCollection<T>();
            Adaptee = adaptee;
            Adaptee.DiscreteValueCollectionChanged += OnAdapteeDiscreteValueCollectionChanged;
        }

        private void OnAdapteeDiscreteValueCollectionChanged(object sender, Mivotor.Torrerix.Common.DataTypes.DiscreteValueChangedArgs<T> e)
        {
            if (e.ChangeType == Mivotor.Torrerix.Common.DataTypes.DiscreteValueCollectionChangedType.Added)
            {
                var adapter = CreateItemAdapter(e.DiscreteValue);
                CachedList.Add(adapter);
            }
            else if (e.ChangeType == Mivotor.Torrerix.Common.DataTypes.DiscreteValueCollectionChangedType.Removed)
            {
                // Compares wrapped values with ==, which on interface types is reference equality;
                // adapters that are not DiscreteValue<T> map to null and never match.
                var adapter = CachedList.FirstOrDefault(adaptor => GetItemAdaptee(adaptor) == e.DiscreteValue);
                if (adapter != null)
                {
                    CachedList.Remove(adapter);
                }
            }
        }

        private static Mivotor.Torrerix.Common.DataTypes.IDiscreteValue<T> GetItemAdaptee(IDiscreteValue<T> adapter)
        {
            if (adapter is DiscreteValue<T> asDiscreteValue)
            {
                return asDiscreteValue.Adaptee;
            }

            return null;
        }

        private static IDiscreteValue<T> CreateItemAdapter(Mivotor.Torrerix.Common.DataTypes.IDiscreteValue<T> adaptee)
        {
            return new DiscreteValue<T>(adaptee);
        }

        private IList<IDiscreteValue<T>> CachedList
        {
            get
            {
                // Built once from the adaptee's current contents; later changes arrive only
                // through the event handler.
                if (m_CachedList == null)
                {
                    m_CachedList = new List<IDiscreteValue<T>>();
                    foreach (var value in Adaptee)
                    {
                        var adapter = CreateItemAdapter(value);
                        m_CachedList.Add(adapter);
                    }
                }

                return m_CachedList;
            }
        }

        /// <summary>
        /// Enumerates the live cached list, so a change event raised during enumeration modifies it
        /// and the List&lt;T&gt; enumerator then throws InvalidOperationException.
        /// </summary>
        public IEnumerator<IDiscreteValue<T>> GetEnumerator()
        {
            return CachedList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CachedList.GetEnumerator();
        }
    }
}
