/*
 * Wraps a device symbol and exposes its default get and set properties and its custom variables as
 * SDK adapters resolved through the shared ClientSymbols. If the device has dynamic properties,
 * the constructor subscribes to the adaptee's child list, so any change to that list raises
 * CustomVariablesChanged. The custom variables are then the adaptee's children; otherwise they are
 * an empty list.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class Device : Symbol, IDevice
    {
        public Device(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.IDevice adaptee)
            : base(symbols, adaptee)
        {
            // Only devices with dynamic properties are subscribed, so for any other device this
            // class never raises CustomVariablesChanged.
            if (adaptee.HasDynamicProperties)
            {
                HookUpInternalEvents();
            }
        }

        public IProperty DefaultGetProperty => Symbols.GetSymbolAdapter<IProperty>(DeviceAdaptee.DefaultGetProperty);
        public IProperty DefaultSetProperty => Symbols.GetSymbolAdapter<IProperty>(DeviceAdaptee.DefaultSetProperty);

        /// <summary>
        /// Gets the custom variables.
        /// </summary>
        /// <returns>The list of custom variables for the device; or empty if none.</returns>
        public ISymbolList GetCustomVariables()
        {
            if (DeviceAdaptee.HasDynamicProperties)
            {
                return new SymbolList(Symbols, Adaptee.Children);
            }
            // A device without dynamic properties gets an empty, unchangeable collection rather
            // than null.
            return new SymbolList(Symbols, new EmptySymbolCollection());
        }

        public event EventHandler CustomVariablesChanged;

        private Mivotor.Torrerix.Common.Symbols.Interfaces.IDevice DeviceAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.IDevice;

        private void OnChildrenChanged(object sender, ListChangedEventArgs e)
        {
            // Every kind of list change is reported as one event with empty arguments, whether it
            // is an add, a remove or a reset.
            if (null != CustomVariablesChanged)
            {
                CustomVariablesChanged(this, EventArgs.Empty);
            }
        }

        private void HookUpInternalEvents()
        {
            // The ambient synchronization context is cleared while the handler is attached and is
            // restored in finally, so it comes back even if the subscription throws.
            var argCurrent = SynchronizationContext.Current;
            try
            {
                SynchronizationContext.SetSynchronizationContext(null);
                Adaptee.Children.ListChanged += OnChildrenChanged;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(argCurrent);
            }
        }
    }
}
