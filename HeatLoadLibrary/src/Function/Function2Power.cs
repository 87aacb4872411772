/*
 * Models a two-input quantity as the sum of a time-dependent part evaluated at h and a
 * temperature-dependent part evaluated at tex. The flat coefficient array, the name list and the
 * bindable list all put the temperature part first and the time part second. ArrayLength is the
 * sum of both parts' lengths, which lets CoefficientsFromArray split the array.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using HeatLoadLibrary.DataClass;

namespace HeatLoadLibrary.Function
{
    public class Function2Power : IFunction2
    {
        public const string ID = "2Power";

        public string FunctionName
        {
            get
            {
                return ID;
            }
        }

        /// <summary>
        /// Private and set only in the constructors, so the parts cannot be swapped after
        /// construction.
        /// </summary>
        private IFunction1 TemperatureDependent { get; set; }
        private IFunction1 TimeDependent { get; set; }

        public IList<string> CoefficientsNames
        {
            get
            {
                string[] names = null;
                if (TemperatureDependent != null && TimeDependent != null)
                {
                    names = TemperatureDependent.CoefficientsNames.Concat(TimeDependent.CoefficientsNames).ToArray();
                }
                return names;
            }
        }

        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }

        public IFunction2 DeepCopy()
        {
            return new Function2Power(this);
        }

        /// <summary>
        /// Deep-copies both parts. BindableCoefficientsList stays null on the copy.
        /// </summary>
        public Function2Power(Function2Power function)
        {
            TemperatureDependent = function.TemperatureDependent.DeepCopy();
            TimeDependent = function.TimeDependent.DeepCopy();
        }

        /// <summary>
        /// Each part's BindableCoefficientsList must be non-null, otherwise AddRange throws. The
        /// combined list is read-only and follows the temperature-then-time order.
        /// </summary>
        public Function2Power(IFunction1 temperatureDependent, IFunction1 timeDependent)
        {
            TemperatureDependent = temperatureDependent;
            TimeDependent = timeDependent;

            var list = new List<BindableCoefficients>();
            list.AddRange(temperatureDependent.BindableCoefficientsList);
            list.AddRange(timeDependent.BindableCoefficientsList);
            BindableCoefficientsList = new ReadOnlyCollection<BindableCoefficients>(list);
        }


        public void CoefficientsFromArray(double[] values)
        {
            TemperatureDependent.CoefficientsFromArray(values);
            // Example: a Polynomial4 temperature part (5 slots) with a Glc time part (6 slots)
            // needs 11 values. values[0..4] go to temperature and values[5..10] go to time.
            TimeDependent.CoefficientsFromArray(values.Skip(TemperatureDependent.ArrayLength).ToArray());
        }
        public int ArrayLength
        {
            get
            {
                return TimeDependent.ArrayLength + TemperatureDependent.ArrayLength;
            }
        }

        /// <summary>
        /// The two parts are independent and are simply added. For example, a time part giving 3 at
        /// h and a temperature part giving 40 at tex yield 43.
        /// </summary>
        public double Evaluate(double h, double tex)
        {
            return TimeDependent.Evaluate(h) + TemperatureDependent.Evaluate(tex);
        }
    }
}
