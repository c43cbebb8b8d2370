/*
 * Shows the detector's channels in a grid on one options page and limits which channels may be
 * active by scan mode. Initialize fills the grid, hooks the page's enter, leave and validation
 * events, and shows and enables the page only while the detector is selected. On page enter the
 * scan mode is applied and a listener on its symbol value is attached; on leave the listener is
 * removed, so value changes are only followed while the page is open. With a scan mode of 0, every
 * channel after the first is switched off, and validation fails if any of them is active again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.DDK.V2.FLDetectorG1321.EditorPlugIn.Properties;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.FLDetectorG1321.EditorPlugIn
{
	public partial class ChannelsPage : UserControl, IInitPage
	{
		/// <summary>
		/// Set by Initialize. Used to show or hide the page and to reach the component that raises
		/// the page events.
		/// </summary>
		private IPage m_Page;
		private IDetector m_Detector;
		private IChannelDescription m_FlFieldChannel;
		private IList<String> m_PropertiesToEdit;

		#region constructors

		public ChannelsPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// flFieldChannel may be null, because the plug-in passes whatever FL field channel it
		/// found, if any.
		/// </summary>
		public ChannelsPage(IDetector detector, IChannelDescription flFieldChannel, IList<String> propertiesToEdit)
		{
			if (detector == null)
				throw new ArgumentNullException("detector");
			if (propertiesToEdit == null)
				throw new ArgumentNullException("propertiesToEdit");

			m_Detector = detector;
			m_FlFieldChannel = flFieldChannel;
			m_PropertiesToEdit = propertiesToEdit;

			InitializeComponent();
		}

		#endregion constructors

		#region IInitPage

		/// <summary>
		/// m_Page must be set before InitChannelsGrid, because the grid is initialised with
		/// m_Page.Component.
		/// </summary>
		public void Initialize(IPage page, IEditMethod editMethod)
		{
			m_Page = page;

			(page as IPageHelpSupport).TopicId = (HelpTopicId)15500100;

			InitChannelsGrid();

			m_Page.Component.PageEnterEvent += Component_PageEnterEvent;
			m_Page.Component.PageLeaveEvent += Component_PageLeaveEvent;
			m_Page.Component.PageValidationEvent += Component_PageValidationEvent;

			m_Detector.SelectedChanged += m_Detector_SelectedChanged;
			// Applies the current selection at once, since SelectedChanged only reports later
			// changes.
			UpdatePageVisible();
		}

		private void m_Detector_SelectedChanged(object sender, EventArgs e)
		{
			UpdatePageVisible();
		}

		private void UpdatePageVisible()
		{
			m_Page.Visible = m_Detector.Selected;
			m_Page.Component.Enabled = m_Detector.Selected;
		}

		/// <summary>
		/// Uses the same rule as UpateScanMode: with scan mode 0, only editor index 0 may be
		/// active. With three editors and index 2 active, e.Fail is called once, with a message
		/// naming the first channel. Each extra active editor causes one more call.
		/// </summary>
		private void Component_PageValidationEvent(object sender, PageValidationArgs e)
		{
			Double? scanMode = GetScanMode();
			if (scanMode.HasValue && scanMode == 0.0)
			{
				for (int i = 1; i < m_ChannelsGrid.ChannelsEditors.Count; i++)
				{
					if (m_ChannelsGrid.ChannelsEditors[i].Activated)
					{
						e.Fail(String.Format(Resources.TooManyChannelsForScanMode, m_ChannelsGrid.Channels[0].Name), m_ChannelsGrid);
					}
				}
			}
		}

		/// <summary>
		/// Removes the handler added on page enter, so repeated enter and leave cycles do not stack
		/// subscriptions.
		/// </summary>
		private void Component_PageLeaveEvent(object sender, PageLeaveArgs e)
		{
			((INotifyPropertyChanged)m_ComboBoxScanMode.Controller.SymbolValue).PropertyChanged -= ScanModeValue_PropertyChanged;
		}

		private void Component_PageEnterEvent(object sender, PageEnterArgs e)
		{
			UpateScanMode();
			((INotifyPropertyChanged)m_ComboBoxScanMode.Controller.SymbolValue).PropertyChanged += ScanModeValue_PropertyChanged;
		}

		private void ScanModeValue_PropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Value")
				UpateScanMode();
		}

		/// <summary>
		/// Returns without changes when the scan mode is not numeric. A nonzero mode leaves every
		/// channel as it is and does not switch channels back on.
		/// </summary>
		private void UpateScanMode()
		{
			Double? scanMode = GetScanMode();
			if (!scanMode.HasValue)
				return;

			if (scanMode.Value == 0.0) // Disable all but first channel.
			{
				for (int i = 1; i < m_ChannelsGrid.ChannelsEditors.Count; i++)
				{
					m_ChannelsGrid.ChannelsEditors[i].Activated = false;
				}
			}
		}

		/// <summary>
		/// Returns null when the combo box's symbol value is not an INumericSymbolValue.
		/// </summary>
		private Double? GetScanMode()
		{
			INumericSymbolValue scanMode = m_ComboBoxScanMode.Controller.SymbolValue as INumericSymbolValue;
			if (scanMode != null)
				return scanMode.Value;

			return null;
		}

		#endregion IInitPage

		private void InitChannelsGrid()
		{
			// Copies the detector's channel collection into a new list before passing it to the
			// grid.
			IList<IChannelDescription> detectionChannels = new List<IChannelDescription>(m_Detector.Channels);

			// The grid starts with acquisition times shown or hidden to match the check box. After
			// that, CheckedChanged keeps the two in step.
			m_ChannelsGrid.AcquisitionTimesVisible = m_CheckBoxEditAcqTimes.Checked;
			m_ChannelsGrid.Init(m_Page.Component, detectionChannels, m_PropertiesToEdit);
		}

		private void m_CheckBoxEditAcqTimes_CheckedChanged(object sender, EventArgs e)
		{
			m_ChannelsGrid.AcquisitionTimesVisible = m_CheckBoxEditAcqTimes.Checked;
		}
	}
}
