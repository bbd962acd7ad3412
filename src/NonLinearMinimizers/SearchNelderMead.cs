using System;

namespace Rendario.NonLinearMinimizers
{
    /// <summary>
    /// Nelder-Mead simplex search for the parameters that minimise a callback's error. The start
    /// simplex is the initial guess plus one vertex per parameter, offset by that parameter's
    /// delta. The search stops when the vertices' errors agree within the relative tolerance, at
    /// the iteration limit, or when the callback asks to cancel; it returns the best point found.
    /// </summary>
    public class SearchNelderMead
    {
        private double[] mInitialGuess;
        private double[] mDelta;
        private double mTolerance;
        private int mMaxIterations;
        private CalculateErrorCallback mCallback;

        private bool mCancelled;
        private double[] mBestPoint;
        private double mBestError;

        public void Initialize(double[] initialGuess, double[] delta, double tolerance, int maxIterations, CalculateErrorCallback callback)
        {
            mInitialGuess = (double[])initialGuess.Clone();
            mDelta = (double[])delta.Clone();
            mTolerance = tolerance;
            mMaxIterations = maxIterations;
            mCallback = callback;
        }

        public SearchStatus DoSearch()
        {
            int n = mInitialGuess.Length;
            mCancelled = false;
            mBestPoint = mInitialGuess;
            mBestError = double.PositiveInfinity;

            double[][] simplex = new double[n + 1][];
            double[] errors = new double[n + 1];
            for (int i = 0; i <= n; i++)
            {
                simplex[i] = (double[])mInitialGuess.Clone();
                if (i > 0)
                {
                    simplex[i][i - 1] += mDelta[i - 1];
                }
                errors[i] = Evaluate(simplex[i]);
            }

            int iterations = 0;
            while (!mCancelled && iterations < mMaxIterations)
            {
                // best, worst and second worst vertices
                int best = 0, worst = 0;
                for (int i = 1; i <= n; i++)
                {
                    if (errors[i] < errors[best])
                    {
                        best = i;
                    }
                    if (errors[i] > errors[worst])
                    {
                        worst = i;
                    }
                }
                int secondWorst = best;
                for (int i = 0; i <= n; i++)
                {
                    if (i != worst && errors[i] > errors[secondWorst])
                    {
                        secondWorst = i;
                    }
                }

                if (Math.Abs(errors[worst] - errors[best]) <= mTolerance * (Math.Abs(errors[worst]) + Math.Abs(errors[best])) / 2)
                {
                    break;
                }
                iterations++;

                double[] centroid = new double[n];
                for (int i = 0; i <= n; i++)
                {
                    if (i != worst)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            centroid[j] += simplex[i][j] / n;
                        }
                    }
                }

                double[] reflected = Move(centroid, simplex[worst], -1);
                double reflectedError = Evaluate(reflected);
                if (reflectedError < errors[best])
                {
                    double[] expanded = Move(centroid, simplex[worst], -2);
                    double expandedError = Evaluate(expanded);
                    if (expandedError < reflectedError)
                    {
                        simplex[worst] = expanded;
                        errors[worst] = expandedError;
                    }
                    else
                    {
                        simplex[worst] = reflected;
                        errors[worst] = reflectedError;
                    }
                }
                else if (reflectedError < errors[secondWorst])
                {
                    simplex[worst] = reflected;
                    errors[worst] = reflectedError;
                }
                else
                {
                    // contract towards the better of the reflected and the worst point
                    bool outside = reflectedError < errors[worst];
                    double[] contracted = Move(centroid, simplex[worst], outside ? -0.5 : 0.5);
                    double contractedError = Evaluate(contracted);
                    if (contractedError < Math.Min(reflectedError, errors[worst]))
                    {
                        simplex[worst] = contracted;
                        errors[worst] = contractedError;
                    }
                    else
                    {
                        // shrink every vertex halfway towards the best one
                        for (int i = 0; i <= n; i++)
                        {
                            if (i != best)
                            {
                                simplex[i] = Move(simplex[best], simplex[i], 0.5);
                                errors[i] = Evaluate(simplex[i]);
                            }
                        }
                    }
                }
            }

            SearchStatus status = new SearchStatus();
            status.Parameters = (double[])mBestPoint.Clone();
            status.NumberOfIterations = iterations;
            return status;
        }

        /// <summary>
        /// Returns from + factor * (to - from).
        /// </summary>
        private static double[] Move(double[] from, double[] to, double factor)
        {
            double[] point = new double[from.Length];
            for (int j = 0; j < from.Length; j++)
            {
                point[j] = from[j] + factor * (to[j] - from[j]);
            }
            return point;
        }

        /// <summary>
        /// Calls back for the error at a point, keeping the best point seen and any cancel request.
        /// Once cancelled it calls back no more, and the point counts as infinitely bad.
        /// </summary>
        private double Evaluate(double[] point)
        {
            if (mCancelled)
            {
                return double.PositiveInfinity;
            }
            double error;
            bool cancelRequest;
            mCallback(point, out error, out cancelRequest);
            if (error < mBestError)
            {
                mBestError = error;
                mBestPoint = point;
            }
            mCancelled = cancelRequest;
            return error;
        }
    }
}
