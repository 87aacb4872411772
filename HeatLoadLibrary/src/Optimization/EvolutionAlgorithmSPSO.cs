using System;
using System.Collections.Generic;
using System.Linq;

//EvolutionAlgorithmPSO - although PSO family algorithms are especial forms of PSO

/*Since the inertia weight w in the velocity update is just a scaling factor for the previous velocity, we can simply incorporate it in the constant, χ, in the velocity update equation (Clerc, 2006). 
 The resulting velocity update that yields the standard PSO has been with c1=c2≈2.05 and χ≈0.73
 * We choose χ = 0.729, and derived c = 1.49445, such that the above settings yield a convergent system */

//4.1-5.2 = empirically value of phi
namespace HeatLoadLibrary.Optimization
{
    public class EvolutionAlgorithmSPSO : IEvolutionAlgorithm
    {
        public const string ID = "SPSO";
        public int NumberOfEvaluations { get; protected set; }
        public int MaxEvaluation { get; protected set; }

        public double BestFitness
        {
            get
            {
                return f.Min();
            }
        }
        public int BestIndex
        {
            get
            {
                return Array.IndexOf(f, f.Min());
            }
        }

        public double[] BestPosition
        {
            get
            {
                return P[BestIndex];
            }
        }

        protected const double c1 = 2.05; //speed the search procedure
        protected const double c2 = 2.05; //speed the search procedure
        protected int D;
        protected int PopSize;
        protected double chi; //constriction coefficient - empirical guide for setting the values of social and cognitive parameters so as to guarantee convergence
        protected double[][] X = null; //position of particle
        public double[][] P = null; //position of highest fitness[investigated] measured so far (vector)
        protected double[][] V = null; //velocity of particle
        protected Random r = new Random();
        public double[] f = null; //current fitness: objective function value of particle i
        public EvolutionAlgorithmSPSO(double[][] X, int maxEvaluations = 30000)
        {
            if (X == null || X.Length == 0) throw new Exception("min.Count() != max.Count()");

            double phi = 4.1;
            chi = 2.0 / Math.Abs(2.0 - phi - Math.Sqrt(phi * phi - 4 * phi));

            PopSize = X.Length; //number of particles
            D = X[0].Length; //number of parameters
            MaxEvaluation = maxEvaluations;
            NumberOfEvaluations = 0;

            this.X = X;
            P = new double[PopSize][];
            V = new double[PopSize][];
            f = new double[PopSize];
            for (int i = 0; i < PopSize; i++)
            {
                P[i] = new double[D];
                V[i] = new double[D];
                f[i] = Double.MaxValue;

                for (int d = 0; d < D; d++)
                {
                    P[i][d] = X[i][d];
                    V[i][d] = 0;
                }
            }
        }

        public double[][] GetPositionsToEvaluate()
        {
            return X;
        }

        public void UpdatePositions(double[] nf)
        {
            NumberOfEvaluations += nf.Count();

            for (int i = 0; i < PopSize; i++)
            {
                //update P
                if (nf[i] < f[i])
                {
                    f[i] = nf[i];
                    X[i].CopyTo(P[i], 0);
                }
            }

            for (int i = 0; i < PopSize; i++)
            {
                //local ring topology with k=2 neighbours: determine best performer in neighbourhood
                int left = i - 1;
                int right = i + 1;
                if (i == 0)
                {
                    left = PopSize - 1;
                }
                else if (i == PopSize - 1)
                {
                    right = 0;
                }

                //select first the best
                int localBest = i;
                if (f[left] < f[i])
                    localBest = left;
                if (f[right] < f[localBest])
                    localBest = right;

                for (int j = 0; j < D; j++)
                {
                    double r1 = r.NextDouble();
                    double r2 = r.NextDouble();

                    double vi1 = c1 * r1 * (P[i][j] - X[i][j]);
                    double vi2 = c2 * r2 * (P[localBest][j] - X[i][j]);
                    V[i][j] = chi * (V[i][j] + vi1 + vi2); //constriction coefficients to avoid explosion and have better convergence
                    X[i][j] = X[i][j] + V[i][j];
                }
            }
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
