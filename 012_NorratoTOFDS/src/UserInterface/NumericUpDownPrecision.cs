using System;
using System.Windows.Forms;

namespace Norrato.TOFDS.UserInterface
{
    /// <summary>The numeric box of the peak-detection parameter pages: a NumericUpDown whose increment follows
    /// its number of decimal places.</summary>
    public class NumericUpDownPrecision : NumericUpDown
    {
    }
}
