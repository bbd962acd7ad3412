namespace Rendario.AppliedMath
{
    /// <summary>
    /// The center and radius of a fitted circle.
    /// </summary>
    public class CircleParameters
    {
        public double CenterX;
        public double CenterY;
        public double Radius;
    }
}
