namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    // The parts the GC editor plug-ins build their pages from: the page contract the plug-ins pass between their
    // pages, the GC side of a device, a channel's data acquisition and a device's timed events.

    /// <summary>A page of one device of a gas chromatograph.</summary>
    public interface IGcPage
    {
        IDevice Device { get; }
        string DeviceName { get; }
        /// <summary>The side (front/back ...) of the GC the device sits on; null when the device has none.</summary>
        int? GcSide { get; }
        /// <summary>Shows (or hides) the page in the wizard.</summary>
        bool ShowPageInWizard { set; }
        bool PageEnabled { set; }
    }

    public static class GcPageHelper
    {
        /// <summary>The GC side of a device: the value of its GcSide property; null when it has none.</summary>
        public static int? GetGcSideAttributeValue(this IDevice device)
        {
            var side = device == null ? null : device.Child("GcSide") as INumericProperty;
            return side == null || !side.Value.HasValue ? (int?)null : (int)side.Value.Value;
        }

        /// <summary>The struct of a device's programmable temperature (a Temperature with a rate); null when it has none.</summary>
        public static IStruct GetGradientStruct(IDevice device)
        {
            var temperature = device.Child("Temperature") as IStruct;
            return temperature != null && (temperature.Child("Rate") != null || temperature.Child("RampRate") != null) ? temperature : null;
        }
    }

    /// <summary>
    /// Whether a channel acquires data in the method, and for how long: checked, the method starts the acquisition
    /// (the channel's AcqOn command) at the start of the run and stops it (AcqOff) after the acquisition time.
    /// </summary>
    public class DataAcquisitionControl : UserControl, ISymbolControl
    {
        private readonly ISymbol m_Channel;
        private readonly double m_MaxTime;
        private readonly double m_MinTime;
        private readonly CheckBox m_Active;
        private readonly TextBox m_Time;
        private readonly ErrorProvider m_Error = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private EditorComponent m_Component;
        private ISymbolStep m_AcqOn;
        private ISymbolStep m_AcqOff;

        public DataAcquisitionControl(ISymbol channel, double maxAcquisitionTime, double minAcquisitionTime)
        {
            m_Channel = channel;
            m_MaxTime = maxAcquisitionTime;
            m_MinTime = minAcquisitionTime;
            m_Active = new CheckBox { Text = "Acquire data on " + channel.Name, Location = new Point(0, 0), Size = new Size(280, 22) };
            var label = new Label { Text = "Acquisition time [min]:", Location = new Point(0, 28), Size = new Size(180, 20) };
            m_Time = new TextBox { Location = new Point(185, 25), Size = new Size(80, 22), Text = "10.0" };
            Controls.AddRange(new Control[] { m_Active, label, m_Time });
            Size = new Size(470, 52);
            m_Active.CheckedChanged += (sender, e) => Update();
            m_Time.TextChanged += (sender, e) => Update();
        }

        public bool IsChannelActive
        {
            get { return m_Active.Checked; }
            set { m_Active.Checked = value; }
        }

        /// <summary>The acquisition time typed; null when it is no number within the limits.</summary>
        public double? AcquisitionTime
        {
            get
            {
                double time;
                return double.TryParse(m_Time.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out time) && time >= m_MinTime && time <= m_MaxTime ? time : (double?)null;
            }
        }

        public void AttachToChannelActivationChanged(EventHandler<EventArgs> handler)
        {
            m_Active.CheckedChanged += (sender, e) => handler(sender, e);
        }

        void ISymbolControl.Bind(EditorComponent component)
        {
            m_Component = component;
            component.PageValidationEvent += (sender, e) =>
            {
                if (IsChannelActive && !AcquisitionTime.HasValue)
                    e.Fail(string.Format(CultureInfo.InvariantCulture, "The acquisition time must lie between {0} and {1} min.", m_MinTime, m_MaxTime), m_Time);
            };
            Update();
        }

        /// <summary>Keeps the acquisition's steps in the run's time table in line with the control.</summary>
        private void Update()
        {
            m_Error.SetError(m_Time, IsChannelActive && !AcquisitionTime.HasValue ? "no valid acquisition time" : string.Empty);
            if (m_Component == null)
                return;
            if (m_AcqOn != null)
                m_AcqOn.Remove();
            if (m_AcqOff != null)
                m_AcqOff.Remove();
            m_AcqOn = m_AcqOff = null;
            ISymbol acqOn = m_Channel.Child("AcqOn"), acqOff = m_Channel.Child("AcqOff");
            if (!IsChannelActive || !AcquisitionTime.HasValue || acqOn == null)
                return;
            var method = (EditMethod)m_Component.EditMethod;
            m_AcqOn = method.CreateStep(acqOn, m_Component);
            method.GetTimeStep(SeparationMethodStage.Method, 0).SymbolSteps.Add(m_AcqOn);
            if (acqOff != null)
            {
                m_AcqOff = method.CreateStep(acqOff, m_Component);
                method.GetTimeStep(SeparationMethodStage.Method, AcquisitionTime.Value).SymbolSteps.Add(m_AcqOff);
            }
        }
    }

    /// <summary>
    /// The timed events of a device: a table of times and values of the device's properties named by the groups given,
    /// each row a property step of the run's time table.
    /// </summary>
    public class GcTimedEventsPage : UserControl, ISymbolControl
    {
        public const string TimeColumn = "Time";
        private readonly List<INumericProperty> m_Properties;
        private readonly DataGridView m_Grid;
        private readonly List<ISymbolStep> m_Steps = new List<ISymbolStep>();
        private EditorComponent m_Component;

        public GcTimedEventsPage(IDevice device, List<string> includedGroups)
        {
            m_Properties = includedGroups.Select(name => device.Child(name) as INumericProperty).Where(property => property != null).ToList();
            m_Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true, RowHeadersWidth = 24 };
            m_Grid.Columns.Add(TimeColumn, "Time [min]");
            foreach (INumericProperty property in m_Properties)
                m_Grid.Columns.Add(property.Name, property.Name);
            Controls.Add(m_Grid);
            Size = new Size(560, 250);
        }

        public DataGridView Grid
        {
            get { return m_Grid; }
        }

        void ISymbolControl.Bind(EditorComponent component)
        {
            m_Component = component;
            component.PageValidationEvent += (sender, e) =>
            {
                string failure = Check();
                if (failure != null)
                    e.Fail(failure, m_Grid);
            };
            component.PageLeaveEvent += (sender, e) => WriteSteps();
        }

        private static string CellText(DataGridViewRow row, string column)
        {
            object value = row.Cells[column].Value;
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        private IEnumerable<DataGridViewRow> Rows
        {
            get { return m_Grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow); }
        }

        /// <summary>The first rule the table breaks: each row a time from 0 min on, values of the property's type.</summary>
        public string Check()
        {
            foreach (DataGridViewRow row in Rows)
            {
                double time;
                if (!double.TryParse(CellText(row, TimeColumn), NumberStyles.Float, CultureInfo.InvariantCulture, out time) || time < 0)
                    return string.Format(CultureInfo.InvariantCulture, "Row {0}: the time must be a number of minutes from 0 on.", row.Index + 1);
                foreach (INumericProperty property in m_Properties)
                {
                    string text = CellText(row, property.Name);
                    double? value;
                    if (text.Length > 0 && property.DataType.TryParse(text, out value, null, false).Failed)
                        return string.Format(CultureInfo.InvariantCulture, "Row {0}: {1}: {2}", row.Index + 1, property.Name, property.DataType.TryParse(text, out value, null, false).ErrorMessage);
                }
            }
            return null;
        }

        public void WriteSteps()
        {
            if (m_Component == null || Check() != null)
                return;
            foreach (ISymbolStep step in m_Steps)
                step.Remove();
            m_Steps.Clear();
            var method = (EditMethod)m_Component.EditMethod;
            foreach (DataGridViewRow row in Rows)
            {
                ITimeStep timeStep = method.GetTimeStep(SeparationMethodStage.Method, double.Parse(CellText(row, TimeColumn), CultureInfo.InvariantCulture));
                foreach (INumericProperty property in m_Properties.Where(property => CellText(row, property.Name).Length > 0))
                {
                    var step = (IPropertyStep)method.CreateStep(property, m_Component);
                    step.SymbolValue.BindingValue = CellText(row, property.Name);
                    timeStep.SymbolSteps.Add(step);
                    m_Steps.Add(step);
                }
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    using System.Collections.Generic;
    using System.Linq;

    public static class DiscreteValueListExtensions
    {
        /// <summary>The named value of a number; null when the number has no name.</summary>
        public static IDiscreteValue<double> Find(this IList<IDiscreteValue<double>> values, double value)
        {
            return values.FirstOrDefault(discrete => discrete.Value == value);
        }
    }
}
