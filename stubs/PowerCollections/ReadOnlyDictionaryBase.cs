// Stand-in for Wintellect.PowerCollections' ReadOnlyDictionaryBase: a base for read-only dictionaries whose
// derived class supplies Count, TryGetValue and the enumeration of its pairs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wintellect.PowerCollections
{
    [Serializable]
    public abstract class ReadOnlyDictionaryBase<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        public abstract int Count { get; }

        public abstract bool TryGetValue(TKey key, out TValue value);

        public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

        public virtual bool ContainsKey(TKey key)
        {
            TValue value;
            return TryGetValue(key, out value);
        }

        public virtual TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                {
                    throw new KeyNotFoundException();
                }
                return value;
            }
        }

        /// <summary>
        /// Each call copies the keys into a new list, where PowerCollections returns a read-only
        /// view that follows the dictionary; Values does the same.
        /// </summary>
        public virtual ICollection<TKey> Keys
        {
            get { return this.Select(pair => pair.Key).ToList().AsReadOnly(); }
        }

        public virtual ICollection<TValue> Values
        {
            get { return this.Select(pair => pair.Value).ToList().AsReadOnly(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
