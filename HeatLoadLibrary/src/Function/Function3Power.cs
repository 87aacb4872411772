/*
 * Combines three one-variable functions. The temperature part is evaluated on the outdoor
 * temperature and added to either the free-day or the working-day part evaluated on the hour. All
 * coefficients share one flat array laid out as temperature, then free, then working. Names and
 * bindable lists follow that same order. DeepCopy calls DeepCopy on each part.
 */
namespace HeatLoadLibrary.Function {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    using DataClass;
    using System.Collections.ObjectModel;

    public class Function3Power : IFunction3, IFunction
    {
        public const string ID = "3Power";

        public IFunction1 TemperatureDependent { get; private set; }
        public IFunction1 TimeDependentFree { get; private set; }
        public IFunction1 TimeDependentWorking { get; private set; }

        public string FunctionName { get { return ID; } }

        public IList<string> CoefficientsNames {
            get {
                string[] result = null;
                // Returns null unless both the temperature and free parts are set.
                if (TemperatureDependent != null && TimeDependentFree != null)
                {
                    result = TemperatureDependent.CoefficientsNames.Concat(TimeDependentFree.CoefficientsNames).Concat(TimeDependentWorking.CoefficientsNames).ToArray();
                } 
                return result;
            }
        }
        
        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }

        public IFunction3 DeepCopy()
        {
            return new Function3Power(this);
        }

        public Function3Power(Function3Power function)
        {
            // This constructor does not set BindableCoefficientsList, so copies have it null.
            TemperatureDependent = function.TemperatureDependent.DeepCopy();
            TimeDependentFree = function.TimeDependentFree.DeepCopy();
            TimeDependentWorking = function.TimeDependentWorking.DeepCopy();
        }

        /// <summary>
        /// Each part must be non-null, because its BindableCoefficientsList is read here; the
        /// combined list is read-only.
        /// </summary>
        public Function3Power(IFunction1 temperatureDependent, IFunction1 timeDependentFree, IFunction1 timeDependentWorking)
        {
            TemperatureDependent = temperatureDependent;
            TimeDependentFree = timeDependentFree;
            TimeDependentWorking = timeDependentWorking;           

            var list = new List<BindableCoefficients>();
            list.AddRange(temperatureDependent.BindableCoefficientsList);
            list.AddRange(timeDependentFree.BindableCoefficientsList);
            list.AddRange(timeDependentWorking.BindableCoefficientsList);
            BindableCoefficientsList = new ReadOnlyCollection<BindableCoefficients>(list);
        }

        /// <summary>
        /// Example: with 4 temperature and 24+24 hourly coefficients, values has 52 entries. The
        /// temperature part receives the whole array. The free part gets entries from index 4 and
        /// the working part gets entries from index 28. Each part reads only its own leading
        /// entries.
        /// </summary>
        public void CoefficientsFromArray(double[] values)
        {
            TemperatureDependent.CoefficientsFromArray(values);
            TimeDependentFree.CoefficientsFromArray(values.Skip(TemperatureDependent.ArrayLength).ToArray());
            TimeDependentWorking.CoefficientsFromArray(values.Skip(TemperatureDependent.ArrayLength + TimeDependentFree.ArrayLength).ToArray());
        }

        public int ArrayLength
        {
            get {
                return TemperatureDependent.ArrayLength + TimeDependentFree.ArrayLength + TimeDependentWorking.ArrayLength;
            }
        }

        public double Evaluate(double h, double tex, DayCategory dayCategory)
        {
            double temperature = TemperatureDependent.Evaluate(tex);
            double time = 0;

            // Any other day category adds nothing, so only the temperature part is returned.
            switch (dayCategory)
            {
                case DayCategory.Free:
                    time = TimeDependentFree.Evaluate(h);
                    break;
                case DayCategory.Working:
                    time = TimeDependentWorking.Evaluate(h);
                    break;
            }
            return temperature + time;
        }
    }
}
