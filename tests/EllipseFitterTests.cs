/*
 * Tests the ellipse fits on points made from a known center, semi-axes and angle and rounded to
 * whole pixels. The parameters derived from the six returned coefficients are compared with the
 * ones that made the points. Also covers a fit about a given point, the Monte Carlo fit, its
 * rejection of too few distinct points, and the perimeter and area helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Rendario.AppliedMath;
using Rendario.LsqFitters;
using Xunit;

namespace Rendario.LsqFitters.Tests
{
    public class EllipseFitterTests
    {
        /// <summary>
        /// Points of the ellipse with the given center, semi-axes and angle, rounded to pixels.
        /// </summary>
        internal static List<Point> EllipsePoints(double centerX, double centerY, double axisA, double axisB, double angle, int count)
        {
            List<Point> points = new List<Point>();
            for (int i = 0; i < count; i++)
            {
                double t = 2 * Math.PI * i / count;
                double x = axisA * Math.Cos(t);
                double y = axisB * Math.Sin(t);
                // The point (a cos t, b sin t) is rotated counterclockwise by angle radians and
                // then moved to the center before rounding, so each coordinate is off the exact
                // ellipse by at most 0.5.
                points.Add(new Point((int)Math.Round(centerX + x * Math.Cos(angle) - y * Math.Sin(angle)),
                                     (int)Math.Round(centerY + x * Math.Sin(angle) + y * Math.Cos(angle))));
            }
            return points;
        }

        private static EllipseParameters Parameters(double[] c)
        {
            return EllipseFitHelper.GetEllipseParameters(c[0], c[1], c[2], c[3], c[4], c[5]);
        }

        [Fact]
        public void FitTheEllipseFindsCenterAxesAndAngle()
        {
            List<Point> points = EllipsePoints(50, 40, 30, 15, 0.3, 100);

            EllipseParameters parms = Parameters(new EllipseFitter().FitTheEllipse(points));

            Assert.Equal(50, parms.CenterX, 0.1);
            Assert.Equal(40, parms.CenterY, 0.1);
            Assert.Equal(30, parms.AxisA, 0.3);
            Assert.Equal(15, parms.AxisB, 0.3);
            Assert.Equal(0.3, parms.AxisAngle, 0.02);
            Assert.True(parms.Success);
        }

        [Fact]
        public void FitTheEllipseAboutOriginFindsAxes()
        {
            List<Point> points = EllipsePoints(50, 40, 30, 15, 0, 100);

            // The fit is taken about (50, 40), which is the data's own center. The test expects
            // entries 3 and 4 to be exactly zero and the derived center to be the origin, so the
            // coefficients describe the ellipse relative to that point.
            double[] coefficients = new EllipseFitter().FitTheEllipse(points, new Point(50, 40));
            EllipseParameters parms = Parameters(coefficients);

            Assert.Equal(0, coefficients[3]);
            Assert.Equal(0, coefficients[4]);
            Assert.Equal(0, parms.CenterX, 6);
            Assert.Equal(0, parms.CenterY, 6);
            Assert.Equal(30, parms.AxisA, 0.3);
            Assert.Equal(15, parms.AxisB, 0.3);
        }

        [Fact]
        public void FitTheEllipseMCAveragesTheMostVotedFits()
        {
            List<Point> points = EllipsePoints(50, 40, 30, 15, 0.3, 100);

            EllipseParameters parms = Parameters(new EllipseFitter().FitTheEllipseMC(points, 500, 2, 50));

            Assert.InRange(parms.CenterX, 49, 51);
            Assert.InRange(parms.CenterY, 39, 41);
            Assert.InRange(parms.AxisA, 29, 31);
            Assert.InRange(parms.AxisB, 14, 16);
        }

        [Fact]
        public void FitTheEllipseMCRejectsFewerThanSevenDistinctPoints()
        {
            List<Point> points = EllipsePoints(50, 40, 30, 15, 0.3, 6);
            // The list now has twelve entries but only six distinct positions.
            points.AddRange(points);

            // Running on a task lets the wait be bounded. If the fit has not finished within ten
            // seconds, Wait returns false without throwing, so Assert.Throws fails and the test
            // does not block. An exception thrown by the fit arrives wrapped in an
            // AggregateException.
            Task<double[]> fit = Task.Run(() => new EllipseFitter().FitTheEllipseMC(points, 10, 2, 50));

            AggregateException e = Assert.Throws<AggregateException>(() => fit.Wait(TimeSpan.FromSeconds(10)));
            Assert.IsType<InvalidOperationException>(e.InnerException);
        }

        [Fact]
        public void PerimeterAndArea()
        {
            // A circle of radius 3 gives 2π·3, and the area check gives π·3·2, so the first two
            // arguments are taken as semi-axes.
            Assert.Equal(2 * Math.PI * 3, EllipseFitHelper.GetEllipsePerimeter(3, 3, 10), 9);
            Assert.Equal(9.688448220547675, EllipseFitHelper.GetEllipsePerimeter(2, 1, 30), 6);
            Assert.Equal(Math.PI * 6, EllipseFitHelper.GetEllipseArea(3, 2), 9);
        }
    }
}
