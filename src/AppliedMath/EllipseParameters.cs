namespace Rendario.AppliedMath
{
    /// <summary>
    /// The center, semi-axes and axis angle of a fitted ellipse, with the conic coefficients they
    /// came from.
    /// </summary>
    public class EllipseParameters
    {
        public double CenterX;
        public double CenterY;
        public double AxisA;
        public double AxisB;
        public double AxisAngle;
        public double[] Coefficients;
        public bool Success;
    }
}
