using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
  /// <summary>
  /// Page for all timed events
  /// </summary>
  public class TimedEventsPage : UserControl, IInitPage, IGcPage
  {
    private readonly IDevice m_Device;
    private IPage m_Page;
    private bool m_PageEnabled = true;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Constructor needed by the Designer
    /// </summary>
    public TimedEventsPage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <remarks>
    /// Here you can add multiple devices to be displayed in the grids
    /// </remarks>
    /// <param name="device"></param>
    public TimedEventsPage(IDevice device)
    {
      InitializeComponent();

      m_Device = device;

      // Only these child names are passed to the timed-events grid; a new timed property appears
      // only once its name is added here.
      var symbols = new List<string>
      {
        "AZCompensation",
        "Attenuation",
        "Range",
        "State",
        "SignalSource"
      };

      var gcTimedEventsPage = new GcTimedEventsPage(device, symbols)
      {
        Dock = DockStyle.Fill
      };
      Controls.Add(gcTimedEventsPage);
    }

    /// <summary>
    /// <see cref="IInitPage"/>.
    /// </summary>
    public void Initialize(IPage page, IEditMethod editMethod)
    {
      // m_Device is null when the page was built with the designer constructor, and then the next
      // line throws.
      var device = m_Device;

      // A device with an "AZCompensation" property gets the injector help topic, and any other
      // device gets the detector topic.
      if (device.Child("AZCompensation") is IProperty)
      {
        (page as IPageHelpSupport).TopicId = HelpTopicId.ZALVELORInjector;
      }
      else
      {
        (page as IPageHelpSupport).TopicId = HelpTopicId.ZALVELORDetector;
      }

      m_Page = page;
    }

    #region IGcPage Members

    /// <summary>
    /// the device of this IGcPage
    /// </summary>
    public IDevice Device => m_Device;

    /// <summary>
    /// the name of the device for this IGcPage
    /// </summary>
    public string DeviceName => m_Device == null ? string.Empty : m_Device.Name;

    /// <summary>
    /// the side of the device of this IGcPage
    /// </summary>
    public int? GcSide => null;

    /// <summary>
    /// enables or disables the page regardless whether it's visible or not
    /// </summary>			
    public bool PageEnabled
    {
      set
      {
        // Both setters do nothing until Initialize has stored the page.
        if (m_Page != null)
        {
          m_PageEnabled = value;
          m_Page.Enabled = value;
        }
      }
    }

    /// <summary>
    /// enables or disables the page if it's visible in the wizard
    /// </summary>		
    public bool ShowPageInWizard
    {
      // Unlike PageEnabled, this setter also hides the page, so it disappears from view as well as
      // being disabled.
      set
      {
        if (m_Page != null)
        {
          m_Page.Enabled = value && m_PageEnabled;
          m_Page.Visible = value;
        }
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(TimedEventsPage));
      this.SuspendLayout();
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Name = "TimedEventsPage";
      this.ResumeLayout(false);
    }
  }
}
