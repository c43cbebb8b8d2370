// The shared pages of the ion-chromatography editor plug-ins (097, 084): heater controls, suppressor pages, a
// channel selection.
namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    public partial class PropertyStepController
    {
        /// <summary>Whether the control shows the symbol's help text in a bubble.</summary>
        public bool ShowHelpBubble { get; set; }
    }
}

namespace Mivotor.DDK.V2.CommonPages.TemperaturesPage
{
    using System.Drawing;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// The controls of one heater device (a sub-device DeviceSymbolPath of the device DeviceName below the page's
    /// symbol): "use" switches its Mode on, the temperature is its TemperatureSet, wait/ready its ReadyTempDelta.
    /// </summary>
    public class TemperatureComponent : UserControl
    {
        private readonly GroupBox m_Group = new GroupBox { Dock = DockStyle.Fill };
        private readonly CheckBox m_Use = new CheckBox { Location = new Point(10, 20), AutoSize = true };
        private readonly Label m_TemperatureLabel = new Label { Location = new Point(10, 50), AutoSize = true };
        private readonly TextBox m_Temperature = new TextBox { Location = new Point(120, 47), Width = 80 };
        private readonly Label m_WaitReadyLabel = new Label { Location = new Point(10, 80), AutoSize = true };
        private readonly TextBox m_WaitReady = new TextBox { Location = new Point(120, 77), Width = 80 };

        public TemperatureComponent()
        {
            Size = new Size(260, 110);
            m_Group.Controls.AddRange(new Control[] { m_Use, m_TemperatureLabel, m_Temperature, m_WaitReadyLabel, m_WaitReady });
            Controls.Add(m_Group);
            m_Use.CheckedChanged += (sender, e) => m_Temperature.Enabled = m_WaitReady.Enabled = m_Use.Checked;
        }

        public string ComponentName
        {
            get { return m_Group.Text; }
            set { m_Group.Text = value; }
        }

        public string Temperature
        {
            get { return m_TemperatureLabel.Text; }
            set { m_TemperatureLabel.Text = value; }
        }

        public string UseName
        {
            get { return m_Use.Text; }
            set { m_Use.Text = value; }
        }

        public string WaitReadyName
        {
            get { return m_WaitReadyLabel.Text; }
            set { m_WaitReadyLabel.Text = value; }
        }

        /// <summary>The heater's name below its device.</summary>
        public string DeviceSymbolPath { get; set; }

        /// <summary>The device that holds the heater (below the page's symbol).</summary>
        public string DeviceName { get; set; }

        /// <summary>Binds the controls to the heater DeviceName.DeviceSymbolPath; without that heater the control is disabled.</summary>
        public void InitializeSubDevice(IPage page, IEditMethod editMethod)
        {
            Bind(page, string.IsNullOrEmpty(DeviceName) ? null : page.Component.Symbol.Child(DeviceName + "." + DeviceSymbolPath));
        }

        protected void Bind(IPage page, ISymbol heater)
        {
            Enabled = heater != null;
            if (heater == null)
                return;
            new PropertyStepController(page.Component, m_Use, heater.Child("Mode"));
            new PropertyStepController(page.Component, m_Temperature, heater.Child("TemperatureSet"));
            new PropertyStepController(page.Component, m_WaitReady, heater.Child("ReadyTempDelta"));
            m_Temperature.Enabled = m_WaitReady.Enabled = m_Use.Checked;
        }
    }

    /// <summary>The controls of a heater device of the page's own device (column, compartment, reaction coil).</summary>
    public class SharedTemperatureCompoment : TemperatureComponent
    {
        /// <summary>Binds the controls to the heater <paramref name="deviceName"/> below the page's symbol; disabled when empty.</summary>
        public void Initialize(IPage page, IEditMethod editMethod, string deviceName)
        {
            DeviceName = deviceName;
            Bind(page, string.IsNullOrEmpty(deviceName) ? null : page.Component.Symbol.Child(deviceName));
        }
    }
}

namespace Mivotor.DDK.V2.CommonPages.SuppressorPage
{
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>The power mode of a suppressor (its PowerMode property), starting from the mode the suppressor is in.</summary>
    public class PowerModePage : UserControl, IInitPage
    {
        private readonly double? m_OnlineValue;
        private readonly bool m_ReadOnly;
        private readonly ComboBox m_PowerMode = new ComboBox { Location = new Point(120, 17), Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };

