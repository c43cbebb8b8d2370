/*
 * Presents an underlying symbol collection as a read-only list of SDK parameters. Each stored
 * symbol is turned into its adapter through ClientSymbols at the moment it is read. Nothing is
 * cached, so every lookup, count and search walks the collection again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class ParameterList : AdapterItem<Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbolCollection>, IParameterList
    {
        public ParameterList(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbolCollection cmSymbolCollection)
            : base(cmSymbolCollection)
        {
            Symbols = symbols;
        }

        internal ClientSymbols Symbols
        {
            get;
            private set;
        }

        public IParameter this[string name]
        {
            get
            {
                // If the name resolves to no adapter, or to an adapter that is not an IParameter,
                // ArgumentOutOfRangeException is thrown.
                var value = Symbols.GetSymbolAdapter(Adaptee[name]) as IParameter;
                if (null == value)
                {
                    throw new ArgumentOutOfRangeException("Child symbol doesn't exist.");
                }
                return value;
            }
        }

        public IParameter this[Int32 index]
        {
            get
            {
                try
                {
                    // When ElementAt reports an out-of-range index, it is rethrown as
                    // IndexOutOfRangeException with the same message. An element that is not a
                    // parameter yields null, not an exception.
                    return Symbols.GetSymbolAdapter(Adaptee.ElementAt(index)) as IParameter;
                }
                catch (ArgumentOutOfRangeException exception)
                {
                    throw new IndexOutOfRangeException(exception.Message);
                }
            }
        }

        /// <summary>
        /// Uses LINQ Count on the collection, so it can enumerate the collection on each call.
        /// </summary>
        public Int32 Count => Adaptee.Count();

        public Int32 IndexOf(IParameter item)
        {
            // Every child counts toward the position, parameter or not, so the index matches
            // this[int]. For example, a match on the third child returns 2, and no match returns
            // -1.
            var count = -1;
            foreach (var child in Adaptee)
            {
                count++;
                if (Symbols.GetSymbolAdapter(child) == item)
                {
                    return count;
                }
            }
            return -1;
        }

        public Boolean Contains(IParameter item)
        {
            // Maps the item back to its adaptee and compares the underlying symbols, whereas
            // IndexOf compares adapters.
            return Adaptee.Any(cmItem => cmItem == Symbols.GetSymbolAdaptee(item));
        }

        public IEnumerator<IParameter> GetEnumerator()
        {
            foreach (var item in Adaptee)
            {
                // Unlike the indexers, enumeration skips children that are not parameters, so it
                // can yield fewer items than Count reports.
                var adaptee = Symbols.GetSymbolAdapter(item) as IParameter;
                if (null != adaptee)
                {
                    yield return adaptee;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
