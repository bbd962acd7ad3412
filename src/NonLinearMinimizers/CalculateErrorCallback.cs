namespace Rendario.NonLinearMinimizers
{
    /// <summary>
    /// Gives the error to minimise at the given parameters; setting cancelRequest stops the search.
    /// </summary>
    public delegate void CalculateErrorCallback(double[] parameters, out double sseError, out bool cancelRequest);
}
