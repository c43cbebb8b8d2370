/*
 * Wraps symbols from a symbol table in SDK adapter objects, creating each adapter through
 * SymbolFactory and keeping it in a per-table cache. Each lookup first passes a visibility filter
 * chosen by ShowServiceLevelSymbols, and a symbol the filter rejects comes back as null. Replacing
 * the table discards the cache, but toggling the filter does not. Because the filter runs before
 * the cache on every lookup, a cached adapter for a newly hidden symbol is simply not returned.
 */
namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    using System;
    using Common;
    using Properties;
    using Mivotor.Torrerix.Common.Symbols.Interfaces;
    using Interfaces.Instruments.Symbols;
    using ISymbol = Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbol;

    internal class ClientSymbols
    {
        private ItemCache<ISymbol, Interfaces.Instruments.Symbols.ISymbol> m_SymbolCache;
        private ISymbolTable m_CmSymbolTable;
        private bool m_ShowServiceLevelSymbols;

        public ClientSymbols(ISymbolTable cmSymbolTable)
        {
            CmSymbolTable = cmSymbolTable;
            // Set the field directly and then build the filter. The setter only rebuilds the
            // filter on a change, and GetSymbolAdapter calls SymbolFilter without a null check.
            m_ShowServiceLevelSymbols = true;
            UpdateSymbolFilter();
        }

        public ISymbolTable CmSymbolTable
        {
            get { return m_CmSymbolTable; }

            set
            {
                if (m_CmSymbolTable != value)
                {
                    // A fresh cache keeps adapters built for the old table from being handed out
                    // for the new one.
                    m_SymbolCache = new ItemCache<ISymbol, Interfaces.Instruments.Symbols.ISymbol>();
                    m_CmSymbolTable = value;
                }
            }
        }

        public Interfaces.Instruments.Symbols.ISymbol RootSymbol
        {
            get
            {
                return GetSymbolAdapter(m_CmSymbolTable);
            }
        }

        public bool ShowServiceLevelSymbols
        {
            get { return m_ShowServiceLevelSymbols; }

            set
            {
                if (m_ShowServiceLevelSymbols != value)
                {
                    m_ShowServiceLevelSymbols = value;
                    UpdateSymbolFilter();
                }
            }
        }

        private void UpdateSymbolFilter()
        {
            if (m_ShowServiceLevelSymbols)
            {
                // Keeps symbols whose AuditLevel is above Service; the other branch keeps only
                // those above User.
                SymbolFilter = symbol => symbol.AuditLevel > AuditLevel.Service;
            }
            else
            {
                SymbolFilter = symbol => symbol.AuditLevel > AuditLevel.User;
            }
        }

        private Func<ISymbol, bool> SymbolFilter
        {
            get;
            set;
        }

        public Interfaces.Instruments.Symbols.ISymbol GetSymbolAdapter(ISymbol cmSymbol)
        {
            if (cmSymbol == null)
                return null;

            if (!SymbolFilter(cmSymbol))
                return null;

            // Passing this instance means every new adapter is built against the same
            // ClientSymbols, with its filter and cache.
            return m_SymbolCache.GetOrCreateItem(cmSymbol, () => SymbolFactory.CreateSymbol(this, cmSymbol));
        }

        public T GetSymbolAdapter<T>(ISymbol cmSymbol) where T : class, Interfaces.Instruments.Symbols.ISymbol
        {
            return GetSymbolAdapter(cmSymbol) as T;
        }

        public ISymbol GetSymbolAdaptee(Interfaces.Instruments.Symbols.ISymbol cmSymbol)
        {
            if (cmSymbol == null)
                return null;
            return (cmSymbol as Symbol).Adaptee;
        }

        public T GetSymbolAdaptee<T>(Interfaces.Instruments.Symbols.ISymbol cmSymbol) where T : class, ISymbol
        {
            return GetSymbolAdaptee(cmSymbol) as T;
        }

    }
}
