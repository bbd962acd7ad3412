/*
 * Holds one Gaussian fit: baseline, amplitude, mean, sigma, iteration count and R2A score.
 */
namespace Rendario.LsqFitters
{
    public class GaussianFitResult
    {
        public int NumIterations;
        public double Ynot;
        public double Amp;
        public double Mean;
        public double Sigma;
        public double R2A;
    }
}
