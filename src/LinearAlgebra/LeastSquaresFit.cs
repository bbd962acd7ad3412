namespace Rendario.LinearAlgebra
{
    /// <summary>
    /// Solves an over-determined A x = b in the least-squares sense through MathNet.Numerics' QR
    /// decomposition.
    /// </summary>
    public class LeastSquaresFit
    {
        private MathNet.Numerics.LinearAlgebra.Factorization.QR<double> mQR;

        public LeastSquaresFit(Matrix A)
        {
            mQR = A.ToMathNet().QR();
        }

        public Vector Solve(Vector b)
        {
            return Vector.FromMathNet(mQR.Solve(b.ToMathNet()));
        }
    }
}
