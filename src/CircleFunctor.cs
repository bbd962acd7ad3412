/*
 * Measures how far each stored point lies from a fixed circle center, giving per-index values that
 * the IFunctor error helpers can compare against.
 */
using System;
using System.Collections.Generic;
using Rendario.AppliedMath;
using Rendario.LinearAlgebra;
using System.Drawing;

namespace Rendario.LsqFitters
{
    internal class CircleFunctor : IFunctor
    {
        private List<Point> mData;
        private CircleParameters circleParms;

        public CircleFunctor(List<Point> data, CircleParameters parms)
        {
            mData = data;
            circleParms = parms;
        }

        #region IFunctor Members
        public double getEstimatedValue(int index)
        {
            Point pt = mData[index];
            // Only the center is read and Radius is ignored. For example, point (3, 4) with center
            // (0, 0) yields 5 whatever the radius.
            double dist = Math.Sqrt(Math.Pow(pt.X - circleParms.CenterX, 2) + Math.Pow(pt.Y - circleParms.CenterY, 2));
            return dist;
        }

        #endregion
    }

}
