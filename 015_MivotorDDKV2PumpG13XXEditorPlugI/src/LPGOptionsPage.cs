/*
 * Sets up the options page for a single pump. The compressibility and stroke controls get their
 * symbol paths in the designer. The primary-channel row is bound in code only when the pump symbol
 * has such a child property.
 */
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

namespace Mivotor.DDK.V2.PumpG13XX.EditorPlugIn
{
	/// <summary>
	/// Page to enter primary channel, compressibility and stroke settings of the pump.
	/// </summary>
	public partial class LPGOptionsPage: UserControl, IInitPage
	{
		public LPGOptionsPage()
		{
			InitializeComponent();
		}

		public void Initialize(IPage page, IEditMethod editMethod)
		{
            (page as IPageHelpSupport).TopicId = Mivotor.Torrerix.Help.HelpTopicId.PumpG13xxPages;
            // The as cast turns a missing child, or a child that is not a property, into null.
            IProperty primaryChannel = page.Component.Symbol.Child( "PrimaryChannel" ) as IProperty;
            if ( primaryChannel != null )
            {
                new PropertyStepComboBoxController( page.Component, m_ComboBoxPrimaryChannel, primaryChannel );
                new PropertyRangeTextController( page.Component, m_RangeLabelPrimaryChannel, primaryChannel );
			}
			else
			{
				// All three controls of the row are hidden together, so none stays visible without
				// a property behind it.
				m_ComboBoxPrimaryChannel.Visible = false;
				m_RangeLabelPrimaryChannel.Visible = false;
				m_LabelPrimaryChannel.Visible = false;
			}
		}

	}
}
