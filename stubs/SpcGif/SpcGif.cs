// Stand-in for the GIF/BMP renderer of SPC data (COM class GSid.SpcGif, type library
// c89095a3-e2df-11d3-b932-00104b6c3c97), third-party code that no registry serves.
// Only the members part 081 calls. It draws the curves of the SPC data it is given (the bytes of the
// SPC stand-in, stubs/GSpcIOLib) with System.Drawing: axes and their end values on the sides asked for,
// an optional border, and returns a real GIF or BMP image.
// Compiled into part 081, which holds the display enums (gsidDisplayXEnum, gsidDisplayYEnum) it uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace GSid
{
    /// <summary>
    /// Draws one or more SPC data sets into a GIF or BMP image.
    /// </summary>
    public class SpcGif
    {
        private readonly List<KeyValuePair<GSpcIOLib.GSpcIO, Color>> _spcs = new List<KeyValuePair<GSpcIOLib.GSpcIO, Color>>();

        public SpcGif()
        {
            Width = 320;
            Height = 240;
            AxisDisplayX = gsidDisplayXEnum.dxNone;
            AxisDisplayY = gsidDisplayYEnum.dyNone;
            AxisLabelDisplayX = gsidDisplayXEnum.dxNone;
            AxisLabelDisplayY = gsidDisplayYEnum.dyNone;
        }

        public gsidDisplayXEnum AxisDisplayX { get; set; }
        public gsidDisplayYEnum AxisDisplayY { get; set; }
        public gsidDisplayXEnum AxisLabelDisplayX { get; set; }
        public gsidDisplayYEnum AxisLabelDisplayY { get; set; }
        public bool ShowBorder { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Adds SPC data (the bytes of an SPC file) drawn in the given colour (0x00BBGGRR).
        /// </summary>
        public void AddSpc(object spcBlob, uint color)
        {
            var blob = spcBlob as byte[];
            if (blob == null)
            {
                throw new ArgumentException("AddSpc: SPC data must be the bytes of an SPC file");
            }
            var spc = new GSpcIOLib.GSpcIO();
            spc.OpenBlob(blob);
            _spcs.Add(new KeyValuePair<GSpcIOLib.GSpcIO, Color>(spc, ColorTranslator.FromWin32((int)color)));
        }

        public byte[] DrawGif()
        {
            return Draw(ImageFormat.Gif);
        }

        public byte[] DrawBmp()
        {
            return Draw(ImageFormat.Bmp);
        }

        private byte[] Draw(ImageFormat format)
        {
            if (Width <= 0 || Height <= 0)
            {
                throw new ArgumentException("SpcGif: width and height must be positive");
            }
            // Collect every subfile's points and the range they span
            var curves = new List<KeyValuePair<PointF[], Color>>();
            float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
            foreach (var spc in _spcs)
            {
                for (int s = 0; s < spc.Key.NumSubfiles; s++)
                {
                    spc.Key.SubFileIndex = s;
                    float[] x = spc.Key.XPoints;
                    float[] y = spc.Key.YPoints;
                    var points = new PointF[y.Length];
                    for (int i = 0; i < y.Length; i++)
                    {
                        points[i] = new PointF(x[i], y[i]);
                        minX = Math.Min(minX, x[i]);
                        maxX = Math.Max(maxX, x[i]);
                        minY = Math.Min(minY, y[i]);
                        maxY = Math.Max(maxY, y[i]);
                    }
                    curves.Add(new KeyValuePair<PointF[], Color>(points, spc.Value));
                }
            }

            using (var bitmap = new Bitmap(Width, Height))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 7f))
            {
                g.Clear(Color.White);
                bool labelsLeft = AxisLabelDisplayY == gsidDisplayYEnum.dyLeft || AxisLabelDisplayY == gsidDisplayYEnum.dyBoth;
                bool labelsRight = AxisLabelDisplayY == gsidDisplayYEnum.dyRight || AxisLabelDisplayY == gsidDisplayYEnum.dyBoth;
                bool labelsTop = AxisLabelDisplayX == gsidDisplayXEnum.dxTop || AxisLabelDisplayX == gsidDisplayXEnum.dxBoth;
                bool labelsBottom = AxisLabelDisplayX == gsidDisplayXEnum.dxBottom || AxisLabelDisplayX == gsidDisplayXEnum.dxBoth;
                int labelWidth = Math.Min(40, Width / 4);
                int labelHeight = Math.Min(12, Height / 4);
                var plot = Rectangle.FromLTRB(2 + (labelsLeft ? labelWidth : 0), 2 + (labelsTop ? labelHeight : 0),
                    Width - 3 - (labelsRight ? labelWidth : 0), Height - 3 - (labelsBottom ? labelHeight : 0));

                if (curves.Count > 0 && plot.Width > 0 && plot.Height > 0)
                {
                    float spanX = maxX > minX ? maxX - minX : 1f;
                    float spanY = maxY > minY ? maxY - minY : 1f;
                    foreach (var curve in curves)
                    {
                        var scaled = Array.ConvertAll(curve.Key, p => new PointF(
                            plot.Left + (p.X - minX) / spanX * plot.Width,
                            plot.Bottom - (p.Y - minY) / spanY * plot.Height));
                        using (var pen = new Pen(curve.Value))
                        {
                            if (scaled.Length > 1)
                            {
                                g.DrawLines(pen, scaled);
                            }
                            else if (scaled.Length == 1)
                            {
                                g.DrawRectangle(pen, scaled[0].X, scaled[0].Y, 1f, 1f);
                            }
                        }
                    }

                    // End values of the axes
                    string x0 = minX.ToString("G4", CultureInfo.InvariantCulture), x1 = maxX.ToString("G4", CultureInfo.InvariantCulture);
                    string y0 = minY.ToString("G4", CultureInfo.InvariantCulture), y1 = maxY.ToString("G4", CultureInfo.InvariantCulture);
                    if (labelsBottom)
                    {
                        g.DrawString(x0, font, Brushes.Black, plot.Left, plot.Bottom + 1);
                        g.DrawString(x1, font, Brushes.Black, plot.Right - g.MeasureString(x1, font).Width, plot.Bottom + 1);
                    }
                    if (labelsTop)
                    {
                        g.DrawString(x0, font, Brushes.Black, plot.Left, 1);
                        g.DrawString(x1, font, Brushes.Black, plot.Right - g.MeasureString(x1, font).Width, 1);
                    }
                    if (labelsLeft)
                    {
                        g.DrawString(y1, font, Brushes.Black, 1, plot.Top);
                        g.DrawString(y0, font, Brushes.Black, 1, plot.Bottom - labelHeight);
                    }
                    if (labelsRight)
                    {
                        g.DrawString(y1, font, Brushes.Black, plot.Right + 2, plot.Top);
                        g.DrawString(y0, font, Brushes.Black, plot.Right + 2, plot.Bottom - labelHeight);
                    }
                }

                // Axis lines
                if (AxisDisplayX == gsidDisplayXEnum.dxBottom || AxisDisplayX == gsidDisplayXEnum.dxBoth)
                {
                    g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                }
                if (AxisDisplayX == gsidDisplayXEnum.dxTop || AxisDisplayX == gsidDisplayXEnum.dxBoth)
                {
                    g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Right, plot.Top);
                }
                if (AxisDisplayY == gsidDisplayYEnum.dyLeft || AxisDisplayY == gsidDisplayYEnum.dyBoth)
                {
                    g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
                }
                if (AxisDisplayY == gsidDisplayYEnum.dyRight || AxisDisplayY == gsidDisplayYEnum.dyBoth)
                {
                    g.DrawLine(Pens.Black, plot.Right, plot.Top, plot.Right, plot.Bottom);
                }
                if (ShowBorder)
                {
                    g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
                }

                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, format);
                    return stream.ToArray();
                }
            }
        }
    }
}
