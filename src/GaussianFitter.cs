/*
 * Fits y = amp·exp(-(x - mean)²/(2σ²)) + baseline to sampled data. PerformFit stores the data in
 * fields, estimates starting parameters from the data's range and weighted moments, then runs
 * Nelder-Mead twice. Throughout the searches CalculateErrorCallback scores each parameter vector
 * as a sum of squared errors through GaussianFitFunctor. Parameter vectors are ordered baseline,
 * amplitude, mean, sigma.
 */
using System;
using Rendario.NonLinearMinimizers;

namespace Rendario.LsqFitters
{
    public class GaussianFitter
    {
        private double[] _dataForFitX;
        private double[] _dataForFitY;

                
        public GaussianFitResult PerformFit(double[] dataX, double[] dataY)
        {
            // The callback reads these fields, so they must be set before any search starts.
            _dataForFitX = dataX;
            _dataForFitY = dataY;
            CalculateErrorCallback calcError = CalculateErrorCallback;
            double[] delta = { 0.001, 0.001, 0.001, 0.001 };
            double[] initialGuess = { 0.001, 0.001, 0.001, 0.001 };

            // the initial guess calculator throws a error fairly easily
            try
            {
                // Any exception here, for example from null, mismatched or empty arrays, is
                // swallowed, which leaves every guess and step at 0.001.
                initialGuess = ComputeInitialGuessForGaussian(dataX, dataY);
                // then initiailize the delta as a function of the initial guess
                for (int i = 0; i < initialGuess.Length; i++)
                {
                    // Each step is a tenth of its guess, so a zero guess, such as sigma from a
                    // single-sample peak, gives that parameter a zero step.
                    delta[i] = initialGuess[i] / 10;
                }
            }
            catch (Exception)
            {
            }
            // now call nelder mead
            SearchNelderMead nelderMead = new SearchNelderMead();
            nelderMead.Initialize(initialGuess, delta, .001, 10000, calcError);
            
            SearchStatus status = nelderMead.DoSearch();

           // now call nelder mead
            nelderMead.Initialize(status.Parameters, delta, .001, 10000, calcError);
            
            // The second search restarts from the first search's result with the same steps, and
            // only its iteration count is reported.
            status = nelderMead.DoSearch();
            // The constructor takes the baseline last, which is why Parameters[0] is the final
            // argument.
            GaussianFitFunctor f = new GaussianFitFunctor(_dataForFitX, status.Parameters[1], status.Parameters[2], status.Parameters[3], status.Parameters[0]);

            GaussianFitResult gaussFitResult = new GaussianFitResult();
            gaussFitResult.NumIterations = status.NumberOfIterations;
            gaussFitResult.Ynot = status.Parameters[0];
            gaussFitResult.Amp = status.Parameters[1];
            gaussFitResult.Mean = status.Parameters[2];
            gaussFitResult.Sigma = status.Parameters[3];
            gaussFitResult.R2A = LsqError.GetR2A(f, _dataForFitY);
            return gaussFitResult;
        }


        public static double Gaussian(double x, double yo, double amp, double mean, double sigma)
        {
            // A zero sigma returns the baseline instead of dividing by zero. For example, x = mean
            // gives amp + yo, and x one sigma away gives amp·e^-0.5 + yo.
            if (sigma == 0)
            {
                return yo;
            }
            double inner = ((x - mean) * (x - mean)) / (2 * sigma * sigma);

            double y = amp * System.Math.Exp(-inner) + yo;
            return y;
        }

        public static double[] Gaussian(double[] x, double yo, double amp, double mean, double sigma)
        {
            int len = x.Length;
            double[] y = new double[len];
            for (int i = 0; i < len; i++)
            {
                y[i] = Gaussian(x[i], yo, amp, mean, sigma);
            }

            return y;
        }

        private void CalculateErrorCallback(double[] parameters, out double sseError, out bool cancelRequest)
        {
            cancelRequest = false;
            sseError = LsqError.GetSSE(new GaussianFitFunctor(_dataForFitX, parameters[1], parameters[2], parameters[3], parameters[0]), _dataForFitY);
        }

        private static double[] ComputeInitialGuessForGaussian(double[] x, double[] y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }

            if (y == null)
            {
                throw new ArgumentNullException("y");
            }

            if (x.Length != y.Length)
            {
                throw new ArgumentException("Data arrays must be of the same length");
            }
            int arraySize = x.Length;

            double yo, max;
            yo = max = y[0];
            for (int i = 0; i < arraySize; i++)
            {
                if (yo > y[i])
                {
                    yo = y[i];
                }

                if (max < y[i])
                {
                    max = y[i];
                }
            }
            // The baseline is the minimum y and the amplitude is the range. For example, y = {1,
            // 3, 3, 1} gives yo = 1 and amp = 2.
            double amp = max - yo;

            double[] yo_sub = new double[arraySize];

            for (int i = 0; i < arraySize; i++)
            {
                yo_sub[i] = y[i] - yo;
            }

            double denominator = 0;
            // This sum only scales the weights, and dividing by denominator2 later cancels it. Its
            // value matters only in being nonzero, hence the fallback to 1.
            for (int i = 0; i < arraySize - 1; i++)
            {
                double numerator = (x[i + 1] - x[i]) * (yo_sub[i] + yo_sub[i + 1] / 2);
                denominator += numerator;
            }
            if (denominator == 0)
            {
                denominator = 1;
            }
            double[] yo_final = new double[arraySize];
            for (int i = 0; i < arraySize; i++)
            {
                yo_final[i] = yo_sub[i] / denominator;
            }

            double denominator2 = 0;
            for (int i = 0; i < arraySize; i++)
            {
                denominator2 += yo_final[i];
            }
            if (denominator2 == 0)
            {
                denominator2 = 1;
            }

            // The mean and variance are weighted by the baseline-subtracted y. For example, x =
            // {0, 1, 2, 3} with y = {1, 3, 3, 1} gives weights {0, .5, .5, 0}, mean 1.5, variance
            // 0.25 and sigma 0.5.
            double meanAvg = 0;
            for (int i = 0; i < arraySize; i++)
            {
                meanAvg += x[i] * yo_final[i] / denominator2;
            }

            double varSqr = 0;
            for (int i = 0; i < arraySize; i++)
            {
                varSqr += yo_final[i] * (x[i] - meanAvg) * (x[i] - meanAvg);
            }

            double sigma = System.Math.Sqrt(varSqr / denominator2);

            double[] initialGuess = { yo, amp, meanAvg, sigma };

            return initialGuess;
        }

    }
}
