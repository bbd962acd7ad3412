/*
 * Checks that the Gaussian fit recovers the offset, amplitude, mean and sigma of forty-one
 * noise-free samples to two decimals, with R2A above 0.9999.
 */
using Rendario.LsqFitters;
using Xunit;

namespace Rendario.LsqFitters.Tests
{
    public class GaussianFitterTests
    {
        [Fact]
        public void PerformFitRecoversTheGaussian()
        {
            // x runs from 0 to 10 in steps of 0.25, so the mean 5 falls on sample 20, the middle
            // one.
            double[] x = new double[41];
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = i * 0.25;
            }
            double[] y = GaussianFitter.Gaussian(x, 2, 10, 5, 1.5);

            GaussianFitResult result = new GaussianFitter().PerformFit(x, y);

            Assert.Equal(2, result.Ynot, 2);
            Assert.Equal(10, result.Amp, 2);
            Assert.Equal(5, result.Mean, 2);
            Assert.Equal(1.5, result.Sigma, 2);
            Assert.True(result.R2A > 0.9999);
        }
    }
}
