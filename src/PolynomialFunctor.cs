/*
 * Evaluates a polynomial at stored x values by index, for the LsqError helpers.
 */
using System;
using Rendario.LinearAlgebra;

namespace Rendario.LsqFitters
{
    public class PolynomialFunctor : IFunctor
    {
        private double[] mCoeff;
        private Vector mXData;

        public PolynomialFunctor(Vector xData, double[] coeff)
        {
            mCoeff = coeff;
            mXData = xData;

        }

        #region IFunctor Members

        public double getEstimatedValue(int index)
        {
            double sum = 0;
            for (int i = 0; i < mCoeff.Length; i++)
            {
                // Coefficients run highest power first, matching PolynomialFitter. For example,
                // {2, 1} at x = 3 gives 1 + 2·3 = 7.
                sum += Math.Pow(mXData[index], i) * mCoeff[mCoeff.Length - 1 - i];

            }

            return sum;
        }

        #endregion
    }
}
