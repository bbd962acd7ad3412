/*
 * Fits general conics to points by a constrained least-squares eigenproblem, and offers a voting
 * variant for noisy data. Each point-list overload builds a design matrix with one row per point
 * and passes it to FitTheEllipse(Matrix), which returns coefficients ordered x², xy, y², x, y, 1.
 * FitTheEllipseMC repeatedly fits random seven-point subsets and converts each fit to axis lengths
 * through EllipseFitHelper. It votes in a grid keyed by those lengths and returns the averaged
 * coefficients of the cell with the most votes.
 */
using System;
using System.Collections.Generic;
using Rendario.LinearAlgebra;
using System.Drawing;
using Rendario.AppliedMath;

namespace Rendario.LsqFitters
{
    [Serializable()]
    public class EllipseFitter
    {
        public double[] FitTheEllipseMC(List<System.Drawing.Point> ellipsePoints, int mcTrials, int plotscale, int plotrange)
        {

            //  plotscale sets up the plot scale.
            int[,] votesarray = new int[plotrange, plotrange];
            // Each cell keeps a running sum of every coefficient from the fits that voted there,
            // so the winning cell's sums divided by its vote count give averaged coefficients.
            double[,] sumofAs = new double[plotrange, plotrange];
            double[,] sumofBs = new double[plotrange, plotrange];
            double[,] sumofCs = new double[plotrange, plotrange];
            double[,] sumofDs = new double[plotrange, plotrange];
            double[,] sumofEs = new double[plotrange, plotrange];
            double[,] sumofFs = new double[plotrange, plotrange];

            int numPointsInEllipseFit = 6;

            // Each fit draws one point more than that, so fewer distinct points could never be drawn.
            if (new HashSet<Point>(ellipsePoints).Count <= numPointsInEllipseFit)
            {
                throw new InvalidOperationException("Less than seven distinct points were found");
            }

            Random r = new Random();
            for (int i = 0; i < mcTrials; i++)
            {
                int randCount = 0;

                // Points are drawn with replacement until seven different ones are in the set, and
                // a repeated draw is skipped without counting.
                HashSet<Point> setOfPoints = new HashSet<Point>();

                // The <= makes the loop gather seven distinct points, which the check above ensures.
                while (randCount <= numPointsInEllipseFit)
                {
                    Point randomPt = ellipsePoints[r.Next(0, ellipsePoints.Count)];

                    if (!setOfPoints.Contains(randomPt))
                    {
                        setOfPoints.Add(randomPt);
                        randCount++;
                    }

                }

                List<Point> randomPointList = new List<Point>(setOfPoints);

                double[] ellipseParms = FitTheEllipse(randomPointList);
                EllipseParameters parms = EllipseFitHelper.GetEllipseParameters(ellipseParms[0], ellipseParms[1], ellipseParms[2], ellipseParms[3], ellipseParms[4], ellipseParms[5]);

                // this moves it into a normalized plot scale, units are per loop interval, but could be relative or anything, all that matters is its proportional
                int aAxisCoord = (int) (parms.AxisA / plotscale + 0.5);
                int bAxisCoord = (int)(parms.AxisB / plotscale + 0.5);

                // Axis lengths are divided by plotscale and rounded. For example, AxisA 23.6 with
                // plotscale 5 lands in column 5. Results outside 0 to plotrange-1, including
                // negative ones, cast no vote.
                if (aAxisCoord >=0 && aAxisCoord < plotrange && bAxisCoord >= 0 && bAxisCoord < plotrange)
                {
                    // here we actually vote into that point's index
                    votesarray[aAxisCoord, bAxisCoord]++;

                    // here we save the coefficients to that point's index so we can average them
                    sumofAs[aAxisCoord, bAxisCoord] += ellipseParms[0];

                    sumofBs[aAxisCoord, bAxisCoord] += ellipseParms[1];

                    sumofCs[aAxisCoord, bAxisCoord] += ellipseParms[2];

                    sumofDs[aAxisCoord, bAxisCoord] += ellipseParms[3];

                    sumofEs[aAxisCoord, bAxisCoord] += ellipseParms[4];

                    sumofFs[aAxisCoord, bAxisCoord] += ellipseParms[5];

                }
            }


            int thevote = 0, aAxisCoordMostVotes = 0, bAxisCoordMostVotes = 0;


            // The strict > keeps the first maximum in x-then-y order when cells tie. If no trial
            // voted, thevote stays 0 and each average below becomes 0/0, which is NaN.
            for (int x = 0; x < plotrange; x++)
            {


                for (int y = 0; y < plotrange; y++)
                {
                    if (votesarray[x, y] > thevote)
                    {
                        thevote = votesarray[x, y];
                        aAxisCoordMostVotes = x;
                        bAxisCoordMostVotes = y;
                    }



                }
            }
            double A = sumofAs[aAxisCoordMostVotes, bAxisCoordMostVotes] / thevote;
            double B = sumofBs[aAxisCoordMostVotes, bAxisCoordMostVotes] / thevote;
            double C = sumofCs[aAxisCoordMostVotes, bAxisCoordMostVotes] / thevote;
            double D = sumofDs[aAxisCoordMostVotes, bAxisCoordMostVotes] / thevote;
            double E = sumofEs[aAxisCoordMostVotes, bAxisCoordMostVotes] / thevote;
            double F = sumofFs[aAxisCoordMostVotes, bAxisCoordMostVotes] / thevote;

            return new double[] { A, B, C, D, E, F };
        }

