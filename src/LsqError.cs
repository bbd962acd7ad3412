/*
 * Scores how well an IFunctor's per-index estimates match measured values. Each method walks the
 * measured list by index and asks the functor for the estimate at the same index, so the functor
 * must answer for every index below the list's count. The methods differ only in the statistic
 * built from those pairs.
 */
using System;
using System.Collections.Generic;
using Rendario.AppliedMath;
using Rendario.LinearAlgebra;

namespace Rendario.LsqFitters
{
    public class LsqError
    {

        /// <summary>
        /// Get the sum of square differences for the dat and the functor
        /// </summary>
        /// <param name="f"></param>
        /// <param name="yData"></param>
        /// <returns></returns>
        public static double GetSSE(IFunctor f, IList<double> yData)
        {
            double totalErr = 0;
            for (int i = 0; i < yData.Count; i++)
            {
                double val = f.getEstimatedValue(i);
                totalErr += (val - yData[i]) * (val - yData[i]);
            }
            return totalErr;

        }

        /// <summary>
        /// Returns the squared Pearson correlation of the estimates and measurements, built from
        /// sums of squares and products minus n times the means. Any exact linear relation, such as
        /// estimate = 2·measured + 1, gives 1. A constant series makes a denominator zero, which
        /// gives infinity or NaN.
        /// </summary>
        public static double GetRSquared(IFunctor functor, IList<double> measuredData)
        {
            double estimatedAvg = 0;
            double measuredAvg = 0;
            for (int i = 0; i < measuredData.Count; i++)
            {
                estimatedAvg += functor.getEstimatedValue(i);
                measuredAvg += measuredData[i];
            }

            estimatedAvg /= measuredData.Count;
            measuredAvg /= measuredData.Count;

            double estimatedSumSquare = 0;
            double measuredSumSquare = 0;
            double estAndMeasuredSumProduct = 0;

            for (int i = 0; i < measuredData.Count; i++)
            {

                double estimated = functor.getEstimatedValue(i);

                estimatedSumSquare += System.Math.Pow(estimated, 2);
                measuredSumSquare += System.Math.Pow(measuredData[i], 2);
                estAndMeasuredSumProduct += measuredData[i] * estimated;
            }

            estimatedSumSquare -= measuredData.Count * estimatedAvg * estimatedAvg;
            measuredSumSquare -= measuredData.Count * measuredAvg * measuredAvg;
            estAndMeasuredSumProduct -= measuredData.Count * measuredAvg * estimatedAvg;

            double R = (estAndMeasuredSumProduct * estAndMeasuredSumProduct) / (estimatedSumSquare * measuredSumSquare);
            return R;
        }

        public static double GetR2A(IFunctor functor, IList<double> dataY)
        {
            int size = dataY.Count;

            double avgY = 0;
            for (int i = 0; i < size; i++)
            {
                avgY += dataY[i];
            }
            avgY /= size;

            double sse = 0;
            double sst = 0;
            for (int i = 0; i < size; i++)
            {
                double val = functor.getEstimatedValue(i);
                sse += (val - dataY[i]) * (val - dataY[i]);
                sst += (dataY[i] - avgY) * (dataY[i] - avgY);

            }

            // For example, data {1, 2, 3} with estimates {1, 2, 4} gives sst = 2, sse = 1 and a
            // result of 0.5. Constant data makes sst zero, so the result is NaN or negative
            // infinity.
            return 1 - (sse / sst);
        }

        public static double GetRMSDError(IFunctor functor, IList<double> measuredData)
        {
            double rmsd = 0;
            for (int i = 0; i < measuredData.Count; i++)
            {
                rmsd += Math.Pow((measuredData[i] - functor.getEstimatedValue(i)), 2);
            }

            // An empty list gives 0/0, which is NaN.
            return Math.Sqrt(rmsd / measuredData.Count);
        }

        public static double GetChiSquared(IFunctor functor, IList<double> measuredData)
        {
            double chiSquared = 0;
            for (int i = 0; i < measuredData.Count; i++)
            {
                double estimatedVal = functor.getEstimatedValue(i);
                // Each squared difference is divided by its estimate, so a zero estimate gives
                // infinity or NaN and a negative estimate subtracts.
                chiSquared += Math.Pow(measuredData[i] - estimatedVal,2) / estimatedVal;
            }

            return chiSquared;
        }


    }


}
