/*
 * Runs a recursive digital filter over a stream of data points, with the kind of filter chosen by
 * the device's Filter setting. CalculateCoefficientsForPass1 and CalculateCoefficientsForPass2
 * derive coefficients from a response time and a collection rate and write them to the device's
 * coefficient lists, or read them from the device for a user-defined filter. Next_IIR then
 * combines each incoming point with a history of past inputs and outputs. Reset_IIR clears that
 * history and zeroes the coefficients, so the next point reseeds the history. Reset_IIR and
 * Next_IIR take a shared lock around the history and coefficient arrays.
 */
using System;
using Mivotor.DatasystemDataStructures.Datatypes.WellknownDataValueStrings;
using Mivotor.DatasystemDataStructures.Datatypes;
using Mivotor.DAD3000.Properties;
using Mivotor.DatasystemFoundation.Datatypes.SignalCapabilities;

namespace Mivotor.DAD3000
{
    internal class IIR_Filter
    {
        IFilterable m_device;

        /// <summary>
        /// Input history, with the newest point at index 10 and older points at lower indices.
        /// </summary>
        DoubleDataPoint[] m_iir_xa;
        /// <summary>
        /// Output history, with the most recent output at index 9.
        /// </summary>
        double[] m_iir_ya;
        double[] m_a;  // IIR numerator poly coefficients
        double[] m_b;  // IIR denominator poly coefficients

        /// <summary>
        /// The reset allocates m_a and m_b, which the Calculate methods write into without a null
        /// check.
        /// </summary>
        public IIR_Filter(IFilterable device)
        {
            m_device = device;
            Reset_IIR();
        }

        /// <summary>
        /// The fresh arrays are all zero, so until a Calculate call fills them, Next_IIR outputs
        /// zero for any filter other than none.
        /// </summary>
        internal void Reset_IIR()
        {
            lock(thisLock)
            {
                m_iir_xa = null;
                m_iir_ya = null;

                m_a = new double[11];
                m_b = new double[10];
            }
        }