        public double[] FitTheEllipse(List<Point> ellipsePoints)
        {
            // Row i holds x², xy, y², x, y, 1 for point i, so D times a coefficient vector
            // evaluates the conic at every point.
            Matrix D = new Matrix(ellipsePoints.Count, 6);
            for (int i = 0; i < ellipsePoints.Count; i++)
            {
                D[i][0] = ellipsePoints[i].X * ellipsePoints[i].X;
                D[i][1] = ellipsePoints[i].X * ellipsePoints[i].Y;
                D[i][2] = ellipsePoints[i].Y * ellipsePoints[i].Y;
                D[i][3] = ellipsePoints[i].X;
                D[i][4] = ellipsePoints[i].Y;
                D[i][5] = 1.0;

            }

            return FitTheEllipse(D);

        }

        public double[] FitTheEllipse(List<PointF> ellipsePoints)
        {
            // Uses the same row layout as the integer overload, for fractional coordinates.
            Matrix D = new Matrix(ellipsePoints.Count, 6);
            for (int i = 0; i < ellipsePoints.Count; i++)
            {
                D[i][0] = ellipsePoints[i].X * ellipsePoints[i].X;
                D[i][1] = ellipsePoints[i].X * ellipsePoints[i].Y;
                D[i][2] = ellipsePoints[i].Y * ellipsePoints[i].Y;
                D[i][3] = ellipsePoints[i].X;
                D[i][4] = ellipsePoints[i].Y;
                D[i][5] = 1.0;

            }

            return FitTheEllipse(D);

        }

        public double[] FitTheEllipse(List<Point> ellipsePoints, Point Origin)
        {
            // Coordinates are shifted by Origin and the x and y columns are dropped, which models
            // a conic centered on Origin. The returned coefficients refer to the shifted
            // coordinates.
            Matrix D = new Matrix(ellipsePoints.Count, 4);
            for (int i = 0; i < ellipsePoints.Count; i++)
            {
                double xx = ellipsePoints[i].X - Origin.X;
                double yy = ellipsePoints[i].Y - Origin.Y;
                D[i][0] = xx * xx;
                D[i][1] = xx * yy;
                D[i][2] = yy * yy;
                D[i][3] = 1.0;

            }

            return FitTheEllipse(D);

        }

        public double[] FitTheEllipse(List<PointF> ellipsePoints, PointF Origin)
        {
            Matrix D = new Matrix(ellipsePoints.Count, 4);
            for (int i = 0; i < ellipsePoints.Count; i++)
            {
                double xx = ellipsePoints[i].X - Origin.X;
                double yy = ellipsePoints[i].Y - Origin.Y;
                D[i][0] = xx * xx;
                D[i][1] = xx * yy;
                D[i][2] = yy * yy;
                D[i][3] = 1.0;

            }

            return FitTheEllipse(D);

        }

        public double[] FitTheEllipse(Matrix D)
        {
            // C encodes the ellipse constraint on the first three coefficients: for a vector p,
            // pᵀCp = 4·p0·p2 - p1².
            Matrix C = new Matrix(D.Columns(), D.Columns());
            C[0][2] = 2;
            C[1][1] = -1;
            C[2][0] = 2;

            // S = DᵀD gives pᵀSp, the sum of squared conic values over all points for coefficients
            // p. S is inverted next, so it needs full rank.
            Matrix S = (D.Transpose()) * D;

            LinearSystemSolver solver = new LinearSystemSolver(S);
            Matrix C1 = solver.Inverse();
            // Eigenvectors p of S⁻¹C satisfy Cp = μSp, the stationary points of pᵀSp for a fixed
            // pᵀCp.
            Matrix M = C1 * C;

            EigenSolver eigenSolver = new EigenSolver(M);

            Vector eigenValues = eigenSolver.GetRealEigenValues();
            Matrix eigenVectors = eigenSolver.GetEigenVectors();

            // The count of real eigenvalues selects the layout. Six maps straight to the
            // coefficients. Four is the origin-centered form, whose x and y coefficients are set
            // to zero and whose constant moves to the last slot. Only eigenvector column 0 is
            // returned.
            if (eigenValues.Count == 6)
            {
                return new Double[] { eigenVectors[0][0], eigenVectors[1][0], eigenVectors[2][0], eigenVectors[3][0], eigenVectors[4][0], eigenVectors[5][0] };

            }
            else if (eigenValues.Count == 4)
            {
                return new Double[] { eigenVectors[0][0], eigenVectors[1][0], eigenVectors[2][0], 0, 0, eigenVectors[3][0] };
            }
            else
            {
                throw new InvalidOperationException("Ellipse fitter must have a Nx4 or Nx6 matrix");

            }



        }




    }
}
