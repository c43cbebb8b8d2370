using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Norrato.TOFDS.Instrument.BonanzaTD
{
    /// <summary>
    /// The split-ratio calculator of the thermal desorber: per desorption phase the desorb (trap) flow, the inlet
    /// split flow and the outlet split flow, with the column flow; it shows the inlet ratio (desorb + inlet split) /
    /// desorb, the outlet ratio (column + outlet split) / column and the total split ratio, their product.
    /// </summary>
    public class SplitRatioCalculator : Form
    {
        public enum FieldTypes { DesorbFlow, InletSplit, OutletSplit }

        /// <summary>One flow of a phase: its label, the method property it stands for and its value.</summary>
        public class RatioVariable
        {
            public RatioVariable(string sLabel, string sPropertyName, double dValue, bool bEnabled, FieldTypes fieldType)
            {
                Label = sLabel;
                PropertyName = sPropertyName;
                Value = dValue;
                Enabled = bEnabled;
                FieldType = fieldType;
            }

            public string Label { get; private set; }
            public string PropertyName { get; private set; }
            public double Value { get; set; }
            public bool Enabled { get; private set; }
            public FieldTypes FieldType { get; private set; }
        }

        private readonly List<KeyValuePair<string, RatioVariable[]>> m_Phases;
        private readonly NumericUpDown m_ColumnFlow;
        private readonly List<Label> m_Results = new List<Label>();
        private readonly List<List<NumericUpDown>> m_Inputs = new List<List<NumericUpDown>>();

        /// <param name="phases">The phases (caption, flows) to calculate.</param>
        /// <param name="bReadOnly">Whether the flows are shown only.</param>
        /// <param name="iDecimals">Decimal places of the flows.</param>
        /// <param name="dColumnFlow">The column flow; null lets the user type it (1.0 ml/min to start).</param>
        /// <param name="bColumnFlowReadOnly">Whether a given column flow is fixed.</param>
        public SplitRatioCalculator(List<KeyValuePair<string, RatioVariable[]>> phases, bool bReadOnly, int iDecimals, double? dColumnFlow, bool bColumnFlowReadOnly)
        {
            m_Phases = phases;
            Text = "Split ratio calculator";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            m_ColumnFlow = Numeric(dColumnFlow ?? 1.0, iDecimals, bColumnFlowReadOnly && dColumnFlow.HasValue);
            layout.Controls.Add(Row("Column flow (ml/min)", m_ColumnFlow));
            foreach (var phase in phases)
            {
                var group = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, BorderStyle = BorderStyle.FixedSingle };
                group.Controls.Add(new Label { Text = phase.Key, AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });
                var inputs = new List<NumericUpDown>();
                foreach (RatioVariable rv in phase.Value)
                {
                    NumericUpDown nud = Numeric(rv.Value, iDecimals, bReadOnly || !rv.Enabled);
                    nud.Name = rv.PropertyName;
                    inputs.Add(nud);
                    group.Controls.Add(Row(rv.Label, nud));
                }
                var result = new Label { AutoSize = true };
                group.Controls.Add(result);
                m_Inputs.Add(inputs);
                m_Results.Add(result);
                layout.Controls.Add(group);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            layout.Controls.Add(ok);
            AcceptButton = ok;
            Controls.Add(layout);
            Recalculate(this, EventArgs.Empty);
        }

        private NumericUpDown Numeric(double dValue, int iDecimals, bool bReadOnly)
        {
            var nud = new NumericUpDown { DecimalPlaces = iDecimals, Maximum = 10000, Minimum = 0, Width = 100, ReadOnly = bReadOnly, Enabled = !bReadOnly };
            nud.Value = (decimal)Math.Max(0, Math.Min(10000, dValue));
            nud.ValueChanged += Recalculate;
            return nud;
        }

        private static Control Row(string sLabel, Control value)
        {
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            row.Controls.Add(new Label { Text = sLabel, Width = 220 });
            row.Controls.Add(value);
            return row;
        }

        /// <summary>The total split ratio of a phase for the column flow (0 when a flow it divides by is 0).</summary>
        public static double SplitRatio(IEnumerable<RatioVariable> flows, double dColumnFlow)
        {
            double desorb = flows.Where(f => f.FieldType == FieldTypes.DesorbFlow).Sum(f => f.Value);
            double inlet = flows.Where(f => f.FieldType == FieldTypes.InletSplit).Sum(f => f.Value);
            double outlet = flows.Where(f => f.FieldType == FieldTypes.OutletSplit).Sum(f => f.Value);
            if (desorb <= 0 || dColumnFlow <= 0)
                return 0.0;
            return (desorb + inlet) / desorb * ((dColumnFlow + outlet) / dColumnFlow);
        }

        /// <summary>The phases with the values now in the dialog.</summary>
        public List<KeyValuePair<string, RatioVariable[]>> Phases
        {
            get { return m_Phases; }
        }

        private void Recalculate(object sender, EventArgs e)
        {
            if (m_Results.Count != m_Phases.Count)
                return;
            for (int p = 0; p < m_Phases.Count; p++)
            {
                RatioVariable[] flows = m_Phases[p].Value;
                for (int i = 0; i < flows.Length; i++)
                    flows[i].Value = (double)m_Inputs[p][i].Value;
                m_Results[p].Text = "Split ratio " + SplitRatio(flows, (double)m_ColumnFlow.Value).ToString("F1", CultureInfo.CurrentCulture) + ":1";
            }
        }
    }
}
