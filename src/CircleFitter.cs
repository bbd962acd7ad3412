using System;
using System.Collections.Generic;
using System.Drawing;
using Rendario.AppliedMath;
using Rendario.LinearAlgebra;

namespace Rendario.LsqFitters
{
    /// <summary>
    /// Fits circles to 2D points, either by a closed-form least-squares solve on centered
    /// coordinates or by random three-point voting on a grid of candidate centers.
    /// </summary>
    public class CircleFitter
    {
        /// <summary>
        /// Finds the center and radius of a circle that best describes a set of circle points.  This is done after the points
        /// have been extracted after edge detection for a simple method to locate the center.  The points do not necessarily need
        /// to be spaced evenly.  This method is faster and more accurate than the monte carlo method; however, it does need accuate distance information.
        /// In the points are not exact, the MonteCarlo method, or even the MonteCarlo method followed by a Nonlinear Minimization method,
        /// might be faster.  This function is the method used to fit the circle to
        /// the s-shaped curve and produce the normalized resulting circle plot.  This 
        /// method is superior to the Hough transform and can be extended later to be able 
        /// to detect more than one circle.
        /// </summary>
        /// <param name="pointlist"></param>
        /// <returns></returns>
        public CircleParameters CircleFit(List<Point> pointlist)
        {
            // Converts integer pixel coordinates to floats so both overloads share one solver.
            List<PointF> floatptlist = new List<PointF>(pointlist.Count);
            foreach (Point p in pointlist)
            {
                floatptlist.Add(new PointF(p.X, p.Y));
            }
            return CircleFit(floatptlist);
        }

        public CircleParameters CircleFit(List<PointF> pointlist)
        {
            // Three points are the fewest that define a circle, so two or fewer are rejected
            // before any sums are taken.
            if (pointlist.Count <= 2)
            {
                throw new InvalidOperationException("Less than three points were found");
            }

            double s2x = 0;   // sum of all x^2's 
            double s3x = 0;   // sum of all x^3's 
            double s2y = 0;   // sum of all y^2's         
            double s3y = 0;   // sum of all y^3's         
            double sXy = 0;
            double sXy2 = 0;
            double sX2y = 0;


            // this gets the average of points with respect to x and y
            double sumx = 0;
            double sumy = 0;
            foreach (PointF p in pointlist)
            {
                sumx += p.X;
                sumy += p.Y;
            }
            // Shifting by the mean keeps the cubic sums small and well conditioned; the center is
            // shifted back afterwards.
            sumx = sumx / pointlist.Count;
            sumy = sumy / pointlist.Count;


            // this transforms the points such that computation is with respect to "average x" and "average y"
            foreach (PointF p in pointlist)
            {
                double x = p.X - sumx;
                double y = p.Y - sumy;
                // here we find the squares and cubes 
                s2x = s2x + x * x;
                s3x = s3x + x * x * x;
                s2y = s2y + y * y;
                s3y = s3y + y * y * y;
                sXy = sXy + x * y;
                sXy2 = sXy2 + x * y * y;
                sX2y = sX2y + y * x * x;
            }

            // now we find the least squares fit solution

            Matrix m = new Matrix(2, 2);
            // Normal equations for the center (a, b) relative to the mean: [Sxx Sxy; Sxy Syy][a b]
            // = 0.5[Sxxx+Sxyy, Syyy+Sxxy].
            m[0][0] = s2x; m[0][1] = sXy;
            m[1][0] = sXy; m[1][1] = s2y;

            // create a vector
            Vector v = new Vector(2);
            // Half of the third-moment sums forms the right side; collinear points make the matrix
            // singular.
            v[0] = (s3x + sXy2) / 2;
            v[1] = (s3y + sX2y) / 2;  

            LinearSystemSolver l = new LinearSystemSolver(m);
            Vector ans = l.Solve(v);


            // the radius we found for the best fit circle
            double rr = Math.Sqrt(ans[0] * ans[0] + ans[1] * ans[1] + (s2x + s2y) / pointlist.Count);

            // now offset the coordinates back by the average x and y values that were subtracted in order to make the calculations happen.
            ans[0] = ans[0] + sumx;
            // The radius was computed from the centered offsets before this shift, so it must stay
            // ahead of it. Example: mean (10, 20) and offset (1, -2) give center (11, 18).
            ans[1] = ans[1] + sumy;

            // set the parameters of this object.
            CircleParameters parms = new CircleParameters();
            parms.Radius = rr;
            parms.CenterX = ans[0];
            parms.CenterY = ans[1];

            return parms;

        }

