/*
 * Base adapter that wraps a symbol from the underlying model and resolves related symbols, such as
 * the parent, children and found descendants, to their SDK adapters through the shared
 * ClientSymbols. The child list is wrapped once and cached. A device with dynamic properties
 * reports no children here, because Device exposes those children as custom variables instead.
 * EmptySymbolCollection is the fixed empty, unchangeable collection used in that case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using InstrumentExtensions = Brimerel.Torrerix.Sdk.Utilities.InstrumentExtensions;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class Symbol : AdapterItem<Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbol>, ISymbol
    {
        public Symbol(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbol adaptee)
            : base(adaptee)
        {
            Symbols = symbols;
        }

        protected ClientSymbols Symbols
        {
            get;
            private set;
        }

        public string Name => Adaptee.Name;

        public string Path => Adaptee.Path;

        /// <summary>
        /// A symbol without a parent returns null without consulting ClientSymbols.
        /// </summary>
        public ISymbol Parent => Adaptee.Parent is null ? null : Symbols.GetSymbolAdapter(Adaptee.Parent);

        public ISymbolList Children
        {
            get
            {
                // Built on first access and reused on every later read.
                if (_symbolList is null)
                {
                    // A device with dynamic properties gets an empty list, so its dynamic children
                    // are reached only through the device's custom variables.
                    if (Adaptee is Mivotor.Torrerix.Common.Symbols.Interfaces.IDevice deviceAdaptee && deviceAdaptee.HasDynamicProperties)
                    {
                        _symbolList = new SymbolList(Symbols, new EmptySymbolCollection());
                    }
                    else
                    {
                        _symbolList = new SymbolList(Symbols, Adaptee.Children);
                    }
                }
                return _symbolList;
            }
        }

        public ISymbol FindChild(String symbolPath)
        {
            // A null path returns null instead of being passed to the adaptee.
            if (null == symbolPath)
            {
                return null;
            }
            return Symbols.GetSymbolAdapter(Adaptee.Child(symbolPath));
        }

        public AuditLevel AuditLevel => InstrumentExtensions.GetSdkWrapper(Adaptee.AuditLevel);

        public override string ToString() => Adaptee.ToString();

        private SymbolList _symbolList;

        #region EmptySymbolCollection

        internal class EmptySymbolCollection : Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbolCollection
        {
            public bool CanChange => false;

            /// <summary>
            /// Handlers added to or removed from ListChanged are ignored, because this collection
            /// never changes.
            /// </summary>
            public event ListChangedEventHandler ListChanged
            {
                add
                {
                    // Discard
                }
                remove
                {
                    // Discard
                }
            }

            /// <summary>
            /// Any name lookup throws IndexOutOfRangeException, and both enumerators yield nothing.
            /// </summary>
            public Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbol this[string index] => throw new IndexOutOfRangeException();

            public IEnumerator<Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbol> GetEnumerator() { yield break; }

            IEnumerator IEnumerable.GetEnumerator() { yield break; }
        }

        #endregion
    }
}