        /// <summary>
        /// A zero response time returns at once and leaves the current coefficients unchanged.
        /// </summary>
        internal void CalculateCoefficientsForPass1(double ResponseTimeS, double DataCollectionRateHz)
        {
            if (ResponseTimeS == 0) return;

            // Constrain response time to value allowed by data collection rate
            if (ResponseTimeS * DataCollectionRateHz < 2)
                ResponseTimeS = 2 / DataCollectionRateHz;

            // Sample period: at 10 Hz, T is 0.1 s. The clamp above also applies at 10 Hz, raising
            // a 0.1 s response time to 0.2 s because 0.1 * 10 = 1 is below 2.
            double T = 1.0 / DataCollectionRateHz;

            switch (Device.Filter)
            {
                case null:
                case 0: // No digital filtering
                    return;

                // Reads the device's coefficients and writes nothing back; the device lists need
                // at least 11 A entries and 10 B entries.
                case -1: // User Defined
                    for (int i = 0; i < m_a.Length; i++) 
                        m_a[i] = (double)Device.IirCoefficientsA[i].Value;
                    for (int i = 0; i < m_b.Length; i++) 
                        m_b[i] = (double)Device.IirCoefficientsB[i].Value;
                    return;

                // First-order recursion: with T = 0.1 and a response time of 0.22 the exponent is
                // -1, so m_a[0] ≈ 0.632 and m_b[1] ≈ 0.368. They sum to 1, so a steady input gives
                // the same steady output.
                case 1:
                    m_a[0] = 1 - Math.Exp(-2.2 * T / ResponseTimeS);
                    m_b[1] = Math.Exp(-2.2 * T / ResponseTimeS);
                    // Zero all unused coefficients
                    Device.IirCoefficientsA[0].Update(m_a[0]);
                    Device.IirCoefficientsA[1].Update(0);
                    Device.IirCoefficientsA[2].Update(0);
                    Device.IirCoefficientsA[3].Update(0);
                    Device.IirCoefficientsA[4].Update(0);
                    Device.IirCoefficientsA[5].Update(0);
                    Device.IirCoefficientsA[6].Update(0);
                    Device.IirCoefficientsA[7].Update(0);
                    Device.IirCoefficientsA[8].Update(0);
                    Device.IirCoefficientsA[9].Update(0);
                    Device.IirCoefficientsA[10].Update(0);
                    Device.IirCoefficientsB[1].Update(m_b[1]);
                    Device.IirCoefficientsB[2].Update(0);
                    Device.IirCoefficientsB[3].Update(0);
                    Device.IirCoefficientsB[4].Update(0);
                    Device.IirCoefficientsB[5].Update(0);
                    Device.IirCoefficientsB[6].Update(0);
                    Device.IirCoefficientsB[7].Update(0);
                    Device.IirCoefficientsB[8].Update(0);
                    Device.IirCoefficientsB[9].Update(0);
                    Device.IirCoefficientsB[10].Update(0);
                    return;

                // Second-order stage with numerator in ratio 1:2:1. For any response time,
                // m_a[0]+m_a[1]+m_a[2] equals 1 - m_b[1] - m_b[2], so the steady-state gain is
                // one.
                case 2:
                case 3:
                    {
                        double oldA;
                        oldA = Math.Tan(0.522 * T / ResponseTimeS);
                        m_a[0] = 11.4878004768712 * oldA * oldA / (1 + 4.2075787943592555 * oldA + 11.4878004768712 * oldA * oldA);
                        m_a[1] = 2 * m_a[0];
                        m_a[2] = m_a[0];
                        m_b[1] = 2 * (1 - 11.4878004768712 * oldA * oldA) / (1 + 4.2075787943592555 * oldA + 11.4878004768712 * oldA * oldA);
                        m_b[2] = -(1 - 4.2075787943592555 * oldA + 11.4878004768712 * oldA * oldA) / (1 + 4.2075787943592555 * oldA + 11.4878004768712 * oldA * oldA);
                        Device.IirCoefficientsA[0].Update(m_a[0]);
                        Device.IirCoefficientsA[1].Update(m_a[1]);
                        Device.IirCoefficientsA[2].Update(m_a[2]);
                        Device.IirCoefficientsA[3].Update(0);
                        Device.IirCoefficientsA[4].Update(0);
                        Device.IirCoefficientsB[1].Update(m_b[1]);
                        Device.IirCoefficientsB[2].Update(m_b[2]);
                        Device.IirCoefficientsB[3].Update(0);
                        Device.IirCoefficientsB[4].Update(0);
                        Device.IirCoefficientsB[5].Update(0);
                    }
                    return;

                default:
                    // Any Filter value other than null or -1 to 3 is rejected.
                    throw new ArgumentException(Resources.ae_nextIIR_improperFilterValue);
            }
        }

