/*
 * Scores a coefficient vector by the root-mean-square error between a function of hour, outdoor
 * temperature and day category and stored power samples. A vector with any value outside mins/maxs
 * scores double.MaxValue. Other vectors are loaded into the object returned by DeepCopy, so the
 * stored function keeps its coefficients.
 */
using System;

namespace HeatLoadLibrary.Function {
    public class Fitness3Power : IFitness
    {
        public int ArrayLength {
            get {
                return function.ArrayLength;
            }
        }
        double[] maxs = null;
        double[] mins = null;
        DataClass.PowerItem[] powerItems = null;
        IFunction3 function = null;

        public Fitness3Power(double[] mins, double[] maxs, DataClass.PowerItem[] powerItems, IFunction3 function)
        {            
            this.mins = mins;
            this.maxs = maxs;
            this.powerItems = powerItems;            
            this.function = function;
        }

        public double Evaluate(double[] values)
        {
            if (values.Length != ArrayLength)
                throw new Exception("Parameters Lenght does not match.");

            for (int i = 0; i < ArrayLength; ++i)
            {
                double value = values[i];
                if (value < mins[i] || value > maxs[i])
                    return double.MaxValue;
            }
            // Coefficients are loaded into the copy so the stored function stays unchanged between
            // calls; for Function3Power the copy holds its own copied sub-functions.
            IFunction3 copyOfFunction = function.DeepCopy();
            copyOfFunction.CoefficientsFromArray(values);
            double mse = 0;
            foreach (var pi in powerItems)
            {
                double h = pi.HourOfDay;
                double tex = pi.OutdoorTemperature;
                var dayCategory = pi.DayCategory ;
                double power = pi.Power;

                double approxPower = copyOfFunction.Evaluate(h, tex, dayCategory);

                var diff = power - approxPower;
                mse += diff * diff;
            }

            // An empty powerItems array gives 0/0, so the score is NaN.
            double rmse = Math.Sqrt(mse / powerItems.Length);
            return rmse;
        }
    }        
}
