/*
 * Runs a SOMA-style migration in an ask/tell loop. The caller scores X and passes the scores to
 * UpdatePositions. P keeps each individual's best position and BestCostValues keeps its score. A
 * migration starts whenever t exceeds PathLength. At that point the leader is the best P and every
 * X is reset to its P. On each later call, non-leaders move toward the leader by t times the gap
 * along dimensions chosen at random, and t grows by Step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HeatLoadLibrary.Optimization
{
    public class EvolutionAlgorithmSOMA : IEvolutionAlgorithm
    {
        public const string ID = "SOMA";
        public int NumberOfEvaluations { get; private set; }
        public int MaxEvaluation { get; private set; }

        public double BestFitness
        {
            get
            {
                return BestCostValues.Min();
            }
        }
        public int BestIndex
        {
            get
            {
                return Array.IndexOf(BestCostValues, BestCostValues.Min());
            }
        }

        public double[] BestPosition
        {
            get
            {
                return P[BestIndex];
            }
        }

        int D;
        int leader;
        int PopSize;
        /// <summary>
        /// t starts at PathLength + Step so that the first UpdatePositions call begins a migration.
        /// </summary>
        double t = 0.0,
                PathLength,
                Step,
                PRT;
        /// <summary>
        /// The caller's array, moved in place on each update.
        /// </summary>
        protected double[][] X = null;
        /// <summary>
        /// Rows start as zeros and take a position only once that individual scores below its
        /// recorded best.
        /// </summary>
        protected double[][] P = null;
        protected double[] BestCostValues = null;
        Random r = new Random();
        public EvolutionAlgorithmSOMA(double[][] X,
            int maxevaluations = 30000,
            double pathLength = 3.0, double step = 0.75,
            double PRT =
            0.25)
        {
            if (X == null || X.Length == 0) throw new Exception("min.Count() != max.Count()");
            if (maxevaluations <= 0) throw new Exception("maxiterations must be greater than 0");
            this.X = X;
            MaxEvaluation = maxevaluations;
            PopSize = X.Length;
            D = X[0].Length;
            PathLength = pathLength;
            Step = step;
            t = PathLength + Step;
            this.PRT = PRT;


            NumberOfEvaluations = 0;

            P = new double[PopSize][];
            BestCostValues = new double[PopSize];
            for (int i = 0; i < PopSize; i++)
            {
                P[i] = new double[D];
                BestCostValues[i] = Double.MaxValue;
            }
        }


        public void UpdatePositions(double[] fitnesses)
        {
            NumberOfEvaluations += fitnesses.Count();


            for (int i = 0; i < PopSize; i++)
            {
                //update P
                if (fitnesses[i] < BestCostValues[i])
                {
                    BestCostValues[i] = fitnesses[i];
                    X[i].CopyTo(P[i], 0);
                }
            }

            // Example: with PathLength 3 and Step 0.75, the moves use t = 0.75, 1.5, 2.25 and 3.0.
            // After that t becomes 3.75, and the next call starts a new migration.
            if (t > PathLength)
            {
                // Chosen once per migration as the index with the lowest recorded score.
                leader = BestIndex;

                for (int i = 0; i < PopSize; i++)
                {
                    P[i].CopyTo(X[i], 0);
                }

                t = Step;
            }
            for (int i = 0; i < PopSize; i++)
            {
                // The leader does not move, so after a reset it stays at its best position.
                if (i != leader)
                {
                    for (int j = 0; j < D; j++)
                    {
                        // Each coordinate moves with probability PRT, otherwise it stays put. With
                        // t = 1 the point lands on the leader and with t > 1 it overshoots.
                        // Example: X=0, leader=2 and t=1.5 give 3.
                        double PRTVector = r.NextDouble() < PRT ? 1 : 0;
                        X[i][j] = X[i][j] + (P[leader][j] - X[i][j]) * t * PRTVector;
                    }
                }
            }
            t += Step;
        }

        public double[][] GetPositionsToEvaluate()
        {
            return X;
        }

        public bool IsLastIteration
        {
            get
            {
                if (NumberOfEvaluations < MaxEvaluation) return false;
                return true;
            }
        }
    }
}
