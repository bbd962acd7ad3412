using Rendario.NonLinearMinimizers;
using Xunit;

namespace Rendario.LsqFitters.Tests
{
    public class SearchNelderMeadTests
    {
        private int mCalls;

        private void Rosenbrock(double[] p, out double error, out bool cancelRequest)
        {
            mCalls++;
            error = (1 - p[0]) * (1 - p[0]) + 100 * (p[1] - p[0] * p[0]) * (p[1] - p[0] * p[0]);
            cancelRequest = false;
        }

        [Fact]
        public void StopsAtConvergenceIterationLimitOrCancel()
        {
            SearchNelderMead search = new SearchNelderMead();

            search.Initialize(new double[] { -1.2, 1 }, new double[] { 0.1, 0.1 }, 1e-12, 10000, Rosenbrock);
            SearchStatus converged = search.DoSearch();
            Assert.Equal(1, converged.Parameters[0], 3);
            Assert.Equal(1, converged.Parameters[1], 3);
            Assert.InRange(converged.NumberOfIterations, 1, 9999);

            search.Initialize(new double[] { -1.2, 1 }, new double[] { 0.1, 0.1 }, 1e-12, 5, Rosenbrock);
            SearchStatus limited = search.DoSearch();
            Assert.Equal(5, limited.NumberOfIterations);
            double error;
            bool cancel;
            Rosenbrock(limited.Parameters, out error, out cancel);
            Assert.True(error < 24.2);

            mCalls = 0;
            search.Initialize(new double[] { -1.2, 1 }, new double[] { 0.1, 0.1 }, 1e-12, 10000, (double[] p, out double e, out bool c) =>
            {
                Rosenbrock(p, out e, out c);
                c = mCalls >= 10;
            });
            search.DoSearch();
            Assert.Equal(10, mCalls);
        }
    }
}
