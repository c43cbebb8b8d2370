/*
 * Builds a WinForms method-editor page for one GC injector device, and shows only the settings
 * whose child symbols the device actually has. The constructor lays out group boxes in a fixed
 * top-down order and records the group boxes and their property controls in a list. Initialize
 * then supplies the editor page, the injector device collection and the selection-event
 * subscription that the handlers and most page-level members rely on. The "use this injector"
 * check box and the device's selection state are kept in step in both directions, and that
 * selection switches the listed controls on or off. The inject mode value also decides whether the
 * pre-solvent and sample wash counts can be edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin.Properties;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
	/// <summary>
	/// Injector page for a Calvetix GC2010 injector
	/// </summary>
	public class InjectorPage : UserControl,IInitPage,IGcPage
	{
		/// <summary>
		/// Device symbol whose children decide which controls are created; every property control
		/// is bound to one of its children by name.
		/// </summary>
		private readonly IDevice m_Injector;
		private IPage m_Page;
		/// <summary>
		/// Created in Initialize and null until then, which makes InjectorSelected false before
		/// initialization.
		/// </summary>
		private BasicInjectorComponent m_BasicInjectorComponent;
		private IInjectorDeviceCollection m_InjectorDevices;
		private FlowLayoutPanel m_MainPanel;
		private CheckBox m_UseThisInjector;
		private GroupBox m_InjectorSelectionGroupBox;
		private GroupBox m_NumberOfWashesGroupBox;
		private GroupBox m_WashOptionsGroupBox;
		private GroupBox m_DrawOptionsGroupBox;
		private GroupBox m_InjectOptionsGroupBox;
		private GroupBox m_RackVialOptionsGroupBox;
		private GroupBox m_SyringeHeightOptionsGroupBox;
		private RadioButtonPropertyWith3Buttons m_WashSpeed;
		private RadioButtonPropertyWith3Buttons m_DrawSpeed;
		private RadioButtonPropertyWith3Buttons m_DispenseSpeed;
		private RadioButtonPropertyWithRangeLabelControl m_SyringeSpeed;
		private RadioButtonPropertyWithRangeLabelControl m_WashVolume;
		/// <summary>
		/// Kept so EnableDisableControls can gate these two counts on the inject mode; each stays
		/// null when the device lacks that symbol.
		/// </summary>
		private Control m_PreSolventWash;
		private Control m_SampleWash;
		private LegalValuesPropertyControl m_InjectMode;
		private IContainer components;
		/// <summary>
		/// Holds the group boxes added through MainPanelAdd plus the direct children of their inner
		/// panels at that moment; ActivateDeactivatePage enables or disables exactly these.
		/// </summary>
		private List<Control> m_ListOfControls = new List<Control>();

		/// <summary>
		/// Ctor 
		/// </summary>
		/// <param name="device"></param>
		public InjectorPage(IDevice device)
		{
			InitializeComponent();
		    // The device must be stored before CreateControls, because every section builder
		    // queries its children.
		    m_Injector = device;
		    CreateControls();
		}

		private void CreateControls()
		{
			// Root panel that fills the page, stacks sections top to bottom and grows or shrinks
			// with its content.
			m_MainPanel= 
                new FlowLayoutPanel { Name = "Panel",Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			Controls.Add(m_MainPanel);

		    //section Injector selection
			if ((m_InjectorSelectionGroupBox = CreateInjectorSelectorGroupBox()) != null)
			{
                // This box is added directly rather than through MainPanelAdd, so neither it nor
                // its check box enters m_ListOfControls, and deactivating the page does not switch
                // the check box off through that list.
                m_MainPanel.Controls.Add(m_InjectorSelectionGroupBox);
			}

		    //Section number of washes
			if ((m_NumberOfWashesGroupBox = CreateNumberOfWashesGroupBox())!=null)
			{
                // Each builder returns null when the device has none of its section's symbols, so
                // the section is skipped; the order of these blocks is the on-screen order.
                MainPanelAdd(m_NumberOfWashesGroupBox);
			}

            //section wash option
			if ((m_WashOptionsGroupBox = CreateWashOptionsGroupBox()) != null)
			{
                MainPanelAdd(m_WashOptionsGroupBox);
			}

		    //section drawe options
			if ((m_DrawOptionsGroupBox = CreateDrawOptionsGroupBox()) != null)
			{
                MainPanelAdd(m_DrawOptionsGroupBox);
			}

            //section inject options
			if ((m_InjectOptionsGroupBox= CreateInjectOptionsGroupBox())!=null)
			{
                MainPanelAdd(m_InjectOptionsGroupBox);
			}

            //section Rack/Vial Options	
			if ((m_RackVialOptionsGroupBox = CreateRackVialOptionsGroupBox())!=null)
			{
                MainPanelAdd(m_RackVialOptionsGroupBox);
			}

            //section syringe Hight options
			if ((m_SyringeHeightOptionsGroupBox = CreateSyringeHeightOptionsGroupBox())!=null)
			{
                MainPanelAdd(m_SyringeHeightOptionsGroupBox);
			}
            
            // Alignment runs only after all sections exist, so it sees every label and group box.
            MyAdvancedControlsLayoutManager.AlignControlsAccordingToLabels(m_MainPanel);
            MyAdvancedControlsLayoutManager.AlignGroupBoxes(m_MainPanel);
		}

		private GroupBox CreateInjectorSelectorGroupBox()
		{
			var grp = new GroupBox { AutoSize = true, Text = Resources.InjectorSelection };
			var panel =
                new FlowLayoutPanel { Name = "Panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
		    grp.Controls.Add(panel);

		    m_UseThisInjector = new CheckBox{AutoSize = true,Text = Resources.UseThisInjector};
            // CheckedChanged also fires when code assigns Checked, as in Initialize and the
            // selection handler, not only on user clicks.
            m_UseThisInjector.CheckedChanged +=OnUseInjectorChanged;
		    panel.Controls.Add(m_UseThisInjector);

		    return grp;
		}

		private GroupBox CreateNumberOfWashesGroupBox()
		{
			GroupBox grp = null;
            // The box is built when at least one wash count exists; for example, a device with
            // only SampleWash gets a box holding a single control.
            if (m_Injector.Child("PreSolventWash") != null || m_Injector.Child("SolventWash") != null || m_Injector.Child("SampleWash") != null)
			    {
					grp = new GroupBox { AutoSize = true, Text = Resources.NumberOfWashes };
					var panel =
					new FlowLayoutPanel { Name = "Panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
					grp.Controls.Add(panel);
				    
                    if (m_Injector.Child("PreSolventWash") != null)
                    {
                        // Stored in a field so the inject mode can later enable or disable it.
                        m_PreSolventWash = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "PreSolventWash", Resources.PreSolventWashes);
                        panel.Controls.Add(m_PreSolventWash);
                    }

                    if (m_Injector.Child("SolventWash") != null)
                    {
                        // The post-solvent count is not stored, so the inject mode never gates it.
                        panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "SolventWash", Resources.PostSolventWashes));
                    }

                    if (m_Injector.Child("SampleWash") != null)
                    {
                        m_SampleWash = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "SampleWash", Resources.SampleWashes);
                        panel.Controls.Add(m_SampleWash);
                    }
			    }
			return grp;
	}

		private GroupBox CreateWashOptionsGroupBox()
		{
			GroupBox grp = null;
			if (m_Injector.Child("WashSpeed") != null || m_Injector.Child("VolumeForWashing") != null || m_Injector.Child("SolventSelect") != null ||
				m_Injector.Child("Use3SolventVials") != null)
				    {
						grp = new GroupBox { AutoSize = true, Text = Resources.WashOptions};
						var panel =
						new FlowLayoutPanel { Name = "Panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
						grp.Controls.Add(panel);					    
                        if (m_Injector.Child("WashSpeed") != null)
						{
                            // Three buttons labelled Fast, Middle and Slow; the property values
                            // behind them are set later in
                            // CorrectRelationBetweenRadioButtonsAndPropertyValues.
                            m_WashSpeed = new RadioButtonPropertyWith3Buttons(m_Injector, "WashSpeed", Resources.WashSpeed, Resources.Fast, Resources.Middle, Resources.Slow, false);
							panel.Controls.Add(m_WashSpeed);
						}

                        if (m_Injector.Child("VolumeForWashing") != null)
						{
                            m_WashVolume = new RadioButtonPropertyWithRangeLabelControl(m_Injector, "VolumeForWashing", Resources.WashVolume, Resources.SixtyPercent, Resources.EightyPercent, false);
							panel.Controls.Add(m_WashVolume);
						}

                        if (m_Injector.Child("SolventSelect") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Injector,"SolventSelect",Resources.SolventSelect));
						}

                        if (m_Injector.Child("Use3SolventVials") != null)
						{
                            // This check box receives only a symbol path, not the device, unlike
                            // the factory-built controls.
                            var step = new PropertyStepCheckBox { AutoSize = true, SymbolPath = "Use3SolventVials", Text = Resources.Use3SolventVials };
							panel.Controls.Add(step);
						}

					}
			return grp;
	}

		private GroupBox CreateDrawOptionsGroupBox()
		{
			GroupBox grp = null;
			if (m_Injector.Child("DrawSpeed") != null || m_Injector.Child("Viscosity") != null || m_Injector.Child("DispenseSpeed") != null ||
				m_Injector.Child("SyringeSpeed") != null)
				    {
						grp = new GroupBox { AutoSize = true, Text = Resources.DrawOptions };
					m_MainPanel.Controls.Add(grp);
					var panel =
						new FlowLayoutPanel { Name = "Panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
					grp.Controls.Add(panel);
                        if (m_Injector.Child("DrawSpeed") != null)
						{
                            m_DrawSpeed = new RadioButtonPropertyWith3Buttons(m_Injector, "DrawSpeed", Resources.DrawSpeed, Resources.Fast, Resources.Middle, Resources.Slow, false);
							panel.Controls.Add(m_DrawSpeed);
						}

                        if (m_Injector.Child("Viscosity") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector,"Viscosity",Resources.Viscosity));
						}
                        if (m_Injector.Child("DispenseSpeed") != null)
						{
                            m_DispenseSpeed = new RadioButtonPropertyWith3Buttons(m_Injector, "DispenseSpeed", Resources.DispenseSpeed, Resources.Fast, Resources.Middle, Resources.Slow, false);
							panel.Controls.Add(m_DispenseSpeed);
						}

                        if (m_Injector.Child("SyringeSpeed") != null)
						{
                            // Two-choice control labelled Fast and Slow; its values are set later
                            // in the same way as the other speed controls.
                            m_SyringeSpeed = new RadioButtonPropertyWithRangeLabelControl(m_Injector, "SyringeSpeed", Resources.SyringeSpeed, Resources.Fast, Resources.Slow, false);
							panel.Controls.Add(m_SyringeSpeed);
						}
					}
			return grp;
	}

		private GroupBox CreateInjectOptionsGroupBox()
		{
			GroupBox grp = null;
			if (m_Injector.Child("InjectMode") != null || m_Injector.Child("AirGap") != null || m_Injector.Child("LoadsPerInject") != null ||
				m_Injector.Child("Pumps") != null || m_Injector.Child("DwellTime") != null)
				    {
						grp = new GroupBox { AutoSize = true, Text = Resources.InjectOptions };
					m_MainPanel.Controls.Add(grp);
					var panel =
						new FlowLayoutPanel { Name = "Panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
					grp.Controls.Add(panel);
                        if (m_Injector.Child("InjectMode") != null)
						{
                            m_InjectMode = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Injector, "InjectMode", Resources.InjectMode);
                            // Every inject-mode change re-runs the wash-count gating through
                            // OnInjectModeChanged.
                            m_InjectMode.AttachToSelectedValueChanged(OnInjectModeChanged);
							panel.Controls.Add(m_InjectMode);
						}

                        if (m_Injector.Child("AirGap") != null)
						{
                            panel.Controls.Add(new PropertyStepCheckBox { AutoSize = true, SymbolPath = "AirGap", Text = Resources.AirGap });
						}

                        if (m_Injector.Child("LoadsPerInject") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "LoadsPerInject", Resources.LoadsPerInject));
						}

                        if (m_Injector.Child("Pumps") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "Pumps", Resources.PumpStrokes));
						}

                        if (m_Injector.Child("DwellTime") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "DwellTime", Resources.DwellTime));
						}
					}
			return grp;
	}

		private GroupBox CreateRackVialOptionsGroupBox()
		{
			GroupBox grp = null;
            if (m_Injector.Child("VialType") != null || m_Injector.Child("RackType") != null)
			    {
					grp = new GroupBox { AutoSize = true, Text = Resources.RackVialOptions};
					m_MainPanel.Controls.Add(grp);
					var panel =
					new FlowLayoutPanel { Name = "Panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
					grp.Controls.Add(panel);
                    if (m_Injector.Child("VialType") != null)
                    {
                        // Vial and rack type controls are not kept in fields, so
                        // CorrectRelationBetweenRadioButtonsAndPropertyValues never adjusts their
                        // values.
                        panel.Controls.Add(new RadioButtonPropertyWithRangeLabelControl(m_Injector, "VialType", Resources.VialType, Resources.OnePointFiveMillilitre, Resources.FourPointZeroMillilitre, false));
                    }

                    if (m_Injector.Child("RackType") != null)
                    {
                        panel.Controls.Add(new RadioButtonPropertyWithRangeLabelControl(m_Injector, "RackType", Resources.RackType, Resources.ShortRack, Resources.LongRack, false));
                    }
			    }
		return grp;
	}

		private GroupBox CreateSyringeHeightOptionsGroupBox()
		{
			GroupBox grp = null;
			if (m_Injector.Child("SyringeHeightUp") != null || m_Injector.Child("SyringeHeightDown") != null || m_Injector.Child("SyringeHeightInj") != null)
				    {
						grp = new GroupBox { AutoSize = true, Text = Resources.SyringeHeightOptions };
					m_MainPanel.Controls.Add(grp);
					var panel =
						new FlowLayoutPanel { Name = "Panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
					grp.Controls.Add(panel);
                        if (m_Injector.Child("SyringeHeightUp") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "SyringeHeightUp", Resources.SyringeHeightUp));
						}

                        if (m_Injector.Child("SyringeHeightDown") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "SyringeHeightDown", Resources.SyringeHeightDown));
						}

                        if (m_Injector.Child("SyringeHeightInj") != null)
						{
                            panel.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Injector, "SyringeHeightInj", Resources.SyringeHeightDuringInjection));
						}
					}
			return grp;
	}

		private void OnUseInjectorChanged(object sender, EventArgs e)
		{
			// Senders other than a CheckBox are ignored.
			var check = sender as CheckBox;
			if (check != null)
			    {
				// Selection is written only when the collection also implements the extensions
				// interface; before Initialize the collection is null and nothing happens.
				var isd = m_InjectorDevices as IInjectorDeviceCollectionExtensions;
                if (isd != null)
				{
					// Searches for this page's device in the collection. Example: devices [A, B],
					// this page shows B and A is selected; checking sets the index to 1, while
					// unchecking hits the break and leaves A selected.
					for (var i = 0; i < m_InjectorDevices.Count; i++)
					{
                        if (m_InjectorDevices[i] == m_BasicInjectorComponent.InjectorDevice)
						{
							if (check.Checked)
							{
								isd.SelectedInjectorIndex = i;
								return;
							}

							// Unchecking clears the selection only when this injector is the
							// selected one, so another injector's selection is never removed.
							if (isd.SelectedInjectorIndex != i)
							{
								break;
							}

							// -1 leaves no injector selected.
							isd.SelectedInjectorIndex = -1;
							return;
						}
					}
				}
			}
		}

		private void OnInjectModeChanged(object sender, EventArgs e)
		{
			EnableDisableControls();
		}

		private void InjectorDevice_OnApplyDeviceSelection(object sender, DeviceSelectionChangeArgs e)
		{
			// The selection state is read once, and the same value drives both the page and the
			// check box below.
			var active = InjectorSelected;
			// Which branch runs depends on the event flag and the method's state; in Type mode
			// with an unmodified method, only the page's enabled state changes.
			if (e.UpdateScript && m_Injector != null)
			{
				//select on device page in the same method 
				ActivateDeactivatePage(active);
			}
			else if (m_Page.Component.EditMethod.Modified)
			{
				//select injector on injector page 
				ActivateDeactivatePage(active);
			}
			else if (m_Page.Component.EditMethod.Mode == EditMode.Type)
			{
				//select injector preselect ability
				m_Page.Enabled = active;
			}
            // Keeping the check box in step can raise CheckedChanged, which writes the selection
            // index back through OnUseInjectorChanged.
            m_UseThisInjector.Checked = active;
		}

		/// <summary>
		/// On entering the tab, the page is re-enabled or disabled from the check box state, so
		/// existing methods show the matching properties.
		/// </summary>
		private void OnPageEnterEvent(object sender, PageEnterArgs e)
		{
			//when selecting the tab ensure the right properties are set in existing methods 
			ActivateDeactivatePage(m_UseThisInjector.Checked);
		}

		#region IInitPage Members

		/// <summary>
		/// Initializes the page
		/// </summary>
		/// <param name="page"></param>
		/// <param name="editMethod"></param>
		public void Initialize(IPage page, IEditMethod editMethod)
		{
			// Sets a fixed help topic when the host page supports context help.
			if (page is IPageHelpSupport)
			{
				(page as IPageHelpSupport).TopicId = (Mivotor.Torrerix.Help.HelpTopicId)31701200;
			}
			m_Page = page;
		    // The page-enter subscription needs m_Page, so it is assigned first.
		    m_Page.Component.PageEnterEvent += OnPageEnterEvent;

			// Automatic enabling is turned off so that this page alone decides enabled state,
			// through ActivateDeactivatePage.
			m_BasicInjectorComponent = new BasicInjectorComponent(m_Page.DeviceModel as IDeviceModel, m_Injector)
			{ AutoEnableDeviceComponentOnSelectionChange = false };

			// In Type mode the selector section is taken off the panel, but the check box object
			// still exists and is still updated by code.
			if (page.Component.EditMethod.Mode == EditMode.Type && m_MainPanel.Controls.Contains(m_InjectorSelectionGroupBox))
			{
				m_MainPanel.Controls.Remove(m_InjectorSelectionGroupBox);
			}

		    // Must be set before Checked is assigned below, since that assignment can run
		    // OnUseInjectorChanged, which reads this collection.
		    m_InjectorDevices = m_Page.Component.SystemComponent.InjectorSubsystem.InjectorDevices;
            m_BasicInjectorComponent.InjectorDevice.OnApplyDeviceSelection += InjectorDevice_OnApplyDeviceSelection;

			// Button-to-value mappings are applied before the first activation so the controls
			// show correct selections.
			CorrectRelationBetweenRadioButtonsAndPropertyValues();

			// Check box and page state both start from the device's current selection.
			m_UseThisInjector.Checked = InjectorSelected;
			ActivateDeactivatePage(InjectorSelected);

		}
        #endregion

        /// <summary>
		/// tells wether this injector is selected
		/// </summary>
		internal bool InjectorSelected
		{
			// False until Initialize creates the component.
			get{return m_BasicInjectorComponent != null && m_BasicInjectorComponent.InjectorDevice.Selected;}
		}

		private void ActivateDeactivatePage(bool active)
		{
			// The RedrawSuspend scope is disposed even if one of the enable steps throws.
			using (new RedrawSuspend(this))
			{
			    m_Page.Component.Enabled = active;
                if (m_Page.Component.EditMethod.Mode == EditMode.Type)
				{
					m_Page.Enabled = active;
				}
                // Every listed control is set first; EnableDisableControls then runs, so the
                // inject-mode gating wins. Running them in the reverse order would re-enable wash
                // counts that should stay disabled.
                m_ListOfControls.ForEach(ctrl=>ctrl.Enabled=active);
                if(active)
					EnableDisableControls();
			}
		}

		private void EnableDisableControl(Control ctrl, bool enabled)
		{
			if (ctrl != null)
			{
				ctrl.Enabled=enabled;
				var sec = ctrl as ISupportEditorComponent;
				if (sec != null)
				{
					var em = m_Page.Component.EditMethod;
                    // && binds tighter than ||, so the second argument is true in Type mode, or in
                    // Data mode only once the method has been modified.
                    sec.EditorComponent.SetEnabled(enabled, em.Modified && em.Mode == EditMode.Data || em.Mode == EditMode.Type);
				}
			}
		}

		private void EnableDisableControls()
		{
			// Gating is skipped when the injector is unused, because ActivateDeactivatePage has
			// already disabled the controls.
			if (!m_UseThisInjector.Checked)
			{
				return;
			}

			if (m_InjectMode!=null && m_InjectMode.GetSymbolValue() != null)
			{
				// Pre-solvent and sample wash counts are editable only when the inject mode value
				// is 0.0; with a value of 1 both are disabled.
				EnableDisableControl(m_PreSolventWash, m_InjectMode.GetSymbolValue().Value==0.0);
                EnableDisableControl(m_SampleWash, m_InjectMode.GetSymbolValue().Value==0.0);
			}
		}

		private void CorrectRelationBetweenRadioButtonsAndPropertyValues()
		{
			if (m_WashSpeed != null)
			{
				// The arrays are given in button order, so the three-button controls labelled
				// Fast, Middle, Slow receive 2, 1, 0 and the two-button controls receive 1, 0.
				// This runs only for controls that were created.
				m_WashSpeed.DefineRelationBetweenRadioButtonsAndPropertyValues(new double[] { 2, 1, 0 });
			}
			if (m_DrawSpeed != null)
			{
				m_DrawSpeed.DefineRelationBetweenRadioButtonsAndPropertyValues(new double[] { 2, 1, 0 });
			}
			if (m_DispenseSpeed != null)
			{
				m_DispenseSpeed.DefineRelationBetweenRadioButtonsAndPropertyValues(new double[] { 2, 1, 0 });
			}
			if (m_SyringeSpeed != null)
			{
				m_SyringeSpeed.DefineRelationBetweenRadioButtonsAndPropertyValues(new double[] { 1, 0 });
			}
			if (m_WashVolume != null)
			{
				m_WashVolume.DefineRelationBetweenRadioButtonsAndPropertyValues(new double[] { 1, 0 });
			}
		}

        private void MainPanelAdd(GroupBox grp)
        {
            m_MainPanel.Controls.Add(grp);
            m_ListOfControls.Add(grp);
	        // The inner panel is found by its Name "Panel". Only its direct children as they are
	        // at this moment are recorded; controls added later are not.
	        var panel = grp.Controls["Panel"];
	        if (panel!=null)
	        {
				m_ListOfControls.AddRange(panel.Controls.Cast<Control>());
	        }
        }

		#region IGcPage Members

		/// <summary>
		/// returns the device symbol wrapped into the page
		/// </summary>
		public IDevice Device
		{
			get { return m_Injector; }
		}

		/// <summary>
		/// returns the name of the injector 
		/// </summary>
		public string DeviceName
		{
			// Returns an empty string rather than null when no device was given.
			get { return m_Injector == null ? string.Empty : m_Injector.Name; }
		}

		/// <summary>
		/// returns for Calvetix injector devices the value null
		/// </summary>
		public int? GcSide
		{
			// Always null for this injector type.
			get { return null; }
		}

		/// <summary>
		/// Enable/Disable the UI component
		/// </summary>
		/// <remarks>This property was created for supporting enable or disable
		/// the tab in the Headspace sampler with GcExec.
		/// But it seams that this is not necessary.
		/// </remarks>
		public bool PageEnabled
		{
			set 
            {
                // Ignored before Initialize, when there is no host page yet.
                if (m_Page != null) 
                {
                    m_Page.Enabled= value;
                }
            }
		}

		/// <summary>
		/// Show a page in the Injector Wizard
		/// </summary>
		public bool ShowPageInWizard
		{
			set 
            {
                // Applies the same activation used for selection, then shows or hides the host
                // page and enables or disables it to match.
                ActivateDeactivatePage(value);
                if(m_Page!=null)
                {
                    m_Page.Enabled= value;
                    m_Page.Visible= value;
                }
         
            }
		}

		#endregion

	    #region IDisposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class disposes the child
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Applies localized resources to the page itself and sets font-based scaling, with layout
        /// suspended while this happens.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(InjectorPage));
            this.SuspendLayout();
            // 
            // InjectorPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "InjectorPage";
            this.ResumeLayout(false);
        }
	}
}
