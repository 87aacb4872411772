/*
 * An ask-and-tell contract for an evolutionary optimizer: callers fetch positions to evaluate,
 * score them, and pass the fitnesses back to UpdatePositions.
 */
namespace HeatLoadLibrary.Optimization
{
    public interface IEvolutionAlgorithm
    {
        int BestIndex { get; }

        double BestFitness { get; }

        double[] BestPosition { get; }

        int NumberOfEvaluations { get; }

        int MaxEvaluation { get; }

        bool IsLastIteration { get; }

        double[][] GetPositionsToEvaluate();

        void UpdatePositions(double[] fitnesses);
    }
}
