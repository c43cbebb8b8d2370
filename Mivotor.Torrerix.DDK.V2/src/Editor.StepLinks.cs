namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    // The components a page builds for single controls (a child component per property), and the links of a
    // component to its steps: a property's step, or a command step connected in a stage once the wizard finishes.

    /// <summary>The component a step link belongs to; its steps stay in the method only while it is enabled.</summary>
    public interface IStepLinkComponent
    {
        bool? Enabled { get; set; }
        bool? IsActive { get; }
    }

    public partial interface IStepLink
    {
        IStepLinkComponent Component { get; }
        /// <summary>The step the link stands for in the method; null while it is not (or no longer) there.</summary>
        ISymbolStep ConnectedStep { get; }
        /// <summary>Raised when the link's step has been added to the method.</summary>
        event EventHandler StepConnected;
    }

    /// <summary>Where a link's step goes.</summary>
    public enum StepLinkPosition
    {
        /// <summary>A command step at the end of the first time step of the link's stage.</summary>
        CommandConnection = 0,
    }

    public partial interface IEditMethod
    {
        /// <summary>
        /// Links a component to a step of <paramref name="symbol"/> (a command) in <paramref name="stage"/>: when the
        /// method opens in the device views (the wizard finishes; at once when it is open) while the component is
        /// active, the step is added and <see cref="IStepLink.StepConnected"/> raised.
        /// </summary>
        IStepLink CreateStepLink(ISymbol symbol, IEditorComponent component, SeparationMethodStage stage, StepLinkPosition position, string name);
    }

    public partial interface IEditorComponent
    {
        /// <summary>A component of its own for a symbol of the page (e.g. one control's property), below this one.</summary>
        IEditorComponent CreateComponent(ISymbol symbol);
        /// <summary>The components that get this component's page events.</summary>
        ICollection<IEditorComponent> Children { get; }
        /// <summary>Enables the component; with <paramref name="updateMethod"/> its property steps leave the method
        /// (disabled) or return to it (enabled).</summary>
        void SetEnabled(bool enabled, bool updateMethod);
    }

    public sealed partial class EditorComponent : IStepLinkComponent
    {
        private readonly List<ISymbolStep> m_RemovedSteps = new List<ISymbolStep>();
        private ChildComponents m_Children;

        public ICollection<IEditorComponent> Children
        {
            get { return m_Children ?? (m_Children = new ChildComponents(this)); }
        }

        bool? IStepLinkComponent.Enabled
        {
            get { return Enabled; }
            set { SetEnabled(value != false, true); }
        }

        public IEditorComponent CreateComponent(ISymbol symbol)
        {
            return new EditorComponent(symbol, m_Editor) { Parent = this };
        }

        public void SetEnabled(bool enabled, bool updateMethod)
        {
            Enabled = enabled;
            if (!updateMethod)
                return;
            var method = (EditMethod)EditMethod;
            if (!enabled)
            {
                foreach (IPropertyStep step in method.GetAllTimeSteps().SelectMany(timeStep => timeStep.SymbolSteps).OfType<IPropertyStep>()
                    .Where(step => m_BoundValues.Contains(step.SymbolValue)).ToList())
                {
                    step.Remove();
                    m_RemovedSteps.Add(step);
                }
                return;
            }
            foreach (ISymbolStep step in m_RemovedSteps.Where(step => step.Removed))
                method.GetFirstTimeStepOfStage(SeparationMethodStage.Default).SymbolSteps.Add(step);
            m_RemovedSteps.Clear();
        }

        /// <summary>The children of a component: each gets the page events of its parent.</summary>
        private sealed class ChildComponents : Collection<IEditorComponent>
        {
            private readonly EditorComponent m_Parent;

            public ChildComponents(EditorComponent parent)
            {
                m_Parent = parent;
            }

            protected override void InsertItem(int index, IEditorComponent item)
            {
                base.InsertItem(index, item);
                var child = (EditorComponent)item;
                m_Parent.PageEnterEvent += (sender, e) => { if (Contains(child)) child.RaiseEnter(e); };
                m_Parent.PageLeaveEvent += (sender, e) => { if (Contains(child)) child.RaiseLeave(e); };
                m_Parent.PageValidationEvent += (sender, e) => { if (Contains(child)) child.RaiseValidation(e); };
                m_Parent.WizardFinishEvent += (sender, e) => { if (Contains(child)) child.RaiseWizardFinish(); };
            }
        }
    }

    public sealed partial class EditMethod
    {
        public IStepLink CreateStepLink(ISymbol symbol, IEditorComponent component, SeparationMethodStage stage, StepLinkPosition position, string name)
        {
            return new CommandStepLink(this, symbol, (EditorComponent)component, stage, name);
        }

        private sealed partial class StepLink
        {
            public EditorComponent Component { get; set; }

            public event EventHandler StepConnected
            {
                add { }
                remove { }
            }

            IStepLinkComponent IStepLink.Component
            {
                get { return Component; }
            }

            /// <summary>The property step whose value the link edits, while it is in the method.</summary>
            public ISymbolStep ConnectedStep
            {
                get
                {
                    return Component == null ? null : ((EditMethod)Component.EditMethod).GetAllTimeSteps().SelectMany(timeStep => timeStep.SymbolSteps)
                        .OfType<IPropertyStep>().FirstOrDefault(step => step.SymbolValue == PropertySymbolValue);
                }
            }
        }

        private sealed class CommandStepLink : IStepLink
        {
            private readonly EditMethod m_Method;
            private readonly EditorComponent m_Component;
            private readonly SeparationMethodStage m_Stage;
            private ISymbolStep m_Step;

            public CommandStepLink(EditMethod method, ISymbol symbol, EditorComponent component, SeparationMethodStage stage, string name)
            {
                m_Method = method;
                Symbol = symbol;
                m_Component = component;
                m_Stage = stage;
                Name = name;
                if (method.IsDeviceViewSessionOpen)
                    Connect();
                else
                    component.WizardFinishEvent += (sender, e) => Connect();
            }

            public event EventHandler StepConnected;

            public ISymbol Symbol { get; private set; }
            public string Name { get; private set; }

            public Symbols.ISymbolValue PropertySymbolValue
            {
                get { return null; }
            }

            public IStepLinkComponent Component
            {
                get { return m_Component; }
            }

            public ISymbolStep ConnectedStep
            {
                get { return m_Step == null || m_Step.Removed ? null : m_Step; }
            }

            private void Connect()
            {
                if (ConnectedStep != null || m_Component.IsActive == false)
                    return;
                m_Step = m_Method.CreateStep(Symbol, m_Component);
                m_Method.GetFirstTimeStepOfStage(m_Stage).SymbolSteps.Add(m_Step);
                EventHandler handler = StepConnected;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public sealed partial class MethodEditor
    {
        /// <summary>The controls within a page that initialize like a page and edit through a component of their own
        /// (ISupportEditorComponent, e.g. a radio control), outermost first; they are initialized before the page itself,
        /// which may then adjust them.</summary>
        private static IEnumerable<IInitPage> NestedInitPages(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                var initPage = control as IInitPage;
                if (initPage != null && control is ISupportEditorComponent)
                    yield return initPage;
                foreach (IInitPage nested in NestedInitPages(control))
                    yield return nested;
            }
        }
    }
}
