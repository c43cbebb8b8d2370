namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    // The pump and injector parts of the instrument the plug-ins register with, and the activity of a component.

    public partial interface ISystemComponent
    {
        IPumpSubsystem PumpSubsystem { get; }
    }

    public interface IPumpSubsystem
    {
        /// <summary>The description of a pump device, not yet among the <see cref="Pumps"/>.</summary>
        IPumpDescription CreatePumpDescription(IDevice pump);
        IPumpCollection Pumps { get; }
    }

    public interface IPumpCollection : IEnumerable<IPumpDescription>
    {
        void Add(IPumpDescription pump);
    }

    /// <summary>A pump of the instrument: its device and the properties its flow gradient sets.</summary>
    public interface IPumpDescription
    {
        ISymbol DeviceSymbol { get; }
        /// <summary>The flow and solvent-composition properties of the pump (Flow, %B, %C, %D where present).</summary>
        IList<INumericProperty> GradientProperties { get; }
    }

    public partial interface IInjectorSubsystem
    {
        /// <summary>The devices that must be ready before the instrument injects.</summary>
        IReadyForInjectDeviceCollection ReadyForInjectDevices { get; }
    }

    public interface IReadyForInjectDeviceCollection : IEnumerable<IReadyForInjectDevice>
    {
        IReadyForInjectDevice Add(ISymbol symbol);
    }

    public interface IReadyForInjectDevice
    {
        ISymbol Symbol { get; }
    }

    public partial interface IInjectorDeviceCollection
    {
        /// <summary>The injector the method uses; null when none is selected.</summary>
        IInjectorDevice SelectedInjector { get; }
        /// <summary>Raised while a new selection is applied, before <see cref="InjectorSelectionChanged"/>.</summary>
        event EventHandler<InjectorSelectionChangeArgs> OnApplyInjectorSelection;
        event EventHandler<EventArgs> InjectorSelectionChanged;
    }

    public partial interface IInjectorDevice
    {
        /// <summary>Raised on the injector whose selection changes while the selection is applied.</summary>
        event EventHandler<DeviceSelectionChangeArgs> OnApplyDeviceSelection;
    }

    public class DeviceSelectionChangeArgs : EventArgs
    {
        public DeviceSelectionChangeArgs(bool selected, bool updateScript)
        {
            Selected = selected;
            UpdateScript = updateScript;
        }

        public bool Selected { get; private set; }
        /// <summary>Whether the method's steps follow the new selection (false while a method is only loaded).</summary>
        public bool UpdateScript { get; private set; }
    }

    public class InjectorSelectionChangeArgs : EventArgs
    {
        public InjectorSelectionChangeArgs(IInjectorDevice selectedInjector, bool updateScript)
        {
            SelectedInjector = selectedInjector;
            UpdateScript = updateScript;
        }

        public IInjectorDevice SelectedInjector { get; private set; }
        public bool UpdateScript { get; private set; }
    }

    public partial interface IEditorComponent
    {
        /// <summary>Whether the component takes part in the method: it and the device model's component are enabled.</summary>
        bool? IsActive { get; }
    }

    public partial interface IStageCollection
    {
        /// <summary>Every time step of every stage, in the order the method runs them.</summary>
        IEnumerable<ITimeStep> GetAllTimeSteps();
    }

    public sealed partial class EditMethod
    {
        public IEnumerable<ITimeStep> GetAllTimeSteps()
        {
            return m_Stages.Values.SelectMany(stage => stage.TimeSteps).ToList();
        }
    }

    public sealed partial class EditorComponent
    {
        /// <summary>The component of the device model that made the page; null for a model's own component.</summary>
        internal EditorComponent Parent { get; set; }

        public bool? IsActive
        {
            get { return Enabled && (Parent == null || Parent.IsActive != false); }
        }
    }

    public sealed partial class MethodEditor
    {
        /// <summary>Selects the injector the method uses (null: none), raising the selection events.</summary>
        public void SelectInjector(IInjectorDevice injector)
        {
            ((InjectorList)System.InjectorSubsystem.InjectorDevices).Select(injector);
        }

        /// <summary>A new method injects with the first injector when no plug-in chose one.</summary>
        private void SelectDefaultInjector()
        {
            IInjectorDeviceCollection injectors = System.InjectorSubsystem.InjectorDevices;
            if (injectors.Count > 0 && injectors.SelectedInjector == null)
                SelectInjector(injectors.First());
        }

        private sealed partial class SystemComponent : IPumpSubsystem
        {
            private readonly PumpList m_Pumps = new PumpList();
            private readonly ReadyForInjectList m_ReadyForInject = new ReadyForInjectList();

            public IPumpSubsystem PumpSubsystem
            {
                get { return this; }
            }

            public IPumpCollection Pumps
            {
                get { return m_Pumps; }
            }

            public IReadyForInjectDeviceCollection ReadyForInjectDevices
            {
                get { return m_ReadyForInject; }
            }

            public IPumpDescription CreatePumpDescription(IDevice pump)
            {
                return new PumpDescription(pump);
            }
        }

        private sealed class PumpList : List<IPumpDescription>, IPumpCollection
        {
        }

        private sealed class PumpDescription : IPumpDescription
        {
            public PumpDescription(ISymbol pump)
            {
                DeviceSymbol = pump;
                GradientProperties = new[] { "Flow", "%B", "%C", "%D" }.Select(name => pump.Child(name) as INumericProperty).Where(property => property != null).ToList();
            }

            public ISymbol DeviceSymbol { get; private set; }
            public IList<INumericProperty> GradientProperties { get; private set; }
        }

        private sealed class ReadyForInjectList : List<IReadyForInjectDevice>, IReadyForInjectDeviceCollection
        {
            public IReadyForInjectDevice Add(ISymbol symbol)
            {
                var device = new ReadyForInjectDevice { Symbol = symbol };
                Add(device);
                return device;
            }
        }

        private sealed class ReadyForInjectDevice : IReadyForInjectDevice
        {
            public ISymbol Symbol { get; set; }
        }

        private sealed partial class InjectorList
        {
            public event EventHandler<InjectorSelectionChangeArgs> OnApplyInjectorSelection;
            public event EventHandler<EventArgs> InjectorSelectionChanged;

            public IInjectorDevice SelectedInjector
            {
                get { return this.FirstOrDefault(injector => injector.Selected); }
            }

            public void Select(IInjectorDevice selected)
            {
                foreach (InjectorDevice injector in this.ToList())
                {
                    bool select = injector == selected;
                    if (injector.Selected == select)
                        continue;
                    injector.Selected = select;
                    EventHandler<DeviceSelectionChangeArgs> deviceHandler = injector.ApplyDeviceSelection;
                    if (deviceHandler != null)
                        deviceHandler(injector, new DeviceSelectionChangeArgs(select, true));
                }
                EventHandler<InjectorSelectionChangeArgs> applyHandler = OnApplyInjectorSelection;
                if (applyHandler != null)
                    applyHandler(this, new InjectorSelectionChangeArgs(selected, true));
                EventHandler<EventArgs> handler = InjectorSelectionChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        private sealed partial class InjectorDevice
        {
            public EventHandler<DeviceSelectionChangeArgs> ApplyDeviceSelection;

            public event EventHandler<DeviceSelectionChangeArgs> OnApplyDeviceSelection
            {
                add { ApplyDeviceSelection += value; }
                remove { ApplyDeviceSelection -= value; }
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    /// <summary>A control that edits through a component of its own.</summary>
    public interface ISupportEditorComponent
    {
        IEditorComponent EditorComponent { get; }
    }
}
