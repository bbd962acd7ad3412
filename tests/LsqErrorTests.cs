/*
 * Checks the error measures against hand-computed values for a straight line, and against an
 * ellipse fit to pixel-rounded points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rendario.AppliedMath;
using Rendario.LinearAlgebra;
using Rendario.LsqFitters;
using Xunit;

namespace Rendario.LsqFitters.Tests
{
    public class LsqErrorTests
    {
        [Fact]
        public void MeasuresAgainstAFunctor()
        {
            // y = x + 1 estimated at x = 0..3, measured as 1, 3, 3, 5
            Vector x = new Vector(4);
            // Vector(4) starts with four zeros, so the indexer writes below replace existing
            // entries; on an empty list they would throw.
            Vector measured = new Vector(4);
            for (int i = 0; i < 4; i++)
            {
                x[i] = i;
            }
            measured[0] = 1; measured[1] = 3; measured[2] = 3; measured[3] = 5;
            PolynomialFunctor functor = new PolynomialFunctor(x, new double[] { 1, 1 });

            // The estimates 1, 2, 3, 4 against the measurements 1, 3, 3, 5 leave residuals 0, 1,
            // 0, 1. That gives an SSE of 2 and an RMSD of √(2/4), and the squared residuals over
            // the estimates sum to 1/2 + 1/4.
            Assert.Equal(2, LsqError.GetSSE(functor, measured), 12);
            Assert.Equal(Math.Sqrt(0.5), LsqError.GetRMSDError(functor, measured), 12);
            Assert.Equal(0.5 + 0.25, LsqError.GetChiSquared(functor, measured), 12);
            // The measurements have mean 3 and total squares 8, giving 1 − 2/8. The value 36/40
            // matches the squared correlation: a cross sum of 6, squared, over 5 · 8.
            Assert.Equal(1 - 2.0 / 8, LsqError.GetR2A(functor, measured), 12);
            Assert.Equal(36.0 / 40, LsqError.GetRSquared(functor, measured), 12);
        }

        [Fact]
        public void EllipseFunctorMatchesItsMeasuredData()
        {
            List<Point> points = EllipseFitterTests.EllipsePoints(50, 40, 30, 15, 0.3, 100);
            double[] c = new EllipseFitter().FitTheEllipse(points);
            EllipseParameters parms = EllipseFitHelper.GetEllipseParameters(c[0], c[1], c[2], c[3], c[4], c[5]);
            EllipseFunctor functor = new EllipseFunctor(points, parms);

            // Because the points are rounded to whole pixels, the residuals are not zero, so the
            // test only bounds them.
            Assert.True(LsqError.GetRSquared(functor, functor.getMeasuredData()) > 0.99);
            Assert.True(LsqError.GetRMSDError(functor, functor.getMeasuredData()) < 0.5);
        }
    }
}
