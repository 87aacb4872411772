/*
 * Checks that each of the three evolution algorithms, driven in the same ask-evaluate-report loop
 * as the programs, minimises the sum of (v - 1)² over four values in [-5, 5]. The minimum of that
 * sum is 0, at all ones.
 */
using System.Linq;
using HeatLoadLibrary.Optimization;
using HeatLoadLibrary.Static;
using Xunit;

namespace HeatLoad.Tests
{
    public class EvolutionAlgorithmTests
    {
        [Theory]
        [InlineData(EvolutionAlgorithmSPSO.ID)]
        [InlineData(EvolutionAlgorithmDE.ID)]
        [InlineData(EvolutionAlgorithmSOMA.ID)]
        public void AlgorithmMinimisesAFitnessWithinItsEvaluations(string id)
        {
            var mins = Enumerable.Repeat(-5.0, 4).ToArray();
            var maxs = Enumerable.Repeat(5.0, 4).ToArray();
            var start = Helpers.PopulateUniformly(mins, maxs, 30, 4);
            IEvolutionAlgorithm ea = id == EvolutionAlgorithmSPSO.ID ? new EvolutionAlgorithmSPSO(start)
                : id == EvolutionAlgorithmDE.ID ? new EvolutionAlgorithmDE(start) : (IEvolutionAlgorithm)new EvolutionAlgorithmSOMA(start);
            // NaN marks that no round has run yet; it is replaced only once, by the best fitness
            // after the first round.
            double firstBest = double.NaN;

            while (!ea.IsLastIteration)
            {
                double[] values = ea.GetPositionsToEvaluate().Select(x => x.Sum(v => (v - 1) * (v - 1))).ToArray();
                ea.UpdatePositions(values);
                if (double.IsNaN(firstBest))
                    firstBest = ea.BestFitness;
            }

            // The constructors without a count run exactly 30000 evaluations. The best must fall
            // below a hundredth of the first round's best and below 0.01, and must equal the
            // fitness recomputed from BestPosition to nine digits.
            Assert.Equal(30000, ea.NumberOfEvaluations);
            Assert.True(ea.BestFitness < firstBest / 100 && ea.BestFitness < 0.01, ea.BestFitness.ToString());
            Assert.Equal(ea.BestFitness, ea.BestPosition.Sum(v => (v - 1) * (v - 1)), 9);
        }
    }
}
