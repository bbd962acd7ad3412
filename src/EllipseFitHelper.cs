/*
 * Converts conic coefficients into ellipse geometry and measures ellipses. GetEllipseParameters
 * turns the coefficients of a x² + b xy + c y² + d x + f y + g = 0 into a center, a tilt and
 * semi-axes, and the perimeter and area helpers take semi-axis lengths. EllipseFunctor uses those
 * parameters to predict the ellipse's distance from the center in each point's direction, and to
 * measure each point's actual distance.
 */
using System;
using System.Collections.Generic;
using Rendario.LinearAlgebra;
using Rendario.AppliedMath;

namespace Rendario.LsqFitters
{
    public static class EllipseFitHelper
    {

        public static EllipseParameters GetEllipseParameters(double a, double b, double c, double d, double f, double g)
        {
            EllipseParameters parms = new EllipseParameters();
            // Halving b, d and f rewrites the conic as a x² + 2b xy + c y² + 2d x + 2f y + g = 0,
            // the form the formulas below expect. For example, x² + y² - 2x - 4y + 1 = 0 gives d =
            // -1 and f = -2, so the center is (1, 2).
            b = b / 2;
            d = d / 2;
            f = f / 2;
            // find the center of the ellipse (where the minima is)
            parms.CenterX = (c * d - b * f) / (b * b - a * c);
            // When b² - ac is zero the divisions give infinity or NaN.
            parms.CenterY = (a * f - b * d) / (b * b - a * c);
            parms.Coefficients = new double[] { a, b, c, d, f, g };

            // For the circle example, inner = 8 and both axis denominators are 2, so AxisA = AxisB
            // = 2, the radius of (x-1)² + (y-2)² = 4.
            double AxisLengthInnerParenth = 2 * (a * f * f + c * d * d + g * b * b - 2 * b * d * f - a * c * g);
            double AxisLength1 = (b * b - a * c) * (Math.Sqrt((a - c) * (a - c) + 4 * b * b) - (a + c));
            double AxisLength2 = (b * b - a * c) * (-Math.Sqrt((a - c) * (a - c) + 4 * b * b) - (a + c));

           
            // A circle (b = 0 and a = c) has no axis direction, so no branch runs and AxisAngle stays 0.
            if (b == 0 && a < c)
            {
                parms.AxisAngle = 0;
            }
            else if (b == 0 && a > c)
            {
                parms.AxisAngle = Math.PI / 2.0;
            }
            else if (b != 0 && a < c)
            {
                parms.AxisAngle = 0.5 * Math.Atan(2 * b / (a - c));
            }
            else if (b != 0 && a >= c)
            {
                // When a equals c, the Atan argument is infinite, so Atan gives ±π/2 and the angle
                // becomes π/2 ± π/4.
                parms.AxisAngle = Math.PI / 2 + 0.5 * Math.Atan(2 * b / (a - c));
            }

            parms.AxisA = Math.Sqrt(AxisLengthInnerParenth / AxisLength1);
            parms.AxisB = Math.Sqrt(AxisLengthInnerParenth / AxisLength2);

            parms.Success = true;
            return parms;

        }

        //http://math.sun.ac.za/NotumResearchInstitute/documents/141_2006_Article_172.pdf
        public static double GetEllipsePerimeter(double a, double b, double n)
        {
            double xx = (a - b) / (a + b);
            double perimeter = 1;
            double term_1 = System.Math.Sqrt(System.Math.PI) / 2.0;
            double term_2 = System.Math.Sqrt(System.Math.PI);
            double term_3 = 1.0;

            // Sums n - 1 terms of a series in xx², where xx = (a - b)/(a + b). At i = 1 term is
            // 1/2 and at i = 2 it is -1/8, adding xx²/4 and then xx⁴/64. With n ≤ 1 the result is
            // π(a + b).
            for(int i = 1; i < n;i++)
            {
                double term = term_1 / (term_2 * term_3);
                perimeter += term * term * System.Math.Pow(xx, 2 * i);
                term_2 *= -(2.0 / (2 * i - 1));
                term_3 *= i + 1;
            }
            perimeter *= (a + b) * System.Math.PI;

            return perimeter;
        }

        // http://mathworld.wolfram.com/Ellipse.html
        public static double GetEllipseArea(double a, double b)
        {
            return System.Math.PI * a * b;
        }

    }
    public class EllipseFunctor : IFunctor
    {
        private List<System.Drawing.Point> mData;
        private EllipseParameters ellipseParms;

        public EllipseFunctor(List<System.Drawing.Point> data, EllipseParameters parms)
        {
            mData = data;
            ellipseParms = parms;
        }
        #region IFunctor Members
        public double getEstimatedValue(int index)
        {
            // get the angle from the center to the ellipse at the point
            double angleAtPtWrtCenter = System.Math.Atan2(mData[index].Y - ellipseParms.CenterY, mData[index].X - ellipseParms.CenterX) - ellipseParms.AxisAngle;

            // Gives the polar radius at angle θ from the a-axis as ab / √((b cos θ)² + (a sin
            // θ)²). At θ = 0 this is a, and at θ = π/2 it is b.
            double distFromCenter = (ellipseParms.AxisB * ellipseParms.AxisA) / System.Math.Sqrt(System.Math.Pow(ellipseParms.AxisB * System.Math.Cos(angleAtPtWrtCenter), 2) + Math.Pow(ellipseParms.AxisA * System.Math.Sin(angleAtPtWrtCenter), 2));

            return distFromCenter;
        }

        public Vector getMeasuredData()
        {
            Vector measured = new Vector(mData.Count);
            for (int i = 0; i < mData.Count; i++)
            {
                measured[i] = System.Math.Sqrt(System.Math.Pow( mData[i].X - ellipseParms.CenterX,2) + System.Math.Pow(mData[i].Y - ellipseParms.CenterY,2));
            }

            return measured;
        }

        #endregion
    }
}
