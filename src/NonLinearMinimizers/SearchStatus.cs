namespace Rendario.NonLinearMinimizers
{
    /// <summary>
    /// The best point a search found and how many iterations it took.
    /// </summary>
    public class SearchStatus
    {
        public double[] Parameters;
        public int NumberOfIterations;
    }
}
