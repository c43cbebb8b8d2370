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
    }
}
