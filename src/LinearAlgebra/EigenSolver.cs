using System;

namespace Rendario.LinearAlgebra
{
    /// <summary>
    /// Eigen decomposition of a general (non-symmetric) square matrix through MathNet.Numerics'
    /// Evd. The values are ordered largest real part first and the eigenvector columns with them;
    /// each column is scaled to unit length with its first entry not negative, so that fits of
    /// the same shape give the same vector.
    /// </summary>
    public class EigenSolver
    {
        private Vector mEigenValues;
        private Matrix mEigenVectors;

        public EigenSolver(Matrix A)
        {
            MathNet.Numerics.LinearAlgebra.Factorization.Evd<double> evd = A.ToMathNet().Evd();
            int n = evd.EigenValues.Count;
            int[] order = new int[n];
            double[] keys = new double[n];
            for (int i = 0; i < n; i++)
            {
                order[i] = i;
                keys[i] = -evd.EigenValues[i].Real;
            }
            Array.Sort(keys, order);

            mEigenValues = new Vector(n);
            mEigenVectors = new Matrix(n, n);
            for (int k = 0; k < n; k++)
            {
                MathNet.Numerics.LinearAlgebra.Vector<double> column = evd.EigenVectors.Column(order[k]);
                double norm = column.L2Norm();
                double scale = (norm == 0 ? 1 : 1 / norm) * (column[0] < 0 ? -1 : 1);
                mEigenValues[k] = evd.EigenValues[order[k]].Real;
                for (int i = 0; i < n; i++)
                {
                    mEigenVectors[i][k] = column[i] * scale;
                }
            }
        }

        public Vector GetRealEigenValues()
        {
            return mEigenValues;
        }

        public Matrix GetEigenVectors()
        {
            return mEigenVectors;
        }
    }
}
