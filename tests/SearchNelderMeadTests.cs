/*
 * Runs the Nelder-Mead search on the Rosenbrock function from (−1.2, 1) and checks each way it
 * stops: convergence near the minimum at (1, 1), the iteration limit, and cancellation by the
 * callback.
 */
using Rendario.NonLinearMinimizers;
using Xunit;

namespace Rendario.LsqFitters.Tests
{
    public class SearchNelderMeadTests
    {
        private int mCalls;
        private double mLeastError = double.MaxValue;

        private void Rosenbrock(double[] p, out double error, out bool cancelRequest)
        {
            mCalls++;
            error = (1 - p[0]) * (1 - p[0]) + 100 * (p[1] - p[0] * p[0]) * (p[1] - p[0] * p[0]);
            mLeastError = System.Math.Min(mLeastError, error);
            cancelRequest = false;
        }

        [Fact]
        public void StopsAtConvergenceIterationLimitOrCancel()
        {
            SearchNelderMead search = new SearchNelderMead();
            double[] start = { -1.2, 1 };
            double[] delta = { 0.1, 0.1 };
            double error;
            bool cancel;

            search.Initialize(start, delta, 1e-12, 10000, Rosenbrock);
            SearchStatus converged = search.DoSearch();
            Assert.Equal(1, converged.Parameters[0], 3);
            Assert.Equal(1, converged.Parameters[1], 3);
            // A count of at least one iteration but below the 10000 limit means the search stopped
            // on the tolerance.
            Assert.InRange(converged.NumberOfIterations, 1, 9999);

            search.Initialize(start, delta, 1e-12, 5, Rosenbrock);
            Assert.Equal(5, search.DoSearch().NumberOfIterations);

            // a cancelled search returns the best point it evaluated
            mCalls = 0;
            mLeastError = double.MaxValue;
            search.Initialize(start, delta, 1e-12, 10000, (double[] p, out double e, out bool c) =>
            {
                Rosenbrock(p, out e, out c);
                // The thirteenth call requests cancellation. Evaluate makes no further calls after
                // that, so the count stays at 13.
                c = mCalls >= 13;
            });
            SearchStatus cancelled = search.DoSearch();
            Assert.Equal(13, mCalls);
            double leastSeen = mLeastError;
            // Evaluating the returned parameters again must give exactly the least error seen,
            // because the search returns the best point it evaluated.
            Rosenbrock(cancelled.Parameters, out error, out cancel);
            Assert.Equal(leastSeen, error);
        }
    }
}
