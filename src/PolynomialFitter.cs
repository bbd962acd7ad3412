/*
 * Fits a polynomial of a given degree to points by passing a matrix of powers of x to
 * LeastSquaresFit, returning coefficients from the highest power down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rendario.LinearAlgebra;

namespace Rendario.LsqFitters
{
    public class PolynomialFitter
    {
        public double[] FitThePolynomial(List<Point> data, int degree)
        {
            List<PointF> floatData = new List<PointF>(data.Count);
            foreach (Point p in data)
            {
                floatData.Add(new PointF(p.X, p.Y));
            }
            return FitThePolynomial(floatData, degree);
        }
        public double[] FitThePolynomial(List<PointF> data, int degree)
        {
            // Fewer than degree + 1 points cannot determine degree + 1 coefficients.
            if (data.Count < degree + 1)
            {
                throw new ArithmeticException(string.Format("There must be at least {0} data points, for a degree {1} fit", degree + 1, degree));
            }

            int rows = data.Count;

            Matrix A = new Matrix(rows, degree + 1);
            Vector b = new Vector(rows);

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j <= degree; j++)
                {
                    // Column j holds x^(degree - j), so result[0] is the highest-degree
                    // coefficient. For example, (0, 1), (1, 3), (2, 5) at degree 1 give {2, 1},
                    // meaning y = 2x + 1.
                    A[i][j] = Math.Pow(data[i].X, (degree - j));
                }
                b[i] = data[i].Y;
            }

            LeastSquaresFit leastSq = new LeastSquaresFit(A);

            Vector result = leastSq.Solve(b);

            return result.ToArray();
        }
    }
}
