namespace Mivotor.DDK.V2.FractionCollection.Components
{
    using System;
    using System.Windows.Forms;

    /// <summary>Whether the method collects fractions.</summary>
    public enum FractionCollectionMode
    {
        Off,
        On,
    }

    /// <summary>
    /// What the pages of a fraction collector share: the method's fraction collection mode; pages follow its
    /// changes (FractionCollectionModeChanged).
    /// </summary>
    public class FractionCollectionContext
    {
        private FractionCollectionMode m_Mode = FractionCollectionMode.On;

        public event EventHandler FractionCollectionModeChanged;

        public FractionCollectionMode FractionCollectionMode
        {
            get { return m_Mode; }
            set
            {
                if (m_Mode == value)
                    return;
                m_Mode = value;
                EventHandler changed = FractionCollectionModeChanged;
                if (changed != null)
                    changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Holds back the layout of a control while several of its children change (using block).</summary>
    public sealed class RedrawSuspend : IDisposable
    {
        private readonly Control m_Control;

        public RedrawSuspend(Control control)
        {
            m_Control = control;
            m_Control.SuspendLayout();
        }

        public void Dispose()
        {
            m_Control.ResumeLayout(true);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    /// <summary>Every value bound to a symbol control carries its constraint error (the fraction collector's page
    /// sets and resets it on the value of a PropertyStepController).</summary>
    public partial interface ISymbolValue : ISupportConstraintError
    {
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using Mivotor.DDK.V2.FractionCollection.Components;

    /// <summary>The method's fraction collection mode, one for the instrument's plug-ins.</summary>
    public partial interface ISystemComponent
    {
        FractionCollectionContext FractionCollectionContext { get; }
    }

    public sealed partial class MethodEditor
    {
        private sealed partial class SystemComponent
        {
            private readonly FractionCollectionContext m_FractionCollectionContext = new FractionCollectionContext();

            public FractionCollectionContext FractionCollectionContext
            {
                get { return m_FractionCollectionContext; }
            }
        }
    }
}
