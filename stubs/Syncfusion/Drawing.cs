// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// BrushInfo describes a background (one colour or a two-colour gradient); the stand-in's
// controls keep it and paint with its first colour.
using System.Drawing;

namespace Syncfusion.Drawing
{
    public enum GradientStyle
    {
        None,
        Horizontal,
        Vertical,
        BackwardDiagonal
    }

    public class BrushInfo
    {
        public BrushInfo(Color color)
            : this(GradientStyle.None, color, color)
        {
        }

        public BrushInfo(GradientStyle style, Color color, Color gradientColor)
        {
            BackColor = color;
        }

        public Color BackColor { get; }
    }
}
