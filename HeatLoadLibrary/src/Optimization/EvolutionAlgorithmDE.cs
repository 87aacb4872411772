/*
 * Runs differential evolution in an ask/tell loop. The caller takes trial vectors from
 * GetPositionsToEvaluate, scores them, passes the scores in the same order to UpdatePositions, and
 * repeats until IsLastIteration. x1 holds the population and cost holds each member's score, with
 * lower being better. trial is rebuilt on every update with the next candidates. The Best*
 * properties read x1 and cost as they stand at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HeatLoadLibrary.Optimization
{
    public class EvolutionAlgorithmDE : IEvolutionAlgorithm
    {
        public const string ID = "DE";
        public int NumberOfEvaluations { get; private set; }
        public int MaxEvaluation { get; private set; }

        /// <summary>
        /// Stays Double.MaxValue until the first UpdatePositions call.
        /// </summary>
        public double BestFitness
        {
            get
            {
                return cost.Min();
            }
        }
        public int BestIndex
        {
            get
            {
                return Array.IndexOf(cost, cost.Min());
            }
        }

        public double[] BestPosition
        {
            get
            {
                return x1[BestIndex];
            }
        }

        private int D;
        private int PopSize;
        private double CR;
        private double F;
        /// <summary>
        /// This is the caller's array itself, and its rows are overwritten in place when a trial
        /// wins.
        /// </summary>
        protected double[][] x1 = null;
        private double[][] trial = null;
        private double[] cost = null;
        private Random r = new Random();
        /// <summary>
        /// UpdatePositions picks three indices different from i and from each other. With fewer
        /// than four members those loops cannot end. Every row must have as many elements as x1[0].
        /// </summary>
        public EvolutionAlgorithmDE(double[][] x1, int maxEvaluations = 30000, double CR = 0.8, double f = 0.3)
        {
            if (x1 == null || x1.Length == 0) throw new Exception("min.Count() != max.Count()");
            if (maxEvaluations <= 0) throw new Exception("maxiterations must be greater than 0");

            
            NumberOfEvaluations = 0;
            this.CR = CR;
            F = f;
            MaxEvaluation = maxEvaluations;
            this.x1 = x1;
            PopSize = x1.Length;
            D = x1[0].Length;


            // The first trial copies the starting population, so the first round scores the
            // initial points. Starting cost at MaxValue lets any finite first score replace it.
            trial = new double[PopSize][];
            cost = new double[PopSize];
            for (int i = 0; i < PopSize; i++)
            {
                trial[i] = new double[D];
                this.x1[i].CopyTo(trial[i], 0);
                cost[i] = Double.MaxValue;
            }
        }


        public double[][] GetPositionsToEvaluate()
        {
            //positions to evaluate
            return trial;
        }

        public void UpdatePositions(double[] trialScores)
        {
            // Counts every score received. trialScores must have at least PopSize entries in the
            // same order as trial.
            NumberOfEvaluations += trialScores.Count();


            for (int i = 0; i < PopSize; i++)
            {
                var newCost = trialScores[i];
                // Greedy selection: a trial replaces its parent only when it scores strictly
                // lower, so on a tie the parent is kept.
                if (newCost < cost[i])
                {
                    trial[i].CopyTo(x1[i], 0);
                    cost[i] = newCost;
                }
            }

            for (int i = 0; i < PopSize; i++)
            {
                int a = 0,
                    b = 0,
                    c = 0;
                do a = r.Next(PopSize);
                while (a == i);
                do
                {
                    b = r.Next(PopSize);
                } while (b == i || b == a);
                do
                {
                    c = r.Next(PopSize);
                } while (c == i || c == a || c == b);


                // Starting at a random dimension and wrapping with the modulo, the loop visits
                // each of the D dimensions once. The q == D case forces the last visited dimension
                // to take the mutant value, so each trial differs from its parent in at least one
                // coordinate. Example: with D=3 and Rs=1, the order is 1, 2, 0, and dimension 0 is
                // always mutated.
                int Rs = r.Next(D);

                for (int q = 1; q <= D; q++)
                {
                    if (r.NextDouble() < CR || q == D)
                    {
                        // The mutant is base c plus the difference of a and b scaled by F.
                        // Example: c=1, a=4, b=2 and F=0.3 give 1.6.
                        trial[i][Rs] = x1[c][Rs] + F * (x1[a][Rs] - x1[b][Rs]);
                    }
                    else
                    {
                        trial[i][Rs] = x1[i][Rs];
                    }
                    // the next mutant vector element is Rs + 1
                    Rs = ((Rs + 1) % D);
                }
            }

        }

        public bool IsLastIteration
        {
            get
            {
                // Compares the evaluation count, not the number of rounds. The count grows by
                // PopSize per update, so it can pass MaxEvaluation before stopping.
                if (NumberOfEvaluations < MaxEvaluation) return false;
                return true;
            }
        }
    }
}
