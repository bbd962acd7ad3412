/*
 * Tests the circle fits: the exact fit on four points of one circle, the rejection of two points,
 * and the Monte Carlo fit on ninety evenly spaced points, which is checked only to within ±1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rendario.AppliedMath;
using Rendario.LsqFitters;
using Xunit;

namespace Rendario.LsqFitters.Tests
{
    public class CircleFitterTests
    {
        private static List<PointF> CirclePoints(double centerX, double centerY, double radius, int count)
        {
            List<PointF> points = new List<PointF>();
            for (int i = 0; i < count; i++)
            {
                // Angles step by 2π/count from 0, so count = 90 gives one point every 4 degrees,
                // and the coordinates are narrowed to float.
                double t = 2 * Math.PI * i / count;
                points.Add(new PointF((float)(centerX + radius * Math.Cos(t)), (float)(centerY + radius * Math.Sin(t))));
            }
            return points;
        }

        [Fact]
        public void CircleFitFindsCenterAndRadius()
        {
            // These are the points at 0, 90, 180 and 270 degrees on the circle centered (10, 20)
            // with radius 5, so the fit is expected to match to six decimals.
            List<Point> points = new List<Point> { new Point(15, 20), new Point(10, 25), new Point(5, 20), new Point(10, 15) };

            CircleParameters parms = new CircleFitter().CircleFit(points);

            Assert.Equal(10, parms.CenterX, 6);
            Assert.Equal(20, parms.CenterY, 6);
            Assert.Equal(5, parms.Radius, 6);
        }

        [Fact]
        public void CircleFitRejectsFewerThanThreePoints()
        {
            List<PointF> points = new List<PointF> { new PointF(1, 2), new PointF(3, 4) };

            Assert.Throws<InvalidOperationException>(() => new CircleFitter().CircleFit(points));
        }

        [Fact]
        public void CircleFitMonteCarloVotesForCenterAndRadius()
        {
            List<PointF> points = CirclePoints(10, -5, 20, 90);

            CircleParameters parms = new CircleFitter().CircleFitMonteCarlo(points, 2000, 1, 100);

            Assert.InRange(parms.CenterX, 9, 11);
            Assert.InRange(parms.CenterY, -6, -4);
            Assert.InRange(parms.Radius, 19, 21);
        }
    }
}
