using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;

namespace Mivotor.DDK.V2.PumpG13XX.EditorPlugIn
{
    /// <summary>
    /// Page to enter compressibility, stroke and solvent settings of the left and right pump.
    /// </summary>
    public partial class HPGOptionsPage : UserControl, IInitPage
	{
        public HPGOptionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only sets the help topic. The combo boxes and range labels bind themselves through the
        /// SymbolPath set in the designer.
        /// </summary>
        public void Initialize( IPage page, IEditMethod editMethod )
        {
            ( page as IPageHelpSupport ).TopicId = Mivotor.Torrerix.Help.HelpTopicId.PumpG13xxHPGPages;
        }
    }
}
