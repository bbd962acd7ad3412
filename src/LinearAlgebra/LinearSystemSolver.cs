namespace Rendario.LinearAlgebra
{
    /// <summary>
    /// Solves the square system A x = b and inverts A through MathNet.Numerics' LU decomposition.
    /// </summary>
    public class LinearSystemSolver
    {
        private MathNet.Numerics.LinearAlgebra.Factorization.LU<double> mLU;

        public LinearSystemSolver(Matrix A)
        {
            mLU = A.ToMathNet().LU();
        }

        public Vector Solve(Vector b)
        {
            return Vector.FromMathNet(mLU.Solve(b.ToMathNet()));
        }

        public Matrix Inverse()
        {
            return Matrix.FromMathNet(mLU.Inverse());
        }
    }
}
