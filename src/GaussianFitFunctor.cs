/*
 * Supplies, for each data index, the Gaussian model value at that x, so the LsqError helpers can
 * compare it with the measured y values.
 */
using Rendario.LinearAlgebra;

namespace Rendario.LsqFitters
{
    public class GaussianFitFunctor : IFunctor 
    {
        private double[] x;
        private double a;
        private double m;
        private double s;
        private double y;

        /// <summary>
        /// The baseline, yNot, comes last here but second in GaussianFitter.Gaussian.
        /// </summary>
        public GaussianFitFunctor(double[] xdata, double amp , double mean , double sigma, double yNot)
        {
            x = xdata;
            a = amp;
            m = mean;
            s = sigma;
            y = yNot;
        }

        #region IFunctor Members

        public double getEstimatedValue(int index)
        {
            return GaussianFitter.Gaussian(x[index], y, a, m, s);
        }

        #endregion
    }
}
