using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
    internal class DAD3000_SpecCal
    {
        // 7 holmium lines used for wavelength check
        private const int N_ABSMAX = 7;
        // 1 D2 line used for D2-Diff
        private const int N_D2LINES = 1;
        /// <summary>
        /// Upper bound for the largest relative difference between the two D2 spectra found by
        /// calcMaxDiff: 0.005 is 0.5 %, and the audit messages print it multiplied by 100.
        /// </summary>
        private const double MAX_DIFF_D2 = 0.005;
        /// <summary>
        /// Length of every spectrum array; valid diode indices are 0 to 1023, and WvlToIdx clamps
        /// its result to that range.
        /// </summary>
        private const int N_DIODEN = 1024;
        /// <summary>
        /// getSpectra loops with i &lt;= this value, so the intensity check sums 51 samples,
        /// indices 0 through 50.
        /// </summary>
        private const int NUM_INTENSITY_CHECK = 50;

        private const int UV_DIODEN = 76;
        private const double UV_INC = 1.925;
        private const double UV_MIN = 200.0;
        /// <summary>
        /// Wavelength of the last point of a 76-point grid starting at UV_MIN: 200 + 1.925 * 75 =
        /// 344.375 nm.
        /// </summary>
        private const double UV_MAX = UV_MIN + UV_INC * (UV_DIODEN - 1);

        private const int VIS_DIODEN = 76;
        private const double VIS_INC = 3.3;
        private const double VIS_MIN = 347.675;
        /// <summary>
        /// Same construction as UV_MAX: 347.675 + 3.3 * 75 = 595.175 nm.
        /// </summary>
        private const double VIS_MAX = VIS_MIN + VIS_INC * (VIS_DIODEN - 1);

        private Driver m_driver;           // reference to main class
        internal Driver Driver
        {
            get { return m_driver; }
        }

        /// <summary>
        /// Raw counts per diode for the two deuterium spectra, the holmium-filter spectrum and the
        /// dark spectrum. They must be filled before a public method runs, because getSpectra
        /// subtracts darkSp from the other three in place and clamps them, so a second run on the
        /// same arrays would subtract dark twice.
        /// </summary>
        internal long[] d2Sp1 = new long[N_DIODEN];
        internal long[] d2Sp2 = new long[N_DIODEN];
        internal long[] hoSp = new long[N_DIODEN];
        internal long[] darkSp = new long[N_DIODEN];
        /// <summary>
        /// Holmium transmission per diode, hoSp / d2Sp1, filled by uvdSpecVal and searched for
        /// minima.
        /// </summary>
        private float[] hoTrans = new float[N_DIODEN];
        /// <summary>
        /// Working records for the lines being searched. uvdFindPeak rewrites only entry 0,
        /// uvdSpecCal entries 0 and 1, and uvdSpecVal all seven, so entries a method does not touch
        /// keep the values of an earlier run.
        /// </summary>
        private holmiumAbsST[] hoAbs = new holmiumAbsST[N_ABSMAX];

        internal DAD3000_SpecCal(Driver driver)
        {
            m_driver = driver;
        }

        /// <summary>
        /// Scans the inclusive window startIdx..endIdx and raises maxDiff to the largest |d2Sp1 -
        /// d2Sp2| / min(d2Sp1, d2Sp2) found. The value is only raised, never reset, so callers
        /// start at 0 and fold several windows into one maximum. For example, 1000 and 1004 counts
        /// give 4 / 1000 = 0.004, which passes MAX_DIFF_D2.
        /// </summary>
        internal static void calcMaxDiff(holmiumAbsST hoAbs, ref double maxDiff, long[] d2Sp1, long[] d2Sp2)
        {
            for (int i = hoAbs.startIdx; i <= hoAbs.endIdx; i++)
            {
                // After getSpectra every sample is at least 1, so the divisor cannot be zero.
                double a = Math.Abs(d2Sp1[i] - d2Sp2[i]) / (double)Math.Min(d2Sp1[i], d2Sp2[i]);
                if (a > maxDiff)
                {
                    maxDiff = a;
                }
            }
        }

        /// <summary>
        /// Returns at once and leaves the transmission array unchanged.
        /// </summary>
        internal static void correctBackground(float[] trans)
        {
            return;
        }

        // find minimum and it must be a little smaller than points around it
        internal static bool searchMinTrans(ref holmiumAbsST hoAbs, float[] trans)
        {
            // Picks the lowest point in startIdx..endIdx that is strictly below both of its
            // neighbours and stores it in minIdx. Because it reads trans[i - 1] and trans[i + 1],
            // the window must lie within 1..1022.
            float minTrans = float.PositiveInfinity;
            // Index 0 doubles as the "not found" marker, which works because index 0 can never
            // pass the neighbour test inside a valid window.
            hoAbs.minIdx = 0;
            for (int i = hoAbs.startIdx; i <= hoAbs.endIdx; i++)
            {
                // Example: 0.82, 0.61, 0.64 makes the middle sample a candidate. A flat bottom
                // such as 0.61, 0.61 never qualifies, because both comparisons are strict.
                if (trans[i - 1] > trans[i] && trans[i] < trans[i + 1] && trans[i] < minTrans)
                {
                    minTrans = trans[i];
                    hoAbs.minIdx = i;
                }
            }
            if (hoAbs.minIdx == 0)
            {
                //error code
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the peak of d2 in startIdx..endIdx and stores its index in minIdx, the same field
        /// that searchMinTrans uses for its minimum. It reads d2[i + 1], so endIdx must be at most
        /// 1022. It returns false when no sample beats the first one while being followed by a
        /// lower sample, for example in a window that falls the whole way.
        /// </summary>
        internal static bool searchMaxIntensity(ref holmiumAbsST hoAbs, long[] d2)
        {
            // The running maximum starts at the first window sample, so a peak sitting exactly at
            // startIdx is never selected.
            float maxIntens = d2[hoAbs.startIdx];
            hoAbs.minIdx = 0;
            for (int i = hoAbs.startIdx; i <= hoAbs.endIdx; i++)
            {
                // Only the right neighbour is checked. Example window 100, 120, 150, 140, 160,
                // 130: 150 is taken first, then 160 replaces it, so the index of 160 is returned.
                if (d2[i] > maxIntens && d2[i + 1] < d2[i])
                {
                    maxIntens = d2[i];
                    hoAbs.minIdx = i;
                }
            }
            if (hoAbs.minIdx == 0)
            {
                //error code
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fits y = A·x² + B·x + C through three points, stores A, B and C in result[0..2] and the
        /// vertex x = -B / (2A) in result[3]; result must hold at least 4 elements. It returns 0 on
        /// success and -2, -3 or -4 for a zero divisor. Example: points (9,4), (10,1), (11,2) give
        /// A = 4 / 2 = 2, B = -41, C = 211 and vertex 41 / 4 = 10.25.
        /// </summary>
        private int calc_quad_coeff(float x1, float y1, float x2, float y2, float x3, float y3,
            ref float[] result)
        {
            // value of y (one coefficient) is not used
            // fit is limited to -a,  0,  +a  around lowest transmission point

            float zaehler = (x1 - x2) * (y2 - y3) - (x2 - x3) * (y1 - y2);
            // The expression equals (x1 - x2)(x2 - x3)(x3 - x1), so it is zero when any two x
            // values are equal; for the callers' x values minIdx-1, minIdx and minIdx+1 it equals
            // 2.
            float nenner = (x2 * x2 - x3 * x3) * (x1 - x2) - (x1 * x1 - x2 * x2) * (x2 - x3);

            // error code -2
            if (nenner == 0)
                return -2;
            // A is the second divided difference of the three points, worked out as a ratio of the
            // two determinants above.
            result[0] = zaehler / nenner;

            // error code -3
            zaehler = (x2 - x3);
            if (zaehler == 0)
                return -3;
            // B comes from the difference of the equations for points 2 and 3 once A is known.
            result[1] = (y2 - y3 - result[0] * (x2 * x2 - x3 * x3)) / zaehler;

            // C comes from substituting A and B back into the equation for point 1.
            result[2] = y1 - result[0] * x1 * x1 - result[1] * x1;

            // error code -4
            zaehler = 2 * result[0];
            // A zero A means the three points are collinear, and a straight line has no vertex.
            if (zaehler == 0)
                return -4;
            // return position of minimum
            result[3] = -result[1] / zaehler;

            return 0;
        }

        /// <summary>
        /// Sums samples 0..50 of each spectrum and requires dark ≤ holmium ≤ each D2 sum, since a
        /// filter can only lower the lamp signal and every lamp signal must exceed dark. On failure
        /// it logs the four sums (debug only) plus a maintenance message and returns false without
        /// modifying the arrays. On success it subtracts dark from the other three spectra in
        /// place.
        /// </summary>
        private bool getSpectra()
        {
            // get spectrum for both D2 lamps and Ho filter and calc transmission
            int i;
            long Darkmax = 0, D2_1max = 0, Homax = 0, D2_2max = 0;
            // Despite the names ending in "max", these variables hold sums over 51 samples, not
            // maxima.
            for (i = 0; i <= NUM_INTENSITY_CHECK; i++) 
            {
                Darkmax += darkSp[i];
                D2_1max += d2Sp1[i];
                D2_2max += d2Sp2[i];
                Homax += hoSp[i];
            }
            // Example: D2_1 = 50000, Ho = 30000, D2_2 = 49000 and Dark = 5000 pass; an Ho sum
            // above either D2 sum fails.
            if (Homax < Darkmax || D2_1max < Darkmax || D2_2max < Darkmax || D2_1max < Homax || D2_2max < Homax)
            {
                if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                {
                    string msg = String.Format("Intensity check failed (D2_1={0:d} Dark={1:d} Ho={2:d} D2_2={3:d})",
                        D2_1max, Darkmax, Homax, D2_2max);
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                }
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR);
                return false;
            }
            // Any corrected sample at or below zero is set to 1, which keeps the later divisions
            // in calcMaxDiff and the transmission calculation finite and positive.
            for (i = 0; i < N_DIODEN; i++)
            {
                // check, if intensity is negative
                if ((d2Sp1[i] -= darkSp[i]) <= 0)
                    d2Sp1[i] = 1;
                if ((hoSp[i] -= darkSp[i]) <= 0)
                    hoSp[i] = 1;
                if ((d2Sp2[i] -= darkSp[i]) <= 0)
                    d2Sp2[i] = 1;
            }
            return true;
        }

        /// <summary>
        /// Returns true for every input, so the checkDist error branches in the callers are never
        /// taken.
        /// </summary>
        private bool checkDist(holmiumAbsST[] hoAbs)
        {
            return true;
        }

        // do wavelength calibration by using Deuterium line at 656.1nm
        // returns true, if calibration is sucessful
        public bool uvdSpecCal()
        {
            // Calibrates the wavelength offset using one deuterium emission line. It predicts
            // where the line should fall, checks the spectra, locates the actual peak to sub-diode
            // precision and converts that position to a wavelength. It then moves
            // CalibrationParam0 by the deviation, subject to limits on the first and last diode
            // wavelengths. Each early return happens before SetCalibrationParam0, so a failed run
            // leaves the calibration unchanged.
            int i, j;
            double maxDiff = 0.0;
            float[] result = new float[4];

            hoAbs[0] = new holmiumAbsST(722, 742, 0, 0, 656.1, 0, 0);

            hoAbs[1] = new holmiumAbsST(432, 452, 0, 0, 486, 0, 0);

            //we need to recalculate the indizes.
            //rough calibration is ok, steps are known by 0.5 nm, range +-1 nm should be OK
            for (j = 0; j < N_D2LINES; j++)
            {
                // The window is ±10 diodes around the index that the current calibration predicts
                // for the expected wavelength in realWvl, so a rough existing calibration is
                // needed to put the line inside it.
                hoAbs[j].startIdx = WvlToIdx(hoAbs[j].realWvl.Value) - 10;
                hoAbs[j].endIdx = WvlToIdx(hoAbs[j].realWvl.Value) + 10;
            }

            // Dark correction has to happen before the difference check and the peak search, which
            // both assume samples of at least 1.
            if (!getSpectra())
            {
                if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                {
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, "ERROR: getSpectra failed");
                }
                return false;
            }

            for (j = 0; j < N_D2LINES; j++)
            {
                // Only the first N_D2LINES entries are checked; maxDiff is the largest relative D2
                // difference inside their windows.
                calcMaxDiff(hoAbs[j], ref maxDiff, d2Sp1, d2Sp2);
            }

            string msg = String.Format("DAD-3000 SPEC.CAL.: maxDiff={0:f3}%", maxDiff * 100.0);
            Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
            // its expected, that diff. is less than e. g. 0.3%,
            // that means the measured spectrum is similar to original spectrum.

            if (maxDiff > MAX_DIFF_D2)
            {
                string s = String.Format(Resources.MSG_340_SPECCAL_ERROR, maxDiff * 100.0);
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, s);
                return false;
            }

            //search for maximum intensity on D2_2, we assume that the max intensity is what we seek
            for (j = 0; j < N_D2LINES; j++)
            {
                // The emission line is a maximum in the D2 spectrum, so the peak is searched in
                // d2Sp2 rather than in a transmission curve.
                if (!searchMaxIntensity(ref hoAbs[j], d2Sp2))
                {
                    if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                    {
                        msg = String.Format("ERROR: no maximum found (i={0})", j);
                        Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                    }
                    Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_1);
                    return false;
                }

                //Perform quadratic fit around peak Ho position (3 systems of 3 equations)
                i = calc_quad_coeff(hoAbs[j].minIdx - 1, d2Sp2[hoAbs[j].minIdx - 1],
                 hoAbs[j].minIdx, d2Sp2[hoAbs[j].minIdx],
                 hoAbs[j].minIdx + 1, d2Sp2[hoAbs[j].minIdx + 1], ref result);

                //check for a possible fit error which is indicated by ymin outside the index range
                if (result[3] < hoAbs[j].minIdx - 1 || result[3] > hoAbs[j].minIdx + 1 || i != 0)
                {
                    // Reached when calc_quad_coeff returned an error code, or when the vertex lies
                    // more than one diode from the sampled peak, which happens when the three
                    // points do not form a proper peak shape.
                    if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                    {
                        msg = String.Format("ERROR: parabel fit failed (i={0}, ret={1})", j, i);
                        Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                    }
                    Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_2);
                    return (false);
                }
                //store calculated value as real center wavelength of spctrum line
                hoAbs[j].realIdx = result[3];

                //approximate wavelengths of peak via linear approximation
                double wvl1 = IdxToWvl((int)hoAbs[j].realIdx);
                // wvl1 and wvl2 are the wavelengths at the diodes on either side of the fractional
                // vertex index.
                double wvl2 = IdxToWvl((int)hoAbs[j].realIdx + 1);
                // Example: realIdx 803.4 with wvl1 = 655.98 and wvl2 = 656.64 gives 655.98 + 0.66
                // * 0.4 ≈ 656.24 nm; diff is then this value minus the expected wavelength.
                double realWvl = wvl1 + (wvl2 - wvl1) * (hoAbs[j].realIdx - (int)hoAbs[j].realIdx);

                //calculate deviation from expected wavelength
                hoAbs[j].diff = realWvl - hoAbs[j].realWvl.Value;

                if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                {
                    string s = "Found D2 line at {0:f2} nm (deviation={1:f2} nm)";
                    // realWvl + diff is the interpolated measured wavelength, because diff was
                    // computed as measured minus expected.
                    Driver.Main.DDK.AuditMessage(AuditLevel.Debug, String.Format(s, hoAbs[j].realWvl + hoAbs[j].diff, hoAbs[j].diff));
                }
                msg = String.Format("DAD-3000 SPEC.CAL.: realWvl={0:f2} realIdx={1:f2} minIdx={2:d} diff={3:f4} nm",
                hoAbs[j].realWvl, hoAbs[j].realIdx, hoAbs[j].minIdx, hoAbs[j].diff);
                Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
            }

            // check if measured data is not garbage
            if (!checkDist(hoAbs))
            {
                // checkDist is called with all of hoAbs, including entries not processed in this
                // run.
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_3);
                return false;
            }

            // dump all calibration params before applying any change
            if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
            {
                // The Alt_Factory parameter set is logged only when IsRS reports true; the other
                // sets are logged whenever extra debug info is on.
                if (Driver.Cfg.IsRS())
                {
                    Driver.Main.m_prop_CalibrationParam0_Alt_Factory.LogValue();
                    Driver.Main.m_prop_CalibrationParam1_Alt_Factory.LogValue();
                    Driver.Main.m_prop_CalibrationParam2_Alt_Factory.LogValue();
                }
                Driver.Main.m_prop_CalibrationParam0_Factory.LogValue();
                Driver.Main.m_prop_CalibrationParam1_Factory.LogValue();
                Driver.Main.m_prop_CalibrationParam2_Factory.LogValue();

                Driver.Main.m_prop_CalibrationParam0_Narrow_Slit.LogValue();
                Driver.Main.m_prop_CalibrationParam1_Narrow_Slit.LogValue();
                Driver.Main.m_prop_CalibrationParam2_Narrow_Slit.LogValue();
                Driver.Main.m_prop_CalibrationParam0_Wide_Slit.LogValue();
                Driver.Main.m_prop_CalibrationParam1_Wide_Slit.LogValue();
                Driver.Main.m_prop_CalibrationParam2_Wide_Slit.LogValue();

                Driver.Main.m_prop_CalibrationParam0.LogValue();
                Driver.Main.m_prop_CalibrationParam1.LogValue();
                Driver.Main.m_prop_CalibrationParam2.LogValue();
            }

            // Calculate and update CalibrationParam0 value
            {
                // Subtracting the deviation shifts the whole scale so that the measured line lands
                // on its expected wavelength. For example, a line found 0.2 nm too high lowers the
                // offset by 0.2 nm.
                double a = Driver.Main.m_prop_CalibrationParam0.Value.Value 
                    - hoAbs[0].diff;
                double b = Driver.Main.m_prop_CalibrationParam1.Value.Value;
                double c = Driver.Main.m_prop_CalibrationParam2.Value.Value;
                // Wavelength of the last diode under the new offset: 1.046529E6 is 1023², and the
                // 0.0001 factor matches the c / 10000 scaling in IdxToWvl.
                double wvl1023 = a + 1023 * b + 1.046529E6 * c * 0.0001;
                double a2;
                // The lower-end offset must not exceed 190 nm: values in 190–190.5 are clamped to
                // 190, and anything above 190.5 fails. When this branch is taken, the wvl1023
                // check below is skipped.
                if (a > 190) //Check upper limit
                {
                    if (a > 190.5)
                    {
                        Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_7);
                        return false;
                    }
                    else
                    {
                        a2 = 190;
                    }
                }
                else if (wvl1023 < 800) //Check lower limit
                {
                    // The last diode must reach at least 800 nm: values in 799.5–800 are pulled up
                    // to exactly 800, and anything below 799.5 fails.
                    if (wvl1023 < 799.5)
                    {
                        Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_8);
                        return false;
                    }
                    else
                    {
                        // Example: wvl1023 = 799.7 gives a2 = a + 0.3, which moves the whole scale
                        // up so the last diode sits at 800 nm.
                        a2 = a + 800 - wvl1023;
                    }
                }
                else
                {
                    a2 = a;
                }
                
                // Only the offset changes; CalibrationParam1 and CalibrationParam2 keep their
                // values.
                Driver.Main.SetCalibrationParam0(a2);
            }

            if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
            {
                Driver.Main.m_prop_CalibrationParam0.LogValue();
                Driver.Main.m_prop_CalibrationParam1.LogValue();
                Driver.Main.m_prop_CalibrationParam2.LogValue();
            }

            // Success message, logged only after the new offset has been set.
            Driver.Main.Device.AuditMessage(AuditLevel.Information, Resources.MSG_340_SPECCAL_COMPLETE);
            return true;
        }

        // search the intensity peak near the given wavelength and store its position
        // returns true, if the peak was found
        public bool uvdFindPeak(double atWvl)
        {
            // Locates an emission peak near atWvl and publishes its measured wavelength to
            // m_prop_Peak. It uses the same check, search, fit and interpolation chain as
            // uvdSpecCal, but it does not change any calibration parameter.
            int i;
            double maxDiff = 0.0;
            float[] result = new float[4];

            // Only entry 0 is used; the caller's wavelength replaces the one given to the
            // constructor.
            hoAbs[0] = new holmiumAbsST(727, 737, 0, 0, 656.1, 0, 0);
            hoAbs[0].realWvl = atWvl;
            // The window here is narrower than in uvdSpecCal, ±5 diodes around the predicted
            // index.
            hoAbs[0].startIdx = WvlToIdx(hoAbs[0].realWvl.Value) - 5;
            hoAbs[0].endIdx = WvlToIdx(hoAbs[0].realWvl.Value) + 5;

            if (!getSpectra())
            {
                if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                {
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, "ERROR: getSpectra failed");
                }
                return false;
            }

            // The D2 difference check covers only this one window.
            calcMaxDiff(hoAbs[0], ref maxDiff, d2Sp1, d2Sp2);

            string msg = String.Format("DAD-3000 FIND PEAK: maxDiff={0:f3}%", maxDiff * 100.0);
            Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
            // its expected, that diff. is less than e. g. 0.3%,
            // that means the measured spectrum is similar to original spectrum.

            if (maxDiff > MAX_DIFF_D2)
            {
                string s = String.Format(Resources.MSG_340_SPECCAL_ERROR, maxDiff * 100.0);
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, s);
                return false;
            }

            //search for maximum intensity on D2_2, we assume that the max intensity is what we seek
            if (!searchMaxIntensity(ref hoAbs[0], d2Sp2))
            {
                // With no qualifying maximum in the window, the method logs and returns before the
                // fit, so m_prop_Peak is not updated.
                if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                {
                    msg = String.Format("ERROR: no maximum found");
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                }
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_1);
                return false;
            }

            //Perform quadratic fit around peak Ho position (3 systems of 3 equations)
            i = calc_quad_coeff(hoAbs[0].minIdx - 1, d2Sp2[hoAbs[0].minIdx - 1],
             hoAbs[0].minIdx, d2Sp2[hoAbs[0].minIdx],
             hoAbs[0].minIdx + 1, d2Sp2[hoAbs[0].minIdx + 1], ref result);

            //check for a possible fit error which is indicated by ymin outside the index range
            if (result[3] < hoAbs[0].minIdx - 1 || result[3] > hoAbs[0].minIdx + 1 || i != 0)
            {
                // Same rejection rule as in uvdSpecCal: a nonzero return code, or a vertex outside
                // minIdx ± 1.
                if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                {
                    msg = String.Format("ERROR: parabel fit failed (ret={0})", i);
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                }
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_2);
                return (false);
            }
            //store calculated value as real center wavelength of spctrum line
            hoAbs[0].realIdx = result[3];

            //approximate wavelengths of peak via linear approximation
            double wvl1 = IdxToWvl((int)hoAbs[0].realIdx);
            // Same two-diode linear interpolation as in uvdSpecCal, based on the current
            // calibration.
            double wvl2 = IdxToWvl((int)hoAbs[0].realIdx + 1);
            double realWvl = wvl1 + (wvl2 - wvl1) * (hoAbs[0].realIdx - (int)hoAbs[0].realIdx);

            //calculate deviation from expected wavelength
            hoAbs[0].diff = realWvl - hoAbs[0].realWvl.Value;

            if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
            {
                string s = "Found line at {0:f2} nm (deviation={1:f2} nm)";
                Driver.Main.Device.AuditMessage(AuditLevel.Debug, String.Format(s, hoAbs[0].realWvl + hoAbs[0].diff, hoAbs[0].diff));
            }

            // realWvl + diff is the measured peak wavelength, not the requested one.
            Driver.Main.m_prop_Peak.Update(hoAbs[0].realWvl + hoAbs[0].diff);

            msg = String.Format("DAD-3000 FIND PEAK: realWvl={0:f2} realIdx={1:f2} minIdx={2:d} diff={3:f4} nm",
            hoAbs[0].realWvl, hoAbs[0].realIdx, hoAbs[0].minIdx, hoAbs[0].diff);
            Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);

            return true;
        }

        // return diode index for corresponding wavelength according to UVD 2014 formula
        private int WvlToIdx(double wavelengthNm)
        {
            // new coefficients
            double a = Driver.Main.m_prop_CalibrationParam0.Value.Value;
            // The same three parameters as IdxToWvl, so the two methods invert each other apart
            // from rounding.
            double b = Driver.Main.m_prop_CalibrationParam1.Value.Value;
            double c = Driver.Main.m_prop_CalibrationParam2.Value.Value / 10000.0;

            // Solves c·i² + b·i + (a - λ) = 0 with the positive root and rounds by adding 0.5
            // before the int cast. Example with a = 190, b = 0.5 and param2 = 1 (c = 0.0001), λ =
            // 656.1: the discriminant is 0.43644, the root is about 0.66063, (0.16063) / 0.0002 ≈
            // 803.15, and 803.65 truncates to 803. The formula divides by 2c, so it needs a
            // nonzero CalibrationParam2.
            int diodeIdx = (int)((-b + Math.Sqrt(b * b - 4 * (a - wavelengthNm) * c)) / (2*c) + 0.5);
            
            // border conditions
            if (diodeIdx < 0)
                diodeIdx = 0;
            if (diodeIdx >= N_DIODEN) //Instead of N_DIODEN-1 to match spectral check function
                diodeIdx = 1023;
            
            // The result is always within 0..1023 because of the clamping above.
            return diodeIdx;
        }

        private double IdxToWvl(int diodeIndex)
        {
            // Parameter 2 is stored scaled by 10000, so it is divided back here before use.
            double a = Driver.Main.m_prop_CalibrationParam0.Value.Value;
            double b = Driver.Main.m_prop_CalibrationParam1.Value.Value;
            double c = Driver.Main.m_prop_CalibrationParam2.Value.Value / 10000.0;
            // Example with a = 190, b = 0.5 and c = 0.0001 at index 803: 190 + 401.5 + 64.48 ≈
            // 655.98 nm.
            double Wln = a + b * diodeIndex + c * diodeIndex * diodeIndex;

            return Wln;
        }

        // spectral check using the 7 holmium lines (at 241.58, 279.33, 287.72, 333.91, 360.94, 418.73 and 445.82nm)
        public bool uvdSpecVal()
        {
            // Validates the wavelength scale against holmium absorption lines. It measures each
            // enabled line as a minimum of holmium-over-D2 transmission and stores the measured
            // wavelengths in the WavelengthPeakNMeasured properties. No calibration parameter is
            // changed here.
            int i, j;
            double maxDiff = 0.0;
            float[] result = new float[4];

            // Entry k holds holmium line k+1; the realWvl value passed here is replaced just below
            // by the configured theoretical wavelength.
            hoAbs[0] = new holmiumAbsST(72, 80, 0, 0, 241.58, 0, 0);
            hoAbs[1] = new holmiumAbsST(125, 133, 0, 0, 279.33, 0, 0);
            hoAbs[2] = new holmiumAbsST(138, 144, 0, 0, 287.72, 0, 0);
            hoAbs[3] = new holmiumAbsST(206, 212, 0, 0, 333.91, 0, 0);
            hoAbs[4] = new holmiumAbsST(245, 253, 0, 0, 360.94, 0, 0);
            hoAbs[5] = new holmiumAbsST(332, 340, 0, 0, 418.73, 0, 0);
            hoAbs[6] = new holmiumAbsST(374, 382, 0, 0, 445.82, 0, 0);


            // A theoretical property without a value disables that line: its window is not
            // recomputed, and it is skipped by the difference check, the fit and the property
            // update.
            hoAbs[0].realWvl = Driver.Main.m_prop_WavelengthPeak1Theoretical.Value;
            hoAbs[1].realWvl = Driver.Main.m_prop_WavelengthPeak2Theoretical.Value;
            hoAbs[2].realWvl = Driver.Main.m_prop_WavelengthPeak3Theoretical.Value;
            hoAbs[3].realWvl = Driver.Main.m_prop_WavelengthPeak4Theoretical.Value;
            hoAbs[4].realWvl = Driver.Main.m_prop_WavelengthPeak5Theoretical.Value;
            hoAbs[5].realWvl = Driver.Main.m_prop_WavelengthPeak6Theoretical.Value;
            hoAbs[6].realWvl = Driver.Main.m_prop_WavelengthPeak7Theoretical.Value;
            
            //we need to recalculate the indizes.
            //rough calibration is ok, steps are known by 0.5 nm, range +-1 nm should be OK
            for (j = 0; j < N_ABSMAX; j++)
            {
                if (hoAbs[j].realWvl.HasValue)
                {
                    // Windows are ±4 diodes around the predicted index, narrower than the D2
                    // windows because these lines sit closer together.
                    hoAbs[j].startIdx = WvlToIdx(hoAbs[j].realWvl.Value) - 4;
                    hoAbs[j].endIdx = WvlToIdx(hoAbs[j].realWvl.Value) + 4;
                }
            }

            // Dark correction must run before the transmission division below, which relies on
            // d2Sp1 being at least 1.
            if (!getSpectra())
            {
                if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                {
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, "ERROR: getSpectra failed");
                }
                return false;
            }

            for (j = 0; j < N_ABSMAX; j++)
            {
                if (hoAbs[j].realWvl.HasValue)
                {
                    // maxDiff becomes the largest relative D2 difference over all enabled windows.
                    calcMaxDiff(hoAbs[j], ref maxDiff, d2Sp1, d2Sp2);
                }
            }

            string msg = String.Format("DAD-3000 CHK.WVL.: maxDiff={0:f3}%", maxDiff * 100.0);
            Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);

            //calculate Ho transmission
            for (i = 0; i < N_DIODEN; i++)
                hoTrans[i] = (float)hoSp[i] / (float)d2Sp1[i];
            // Transmission is computed before the maxDiff rejection below, so hoTrans is refreshed
            // even when the run then fails.
            correctBackground(hoTrans);

            // its expected, that diff. is less than e. g. 0.3%,
            // that means the measured spectrum is similar to original spectrum.

            if (maxDiff > MAX_DIFF_D2)
            {
                // This path reports through the SPECVAL message resource instead of the SPECCAL
                // one that the other two methods use.
                string s = String.Format(Resources.MSG_340_SPECVAL_ERROR, maxDiff * 100.0);
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, s);
                return false;
            }

            //search for minima of transmission and perform parabel fit  for all enabled holmium absorbtions
            for (j = 0; j < N_ABSMAX; j++)
            {
                //Do it only if holmium line has been enabled
                if (hoAbs[j].realWvl.HasValue)
                {
                    // Unlike the D2 methods, the line here is a transmission minimum, found by
                    // searchMinTrans.
                    if (!searchMinTrans(ref hoAbs[j], hoTrans))
                    {
                        if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                        {
                            msg = String.Format("ERROR: no minimum found (i={0})", j);
                            Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                        }
                        Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_4);
                        return false;
                    }

                    //Perform quadratic fit around peak Ho position (3 systems of 3 equations)
                    i = calc_quad_coeff(hoAbs[j].minIdx - 1, hoTrans[hoAbs[j].minIdx - 1],
                     hoAbs[j].minIdx, hoTrans[hoAbs[j].minIdx],
                     hoAbs[j].minIdx + 1, hoTrans[hoAbs[j].minIdx + 1], ref result);

                    //check for a possible fit error which is indicated by ymin outside the index range
                    if (result[3] < hoAbs[j].minIdx - 1 || result[3] > hoAbs[j].minIdx + 1 || i != 0)
                    {
                        // A line whose fit is rejected stops the whole check, so measured
                        // properties of earlier lines are not written either.
                        if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                        {
                            msg = String.Format("ERROR: parabel fit failed (i={0}, ret={1})", j, i);
                            Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                        }
                        Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_5);
                        return (false);
                    }
                    //store calculated value as real center wavelength of spctrum line
                    hoAbs[j].realIdx = result[3];

                    //approximate wavelengths of peak via linear approximation
                    double wvl1 = IdxToWvl((int)hoAbs[j].realIdx);
                    // Same two-diode linear interpolation as in uvdSpecCal.
                    double wvl2 = IdxToWvl((int)hoAbs[j].realIdx + 1);
                    // The interpolation uses the current calibration, so a wrong scale shows up
                    // directly in diff.
                    double realWvl = wvl1 + (wvl2 - wvl1) * (hoAbs[j].realIdx - (int)hoAbs[j].realIdx);

                    //calculate deviation from expected wavelength
                    hoAbs[j].diff = realWvl - hoAbs[j].realWvl.Value;

                    if (Driver.Cfg.IsAdditionalDebugInfoConfigured())
                    {
                        string s = "Found Holmium line at {0:f2} nm (deviation={1:f2} nm)";
                        Driver.Main.Device.AuditMessage(AuditLevel.Debug, String.Format(s, hoAbs[j].realWvl + hoAbs[j].diff, hoAbs[j].diff));
                    }

                    // minIdx holds the index of the sampled transmission minimum found by
                    // searchMinTrans.
                    msg = String.Format("DAD-3000 CHK.WVL.: realWvl={0:f2} realIdx={1:f2} minIdx={2:d} diff={3:f4} nm",
                    hoAbs[j].realWvl, hoAbs[j].realIdx, hoAbs[j].minIdx, hoAbs[j].diff);
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, msg);
                }
            }

            // check if measured data is not garbage
            if (!checkDist(hoAbs))
            {
                // Reached only if checkDist fails, before any measured property is written.
                Driver.Main.Device.AuditMessage(AuditLevel.InfoMaint, Resources.MSG_340_SPECCAL_INTERNAL_ERROR_6);
                return false;
            }

            // store calculated values in properties
            if (Driver.Main.m_prop_WavelengthPeak1Theoretical.Value.HasValue)
            {
                // Each measured value is the interpolated wavelength, realWvl + diff, written only
                // for lines whose theoretical value is set.
                Driver.Main.m_prop_WavelengthPeak1Theoretical.LogValue();
                Driver.Main.m_prop_WavelengthPeak1Measured.Update(hoAbs[0].realWvl + hoAbs[0].diff);
                Driver.Main.m_prop_WavelengthPeak1Measured.LogValue();
            }
            if (Driver.Main.m_prop_WavelengthPeak2Theoretical.Value.HasValue)
            {
                Driver.Main.m_prop_WavelengthPeak2Theoretical.LogValue();
                Driver.Main.m_prop_WavelengthPeak2Measured.Update( hoAbs[1].realWvl + hoAbs[1].diff);
                Driver.Main.m_prop_WavelengthPeak2Measured.LogValue();
            }
            if (Driver.Main.m_prop_WavelengthPeak3Theoretical.Value.HasValue)
            {
                Driver.Main.m_prop_WavelengthPeak3Theoretical.LogValue();
                Driver.Main.m_prop_WavelengthPeak3Measured.Update(hoAbs[2].realWvl + hoAbs[2].diff);
                Driver.Main.m_prop_WavelengthPeak3Measured.LogValue();
            }
            if (Driver.Main.m_prop_WavelengthPeak4Theoretical.Value.HasValue)
            {
                Driver.Main.m_prop_WavelengthPeak4Theoretical.LogValue();
                Driver.Main.m_prop_WavelengthPeak4Measured.Update(hoAbs[3].realWvl + hoAbs[3].diff);
                Driver.Main.m_prop_WavelengthPeak4Measured.LogValue();
            }
            if (Driver.Main.m_prop_WavelengthPeak5Theoretical.Value.HasValue)
            {
                Driver.Main.m_prop_WavelengthPeak5Theoretical.LogValue();
                Driver.Main.m_prop_WavelengthPeak5Measured.Update(hoAbs[4].realWvl + hoAbs[4].diff);
                Driver.Main.m_prop_WavelengthPeak5Measured.LogValue();
            }
            if (Driver.Main.m_prop_WavelengthPeak6Theoretical.Value.HasValue)
            {
                Driver.Main.m_prop_WavelengthPeak6Theoretical.LogValue();
                Driver.Main.m_prop_WavelengthPeak6Measured.Update(hoAbs[5].realWvl + hoAbs[5].diff);
                Driver.Main.m_prop_WavelengthPeak6Measured.LogValue();
            }
            if (Driver.Main.m_prop_WavelengthPeak7Theoretical.Value.HasValue)
            {
                Driver.Main.m_prop_WavelengthPeak7Theoretical.LogValue();
                Driver.Main.m_prop_WavelengthPeak7Measured.Update(hoAbs[6].realWvl + hoAbs[6].diff);
                Driver.Main.m_prop_WavelengthPeak7Measured.LogValue();
            }
        
            // These per-line deviation messages are written at Debug level whether or not extra
            // debug info is configured.
            for(i = 0; i < N_ABSMAX; i++)
            {
                if (hoAbs[i].realWvl.HasValue)
                {
                    string s = String.Format("Deviation for Holmium line at {0:f2} nm = {1:f2} nm",
                        hoAbs[i].realWvl, hoAbs[i].diff);
                    Driver.Main.Device.AuditMessage(AuditLevel.Debug, s);
                }
            }

            return true;
        }
    }
}
