/*
 * Presents a symbol collection as a read-only list of SDK symbols, converting each item through
 * ClientSymbols when it is read. Items hidden by the visibility filter are skipped during
 * enumeration. They still occupy positions for Count, IndexOf and the integer indexer, so those
 * members see the full underlying collection.
 */
namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Mivotor.Torrerix.Common.Symbols.Interfaces;
    using Interfaces.Instruments.Symbols;
    using ISymbol = Interfaces.Instruments.Symbols.ISymbol;

    internal class SymbolList : AdapterItem<ISymbolCollection>, ISymbolList
    {
        public SymbolList(ClientSymbols symbols, ISymbolCollection cmSymbolCollection) :
            base(cmSymbolCollection)
        {
            Symbols = symbols;
        }

        internal ClientSymbols Symbols { get; private set; }

        public ISymbol this[string name]
        {
            get
            {
                var symbol = Symbols.GetSymbolAdapter(Adaptee[name]);
                if (symbol == null)
                {
                    // Raised both when the name lookup gives null and when the symbol it finds is
                    // hidden by the filter.
                    throw new ArgumentOutOfRangeException("Child symbol doesn't exist.");
                }

                return symbol;
            }
        }

        public ISymbol this[int index]
        {
            get
            {
                try
                {
                    // A hidden item at a valid index comes back as null rather than throwing.
                    return Symbols.GetSymbolAdapter(Adaptee.ElementAt(index));
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // ElementAt reports an index outside the collection with this exception, which
                    // is rethrown as IndexOutOfRangeException carrying the same message.
                    throw new IndexOutOfRangeException(e.Message);
                }
            }
        }

        public int Count
        {
            get { return Adaptee.Count(); }
        }

        public int IndexOf(ISymbol item)
        {
            var currentIndex = -1;

            foreach (var cmItem in Adaptee)
            {
                currentIndex++;

                // Compares adapters by reference, so a match depends on the cache returning the
                // same adapter object for the same item. A hidden item yields null here and never
                // matches a non-null item.
                if (Symbols.GetSymbolAdapter(cmItem) == item)
                {
                    return currentIndex;
                }
            }

            return -1;
        }

        public bool Contains(ISymbol item)
        {
            return Adaptee.Any(cmItem => cmItem == Symbols.GetSymbolAdaptee(item));
        }

        #region Implementation of IEnumerable<ISymbol>

        public IEnumerator<ISymbol> GetEnumerator()
        {
            foreach (var cmSymbol in Adaptee)
            {
                var symbol = Symbols.GetSymbolAdapter(cmSymbol);
                if (symbol == null)
                    continue;
                yield return symbol;
            }
        }

        #endregion

        #region Implementation of IEnumerable

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
