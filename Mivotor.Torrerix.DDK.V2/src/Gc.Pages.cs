namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>What every plug-in context offers: the device's symbol.</summary>
    public interface IPlugInBase
    {
        ISymbol Symbol { get; }
    }

    public partial interface IEditorPlugIn : IPlugInBase
    {
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A page that switches further pages of its device (e.g. its timed events) along with itself.</summary>
    public interface ISupportGcSubPages
    {
        void AddSubPages(IGcPage subPage);
    }

    /// <summary>The page of an inlet of a gas chromatograph.</summary>
    public interface IInletPage
    {
    }

    /// <summary>A page holding one ramp component over the ramps it is given.</summary>
    public class GradientPage : UserControl, IInitPage
    {
        private readonly GcRampComponent m_Ramp = new GcRampComponent { Dock = DockStyle.Fill };
        private readonly List<GcRampDescription> m_Descriptions;
        private bool m_Enabled = true;
        private IPage m_Page;

        /// <param name="enabled">whether the ramp is used before the page is switched</param>
        public GradientPage(IDevice device, GcRampDescription description, bool enabled)
        {
            Device = device;
            m_Descriptions = new List<GcRampDescription> { description };
            Controls.Add(m_Ramp);
            Size = new Size(560, 300);
        }

        public IDevice Device { get; private set; }

        public GcRampComponent RampComponent
        {
            get { return m_Ramp; }
        }

        /// <summary>Switches the ramp (and the page) on or off.</summary>
        public bool PageEnabled
        {
            set
            {
                m_Enabled = value;
                if (m_Page == null)
                    return;
                m_Page.Enabled = value;
                m_Ramp.Activate(value);
            }
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_Ramp.Initialize(page.Component, m_Descriptions);
            PageEnabled = m_Enabled;
        }
    }

    /// <summary>The oven page of a gas chromatograph: the oven's temperature program.</summary>
    public class GcOvenPage : GradientPage, IGcPage
    {
        public GcOvenPage(IDevice gc, GcRampDescription temperature)
            : base(gc, temperature, true)
        {
        }

        public string DeviceName
        {
            get { return Device.Name; }
        }

        public int? GcSide
        {
            get { return Device.GetGcSideAttributeValue(); }
        }

        public bool ShowPageInWizard
        {
            set { PageEnabled = value; }
        }
    }
}
