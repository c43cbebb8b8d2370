/*
 * Lines up property rows in a Windows Forms control tree by padding each value control so it
 * starts just past the widest label, and can also widen group boxes to match the widest one. Each
 * public layout method first flattens the tree with GetAllControls. GetBiggestLabelWidth then
 * finds both maximum widths in one pass, and AlignControls or AlignGroupBoxControls writes the new
 * margins or sizes. Widths are read at call time, so alignment reflects the sizes controls have
 * when the method runs. The class also reads which of up to three radio buttons is checked, using
 * a fixed chain of child names.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    /// <summary>
    /// Provides helper methods to align controls according to labels with name 'laPropertyName'
    /// </summary>
    public static class MyAdvancedControlsLayoutManager
    {
        #region Fields

        /// <summary>
        /// Only controls whose Name equals this exactly count as property labels; string.Equals
        /// compares ordinally, so case matters.
        /// </summary>
        private const string LabelIdentifier = "laPropertyName";
        /// <summary>
        /// Name of the child control whose left margin is widened so its value lines up after the
        /// label.
        /// </summary>
        private const string PropertyValueControl = "propertyValue";

        #endregion

        #region Public methods

        /// <summary>
        /// Aligns all Controls with name 'laPropertyName' according to the biggest label width.
        /// </summary>
        /// <param name="panel">The panel.</param>
        public static void AlignControlsAccordingToLabels(Control panel)
        {
            List<Control> allControls;
            allControls = GetAllControls(panel);
            if (allControls == null)
            {
                return;
            }

            int biggestLabelSize;
            int biggestGroupBoxSize;

            // Both maxima are computed, but only the label width is used here.
            GetBiggestLabelWidth(allControls, out biggestLabelSize, out biggestGroupBoxSize);
            // Example: if the widest label is 120 pixels, a row whose label is 80 pixels gets a
            // left margin of 3 + (120 - 80) = 43 on its value control.
            AlignControls(ref allControls, biggestLabelSize);
        }

        /// <summary>
        /// Aligns all GroupBoxes within the control panel.
        /// </summary>
        /// <param name="panel">The panel.</param>
        public static void AlignGroupBoxes(Control panel)
        {
            List<Control> allControls;
            allControls = GetAllControls(panel);
            if (allControls == null)
            {
                return;
            }

            int biggestLabelSize;
            int biggestGroupBoxSize;

            GetBiggestLabelWidth(allControls, out biggestLabelSize, out biggestGroupBoxSize);
            // Every group box found is set to the width of the widest one. Heights are kept.
            AlignGroupBoxControls(ref allControls, biggestGroupBoxSize);
        }

        /// <summary>
        /// Removes the margins from flow panels.
        /// </summary>
        /// <param name="panel">The panel.</param>
        public static void RemoveMarginsFromFlowPanels(Control panel)
        {
            List<Control> allControls;
            allControls = GetAllControls(panel);
            if (allControls == null)
            {
                return;
            }

            // The flattened list starts with the panel itself, so a FlowLayoutPanel passed in also
            // has its own margin cleared.
            foreach (Control control in allControls)
            {
                FlowLayoutPanel flowPanel = control as FlowLayoutPanel;
                if (flowPanel != null)
                {
                    flowPanel.Margin = new Padding(0);
                }
            }
        }

        /// <summary>
        /// This method searches a radio button within a control.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        /// <returns></returns>
        public static int GetSelectedIndexFromRadioButton(Control ctrl)
        {
            // The lookup follows a fixed path by control name, m_PanelFlowLayout then
            // m_RadioButtonFlowLayout. Any missing link ends in -1.
            if (ctrl.Controls.ContainsKey("m_PanelFlowLayout"))
            {
                Control panel = ctrl.Controls["m_PanelFlowLayout"];
                if (panel.Controls.ContainsKey("m_RadioButtonFlowLayout"))
                {
                    Control flow = panel.Controls["m_RadioButtonFlowLayout"];

                    // Buttons are checked in the order upper, lower, third. The first checked one
                    // wins and gives index 0, 1 or 2.
                    if (flow.Controls.ContainsKey("UpperRadioButton"))
                    {
                        var uppperButton = flow.Controls["UpperRadioButton"] as RadioButton;
                        if (uppperButton != null)
                        {
                            if (uppperButton.Checked)
                            {
                                return 0;
                            }
                        }
                    }

                    if (flow.Controls.ContainsKey("LowerRadioButton"))
                    {
                        var lowerRadio = flow.Controls["LowerRadioButton"] as RadioButton;
                        if (lowerRadio != null)
                        {
                            if (lowerRadio.Checked)
                            {
                                return 1;
                            }
                        }
                    }

                    if (flow.Controls.ContainsKey("ThirdRadioButton"))
                    {
                        var thirdRadio = flow.Controls["ThirdRadioButton"] as RadioButton;
                        if (thirdRadio != null)
                        {
                            if (thirdRadio.Checked)
                            {
                                return 2;
                            }
                        }
                    }
                }
            }

            // Returned when the naming path is absent or none of the named radio buttons is
            // checked.
            return -1;
        }

        /// <summary>
        /// Rekursiv aller controld in a table directly below a control.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <returns></returns>
        public static List<Control> GetAllControls(Control c)
        {
            // Pre-order depth-first traversal: the root comes first and each parent precedes its
            // descendants, so the result holds the whole subtree including c.
            var flist = new List<Control> {c};
            foreach (Control con in c.Controls)
            {
                if (con.Controls != null)
                {
                    flist.AddRange(GetAllControls(con));
                }
                else
                {
                    flist.Add(con);
                }
            }

            return flist;
        }

        #endregion

        #region Private methods

        private static void GetBiggestLabelWidth(List<Control> allControls, out int widthOfBiggestLabel, out int widthofBiggestGroupBox)
        {
            // Both stay 0 when no label or group box is present.
            widthOfBiggestLabel = 0;
            widthofBiggestGroupBox = 0;
            foreach (Control con in allControls)
            {
                if (con.Name.Equals(LabelIdentifier))
                {
                    if (con.Size.Width > widthOfBiggestLabel)
                    {
                        widthOfBiggestLabel = con.Size.Width;
                    }
                }

                // Group boxes are counted by type, regardless of name and nesting depth.
                if (con is GroupBox)
                {
                    if (con.Size.Width > widthofBiggestGroupBox)
                    {
                        widthofBiggestGroupBox = con.Size.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Aligns the group box controls.
        /// </summary>
        /// <param name="allControls">all controls.</param>
        /// <param name="width">The width of the biggest group box.</param>
        private static void AlignGroupBoxControls(ref List<Control> allControls, int width)
        {
            foreach (var con in allControls)
            {
                if (con is GroupBox)
                {
                    var gb = (GroupBox) con;
                    var ss = new Size(width, gb.Size.Height);
                    // AutoSize is turned off so that the assigned width is kept instead of being
                    // recomputed from the contents.
                    gb.AutoSize = false;
                    gb.Size = ss;
                }
            }
        }

        /// <summary>
        /// Aligns the controls.
        /// </summary>
        /// <param name="allControls">all controls.</param>
        /// <param name="width">The width.</param>
        private static void AlignControls(ref List<Control> allControls, int width)
        {
            foreach (Control con in allControls)
            {
                // Only direct children are searched, so this branch handles rows whose label sits
                // immediately inside the row control.
                Control[] wantedControls = con.Controls.Find(LabelIdentifier, false);
                // Exactly one direct label is required. With none or several, only the
                // radio-control branch below can still apply.
                if (wantedControls.Count() == 1)
                {
                    Control labelControl = wantedControls[0];
                    // Radio-based controls have no single value control. Each direct RadioButton
                    // child is shifted instead, and continue skips the value-control search.
                    if (con is RadioButtonPropertyWithRangeLabelControl || con is RadioButtonPropertyWith3Buttons)
                    {
                        foreach (var cc in con.Controls.OfType<RadioButton>())
                        {
                            // 3 is the base left margin. The label-width difference is added to
                            // it, for example 3 + (120 - 80) = 43. Top, right and bottom margins
                            // are kept.
                            var newMargin = new Padding(3 + (width - labelControl.Width), cc.Margin.Top, cc.Margin.Right, cc.Margin.Bottom);
                            cc.Margin = newMargin;
                        }

                        continue;
                    }

                    wantedControls = con.Controls.Find(PropertyValueControl, false);
                    // Together these two tests mean exactly one propertyValue child.
                    if (wantedControls.Count() <= 1 && wantedControls.Count() != 0)
                    {
                        Control propertyValue = wantedControls[0];
                        var newMargin = new Padding(3 + (width - labelControl.Width), propertyValue.Margin.Top, propertyValue.Margin.Right,
                                                    propertyValue.Margin.Bottom);

                        propertyValue.Margin = newMargin;
                    }
                }
                else if (con is RadioButtonPropertyWithRangeLabelControl || con is RadioButtonPropertyWith3Buttons)
                {
                    // special treatment for 'RadioButtonPropertyWithRangeLabelControl'
                    // in this control LabelIdentifier is inside a flowcontrol
                    List<Control> controls = GetAllControls(con);
                    // Here the label is nested deeper, so the first match in the pre-order subtree
                    // list is taken as the row's label.
                    Control label = null;
                    foreach (Control child in controls)
                    {
                        if (child.Name == LabelIdentifier)
                        {
                            label = child;
                            break;
                        }
                    }

                    if (label != null)
                    {
                        foreach (Control c1 in controls)
                        {
                            // The margin goes on the flow layout that holds the radio buttons, so
                            // all of its buttons move together.
                            if (c1.Name == "m_RadioButtonFlowLayout")
                            {
                                var newMargin = new Padding(3 + (width - label.Width), c1.Margin.Top, c1.Margin.Right, c1.Margin.Bottom);
                                c1.Margin = newMargin;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
