/*
 * Base for property adapters. It keeps a private event: the first subscriber attaches a
 * PropertyChanged handler to the adaptee's online value, and removing the last subscriber detaches
 * it. Only a change to the Value property is forwarded, as a plain event with this adapter as
 * sender.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class Property : Symbol, IProperty
    {
        public Property(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.IProperty adaptee)
            : base(symbols, adaptee)
        {
        }

        private event EventHandler m_EventHandler;

        protected void RegisterOnlineValueChanged(EventHandler handler)
        {
            // The online value is hooked only when the handler count goes from zero to one. If
            // OnlineSymbolValue is null at that moment, no source is attached, and later
            // subscribers do not retry.
            if (null == m_EventHandler)
            {
                var cmValue = PropertyAdaptee.OnlineSymbolValue;
                if (null != cmValue)
                {
                    // As in Device, the synchronization context is cleared during attachment and
                    // restored in finally.
                    var argCurrent = SynchronizationContext.Current;
                    try
                    {
                        SynchronizationContext.SetSynchronizationContext(null);
                        ((INotifyPropertyChanged)cmValue).PropertyChanged += OnlineSymbol_PropertyChanged;
                    }
                    finally
                    {
                        SynchronizationContext.SetSynchronizationContext(argCurrent);
                    }
                }
            }
            m_EventHandler += handler;
        }

        protected void UnregisterOnlineValueChanged(EventHandler handler)
        {
            m_EventHandler -= handler;
            // Detaches only once the last handler is gone. OnlineSymbolValue is read again here,
            // so the handler is removed from whatever online value the adaptee holds now.
            if (null == m_EventHandler)
            {
                var cmValue = PropertyAdaptee.OnlineSymbolValue;
                if (null != cmValue)
                {
                    ((INotifyPropertyChanged)cmValue).PropertyChanged -= OnlineSymbol_PropertyChanged;
                }
            }
        }

        private Mivotor.Torrerix.Common.Symbols.Interfaces.IProperty PropertyAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.IProperty;

        private void OnlineSymbol_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property of the online value are ignored.
            if (e.PropertyName == "Value" && null != m_EventHandler)
            {
                m_EventHandler(this, EventArgs.Empty);
            }
        }
    }
}
