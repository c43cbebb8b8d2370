/*
 * Keeps a 1024-entry wavelength table computed from a quadratic in the index, and copies it out on
 * request.
 */
using System;

namespace Mivotor.DAD3000
{
    /// <summary>
    /// Wavelength and other conversion must go in here.
    /// </summary>
    class DAD3000_Calibration
    {
        private double[] m_wvl;

        public DAD3000_Calibration()
        {
            m_wvl = new double[1024];
            SetNewCoefficients(187, .73, (-.000122));
        }

        public void SetNewCoefficients(double w0, double w1, double w2)
        {
            // Each entry is w0 + w1*i + w2*i*i, so with the defaults index 0 gives 187 and index 1
            // gives 187.729878.
            for (uint i = 0; i < m_wvl.GetLength(0); ++i)
                m_wvl[i] = w0 + w1 * i + w2 * i * i;
        }

        public void CopyLambdasTo(Array array)
        { m_wvl.CopyTo(array, 0); }
    }
}