        /// <summary>
        /// Only filter 3 computes anything here. This pass overwrites m_a[0..2] and m_b[1..2], so
        /// whichever pass runs last sets the local coefficients that Next_IIR uses.
        /// </summary>
        internal void CalculateCoefficientsForPass2(double ResponseTimeS, double DataCollectionRateHz)
        {
            if (ResponseTimeS == 0) return;

            // Constrain response time to value allowed by data collection rate
            if (ResponseTimeS * DataCollectionRateHz < 2)
                ResponseTimeS = 2 / DataCollectionRateHz;

            double T = 1.0 / DataCollectionRateHz;
            switch (Device.Filter)
            {
                case null:
                case -1: // User defined
                case 0:
                case 1:
                case 2:
                    return;

                case 3:
                    {
                        // Same form as pass 1 but with a different constant pair, and again with
                        // unity steady-state gain. The device values go to the higher slots A5..A7
                        // and B6..B7.
                        double oldA = Math.Tan(0.522 * T / ResponseTimeS);
                        m_a[0] = 9.14013089027793 * oldA * oldA / (1 + 5.7924212056407445 * oldA + 9.14013089027793 * oldA * oldA);
                        m_a[1] = 2 * m_a[0];
                        m_a[2] = m_a[0];
                        m_b[1] = 2 * (1 - 9.14013089027793 * oldA * oldA) / (1 + 5.7924212056407445 * oldA + 9.14013089027793 * oldA * oldA);
                        m_b[2] = -(1 - 5.7924212056407445 * oldA + 9.14013089027793 * oldA * oldA) / (1 + 5.7924212056407445 * oldA + 9.14013089027793 * oldA * oldA);
                        Device.IirCoefficientsA[5].Update(m_a[0]);
                        Device.IirCoefficientsA[6].Update(m_a[1]);
                        Device.IirCoefficientsA[7].Update(m_a[2]);
                        Device.IirCoefficientsA[8].Update(0);
                        Device.IirCoefficientsA[9].Update(0);
                        Device.IirCoefficientsA[10].Update(0);
                        Device.IirCoefficientsB[6].Update(m_b[1]);
                        Device.IirCoefficientsB[7].Update(m_b[2]);
                        Device.IirCoefficientsB[8].Update(0);
                        Device.IirCoefficientsB[9].Update(0);
                        Device.IirCoefficientsB[10].Update(0);
                    }
                    return;

                default:
                    throw new ArgumentException(Resources.ae_nextIIR_improperFilterValue);
            }
        }

        /// <summary>
        /// Always returns true unless Device.Filter throws. With no filter, the input comes back
        /// unchanged and the history is left untouched.
        /// </summary>
        internal bool Next_IIR(DoubleDataPoint xIn, out DoubleDataPoint yOut)
        {
            yOut = null;
            switch (Device.Filter)
            {
                case null:
                case 0: // None
                    yOut = xIn;
                    return true;
            }

            lock (thisLock)
            {
                // The first point after a reset fills the whole history with its own value. This
                // starts the filter at steady state instead of ramping up from zero: a first point
                // of 5 seeds every slot with 5.
                if (m_iir_xa == null)
                {
                    m_iir_xa = new DoubleDataPoint[11];
                    m_iir_ya = new double[10];
                    for (int i = 0; i < 10; i++)
                        m_iir_xa[i] = xIn;
                    for (int i = 0; i < 10; i++)
                        m_iir_ya[i] = xIn.Data;
                }
                m_iir_xa[10] = xIn;

                double dblTemp;
                // Output = sum of m_a[k] times the input k steps back, for k = 0..5, plus the sum
                // of m_b[k] times the output k steps back, for k = 1..5. The feedback terms are
                // added, so m_b values carry their sign already, as in case 1. m_a[6..10] and
                // m_b[0] are not read here.
                dblTemp = (double)(m_a[0] * m_iir_xa[10].Data + m_a[1] * m_iir_xa[9].Data + m_a[2] * m_iir_xa[8].Data +
                    m_a[3] * m_iir_xa[7].Data + m_a[4] * m_iir_xa[6].Data + m_a[5] * m_iir_xa[5].Data +
                    m_b[1] * m_iir_ya[9] + m_b[2] * m_iir_ya[8] + m_b[3] * m_iir_ya[7] +
                    m_b[4] * m_iir_ya[6] + m_b[5] * m_iir_ya[5]);
                // The output keeps the input's retention and replaces only the data value.
                yOut = new DoubleDataPoint(xIn.Retention, dblTemp);

                // shuffle
                for (int i = 0; i < 10; i++)
                    m_iir_xa[i] = m_iir_xa[i + 1];
                // Each output moves one slot older, and the new output becomes the one-step-back
                // value for the next call.
                for (int i = 0; i < 9; i++)
                    m_iir_ya[i] = m_iir_ya[i + 1];
                m_iir_ya[9] = dblTemp;
            }  // end lock
            return true;
        }

        private IFilterable Device { get { return m_device; } }

        /// <summary>
        /// Shared lock object for the history and coefficient arrays.
        /// </summary>
        private object thisLock = new Object();
    }
}
