using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrimerelFisher.CommonCore.MassSpecPlot.Controls.HeadingManager;

namespace BrimerelFisher.CommonCore.MassSpecPlot
{
    /// <summary>
    /// A control that keeps heading blocks at positions around its plot and draws them: Above and
    /// Left headings take lines at the top, a Corner heading is written in the top right corner
    /// of the plot area. The plot controls derive from it.
    /// </summary>
    public class HeadingManager : UserControl
    {
        public enum HeaderPosition
        {
            Left = 0,
            Above = 1,
            Corner = 2
        }

        private readonly Dictionary<HeaderPosition, HeadingEntry> _headings = new Dictionary<HeaderPosition, HeadingEntry>();

        /// <summary>Places a heading block; a later block at the same position replaces it.</summary>
        public void SetHeading(HeaderPosition position, TextBlock block, bool framed, bool opaque)
        {
            _headings[position] = new HeadingEntry { Block = block, Framed = framed, Opaque = opaque };
            Invalidate();
        }

        public TextBlock GetHeading(HeaderPosition position)
        {
            HeadingEntry entry;
            return _headings.TryGetValue(position, out entry) ? entry.Block : null;
        }

        /// <summary>
        /// Draws the Above and Left headings at the top of bounds and returns what is left for
        /// the plot.
        /// </summary>
        protected Rectangle DrawTopHeadings(Graphics graphics, Rectangle bounds)
        {
            float lineHeight = Font.GetHeight(graphics);
            int top = bounds.Top + 2;
            foreach (var position in new[] { HeaderPosition.Above, HeaderPosition.Left })
            {
                HeadingEntry entry;
                if (!_headings.TryGetValue(position, out entry) || entry.Block == null)
                {
                    continue;
                }
                float height = entry.Block.Lines * lineHeight;
                var area = new RectangleF(bounds.Left + 4, top, bounds.Width - 8, height);
                DrawEntry(graphics, entry, area);
                top += (int)height + 2;
            }
            return new Rectangle(bounds.Left, top, bounds.Width, bounds.Bottom - top);
        }

        /// <summary>Draws the Corner heading in the top right corner of the plot area.</summary>
        protected void DrawCornerHeading(Graphics graphics, Rectangle plotArea)
        {
            HeadingEntry entry;
            if (!_headings.TryGetValue(HeaderPosition.Corner, out entry) || entry.Block == null)
            {
                return;
            }
            float charWidth = graphics.MeasureString("0", Font).Width * 0.6f;
            // A line wider than the block widens it, so that it is not cut at the plot's right edge.
            float widest;
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                widest = entry.Block.Create().Select(l => graphics.MeasureString(l.Replace("<sup>", string.Empty).Replace("</sup>", string.Empty), bold).Width).DefaultIfEmpty(0).Max();
            }
            float width = System.Math.Min(plotArea.Width, System.Math.Max(entry.Block.Width * charWidth, widest));
            float height = entry.Block.Lines * Font.GetHeight(graphics);
            DrawEntry(graphics, entry, new RectangleF(plotArea.Right - width - 4, plotArea.Top + 4, width, height));
        }

        private void DrawEntry(Graphics graphics, HeadingEntry entry, RectangleF area)
        {
            if (entry.Block.Font == null)
            {
                entry.Block.Font = Font;
            }
            if (entry.Opaque)
            {
                graphics.FillRectangle(Brushes.White, area);
            }
            entry.Block.Draw(graphics, area);
            if (entry.Framed)
            {
                graphics.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width, area.Height);
            }
        }
    }
}

namespace BrimerelFisher.CommonCore.MassSpecPlot.Controls.HeadingManager
{
    /// <summary>A heading block placed by a HeadingManager, with its frame and background options.</summary>
    public class HeadingEntry
    {
        public TextBlock Block { get; set; }

        public bool Framed { get; set; }

        public bool Opaque { get; set; }
    }
}
