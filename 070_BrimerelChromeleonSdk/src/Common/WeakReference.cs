/*
 * Typed wrapper over System.WeakReference, used by ItemCache for its entries, whose Target hands
 * callers a T or null without casting.
 */
using System;
using System.Runtime.Serialization;
// ReSharper disable once CheckNamespace

namespace Brimerel.Torrerix.Sdk.Common
{
    [Serializable]
    internal class WeakReference<T> : WeakReference where T : class
    {
        public WeakReference(T target) : base(target)
        {
        }

        public WeakReference(T target, bool trackResurrection): base(target, trackResurrection)
        {
        }

        protected WeakReference(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public new T Target {
            // Casting a collected, null target to a reference type yields null.
            get { return (T) base.Target; }
            set { base.Target = value; }  
        }
    }
}
