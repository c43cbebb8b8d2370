using Norrato.TOFDS.Common;
using Xunit;

namespace TimeOfFlight.Tests
{
    public class DataRegressionTests
    {
        [Fact]
        public void A_cubic_with_one_real_root_returns_that_root()
        {
            // (x - 2)(x^2 + 1) = x^3 - 2x^2 + x - 2, constant term first
            double[] roots = DataRegression.FindRationalPolynomialRoots(new double[] { -2, 1, -2, 1 });
            Assert.Single(roots);
            Assert.Equal(2.0, roots[0], 9);
        }

        [Fact]
        public void A_weighted_straight_line_fit_uses_weighted_means()
        {
            // the same weighted least-squares line as PolynomialFit of order 1
            double[] line = DataRegression.LinearFit(new double[] { 1, 2, 3, 4, 5, 6 }, new double[] { 2.1, 3.9, 6.2, 7.8, 10.1, 12.2 }, new double[] { 1, 1, 1, 1, 1, 10 }, false);
            Assert.Equal(-0.0725, line[0], 6);
            Assert.Equal(2.0425, line[1], 6);
        }
    }
}
