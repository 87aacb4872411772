/*
 * Combines two one-variable functions, egh1 and egh2, into one by adding their results for the
 * same input. Coefficient names, bindable entries and the flat coefficient array are all laid out
 * with egh1's part first and egh2's part after it. ArrayLength is the sum of the two lengths, so
 * CoefficientsFromArray can split the array at egh1.ArrayLength.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using HeatLoadLibrary.DataClass;

namespace HeatLoadLibrary.Function
{
    public class Function1TimeEgh : IFunction1
    {
        public const string ID = "TimeEgh";

        public string FunctionName { get; private set; }
        private IFunction1 egh1 = null;
        private IFunction1 egh2 = null;

        public IList<string> CoefficientsNames
        {
            get
            {


                // Returns null instead of an empty list when either part is missing.
                string[] names = null;
                if (egh1 != null && egh2 != null)
                {
                    names = egh1.CoefficientsNames.Concat(egh2.CoefficientsNames).ToArray();
                }
                return names;
            }
        }

        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }

        public IFunction1 DeepCopy()
        {
            return new Function1TimeEgh(this);
        }

        /// <summary>
        /// Deep-copies both parts, so the copy's coefficients change independently of the source.
        /// BindableCoefficientsList is not set on the copy.
        /// </summary>
        public Function1TimeEgh(Function1TimeEgh function)
        {
            FunctionName = function.FunctionName;
            egh1 = function.egh1.DeepCopy();
            egh2 = function.egh2.DeepCopy();
        }

        /// <summary>
        /// Both parts must be non-null and have a non-null BindableCoefficientsList. A part made by
        /// a copy constructor has a null list, and AddRange would throw on it.
        /// </summary>
        public Function1TimeEgh(string functionName, IFunction1 egh1, IFunction1 egh2)
        {
            FunctionName = functionName;
            this.egh1 = egh1;
            this.egh2 = egh2;

            var list = new List<BindableCoefficients>();
            list.AddRange(egh1.BindableCoefficientsList);
            list.AddRange(egh2.BindableCoefficientsList);
            BindableCoefficientsList = new ReadOnlyCollection<BindableCoefficients>(list);
        }


        public void CoefficientsFromArray(double[] values)
        {
            egh1.CoefficientsFromArray(values);
            // Example: if egh1 is a Polynomial4 with length 5, it reads values[0..4] and egh2
            // receives a new array starting at values[5].
            egh2.CoefficientsFromArray(values.Skip(egh1.ArrayLength).ToArray());
        }
        public int ArrayLength
        {
            get
            {
                return egh1.ArrayLength + egh2.ArrayLength;
            }
        }

        public double Evaluate(double h)
        {
            return egh1.Evaluate(h) + egh2.Evaluate(h);
        }
    }
}
