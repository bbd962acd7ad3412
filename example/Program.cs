/*
 * Runs two fits as a demonstration: a circle through five integer points and a Gaussian through
 * thirty samples made from known parameters, printing each result to three decimals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rendario.AppliedMath;
using Rendario.LsqFitters;

namespace Rendario.LsqFitters.Example
{
    /// <summary>
    /// Fits a circle to a few points and a Gaussian to samples it makes, and prints the results.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Four of these points lie on the circle centered (9, 4) with radius 4, but (12, 7) is
            // √18 ≈ 4.243 from that center, so no circle passes through all five.
            List<Point> points = new List<Point> { new Point(13, 4), new Point(9, 8), new Point(5, 4), new Point(9, 0), new Point(12, 7) };
            CircleParameters circle = new CircleFitter().CircleFit(points);
            Console.WriteLine("Circle: center ({0:F3}, {1:F3}), radius {2:F3}", circle.CenterX, circle.CenterY, circle.Radius);

            double[] x = new double[30];
            for (int i = 0; i < x.Length; i++)
            {
                // The samples are x = 0, 0.5, …, 14.5.
                x[i] = i * 0.5;
            }
            double[] y = GaussianFitter.Gaussian(x, 1.0, 8.0, 7.0, 2.0);
            GaussianFitResult gauss = new GaussianFitter().PerformFit(x, y);
            Console.WriteLine("Gaussian: yo {0:F3}, amp {1:F3}, mean {2:F3}, sigma {3:F3}, R2A {4:F5}, {5} iterations",
                gauss.Ynot, gauss.Amp, gauss.Mean, gauss.Sigma, gauss.R2A, gauss.NumIterations);
        }
    }
}
