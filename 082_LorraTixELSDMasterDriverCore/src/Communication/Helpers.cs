/*
 * Static helpers that read one byte from a block of 9-byte packets by packet id, split an int into
 * bits, and scale raw device bytes into signal, temperature and gas pressure values.
 */
using System;
using System.Collections.Generic;
using LorraTix.ELSD.Master.Common;

namespace LorraTix.ELSD.Master.DriverCore.Communication
{
    public static class Helpers
    {
        /// <summary>
        /// Uses the first packet whose first byte modulo 8 equals id, so a first byte of 12 matches
        /// id 4; with no match it returns default(T), which is 0 for int.
        /// </summary>
        public static T GetValueAndConvert<T>(int id, int position, List<byte[]> DataContainer)
        {
            foreach (byte[] packet in DataContainer)
            {
                if (packet[0] % 8 == id)
                {
                    return (T)Convert.ChangeType(packet[position], typeof(T));
                }
            }
            return default(T);
        }

        /// <summary>
        /// Fills the given array in place with the low bits of value, least significant first, and
        /// returns that same array: 5 into four slots gives 1,0,1,0.
        /// </summary>
        public static int[] MaskBits(int[] arrayInts, int value)
        {
            for (int i = 0; i < arrayInts.Length; i++)
            {
                arrayInts[i] = (value & 1);
                value = value >> 1;
            }
            return arrayInts;
        }
        public static double CalculateSignalValue(double firstValue, double secondValue, double thirdValue)
        {
            //the 1000 is to convert to mV
            var SignalValue = ((firstValue * 65536) + (secondValue * 256) + thirdValue) * 5.9599e-07 * 1000;

            return SignalValue;
        }

        public static double CalculateTemperature(double firstValue, double secondValue)
        {
            // Two bytes form a big-endian count in tenths with a -10 offset: 1 and 44 give 300 *
            // 0.1 - 10 = 20.
            return ((firstValue * 256) + secondValue) * 0.1 - 10;
        }
        public static double CalculateGasPressure(double firstValue, double secondValue)
        {
            return ((firstValue * 256) + secondValue) * 0.01 - 10;
        }
        public static double ConvertGasPressure(double currentPressure, string pressureUnit)
        {
            switch (pressureUnit.ToUpper())
            {
                case "PSI":
                    return currentPressure;
                case "BAR":
                    return currentPressure * 0.0689475728;
                case "KPA":
                    return currentPressure * 6.89475728;
            }
            // Any unit other than PSI, BAR or KPA, in any letter case, yields 0.
            return 0.0;
        }
    }
}
