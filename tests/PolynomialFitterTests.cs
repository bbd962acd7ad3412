/*
 * Checks the order of the polynomial fit's coefficients and the fit's minimum number of points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rendario.LsqFitters;
using Xunit;

namespace Rendario.LsqFitters.Tests
{
    public class PolynomialFitterTests
    {
        [Fact]
        public void FitThePolynomialReturnsHighestPowerFirst()
        {
            List<Point> data = new List<Point>();
            for (int x = -3; x <= 3; x++)
            {
                // These are seven exact points of 2x² − 3x + 1, such as (−3, 28), so the degree-2
                // fit must return 2, −3, 1 with the highest power first.
                data.Add(new Point(x, 2 * x * x - 3 * x + 1));
            }

            double[] coefficients = new PolynomialFitter().FitThePolynomial(data, 2);

            Assert.Equal(3, coefficients.Length);
            Assert.Equal(2, coefficients[0], 9);
            Assert.Equal(-3, coefficients[1], 9);
            Assert.Equal(1, coefficients[2], 9);
        }

        [Fact]
        public void FitThePolynomialNeedsDegreePlusOnePoints()
        {
            // Two points for degree 2 is one short of degree + 1 = 3.
            List<PointF> data = new List<PointF> { new PointF(0, 1), new PointF(1, 2) };

            ArithmeticException e = Assert.Throws<ArithmeticException>(() => new PolynomialFitter().FitThePolynomial(data, 2));
            Assert.Contains("at least 3 data points", e.Message);
        }
    }
}
