/*
 * Counts values into equal-width bins from LowBin to HighBin. The count array is created on the
 * first Add from the current Bins value, while the bin width is recomputed on every call.
 */
using System;

namespace Fiona
{
    /// <summary>
    ///Data object to hold histogram info 
    /// </summary>
    public class Histogram
    {
        #region Properties
        public int Bins { get; set; }
        public double LowBin { get; set; }
        public double HighBin { get; set; }
        public double BinWidth { get; set; }
        public int[] Data;
        #endregion

        public Histogram()
        {
            LowBin = 0.0;
            HighBin = 1000.0;
            Bins = 20;
        }

        public void Add(Double x)
        {
            if (Data == null)
            {
                // The array has Bins + 1 slots and is sized only once, so Bins must be set before
                // the first Add.
                Data = new int[Bins + 1];
            }

            if (Bins <= 0)
            {
                return;
            }


            this.BinWidth = (HighBin - LowBin) / Bins;

            if (BinWidth == 0)
            {
                return;
            }

            // With the defaults the width is 50, so x = 120 falls in bin 2.
            int bin = Convert.ToInt32(Math.Floor((x - LowBin) / BinWidth));

            if (bin < 0)
            {
                bin = 0;
            }

            // Values at or above HighBin land in the extra last slot.
            if (bin >= Data.Length)
            {
                bin = Data.Length - 1;
            }

            Data[bin]++;
        }

    }


}
