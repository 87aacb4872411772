/*
 * Fits a function's coefficients on a background task, using power values derived from the
 * measurements in a date range. StartAsync cancels any earlier run and builds a fitness function
 * from the coefficient bounds, the measurements and the constant R. It then picks an evolutionary
 * algorithm by ID and loops: it evaluates the algorithm's positions in parallel, feeds the
 * fitnesses back and reports progress. StopAsync cancels the shared token source. The loop checks
 * that token only between iterations and still sends a final report.
 */
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;
using HeatLoadLibrary.Optimization;
using HeatLoadLibrary.Static;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace HeatLoadExcel.Service
{
    public class LocalOptimizationService : IOptimizationService
    {
        private CancellationTokenSource cts = null;

        private IMeasurementService measurementService = null;
        private ICoefficientService coefficientService = null;

        public LocalOptimizationService(IMeasurementService measurementService, ICoefficientService coefficientService)
        {
            this.measurementService = measurementService;
            this.coefficientService = coefficientService;
        }

        public void StartAsync(IFunction3 function, DateTime from, DateTime to, DayCategory dayCategory, string optimizationID, int maxEvaluations, Action<double[], double, double> progressChanged)
        {
            var progressNotificationFrequency = 10;

            // Cancels the previous run's token before the field is replaced; otherwise the old
            // task would keep running with no way to stop it.
            StopAsync();
            cts = new CancellationTokenSource();
            var token = cts.Token;

            var progress = 0.0;

            //Fitness function
            var coeffs = function.BindableCoefficientsList;

            var mins = Helpers.GetMins(coeffs);
            var maxs = Helpers.GetMaxs(coeffs);

            var R = coefficientService.GetDoubleConstantCoefficient("power", "R");
            var measurements = measurementService.GetMeasurements(from, to);
            var powerItems = Helpers.PowerItemsFromMeasurements(measurements, R);

            var fitnessFunction = new Fitness3Power(mins, maxs, powerItems.ToArray(), function.DeepCopy());

            IEvolutionAlgorithm evolutionAlgorithm = null;

            int coeffSize = function.ArrayLength;
            double[][] startingPoints = null;
            // Sets the population size per algorithm: 50 starting points for SPSO, 300 for DE and
            // SOMA.
            switch (optimizationID)
            {
                case "SPSO":
                    startingPoints = Helpers.PopulateUniformly(mins, maxs, 50, coeffSize);
                    evolutionAlgorithm = new EvolutionAlgorithmSPSO(startingPoints, maxEvaluations);
                    break;
                case "DE":
                    startingPoints = Helpers.PopulateUniformly(mins, maxs, 300, coeffSize);
                    evolutionAlgorithm = new EvolutionAlgorithmDE(startingPoints, maxEvaluations, 0.8, 0.3);
                    break;
                case "SOMA":
                    startingPoints = Helpers.PopulateUniformly(mins, maxs, 300, coeffSize);
                    evolutionAlgorithm = new EvolutionAlgorithmSOMA(startingPoints, maxEvaluations, 3, 0.75, 0.25);
                    break;
            }

            new Task(() => { 

                while (!evolutionAlgorithm.IsLastIteration && !token.IsCancellationRequested)
                {
                    var values = evolutionAlgorithm.GetPositionsToEvaluate();

                    // AsOrdered keeps each fitness at the index of its position, which
                    // UpdatePositions relies on to pair them.
                    double[] fitnesses = values.AsParallel().AsOrdered().Select(value => fitnessFunction.Evaluate(value)).ToArray();
                    

                    evolutionAlgorithm.UpdatePositions(fitnesses);

                    // Reports only when the evaluation count is a multiple of 10. An iteration
                    // that leaves the count at, say, 305 sends no report.
                    if (evolutionAlgorithm.NumberOfEvaluations % progressNotificationFrequency == 0)
                    {
                        // Gives a percentage. For example, 500 evaluations out of a maximum of
                        // 2000 gives 25.
                        progress = evolutionAlgorithm.NumberOfEvaluations * 100.0 / evolutionAlgorithm.MaxEvaluation;
                        if (progressChanged != null)
                        {
                            progressChanged(evolutionAlgorithm.BestPosition, evolutionAlgorithm.BestFitness, progress);
                        }
                    }
                }

                // Sent with 100 even when the loop ended by cancellation, and called on the task's
                // thread, not the UI thread.
                if (progressChanged != null)
                {
                    progressChanged(evolutionAlgorithm.BestPosition, evolutionAlgorithm.BestFitness, 100);
                }

            }, token).Start();
        }

        public void StopAsync()
        {
            if (cts != null)
            {
                cts.Cancel();
            }
        }

    }
}
