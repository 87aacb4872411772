/*
 * Scores a candidate coefficient vector for a function of hour of day and outdoor temperature. The
 * score is the root-mean-square error against stored power samples. Evaluate checks the vector
 * against per-index bounds, loads it into the object returned by DeepCopy and compares that
 * object's output with each sample's power.
 */
using System;


namespace HeatLoadLibrary.Function {
    public class Fitness2Power : IFitness
    {
        public int ArrayLength {
            get {
                return functionPowerApproximation.ArrayLength;
            }
        }
        double[] maxs = null;
        double[] mins = null;
        DataClass.PowerItem[] powerItems = null;
        IFunction2 functionPowerApproximation = null;

        public Fitness2Power(double[] mins, double[] maxs, DataClass.PowerItem[] powerItems, IFunction2 functionPowerApproximation)
        {            
            this.mins = mins;
            this.maxs = maxs;
            this.powerItems = powerItems;            
            this.functionPowerApproximation = functionPowerApproximation;
        }

        public double Evaluate(double[] values)
        {
            // values, mins and maxs are indexed up to ArrayLength, so the bound arrays must be at
            // least that long.
            if (values.Length != ArrayLength)
                throw new Exception("Parameters Lenght does not match.");

            for (int i = 0; i < ArrayLength; ++i)
            {
                double value = values[i];
                // Any out-of-range entry returns double.MaxValue, the worst possible score.
                if (value < mins[i] || value > maxs[i])
                    return double.MaxValue;
            }

            IFunction2 functionPowerApproximationCopy = functionPowerApproximation.DeepCopy();
            functionPowerApproximationCopy.CoefficientsFromArray(values);

            double mse = 0;
            foreach (var pi in powerItems)
            {
                double h = pi.HourOfDay;
                double tex = pi.OutdoorTemperature;
                double power = pi.Power;

                double approxPower = functionPowerApproximationCopy.Evaluate(h, tex);

                var diff = power - approxPower;
                mse += diff * diff;
            }

            // Example: errors 3 and -1 give (9+1)/2 = 5, so the RMSE is about 2.236. An empty
            // sample array gives 0/0, so the result is NaN.
            double rmse = Math.Sqrt(mse / powerItems.Length);
            return rmse;
        }
    }

    
}
