namespace Rendario.LinearAlgebra
{
    /// <summary>
    /// A dense matrix stored by rows; m[i] is row i itself, so m[i][j] = v writes into the matrix.
    /// </summary>
    public class Matrix
    {
        private double[][] mRows;
        private int mColumns;

        /// <summary>
        /// Makes a rows x columns matrix of zeros.
        /// </summary>
        public Matrix(int rows, int columns)
        {
            mColumns = columns;
            mRows = new double[rows][];
            for (int i = 0; i < rows; i++)
            {
                mRows[i] = new double[columns];
            }
        }

        public double[] this[int row]
        {
            get { return mRows[row]; }
        }

        public int Columns()
        {
            return mColumns;
        }

        public Matrix Transpose()
        {
            Matrix t = new Matrix(mColumns, mRows.Length);
            for (int i = 0; i < mRows.Length; i++)
            {
                for (int j = 0; j < mColumns; j++)
                {
                    t[j][i] = mRows[i][j];
                }
            }
            return t;
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return FromMathNet(a.ToMathNet() * b.ToMathNet());
        }

        /// <summary>
        /// Copies the matrix into a MathNet.Numerics dense matrix, which does the heavy numerics.
        /// </summary>
        internal MathNet.Numerics.LinearAlgebra.Matrix<double> ToMathNet()
        {
            return MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(mRows.Length, mColumns, (i, j) => mRows[i][j]);
        }

        internal static Matrix FromMathNet(MathNet.Numerics.LinearAlgebra.Matrix<double> m)
        {
            Matrix result = new Matrix(m.RowCount, m.ColumnCount);
            for (int i = 0; i < m.RowCount; i++)
            {
                for (int j = 0; j < m.ColumnCount; j++)
                {
                    result[i][j] = m[i, j];
                }
            }
            return result;
        }
    }
}