        public PowerModePage(double? onlineValue, bool readOnly, bool showOnlineValue)
        {
            m_OnlineValue = onlineValue;
            m_ReadOnly = readOnly;
            Controls.Add(new Label { Text = "Power mode", Location = new Point(10, 20), AutoSize = true });
            Controls.Add(m_PowerMode);
            if (showOnlineValue && onlineValue.HasValue)
                Controls.Add(new Label { Text = "Current: " + onlineValue.Value, Location = new Point(290, 20), AutoSize = true });
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            var controller = new PropertyStepController(page.Component, m_PowerMode, page.Component.Symbol.Child("PowerMode"));
            var value = controller.SymbolValue as INumericSymbolValue;
            if (value != null && !value.Value.HasValue && m_OnlineValue.HasValue)
                value.Value = m_OnlineValue;
            m_PowerMode.Enabled = !m_ReadOnly;
        }
    }

    /// <summary>The settings of a suppressor: a control for each writeable property it has (but its power mode and model).</summary>
    public class SuppressorOptionsPage : UserControl, IInitPage
    {
        private readonly bool m_Editable;

        public SuppressorOptionsPage(bool editable)
        {
            m_Editable = editable;
            AutoScroll = true;
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            int y = 10;
            foreach (IProperty property in page.Component.Symbol.Children.OfType<IProperty>().Where(property => property.Writeable && property.Name != "PowerMode" && property.Name != "ModelNo"))
            {
                var numeric = property as INumericProperty;
                Control box = numeric != null && numeric.DataType.DiscreteValues.Count > 0
                    ? new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }
                    : (Control)new TextBox();
                box.Location = new Point(160, y - 3);
                box.Width = 140;
                box.Enabled = m_Editable;
                Controls.Add(new Label { Text = property.Name, Location = new Point(10, y), AutoSize = true });
                Controls.Add(box);
                new PropertyStepController(page.Component, box, property);
                y += 30;
            }
        }
    }
}

namespace Mivotor.DDK.V2.CommonPages.Channels
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// The channels of a detector (the page's device) to acquire: one check box each; the checked ones get an
    /// AcqOn step at the start of the run (WriteScripts).
    /// </summary>
    public class ChannelControl : UserControl
    {
        private readonly List<CheckBox> m_Boxes = new List<CheckBox>();
        private readonly List<ISymbolStep> m_Steps = new List<ISymbolStep>();
        private IPage m_Page;
        private IEditMethod m_EditMethod;

        public ChannelControl()
        {
            Size = new Size(300, 80);
        }

        /// <summary>Set while the page's detector is not used: no acquisition is written.</summary>
        public bool NoDetector { get; set; }

        public int ChannelCount
        {
            get { return m_Boxes.Count; }
        }

        public bool NoChannelSelected
        {
            get { return m_Boxes.All(box => !box.Checked); }
        }

        public void InitializeChannels(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_EditMethod = editMethod;
            int y = 5;
            foreach (ISymbol channel in page.Component.Symbol.Children.Where(child => child is IChannel))
            {
                var box = new CheckBox { Text = channel.Name, Tag = channel, Checked = true, Location = new Point(5, y), AutoSize = true };
                m_Boxes.Add(box);
                Controls.Add(box);
                y += 25;
            }
        }

        /// <summary>The user chooses whether to go on without any channel.</summary>
        public bool UserWantContinue()
        {
            return MessageBox.Show("No channel is selected: no data will be acquired. Continue?", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>Writes the acquisition of the checked channels into the method (it replaces what it wrote before).</summary>
        public void WriteScripts()
        {
            foreach (ISymbolStep step in m_Steps)
                step.Remove();
            m_Steps.Clear();
            if (m_Page == null || NoDetector)
                return;
            ITimeStep start = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Method);
            foreach (CheckBox box in m_Boxes.Where(box => box.Checked))
            {
                ISymbol acqOn = ((ISymbol)box.Tag).Child("AcqOn");
                if (acqOn == null)
                    continue;
                ISymbolStep step = m_EditMethod.CreateStep(acqOn, m_Page.Component);
                start.SymbolSteps.Add(step);
                m_Steps.Add(step);
            }
        }
    }
}
