/*
 * Keeps two colours and copies one of them into BackColor whenever either colour is set or Enabled
 * changes, so BackColor follows the enabled state. Until one of those happens, BackColor keeps its
 * own value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brimerel.GCMS.Controls
{
    /// <summary>A drop-down list drawn in <see cref="HighLightColor"/> while enabled and <see cref="InActiveColor"/> while disabled.</summary>
    public partial class ColoredComboBox : ComboBox
    {
        private Color m_highLightColor = SystemColors.Window;
        private Color m_inActiveColor = SystemColors.Control;

        public Color HighLightColor
        {
            get { return m_highLightColor; }
            set { m_highLightColor = value; UpdateColor(); }
        }

        public Color InActiveColor
        {
            get { return m_inActiveColor; }
            set { m_inActiveColor = value; UpdateColor(); }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            // The base call raises EnabledChanged first, so its handlers still see the previous
            // BackColor.
            base.OnEnabledChanged(e);
            UpdateColor();
        }

        private void UpdateColor()
        {
            BackColor = Enabled ? m_highLightColor : m_inActiveColor;
        }
    }
}
