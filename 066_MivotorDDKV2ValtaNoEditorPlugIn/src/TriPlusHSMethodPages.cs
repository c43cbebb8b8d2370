/*
 * Two method-editor pages built as user controls. Each keeps the plugin passed to its constructor
 * and builds its designer controls there. The host then calls Initialize, which keeps the edit
 * method and sets the page's help topic.
 */
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

using Mivotor.DDK.V2.ValtaNo.EditorPlugIn.Common;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    public partial class TriPlusHSSamplingPage : UserControl, IInitPage
    {
        private TriPlusPlugIn m_plugIn;
        private IEditMethod m_editMethod;

        public TriPlusHSSamplingPage(TriPlusPlugIn plugin)
        {
            m_plugIn = plugin;
            InitializeComponent();
        }

        #region IInitPage Members

        /// <summary>
        /// The page argument must implement IPageHelpSupport; otherwise the as cast yields null and
        /// setting TopicId throws.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_editMethod = editMethod;
            (page as IPageHelpSupport).TopicId = CommonHelpTopics.HSSamplingPage;
        }

        #endregion
    }    

    public partial class TriPlusHSInjParamPage : UserControl, IInitPage
    {
        private TriPlusPlugIn m_plugIn;
        private IEditMethod m_editMethod;

        public TriPlusHSInjParamPage(TriPlusPlugIn plugin)
        {
            m_plugIn = plugin;

            InitializeComponent();
        }

        #region IInitPage Members

        /// <summary>
        /// Follows the same contract as the sampling page, but sets the help topic to the injection
        /// parameters page.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_editMethod = editMethod;
            (page as IPageHelpSupport).TopicId = CommonHelpTopics.HSInjectionParametersPage;
        }

        #endregion
    }
}
