using System.Collections.Generic;

namespace Rendario.LinearAlgebra
{
    /// <summary>
    /// A column of doubles; as a list it goes wherever an IList of doubles is taken.
    /// </summary>
    public class Vector : List<double>
    {
        /// <summary>
        /// Makes a vector of n zeros.
        /// </summary>
        public Vector(int n) : base(new double[n])
        {
        }

        internal MathNet.Numerics.LinearAlgebra.Vector<double> ToMathNet()
        {
            return MathNet.Numerics.LinearAlgebra.Vector<double>.Build.DenseOfEnumerable(this);
        }

        internal static Vector FromMathNet(MathNet.Numerics.LinearAlgebra.Vector<double> v)
        {
            Vector result = new Vector(0);
            result.AddRange(v);
            return result;
        }
    }
}
