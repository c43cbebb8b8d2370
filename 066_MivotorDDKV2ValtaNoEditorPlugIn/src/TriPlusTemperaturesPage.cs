using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.ValtaNo.EditorPlugIn.Properties;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    /// <summary>
    /// This page is implementing the behaviour of the TriPlus method temperatures stuff.
    /// </summary>
    public partial class TriPlusTemperaturesPage :  UserControl, IInitPage
    {
        /// <summary>
        /// This is assigned before InitializeComponent and the loop, because the loop reads
        /// TemperatureSymbols from it.
        /// </summary>
        TriPlusPlugIn m_plugin = null;

        /// <summary>
        /// The constructor for the TriPlus temperatures custom page. 
        /// </summary>
        /// <param name="samplerDev"></param>
        public TriPlusTemperaturesPage(IDevice samplerDev, TriPlusPlugIn myPlugIn)
        {
            // point to the plugin
            m_plugin = myPlugIn;

            // initialize the components
            InitializeComponent();           

            // now create the enable/nominal controls dynamically for all temperatures
            foreach (string t in m_plugin.TemperatureSymbols)            
            {
                // derive the symbol names
                string headlineSymName = t + "Headline";

                // as all controls have the same layout just create them and add them to the flow layout
                ControlledPropertyWithHeadlineControl ctrl = AdvancedControlFactory.CreateControlledPropertyWithHeadlineControl( samplerDev, t+".Ctrl", t+".Nominal", Resources.EnableTemperature, Resources.NominalTemperature, Resources.ResourceManager.GetString(headlineSymName));
                // Controls are added in the order of TemperatureSymbols, and a zone whose control
                // the factory returns as null is left out. For a symbol T the control binds T.Ctrl
                // and T.Nominal and takes its headline from resource THeadline.
                if( ctrl != null)   flowLayoutPanelTemperatures.Controls.Add(ctrl);
            }

        }

        /// <summary>
        /// Page Initialization method
        /// </summary>
        /// <param name="page"></param>
        /// <param name="editMethod"></param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            IPageHelpSupport iphs = page as IPageHelpSupport;

            // The topic ID is cast directly from this fixed number.
            iphs.TopicId = (HelpTopicId)17801000;
        }
    }
}
