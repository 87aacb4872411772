/*
 * Fits a two-variable power model to stored measurements with the SPSO algorithm and prints its
 * progress to the console. The measured items and the coefficient sets with their ranges are read
 * from two XML files. The coefficient sets build the model, and their bounds limit both the
 * fitness and the random start population. The algorithm is then driven by asking it for
 * positions, evaluating them and handing the values back, until it reports its last iteration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;
using HeatLoadLibrary.Optimization;
using HeatLoadLibrary.Static;

namespace HeatLoadEATest
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            PowerItem[] powerItems = null;
            {
                //Initialize inputs
                var serializer = new DataContractSerializer(typeof(PowerItem[]));
                using (var fileStream = new System.IO.FileStream("Data\\PowerItems.xml", System.IO.FileMode.OpenOrCreate))
                {
                    powerItems = (PowerItem[])serializer.ReadObject(fileStream);
                }
            }

            IList<BindableCoefficients> powerCoefficients = null;
            {
                //Initialize inputs
                var serializer = new DataContractSerializer(typeof(System.Collections.Generic.Dictionary<string, VariableCoefficient[]>));
                using (var fileStream = new System.IO.FileStream("Data\\PowerCoefficients.xml", System.IO.FileMode.OpenOrCreate))
                {
                    // Each dictionary entry becomes one BindableCoefficients, built from the key
                    // and that key's coefficient array.
                    powerCoefficients = ((Dictionary<string, VariableCoefficient[]>)serializer.ReadObject(fileStream))
                        .Select(o => new BindableCoefficients(o.Key, o.Value)).ToList();
                }
            }

            double h0 = 22.12;

            // Gives one bound per position element, taken from the coefficient sets; the same
            // arrays limit the start population and the fitness.
            double[] positionMins = Helpers.GetMins(powerCoefficients);
            double[] positionMaxs = Helpers.GetMaxs(powerCoefficients);

            // ToDictionary throws if two sets share a Name, and the lookups below throw
            // KeyNotFoundException when glc, egh1 or egh2 is missing.
            var coefficients = powerCoefficients.ToDictionary(o => o.Name);
            IFunction2 powerFunction = new Function2Power(new Function1Glc(coefficients["glc"]),
                new Function1TimeEgh("test", new Function1Egh(h0, coefficients["egh1"]), new Function1Egh(h0, coefficients["egh2"]))); //x1 = Glc, x2 = Time

            var fitnessFunction = new Fitness2Power(
                positionMins, positionMaxs, powerItems, powerFunction);

            int populationSize = 50;
            int arrayLength = powerFunction.ArrayLength;
            // Creates 50 positions of arrayLength values each, lying between the bounds;
            // arrayLength comes from the model, so each position fits its coefficients.
            double[][] populatePositions =
            Helpers.PopulateUniformly(positionMins, positionMaxs, populationSize, arrayLength);

            IEvolutionAlgorithm ea = new EvolutionAlgorithmSPSO(populatePositions, 30000);

            while (!ea.IsLastIteration)
            {
                double[][] positions = ea.GetPositionsToEvaluate();
                // Select keeps the order of the positions, so values[i] is the fitness of
                // positions[i].
                double[] values = positions.Select(position => fitnessFunction.Evaluate(position)).ToArray();
                ea.UpdatePositions(values);
                // Prints the best fitness so far and the evaluations used after each round.
                Console.WriteLine("" + ea.BestFitness + " iterace = " + ea.NumberOfEvaluations);
            }
        }
    }
}
