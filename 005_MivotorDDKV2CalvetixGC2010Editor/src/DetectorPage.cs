/*
 * Builds a Windows Forms editor page for one detector device and binds its controls to that
 * device's properties. The constructor creates each group of options only when the device exposes
 * the matching child properties. Flows written in ramp syntax become tabbed ramp editors on the
 * right side of a split view, and the split view is dropped when there are none. Initialize must
 * run after construction: it stores the page and edit method, hooks page enter and validation
 * events, and, depending on the edit mode, registers a detector or creates an autozero step.
 * ActivateDeactivatePage is the single switch that enables or disables every control and adds or
 * removes the autozero step. It is reached from page enter, detector selection, channel activation
 * and the wizard visibility setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
  public class DetectorPage : UserControl, IInitPage, IGcPage
  {
    private readonly IDevice m_Device;
    private readonly IEditorPlugIn m_PlugIn;
    private IPage m_Page;
    /// <summary>
    /// Assigned only in Device mode inside Initialize, so the handlers that read it check the mode
    /// first.
    /// </summary>
    private IDetector m_Detector;
    private IEditMethod m_EditMethod;
    private ISymbol m_AutoZeroCmd;
    /// <summary>
    /// At most one autozero step is held here; HandleAutozeroStep creates it, removes it, or
    /// forgets it once it has been removed elsewhere.
    /// </summary>
    private ISymbolStep m_AutozeroStep;
    private DataAcquisitionControl m_DataAcquisitionControl;
    private FlowLayoutPanel m_MainPanel;
    private GroupBox m_AcquisitionOptionsGroupBox;
    private GroupBox m_TemperatureOptionsGroupBox;
    private GroupBox m_DetectorOptionsGroupBox;
    private GroupBox m_GasFlowOptionsGroupBox;
    /// <summary>
    /// Non-null only when the device has ControlMode, Current and Voltage together, which also
    /// guarantees that both numeric controls below exist.
    /// </summary>
    private RadioButtonPropertyWithRangeLabelControl m_CurrentVoltageControlMode;
    private RadioButtonPropertyWithRangeLabelControl m_PolarityControl;
    private SimpleNumericPropertyControl m_CurrentControl;
    private SimpleNumericPropertyControl m_VoltageControl;
    private bool m_DeviceIsUsed;
    private IContainer components;
    private SplitContainer splitContainer1;
    /// <summary>
    /// Maps the numeric DetectorType value to the name of its matching discrete value. Yields an
    /// empty string when the property is absent or has no value. It is used for the detector group
    /// caption and for choosing the help topic.
    /// </summary>
    internal string DetectorType
    {
      get
      {
        var detectorType = string.Empty;
        var prop = m_Device.Child("DetectorType") as INumericProperty;
        if (!(prop is null))
        {
          if (prop.Value.HasValue)
          {
            detectorType = prop.DataType.DiscreteValues.Find(prop.Value.Value).Name;
          }
        }

        return detectorType;
      }
    }
    /// <summary>
    /// Returns the AnalyticalLine value only when it lies in 1..4. A missing property, no value, or
    /// any other number gives 0, which GcSide turns into null.
    /// </summary>
    internal int AnalyticalLine
    {
      get
      {
        int analyticalLine = 0;
        var prop = m_Device.Child("AnalyticalLine") as INumericProperty;
        if (!(prop is null))
        {
          if (prop.Value.HasValue)
          {
            var value = (int)prop.Value.Value;
            if (value >= 1 && value <= 4)
            {
              analyticalLine = value;
            }
          }
        }

        return analyticalLine;
      }
    }

    #region Flow controls
    /// <summary>
    /// Each row holds a gas prefix, a tab caption, a checkbox label and a flow label. The prefix is
    /// combined with "Ctrl", "Flow" and "Flow.Nominal" to find device children. Gas flow controls
    /// use entries 0, 2 and 3, and ramp tabs use entries 0 and 1.
    /// </summary>
    private readonly string[][] m_FlowInfo = new string[][]
    {
      new string[] { "MakeUp", Properties.Resources.MakeUpProgram, Properties.Resources.UseMakeUp, Properties.Resources.MakeUpFlow },
      new string[] { "Discharge", Properties.Resources.DischargeProgram, Properties.Resources.UseDischarge, Properties.Resources.DischargeFlow },
      new string[] { "H2", Properties.Resources.H2Program, Properties.Resources.UseH2, Properties.Resources.H2Flow },
      new string[] { "Air", Properties.Resources.AirProgram, Properties.Resources.UseAir, Properties.Resources.AirFlow },
    };

    /// <summary>
    /// Filled in CreateRampComponents, where each ramp editor gets its description. Each pair is
    /// handed to the editor in Initialize, and the keys are enabled and activated later.
    /// </summary>
    private readonly Dictionary<GcRampComponent, GcRampDescription> m_FlowComponents = new Dictionary<GcRampComponent, GcRampDescription>();
    #endregion

    /// <summary>
    /// Every property control collected here is enabled or disabled together by
    /// ActivateDeactivatePage.
    /// </summary>
    private readonly List<Control> m_ListOfControls = new List<Control>();

    /// <summary>
    /// All controls are built here, but nothing that needs the page or edit method can run until
    /// Initialize supplies them.
    /// </summary>
    public DetectorPage(IDevice device, IEditorPlugIn plugIn)
    {
      InitializeComponent();
      m_Device = device;
      m_PlugIn = plugIn;
      CreateControls();
    }

    private void CreateControls()
    {
      //Create panel
      m_MainPanel = new FlowLayoutPanel()
      {
        Dock = DockStyle.Fill,
        FlowDirection = FlowDirection.TopDown,
        AutoSize = true,
        AutoSizeMode = AutoSizeMode.GrowAndShrink,
      };
      // The left panel of the split view holds the option group boxes stacked top to bottom.
      splitContainer1.Panel1.Controls.Add(m_MainPanel);
      // Each Create method returns null when the device lacks the properties that method needs, so
      // that group is simply left out.
      if ((m_AcquisitionOptionsGroupBox = CreateAcquisitionGroupBox()) is object)
      {
        m_MainPanel.Controls.Add(m_AcquisitionOptionsGroupBox);
      }

      if ((m_TemperatureOptionsGroupBox = CreateTemperatureOptionsGroupBox()) is object)
      {
        m_MainPanel.Controls.Add(m_TemperatureOptionsGroupBox);
      }

      if ((m_DetectorOptionsGroupBox = CreateDetectorOptionsGroupBox()) is object)
      {
        m_MainPanel.Controls.Add(m_DetectorOptionsGroupBox);
      }

      if ((m_GasFlowOptionsGroupBox = CreateGasFlowSettingsGroupBox()) is object)
      {
        m_MainPanel.Controls.Add(m_GasFlowOptionsGroupBox);
      }

      // A null result means no gas uses ramp syntax. The split container is then removed and the
      // option panel is placed directly on the page.
      var tabs = CreateRampComponents();
      if (tabs is object)
      {
        splitContainer1.Panel2.Controls.Add(tabs);
      }
      else
      {
        Controls.Remove(splitContainer1);
        Controls.Add(m_MainPanel);
      }

      // Runs after all groups are added so labels line up across every group box.
      MyAdvancedControlsLayoutManager.AlignControlsAccordingToLabels(m_MainPanel);
    }
    /// <summary>
    /// Creates the acquisition group only when the device is also an IChannel. It subscribes to
    /// channel activation changes so that toggling the channel in Device mode activates or
    /// deactivates the whole page.
    /// </summary>
    private GroupBox CreateAcquisitionGroupBox()
    {
      GroupBox result = null;
      var channel = m_Device as IChannel;
      if (!(channel is null))
      {
        result = new GroupBox()
        {
          AutoSize = true,
          Text = Properties.Resources.AcquisitionOptions,
        };
        var panel = new FlowLayoutPanel()
        {
          Dock = DockStyle.Fill,
          FlowDirection = FlowDirection.TopDown,
          AutoSize = true,
          AutoSizeMode = AutoSizeMode.GrowAndShrink,
        };
        result.Controls.Add(panel);
        m_DataAcquisitionControl = new DataAcquisitionControl(channel, 99.999, 0)
        {
          Anchor = AnchorStyles.Top | AnchorStyles.Left,
        };
        panel.Controls.Add(m_DataAcquisitionControl);
        m_DataAcquisitionControl.AttachToChannelActivationChanged(new EventHandler<EventArgs>(OnChannelActivationChanged));
      }
      return result;
    }
    /// <summary>
    /// Shown when either nominal temperature exists. Each temperature input is added only for the
    /// children the device actually has.
    /// </summary>
    private GroupBox CreateTemperatureOptionsGroupBox()
    {
      GroupBox result = null;
      if (!(m_Device.Child("Temperature.Nominal") is null) || !(m_Device.Child("PreHeaterTemp.Nominal") is null))
      {
        result = new GroupBox()
        {
          AutoSize = true,
          Text = Properties.Resources.TemperatureOptions,
        };
        var panel = new FlowLayoutPanel()
        {
          Dock = DockStyle.Fill,
          FlowDirection = FlowDirection.TopDown,
          AutoSize = true,
          AutoSizeMode = AutoSizeMode.GrowAndShrink,
        };
        result.Controls.Add(panel);
        if (!(m_Device.Child("Temperature.Nominal") is null))
        {
          SimpleNumericPropertyControl temp = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "Temperature.Nominal", Properties.Resources.Detector_Temperature);
          panel.Controls.Add(temp);
          m_ListOfControls.Add(temp);
        }

        if (!(m_Device.Child("PreHeaterTemp") is null))
        {
          SimpleNumericPropertyControl temp = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "PreHeaterTemp.Nominal", Properties.Resources.Detector_TemperaturePre);
          panel.Controls.Add(temp);
          m_ListOfControls.Add(temp);
        }
      }
      return result;
    }
    /// <summary>
    /// Created when any one of the six detector children exists. The caption includes the detector
    /// type when DetectorType yields a name, for example the FID option caption when the value maps
    /// to "FID".
    /// </summary>
    private GroupBox CreateDetectorOptionsGroupBox()
    {
      GroupBox result = null;
      if (!(m_Device.Child("FilterTimeConstant") is null) ||
          !(m_Device.Child("ControlMode") is null) ||
          !(m_Device.Child("Polarity") is null) ||
          !(m_Device.Child("Current") is null) ||
          !(m_Device.Child("Voltage") is null) ||
          !(m_Device.Child("PreAmp") is null))
      {
        var detectorType = DetectorType;
        result = new GroupBox()
        {
          AutoSize = true,
          Text = detectorType == string.Empty ? Properties.Resources.DetectorOptions : string.Format(Properties.Resources._DetectorOptions, detectorType),
        };
        var panel = new FlowLayoutPanel()
        {
          Dock = DockStyle.Fill,
          FlowDirection = FlowDirection.TopDown,
          AutoSize = true,
          AutoSizeMode = AutoSizeMode.GrowAndShrink,
        };
        result.Controls.Add(panel);
        if (!(m_Device.Child("FilterTimeConstant") is null))
        {
          var comp = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Device, "FilterTimeConstant", Properties.Resources.FilterTimeConstant);
          panel.Controls.Add(comp);
          m_ListOfControls.Add(comp);
        }

        if (!(m_Device.Child("Polarity") is null))
        {
          m_PolarityControl = AdvancedControlFactory.CreateRadioButtonPropertyWithLabelControl(m_Device, "Polarity", Properties.Resources.Polarity, Properties.Resources.Positive, Properties.Resources.Negative, false);
          panel.Controls.Add(m_PolarityControl);
          m_ListOfControls.Add(m_PolarityControl);
        }

        // With both Current and Voltage present, ControlMode becomes a two-button radio control
        // whose changes switch which numeric input is editable. Otherwise a generic legal-values
        // control is used.
        if (!(m_Device.Child("ControlMode") is null))
        {
          if (!(m_Device.Child("Current") is null) && !(m_Device.Child("Voltage") is null))
          {
            m_CurrentVoltageControlMode = AdvancedControlFactory.CreateRadioButtonPropertyWithLabelControl(m_Device, "ControlMode", Properties.Resources.Detector_ControlMode, Properties.Resources.Current, Properties.Resources.Voltage, false);
            m_CurrentVoltageControlMode.AttachToLowerRadioButtonCheckedChanged(OnControlModeChanged);
            m_CurrentVoltageControlMode.AttachToUpperRadioButtonCheckedChanged(OnControlModeChanged);
            panel.Controls.Add(m_CurrentVoltageControlMode);
            m_ListOfControls.Add(m_CurrentVoltageControlMode);
          }
          else
          {
            var comp = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Device, "ControlMode", Properties.Resources.Detector_ControlMode);
            panel.Controls.Add(comp);
            m_ListOfControls.Add(comp);
          }
        }

        if (!(m_Device.Child("Current") is null))
        {
          m_CurrentControl = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "Current", Properties.Resources.Detector_Current);
          panel.Controls.Add(m_CurrentControl);
          m_ListOfControls.Add(m_CurrentControl);
        }

        if (!(m_Device.Child("Voltage") is null))
        {
          m_VoltageControl = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "Voltage", Properties.Resources.Detector_Voltage);
          panel.Controls.Add(m_VoltageControl);
          m_ListOfControls.Add(m_VoltageControl);
        }

        // Both inputs start disabled while the mode radio control exists. EnableDisableControls
        // later enables only the one matching the selected mode.
        if (!(m_CurrentVoltageControlMode is null))
        {
          m_CurrentControl.Enabled = false;
          m_VoltageControl.Enabled = false;
        }
        if (!(m_Device.Child("PreAmp") is null))
        {
          var comp = AdvancedControlFactory.CreateRadioButtonPropertyWithLabelControl(m_Device, "PreAmp", Properties.Resources.Preamplifier, Properties.Resources.Off_x1, Properties.Resources.On_x10, false);
          panel.Controls.Add(comp);
          m_ListOfControls.Add(comp);
        }
      }
      return result;
    }
    /// <summary>
    /// Adds an on/off-plus-flow control for each gas that has a numeric Ctrl property and a numeric
    /// Flow.Nominal not in ramp syntax. Gases in ramp syntax are handled by CreateRampComponents
    /// instead. The box and its panel are created lazily on the first qualifying gas, so no box is
    /// produced when none qualify.
    /// </summary>
    private GroupBox CreateGasFlowSettingsGroupBox()
    {
      GroupBox result = null;
      FlowLayoutPanel panel = null;
      foreach (var fi in m_FlowInfo)
      {
        var gp = fi[0];
        var flow = m_Device.Child(gp + "Flow.Nominal") as INumericProperty;
        if (!(m_Device.Child(gp + "Ctrl") is INumericProperty ctrl) || flow is null || flow.IsRampSyntax)
        {
          continue;
        }

        if (result is null)
        {
          result = new GroupBox()
          {
            AutoSize = true,
            Text = Properties.Resources.GasFlowSettings,
          };
          // The box is put into the main panel here, as soon as the first qualifying gas is found.
          m_MainPanel.Controls.Add(result);
          panel = new FlowLayoutPanel()
          {
            Dock = DockStyle.Fill,
            FlowDirection = FlowDirection.TopDown,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
          };
          result.Controls.Add(panel);
        }
        var comp = AdvancedControlFactory.CreateControlledPropertyControl(m_Device, gp + "Ctrl", gp + "Flow.Nominal", fi[2], fi[3]);
        panel.Controls.Add(comp);
        m_ListOfControls.Add(comp);
      }
      return result;
    }
    /// <summary>
    /// Mirrors the gas flow group: one tab is added per gas whose Flow struct, Ctrl and
    /// Flow.Nominal exist and whose nominal uses ramp syntax. The tab control is created on the
    /// first match. The ramp editors are not usable until Initialize hands them their descriptions.
    /// </summary>
    private TabControl CreateRampComponents()
    {
      TabControl result = null;
      foreach (var fi in m_FlowInfo)
      {
        var gp = fi[0];
        var flow = m_Device.Child(gp + "Flow") as IStruct;
        var nominal = m_Device.Child(gp + "Flow.Nominal") as INumericProperty;
        var ctrl = m_Device.Child(gp + "Ctrl") as INumericProperty;
        if (!(flow is null) && !(nominal is null) && !(ctrl is null) && nominal.IsRampSyntax)
        {
          var page = new TabPage(fi[1]);
          if (result is null)
            result = new TabControl() { Dock = DockStyle.Fill, };
          result.TabPages.Add(page);
          var desc = new GcRampDescription(flow, ctrl, nominal);
          // The gas prefix fills the caption placeholder, e.g. "H2" for the hydrogen row.
          desc.AddSupportedRampMode(RampTypes.Constant, string.Format(Properties.Resources.Constant_0, gp));
          desc.AddSupportedRampMode(RampTypes.Ramp, string.Format(Properties.Resources.Ramped_0, gp));
          desc.AddSupportedRampMode(RampTypes.Disabled, Properties.Resources.Disabled);
          desc.AddSupportedRampMode(RampTypes.CurrentState, Properties.Resources.UseCurrentSettings);
          GcRampComponent comp = new GcRampComponent()
          {
            Dock = DockStyle.Fill,
          };
          page.Controls.Add(comp);
          m_FlowComponents.Add(comp, desc);
        }
      }
      return result;
    }

    /// <summary>
    /// Recomputes whether the edited method contains symbol steps for this device. In Method mode a
    /// used device also gets its acquisition channel switched on before the page is activated or
    /// deactivated accordingly.
    /// </summary>
    private void OnPageEnterEvent(object sender, PageEnterArgs e)
    {
      m_DeviceIsUsed = AdvancedControlsHelper.CheckMethodForSymbolStepsOfDevice(m_Device, m_Page.Component.EditMethod);
      if (m_Page.Component.EditMethod.Mode == EditMode.Method)
      {
        if (!(m_DataAcquisitionControl is null) && m_DeviceIsUsed)
        {
          m_DataAcquisitionControl.IsChannelActive = true;
        }
      }
      ActivateDeactivatePage(m_DeviceIsUsed);
    }
    /// <summary>
    /// Only Device mode follows detector selection; m_Detector is assigned only in that mode.
    /// </summary>
    private void OnDetectorSelectionChanged(object sender, EventArgs e)
    {
      if (!(m_EditMethod is null))
      {
        if (m_EditMethod.Mode == EditMode.Device)
        {
          ActivateDeactivatePage(m_Detector.Selected);
        }
      }
    }
    /// <summary>
    /// In Device mode the channel's active state drives the page, so turning acquisition off
    /// disables all detector settings.
    /// </summary>
    private void OnChannelActivationChanged(object sender, EventArgs e)
    {
      if (!(m_EditMethod is null))
      {
        if (m_EditMethod.Mode == EditMode.Device)
        {
          ActivateDeactivatePage(m_DataAcquisitionControl.IsChannelActive);
        }
      }
    }
    /// <summary>
    /// Switching modes raises CheckedChanged on both buttons. Reacting only to the newly checked
    /// one makes EnableDisableControls run once per switch.
    /// </summary>
    private void OnControlModeChanged(object sender, EventArgs e)
    {
      if (sender is RadioButton rb && rb.Checked)
      {
        EnableDisableControls();
      }
    }
    /// <summary>
    /// In Method mode, or in Device mode once the method is modified, each ramp editor is
    /// re-activated with its current enabled state. The autozero step is then brought in line with
    /// the channel state, which counts as inactive when there is no acquisition control.
    /// </summary>
    private void OnPageValidationEvent(object sender, PageValidationArgs e)
    {
      IEditMethod editMethod = m_Page.Component.EditMethod;
      if ((editMethod.Modified && editMethod.Mode == EditMode.Device) || editMethod.Mode == EditMode.Method)
      {
        foreach (GcRampComponent comp in m_FlowComponents.Keys)
        {
          comp.Activate(comp.Enabled);
        }
      }

      HandleAutozeroStep(IsChannelActive());
    }

    /// <summary>
    /// Expects Initialize to have run, since it reads m_EditMethod and m_Page. RedrawSuspend wraps
    /// all changes so the page repaints once at the end. The page itself is enabled only in Method
    /// mode, while the component is set in every mode.
    /// </summary>
    internal void ActivateDeactivatePage(bool state)
    {
      using (new RedrawSuspend(this))
      {
        m_DeviceIsUsed = state;
        HandleAutozeroStep(state);
        if (m_EditMethod.Mode == EditMode.Method)
        {
          m_Page.Enabled = state;
        }

        if (!(m_DataAcquisitionControl is null))
        {
          // The channel state is written only when it differs from the requested state.
          if (state != m_DataAcquisitionControl.IsChannelActive)
          {
            m_DataAcquisitionControl.IsChannelActive = state;
          }
        }

        if (!(m_TemperatureOptionsGroupBox is null))
        {
          m_TemperatureOptionsGroupBox.Enabled = state;
        }

        if (!(m_DetectorOptionsGroupBox is null))
        {
          m_DetectorOptionsGroupBox.Enabled = state;
        }

        if (!(m_GasFlowOptionsGroupBox is null))
        {
          m_GasFlowOptionsGroupBox.Enabled = state;
        }

        if (!(m_DataAcquisitionControl is null))
        {
          // The acquisition group box is not disabled as a whole; only the labels inside the
          // acquisition control follow the state.
          foreach (Label lbl in m_DataAcquisitionControl.Controls.OfType<Label>())
          {
            lbl.Enabled = state;
          }
        }

        // Ramp editors are touched only while a device view session is open. Enabling also
        // activates them, while disabling leaves their activation as it is.
        if (m_EditMethod.IsDeviceViewSessionOpen)
        {
          foreach (GcRampComponent comp in m_FlowComponents.Keys)
          {
            comp.Enabled = state;
            if (state)
            {
              comp.Activate(true);
            }
          }
        }

        // Every property control is set first. When enabling, EnableDisableControls then narrows
        // Current and Voltage to the selected mode, so the inactive one stays disabled.
        foreach (var ctrl in m_ListOfControls)
        {
          ctrl.Enabled = state;
        }
        if (state)
        {
          EnableDisableControls();
        }

        m_Page.Component.Enabled = state;
      }
    }

    /// <summary>
    /// Ignores null controls. Editor-aware controls also get their editor component updated, with
    /// the same Method-mode or modified Device-mode condition used during validation.
    /// </summary>
    private void EnableDisableControl(Control ctrl, bool enabled)
    {
      if (!(ctrl is null))
      {
        ctrl.Enabled = enabled;
        if (ctrl is ISupportEditorComponent sec)
        {
          IEditMethod editMethod = m_Page.Component.EditMethod;
          sec.EditorComponent.SetEnabled(enabled, (editMethod.Modified && editMethod.Mode == EditMode.Device) || editMethod.Mode == EditMode.Method);
        }
      }
    }

    /// <summary>
    /// The selected radio index is read as the enum: index 0 enables Current and disables Voltage,
    /// index 1 does the reverse. Nothing happens without the mode radio control.
    /// </summary>
    private void EnableDisableControls()
    {
      if (!(m_CurrentVoltageControlMode is null))
      {
        var isCurrent = (CurrentVoltageControlMode)MyAdvancedControlsLayoutManager.GetSelectedIndexFromRadioButton(m_CurrentVoltageControlMode);
        EnableDisableControl(m_CurrentControl, isCurrent == CurrentVoltageControlMode.Current);
        EnableDisableControl(m_VoltageControl, isCurrent == CurrentVoltageControlMode.Voltage);
      }
    }

    /// <summary>
    /// Keeps the autozero step in line with state. A live step is removed when state is false and
    /// the method is modified. A step already removed elsewhere is forgotten. A new step is created
    /// when none is held, state is true and the method is modified. Trace: state true, no step,
    /// Modified true gives a new step. State false, step present, Modified false keeps it.
    /// </summary>
    private void HandleAutozeroStep(bool state)
    {
      if (!(m_AutozeroStep is null))
      {
        if (!m_AutozeroStep.Removed)
        {
          if (!state && m_EditMethod.Modified)
          {
            m_AutozeroStep.Remove();
            m_AutozeroStep = null;
          }
        }
        else
        {
          m_AutozeroStep = null;
        }
      }

      if (m_AutozeroStep is null && state && m_EditMethod.Modified)
      {
        m_AutozeroStep = AdvancedControlsHelper.CreateStep(m_AutoZeroCmd, m_Page.Component, (SeparationMethodStage)(-10000));
      }
    }

    /// <summary>
    /// Order matters: m_Page and m_EditMethod are set before SetupHelpTopicId and the event
    /// hookups, which read them. The edit method is taken from the page's component.
    /// </summary>
    public void Initialize(IPage page, IEditMethod editMethod)
    {
      m_Page = page;
      m_EditMethod = page.Component.EditMethod;
      SetupHelpTopicId();
      m_Page.Component.PageEnterEvent += new EventHandler<PageEnterArgs>(OnPageEnterEvent);
      m_Page.Component.PageValidationEvent += new EventHandler<PageValidationArgs>(OnPageValidationEvent);
      m_AutoZeroCmd = m_Device.Child("Autozero");
      // Each ramp editor is initialized with a list holding only its own description.
      foreach (var val in m_FlowComponents)
      {
        val.Key.Initialize(page.Component, new List<GcRampDescription>() { val.Value });
      }

      if (m_EditMethod.Mode == EditMode.Device)
      {
        // Device mode registers this device as a detector with data acquisition, starts it
        // unselected, follows its selection, and picks up any existing autozero step from the
        // method.
        m_Detector = m_PlugIn.System.DataAcquisition.Detectors.Add(m_Device, true);
        m_Detector.Selected = false;
        m_Detector.SelectedChanged += new EventHandler(OnDetectorSelectionChanged);
        AdvancedControlsHelper.TryToGetSymbolStep(m_AutoZeroCmd, m_Page.Component.EditMethod, ref m_AutozeroStep);
      }

      if (m_EditMethod.Mode == EditMode.Method)
      {
        // In Method mode the acquisition options are hidden and an autozero step is created
        // directly, without the Modified check used in HandleAutozeroStep.
        m_MainPanel.Controls.Remove(m_AcquisitionOptionsGroupBox);
        m_AutozeroStep = AdvancedControlsHelper.CreateStep(m_AutoZeroCmd, m_Page.Component, (SeparationMethodStage)(-10000));
      }

      if (!(m_PolarityControl is null))
      {
        // The first polarity radio button maps to property value 1 and the second to 2.
        m_PolarityControl.DefineRelationBetweenRadioButtonsAndPropertyValues(new double[] { 1, 2 });
      }

      MyAdvancedControlsLayoutManager.AlignGroupBoxes(this);
    }

    /// <summary>
    /// Reports false when the device has no acquisition control, i.e. when it is not an IChannel.
    /// </summary>
    public bool IsChannelActive()
    {
      if (m_DataAcquisitionControl is null)
      {
        return false;
      }
      else
      {
        return m_DataAcquisitionControl.IsChannelActive;
      }
    }

    /// <summary>
    /// Chooses the help topic from the detector type name. An empty or unlisted type leaves TopicId
    /// unchanged, and pages without help support are skipped.
    /// </summary>
    private void SetupHelpTopicId()
    {
      if (m_Page is IPageHelpSupport hs)
      {
        var detectorType = DetectorType;
        switch (detectorType)
        {
          case "FID":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.FID_Settings_GC2010;
            break;
          case "NPD":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.NPD_Settings_GC2010;
            break;
          case "FPD":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.FPD_Settings_GC2010;
            break;
          case "ECD":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.ECD_Settings_GC2010;
            break;
          case "TCD":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.TCD_Settings_GC2010;
            break;
          case "PDHID":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.PDHID_Settings_GC2010;
            break;
          case "DFID":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.DFID_Settings_GC2010;
            break;
          case "DTCD":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.DTCD_Settings_GC2010;
            break;
          case "Other":
            hs.TopicId = Mivotor.Torrerix.Help.HelpTopicId.OtherDetector_Settings_GC2010;
            break;
        }
      }
    }

    /// <summary>
    /// Values match the radio button indexes read in EnableDisableControls.
    /// </summary>
    private enum CurrentVoltageControlMode { Current = 0, Voltage = 1 }

    public IDevice Device => m_Device;
    public string DeviceName
    {
      get
      {
        if (m_Device is null)
          return string.Empty;
        else
          return m_Device.Name;
      }
    }
    /// <summary>
    /// Turns AnalyticalLine into a nullable side: 1..4 pass through, and 0 becomes null.
    /// </summary>
    public int? GcSide
    {
      get
      {
        int? side = AnalyticalLine;
        if (side == 0)
        {
          side = null;
        }

        return side;
      }
    }
    /// <summary>
    /// Changes only the page's enabled flag, without touching controls or the autozero step.
    /// </summary>
    public bool PageEnabled
    {
      set
      {
        if (!(m_Page is null))
        {
          m_Page.Enabled = value;
        }
      }
    }
    /// <summary>
    /// Runs the full activate or deactivate, including the autozero step, and then shows or hides
    /// the page. It depends on Initialize having run.
    /// </summary>
    public bool ShowPageInWizard
    {
      set
      {
        ActivateDeactivatePage(value);
        if (!(m_Page is null))
        {
          m_Page.Enabled = value;
          m_Page.Visible = value;
        }
      }
    }

    /// <summary>
    /// Disposes the designer container when disposing, then lets the base class release the child
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && !(components is null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style setup: the split container is created and styled from resources before
    /// CreateControls fills its panels.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(DetectorPage));
      splitContainer1 = new SplitContainer();
      splitContainer1.SuspendLayout();
      SuspendLayout();
      resources.ApplyResources(splitContainer1, "splitContainer1");
      splitContainer1.Name = "splitContainer1";
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(splitContainer1);
      Name = "DetectorPage";
      splitContainer1.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
