using System;
using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS.Common
{
    /// <summary>
    /// Class used for regression computation
    /// </summary>
    public class DataRegression
    {
        /// <summary>
        /// Generates initial matrix. 
        /// </summary>
        /// <param name="iInit">Initial value of every element</param>
        /// <param name="iXDim">X dimension of matrix</param>
        /// <param name="iYDim">Y dimension of matrix</param>
        /// <returns>Initial matrix</returns>
        private static double[,] Table(int iInit, int iXDim, int iYDim) 
        {
            // Returns a new XDim by YDim array with every element set to iInit; callers pass 0, so
            // the result is a zero matrix.
            double[,] dblMatrix = new double[iXDim, iYDim];

            for (int i = 0; i < iXDim; i++)
            {
                for (int j = 0; j < iYDim; j++)
                {
                    dblMatrix[i, j] = iInit;                    
                }
            }
            
            return dblMatrix; 
        }

        /// <summary>
        /// Performs forward substitution using Gaussian elimination
        /// </summary>
        /// <param name="A">The lower triangular matrix</param>
        /// <param name="B">Right-hand side vector</param>
        /// <returns>Solution vector</returns>
        private static double[] ForeSub(double[,] A, double[] B)
        {
            // M comes from B, so A must be at least M by M and have a nonzero diagonal, or a
            // division yields infinity or NaN.
            int M = B.Length;
            double[] y = new double[B.Length];
            for (int i = 0; i < M; i++)
            {
                y[i] = 0;
            }

            // The last entry is set ahead of the loop, but the loop recomputes every y[i] in order
            // from 0 to M-1, so this value is always overwritten.
            y[M - 1] = B[M - 1] / A[M - 1, M - 1];
            for (int i = 0; i < M; i++)
            {
                double dblSum = 0;
                for (int k = 0; k < i; k++)
                {
                    dblSum = dblSum + A[i, k] * y[k];
                }
                // Each y[i] depends only on y[0]..y[i-1], which the ascending loop has already
                // filled.
                y[i] = (B[i] - dblSum) / A[i, i];
            }
            return y;
        }

        /// <summary>
        /// Performs backward substitution using Gaussian elimination
        /// </summary>
        /// <param name="A">Upper triangular matrix</param>
        /// <param name="B">Right-hand side vector</param>
        /// <returns>Solution vector</returns>
        private static double[] BackSub(double[,] A, double[] B)
        {
            int M = B.Length;
            double[] y = new double[M];
            for (int i = 0; i < M; i++)
            {
                y[i] = 0;
            }
            // The descending loop starts at M-1 and writes this entry again with an empty sum, so
            // both values are the same.
            y[M - 1] = B[M - 1] / A[M - 1, M - 1];
            for (int i = M-1; i >= 0; i--)
            {
                double dblSum = 0;
                // Only entries above the diagonal are read, and they are already final because i
                // runs downwards.
                for (int k = i + 1; k < M; k++)
                {
                    dblSum = dblSum + A[i, k] * y[k];
                }
                y[i] = (B[i] - dblSum) / A[i, i];
            }
            return y;
        }

        /// <summary>
        /// Function is used for finding transpose matrix of given matrix. 
        /// </summary>
        /// <param name="A">The given matrix</param>
        /// <returns>The transposed matrix</returns>
        public static double[,] Transpose(double[,] A)
        {
            int M = A.GetLength(0);
            int N = A.GetLength(1);

            double[,] dblT = new double[N,M];
            for (int i = 0; i < M; i++)
            {
                for (int j = 0; j < N; j++)
                {
                    // Element [i, j] moves to [j, i], so an M by N input gives an N by M result.
                    dblT[j, i] = A[i, j];
                }
            }

            return dblT;
        }
        
        /// <summary>
        /// Performs Cholesky method for matrix factorization. 
        /// </summary>
        /// <param name="A">The given matrix</param>
        /// <param name="L">The lower triangular matrix</param>
        /// <param name="U">The upper triangular matrix</param>
        private static void CholeskyFactorization(double[,] A,
                                                  out double[,] L, out double[,] U)
        {
            int M = A.GetLength(0);
            int N = A.GetLength(1);

            // L has A's shape, and only the lower triangle is written, so the upper part stays
            // zero for Transpose to produce U.
            L = Table(0, M, N);

            for (int i = 0; i < M; i++)
            {
                double temp1 = 0;
                for (int k = 0; k < i; k++)
                {
                    temp1 += L[i, k] * L[i, k];
                }
                // A pivot that would be zero or negative (A not positive definite) is clamped to 0
                // instead of taking the square root of a negative number; the divisions by L[i, i]
                // in the next loop then give infinity or NaN.
                L[i, i] = (A[i, i] - temp1) <= 0 ? 0 : Math.Sqrt(A[i, i] - temp1);
                for (int j = i + 1; j < M; j++)
                {
                    double temp2 = 0;
                    for (int k = 0; k < i; k++)
                    {
                        temp2 += L[j, k] * L[i, k];
                    }
                    // Column i below the diagonal is filled from columns 0..i-1, so columns must
                    // be finished strictly left to right.
                    L[j, i] = (A[j, i] - temp2) / L[i, i];
                }
            }

            // For A = L*L^T, the upper factor is the transpose, so the solve is L*y = b and then
            // U*x = y.
            U = Transpose(L);

            return;
        }

        /// <summary>
        /// Computes a weighted least-squares polynomial fit
        /// </summary>
        /// <param name="arrx">X coordinates</param>
        /// <param name="arrY">Y coordinates</param>
        /// <param name="arrW">Weight</param>
        /// <param name="bThroughOrigin">True if the fit is to be forced through origin</param>
        /// <param name="order">Order of fit</param>
        /// <returns>Coefficients of fit</returns>
        public static double[] PolynomialFit(double[] arrx, double[] arrY, double[] arrW, bool bThroughOrigin, int order)
        {
            // Missing weights, or weights of the wrong length, are replaced by a full array: given
            // entries are kept, and the rest default to 1.
            if (arrW == null || arrW.Length != arrx.Length)
            {
                double[] temp = arrW;
                arrW = new double[arrx.Length];
                for (int i = 0; i < arrx.Length; i++)
                {
                    arrW[i] = temp == null || temp.Length <= i ? 1 : temp[i];
                }
            }
            // Normal-equation matrix of size (order+1) by (order+1): A[i, j] is a sum over
            // x^(i+j), and b[i] is a weighted sum over x^i * y.
            double[,] A = Table(0, order + 1, order + 1);
            double[] b = new double[order + 1];

            for (int i = 0; i < order + 1; i++)
            {
                for (int j = 0; j < order + 1; j++)
                {
                    double dblFit = 0;
                    if (i == j)
                    {
                        for (int k = 0; k < arrx.Length; k++)
                        {
                            dblFit += arrW[k] * Math.Pow(arrx[k], i + j);
                        }
                    }
                    else
                    {
                        for (int k = 0; k < arrx.Length; k++)
                        {
                            dblFit = dblFit + arrW[k] * Math.Pow(arrx[k], i + j);
                        }
                    }

                    A[i, j] = dblFit;
                }
            }

            for (int i = 0; i < order + 1; i++)
            {
                double dblFit = 0;
                for (int k = 0; k < arrx.Length; k++)
                {
                    dblFit += arrW[k] * Math.Pow(arrx[k], i) * arrY[k];
                }
                b[i] = dblFit;
            }

            if (bThroughOrigin)
            {
                // Through the origin, row and column 0 (the constant term) are dropped.
                double[,] A1 = Table(0, order, order);
                for (int j = 1; j <= order; j++)
                {
                    for (int k = 1; k <= order; k++)
                    {
                        A1[j - 1, k - 1] = A[j, k];
                    }
                }
                double[] b1 = new double[order];
                for (int j = 1; j <= order; j++)
                {
                    b1[j - 1] = b[j];
                }

                A = A1;
                b = b1;
            }

            double[,] L = null;
            double[,] U = null;

            // Cholesky Factorization
            CholeskyFactorization(A, out L, out U);

            // Forward substitution
            double[] y = ForeSub(L, b);

            // Backward substitution
            double[] x = BackSub(U, y);

            if (bThroughOrigin)
            {
                double[] x2 = new double[order + 1];
                for (int j = 1; j <= order; j++)
                {
                    x2[j] = x[j - 1];
                }
                x2[0] = 0;
                x = x2;
            }

            return x;
        }

        /// <summary>
        /// Computes a weighted least-squares straight line fit
        /// </summary>
        /// <param name="arrX">Array of x-values</param>
        /// <param name="arrY">Array of y-values</param>
        /// <param name="arrW">Array of weights</param>
        /// <param name="bThroughOrigin">true if the straight line is to be forced through origin</param>
        /// <returns>Y-intercept and slope</returns>
        public static double[] LinearFit(double[] arrX, double[] arrY, double[] arrW, bool bThroughOrigin)
        {
            //
            //  calculate the slope a of the straight line y = ax + b which best fits the observations (x1, y1) .. (xn, yn)
            //
            //                                (w1*(y1 - ya)(x1 - xa)) + ... + (wn*(yn - ya)(xn - xa))
            //	 a								 _____________________________________________________	      
            //					  (w1*(x1 - xa)^2) + ... + (wn*(xn - xa)^2)
            //
            double dblSlope = 0;
            double nYIntercept = 0;
            // Null, empty or length-mismatched x/y arrays return {0, 0} without fitting.
            if (arrX != null && arrY != null && arrX.Length > 0 && arrY.Length == arrX.Length)
            {
                if (arrW == null || arrW.Length != arrX.Length)
                {
                    double[] temp = arrW;
                    arrW = new double[arrX.Length];
                    for (int i = 0; i < arrX.Length; i++)
                    {
                        arrW[i] = temp == null || temp.Length <= i ? 1 : temp[i];
                    }
                }
                // xa and ya stay 0 through the origin, so the sums below become sum(w*x*y) /
                // sum(w*x^2) and the intercept stays 0.
                double xa = 0, ya = 0, xy = 0, x2 = 0, w = 0;
                if (!bThroughOrigin)
                {
                    //calculate the weighted means of x and y
                    for (int i = 0; i < arrX.Length; i++)
                    {
                        xa += arrW[i] * arrX[i];
                        ya += arrW[i] * arrY[i];
                        w += arrW[i];
                    }
                    // The means are weighted like the sums that follow.
                    xa /= w;
                    ya /= w;
                }
                for (int i = 0; i < arrX.Length; i++)
                {
                    xy += arrW[i] * (arrY[i] - ya) * (arrX[i] - xa);
                    x2 += arrW[i] * Math.Pow(arrX[i] - xa, 2);
                }
                // find the slope and y-intercept of the linear fit
                dblSlope = xy / x2;
                if (!bThroughOrigin)
                {
                    nYIntercept = ya - dblSlope * xa;
                }
            }
            return new double[] { nYIntercept, dblSlope };
        }

        /// <summary>
        /// Finds the roots of a polynomial of at most third degree
        /// </summary>
        /// <param name="arrEq">Coefficients, starting with the constant term</param>
        /// <returns>The roots found, or null if there is no solution</returns>
        public static double[] FindRationalPolynomialRoots(double[] arrEq)
        {
            /*
            arrEq[3]*x^3 + arrEq[2]*x^2 + arrEq[1]*x + arrEq[0] = 0
            */
            double[] arrResult = null;
            if (arrEq.Length >= 4 && arrEq[3] != 0) //Cubic
            {
                // A zero constant term factors out x = 0, leaving a quadratic in arrEq[1..3].
                if (arrEq[0] == 0)
                {
                    //second degree
                    double[] arrTemp = FindRationalPolynomialRoots(new double[] { arrEq[1], arrEq[2], arrEq[3] });
                    if (arrTemp != null)
                    {
                        arrResult = new double[] { 0, arrTemp[0], arrTemp[1] };
                    }
                    else
                    {
                        // A quadratic with no real roots still returns a single 0 root, the one
                        // from the factored x.
                        arrResult = new double[1];
                    }
                }
                else
                {
                    // The cubic is divided by its leading coefficient, giving monic x^3 + a3*x^2 +
                    // a2*x + a1.
                    double a3 = arrEq[2] / arrEq[3];
                    double a2 = arrEq[1] / arrEq[3];
                    double a1 = arrEq[0] / arrEq[3];

                    double p, q, D;
                    p = ((3.0 * a2) - (a3 * a3)) / 9.0;
                    q = (-27.0 * a1) + a3 * (9.0 * a2 - 2.0 * (a3 * a3));
                    q /= 54.0;

                    // D is the discriminant of the depressed cubic: D > 0 gives one real root, D =
                    // 0 a repeated root, and D < 0 three distinct real roots.
                    D = p * p * p + q * q;
                    double dblAngle;
                    double dblAlpha;
                    double a = a3 / 3.0;
                    if (D > 0)
                    {
                        // For a single real root, Cardano's formula adds the real cube roots of q +
                        // sqrt(D) and q - sqrt(D), signs kept, to the shift -a3/3.
                        double s = q + Math.Sqrt(D), t = q - Math.Sqrt(D);
                        arrResult = new double[] { -a + (s < 0 ? -Math.Pow(-s, 1.0 / 3.0) : Math.Pow(s, 1.0 / 3.0)) + (t < 0 ? -Math.Pow(-t, 1.0 / 3.0) : Math.Pow(t, 1.0 / 3.0)) };
                    }
                    else if (D == 0)
                    {
                        // Real cube root, with the sign kept, because Math.Pow returns NaN for a
                        // negative base with a fractional exponent.
                        double alpha = q < 0 ? -Math.Pow(-q, 1.0 / 3.0) : Math.Pow(q, 1.0 / 3.0);
                        arrResult = new double[] { -a + 2.0 * alpha, -(alpha + a) };
                    }
                    else
                    {
                        p = -p;
                        dblAngle = p * p * p;
                        // p was negated, so p^3 > 0 here and q / sqrt(p^3) lies in [-1, 1] unless
                        // rounding pushes it just outside, in which case Acos returns NaN.
                        dblAngle = Math.Acos((q) / Math.Sqrt(dblAngle));
                        dblAlpha = Math.Sqrt(p) * 2.0;

                        arrResult = new double[]
                                        {
                                            -a + dblAlpha*Math.Cos(dblAngle/3.0), -a + dblAlpha*Math.Cos((dblAngle + 2*Math.PI)/3.0),
                                            -a + dblAlpha*Math.Cos((dblAngle + 4*Math.PI)/3.0)
                                        };
                    }
                }
            }
            else if (arrEq.Length >= 3 && arrEq[2] != 0) //Quadratic
            {
                double dblTemp = Math.Pow(arrEq[1], 2) - 4 * arrEq[2] * arrEq[0];
                // A negative discriminant leaves the result null, which means no real roots.
                if (dblTemp >= 0)
                {
                    dblTemp = Math.Sqrt(dblTemp);
                    arrResult = new double[]
                                    {
                                        (-arrEq[1] + dblTemp)/(2*arrEq[2]),
                                        (-arrEq[1] - dblTemp)/(2*arrEq[2])
                                    };
                }
            }
            else if (arrEq.Length >= 2 && arrEq[1] != 0) //Linear
            {
                arrResult = new double[] { -arrEq[0] / arrEq[1] };
            }
            else if (arrEq.Length >= 1)// Constant
            {
                // A constant or all-zero polynomial returns its constant as the only entry, not a
                // root; an empty array returns null.
                arrResult = new double[] { arrEq[0] };
            }
            return arrResult;
        }
        public DataRegression()
        {
        }
    }
}
