/*
 * A contract for scoring a candidate array of ArrayLength values.
 */
namespace HeatLoadLibrary.Function
{
    public interface IFitness
    {
        int ArrayLength { get; }

        double Evaluate(double[] values);
    }
}
