namespace Rendario.LinearAlgebra
{
    /// <summary>
    /// A model evaluated at the index of a data point, to be compared with the measured value
    /// at the same index.
    /// </summary>
    public interface IFunctor
    {
        double getEstimatedValue(int index);
    }
}
