/*
 * Pairs a bitmap with an instrument type string and a background colour. The full constructor also
 * sets MakeTransparent to true.
 */
using System;
using System.Drawing;

namespace Norrato.TOFDS.GlobalObject
{
    public class InstrumentControlItem
    {
        public Bitmap Image;
        public string InstrumentType;
        /// <summary>
        /// Typed as ValueType, so the Color passed to the constructor is stored boxed; the empty
        /// constructor leaves this null.
        /// </summary>
        public ValueType BackgroundColour;
        public bool MakeTransparent = false;

        public InstrumentControlItem()
        {
        }

        public InstrumentControlItem(Bitmap _image, string _instrumentType, Color _backgroundColour)
        {
            this.MakeTransparent = true;
            this.Image = _image;
            this.InstrumentType = _instrumentType;
            this.BackgroundColour = _backgroundColour;
        }
    }
}
