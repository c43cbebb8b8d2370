#region --- Using directives ---
using System;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
#endregion

namespace Mivotor.DDK.V2.Bravino.EditorPlugIn
{
	/// <summary>
	/// Settings page of the system's sampler: one box per writable property of the sampler device, bound through its
	/// SymbolPath. Registered like the other pages of the plug-in, in the wizard and in the editor view.
	/// </summary>
	public class SamplerPage : UserControl, IInitPage
	{
		private const int SamplerPageHelpTopicId = 16600200;

		private IPage m_Page;
		private bool m_PageEnabled;

		public SamplerPage(IEditorPlugIn plugIn, IDeviceModel deviceModel, IDevice sampler, IEditorDeviceView editorView)
		{
			if (plugIn == null)
				throw new ArgumentNullException("plugIn");
			if (sampler == null)
				throw new ArgumentNullException("sampler");
			if (deviceModel == null)
				throw new ArgumentNullException("deviceModel");
			if (editorView == null)
				throw new ArgumentNullException("editorView");

			m_PageEnabled = true;
			int top = 12;
			foreach (IProperty property in sampler.Children.OfType<IProperty>().Where(property => property.Writeable))
			{
				Controls.Add(new Label { Text = property.Name, Left = 12, Top = top + 3, Width = 160 });
				Controls.Add(new PropertyStepTextBox { SymbolPath = property.Name, Name = property.Name, Left = 180, Top = top, Width = 120 });
				Controls.Add(new PropertyRangeLabel { SymbolPath = property.Name, Left = 310, Top = top + 3, Width = 200 });
				top += 28;
			}

			IPage page = deviceModel.CreatePage(this, Properties.Resources.SamplerPageCaption, sampler);
			deviceModel.WizardPages.Add(page, WizardPageOrder.Early);
			editorView.Pages.Add(page);
		}

		/// <summary>Can be set before Initialize; the value is kept and applied there.</summary>
		public bool PageEnabled
		{
			set
			{
				m_PageEnabled = value;
				if (m_Page != null)
					m_Page.Enabled = m_PageEnabled;
			}
		}

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			m_Page = page;
			((IPageHelpSupport)m_Page).TopicId = (HelpTopicId)SamplerPageHelpTopicId;
			m_Page.Enabled = m_PageEnabled;
		}
	}
}