        /// <summary>
        /// This function uses a monte carlo technique to find the best fit circle.  This is a very fast method, and a good way
        /// to do a quick fit to a S shaped curve like a knife edge, where the centroid and radius are estimated, but not pixel 
        /// accurate.  This functions randomly picks three points out of the square data and if they can fit
        /// a circle of almost zero thickness, they will vote for the center, and average for the radius.
        /// This way the peak of the votes essentially will appoximate the center and the radius of the data.
        /// </summary>
        /// <param name="pointlist">This is an ordered or unordered list of points from the started structure function.</param>
        /// <returns></returns>
        public CircleParameters CircleFitMonteCarlo(List<Point> pointlist, int mctrials, int plotscale, int plotrange)
        {
            List<PointF> floatptlist = new List<PointF>(pointlist.Count);
            foreach (Point p in pointlist)
            {
                floatptlist.Add(new PointF(p.X, p.Y));
            }
            return CircleFitMonteCarlo(floatptlist, mctrials, plotscale, plotrange);
        }
        /// <summary>
        /// plotrange sets the vote grid size; plotscale is the number of pixels per grid cell, and
        /// the grid is centered on the origin.
        /// </summary>
        public CircleParameters CircleFitMonteCarlo(List<PointF> pointlist, int mctrials, int plotscale, int plotrange)
        {
            // to make processing faster, we only use three out of all the avaliable points on the circle, and only move forward if they aren't the same point.

            if (pointlist.Count < 3)
            {
                throw new InvalidOperationException("Less than three border pixels were found");
            }

            // this create a plot range in pixel space, centered about zero.
            //  plotscale sets up the plot scale.

            int[,] votesarray = new int[plotrange, plotrange];
            // The cells accumulate the radius and center sums so the winning cell can report
            // averages instead of its cell coordinate.
            double[,] sumofradii = new double[plotrange, plotrange];
            double[,] sumofx = new double[plotrange, plotrange];
            double[,] sumofy = new double[plotrange, plotrange];

            // Unseeded, so repeated calls can return slightly different results.
            Random r = new Random();




            // Each trial samples three points with replacement; duplicates are filtered by the
            // checks below.
            for (int i = 0; i < mctrials; i++)
            {
                PointF p1 = pointlist[r.Next(0, pointlist.Count)];
                PointF p2 = pointlist[r.Next(0, pointlist.Count)];
                PointF p3 = pointlist[r.Next(0, pointlist.Count)];


                // All three points must differ pairwise, otherwise they do not define a unique
                // circle.
                if (p1.X != p2.X || p1.Y != p2.Y)
                {
                    if (p2.X != p3.X || p2.Y != p3.Y)
                    {
                        if (p1.X != p3.X || p1.Y != p3.Y)
                        {
                            // slope of first and second point
                            double slope12 = (double)(p2.Y - p1.Y) / (double)(p2.X - p1.X);
                            // slope of second and third point
                            double slope23 = (double)(p3.Y - p2.Y) / (double)(p3.X - p2.X);
                            // Equal slopes mean the three points are collinear and no circle
                            // passes through them.
                            if (slope12 != slope23)
                            {
                                // x value of center of circle calculation
                                double x0pix = ((slope12 * slope23 * (p1.Y - p3.Y)) + (slope23 * (p1.X + p2.X)) - (slope12 * (p2.X + p3.X))) / (2 * (slope23 - slope12));
                                // y value of center of circle calculation
                                double y0pix = -1 / slope12 * (x0pix - (p1.X + p2.X) / 2) + (p1.Y + p2.Y) / 2;
                                // radius calculation
                                double rradpix = Math.Sqrt(((x0pix - p1.X) * (x0pix - p1.X)) + ((y0pix - p1.Y) * (y0pix - p1.Y)));



                                // this moves it into a normalized plot scale, units are per loop interval, but could be relative or anything, all that matters is its proportional
                                double x0 = x0pix / plotscale;
                                // Example: plotscale 2 and a center at pixel 40 land at grid
                                // coordinate 20.
                                double y0 = y0pix / plotscale;


                                // deciphers where it goes in the votes matrix
                                int x0n = (int)(x0 + plotrange / 2 + 0.5);
                                // Adding half of plotrange moves zero to the grid middle, and +0.5
                                // rounds non-negative values. Example: plotrange 100 and x0 20
                                // give cell 70.
                                int y0n = (int)(y0 + plotrange / 2 + 0.5);


                                // this condition sees if it is within plot range, we do this so it doesn't try to point to an index out of the array
                                if (x0n >= 0 && x0n < plotrange && y0n >= 0 && y0n < plotrange)
                                {
                                    // here we actually vote into that point's index
                                    votesarray[x0n, y0n]++;

                                    // here we save the r values to that point's index so we can determine the average r for all the entries voting for it
                                    sumofradii[x0n, y0n] += rradpix;

                                    // save the x values here so we can average them
                                    sumofx[x0n, y0n] += x0pix;

                                    // same as above with y
                                    sumofy[x0n, y0n] += y0pix;
                                }


                            }
                        }
                    }
                }
            }

            // now find the highest voted for result
            int[] res = PeakFinder(votesarray, plotrange, plotrange);

            // the indeces are now the x and y values that we will set in the object, along with the avg r value.

            // now we assign the object
            CircleParameters parms = new CircleParameters();
            // Averages over the trials that voted for the peak cell; with no votes at all, res[0]
            // is 0 and the results become NaN.
            parms.Radius = sumofradii[res[1], res[2]] / res[0];
            parms.CenterX = sumofx[res[1], res[2]] / res[0];
            parms.CenterY = sumofy[res[1], res[2]] / res[0];


            return parms;

        }

        /// <summary>
        /// just a peak finder in a 2d array, returns an array with 3 values
        /// value at peak
        /// x value of peak
        /// y valie of peak
        /// </summary>
        /// <param name="votesarray"></param>
        /// <param name="xmax"></param>
        /// <param name="ymax"></param>
        /// <returns></returns>
        private int[] PeakFinder(int[,] votesarray, int xmax, int ymax)
        {
            // Ties keep the first cell found in x-then-y order, because only a strictly larger
            // vote replaces the peak.
            int xpix = 0;
            int ypix = 0;
            int thevote = 0;


            for (int x = 0; x < xmax; x++)
            {


                for (int y = 0; y < ymax; y++)
                {
                    if (votesarray[x, y] > thevote)
                    {
                        thevote = votesarray[x, y];
                        xpix = x;
                        ypix = y;
                    }



                }
            }

            // Returns {votes, x, y}; a grid with no votes returns {0, 0, 0}.
            return new int[] { thevote, xpix, ypix };

        }


    }
}
