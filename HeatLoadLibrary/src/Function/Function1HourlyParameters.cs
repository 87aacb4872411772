/*
 * Step function with 24 tunable values, one per hour, chosen by rounding the input and wrapping at
 * 24. The coefficient names are the strings "0" to "23". They are built once in the static
 * constructor, in the same order as hArray.
 */
namespace HeatLoadLibrary.Function {
    using System;
    using System.Collections.Generic;
    using DataClass;
    using System.Collections.ObjectModel;

    public class Function1HourlyParameters : IFunction1, IFunction
    {
        public const string ID = "HourlyParameters";
        public static int NumberOfVariableCoefficients = 24;

        public static readonly IList<string> NamesStatic;

        static Function1HourlyParameters()
        {
            string[] names = new string[NumberOfVariableCoefficients];
            for (int i = 0; i < NumberOfVariableCoefficients; ++i)
                names[i] = i.ToString();
            NamesStatic = new ReadOnlyCollection<string>(names);
        }

        public string FunctionName { get; private set; }
        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }
        public IList<string> CoefficientsNames { get { return NamesStatic; } }
        public int ArrayLength { get { return NumberOfVariableCoefficients; } }

        public IFunction1 DeepCopy()
        {
            return new Function1HourlyParameters(this);
        }
        public double[] hArray = new double[NumberOfVariableCoefficients];

        /// <summary>
        /// Copies FunctionName and the hArray values into this instance's own array, so the two
        /// objects do not share values. BindableCoefficientsList is left null.
        /// </summary>
        public Function1HourlyParameters(Function1HourlyParameters function)
        {
            FunctionName = function.FunctionName;
            function.hArray.CopyTo(hArray,0);            
        }

        public Function1HourlyParameters(string functionName, BindableCoefficients bindableCoefficients)
        {
            FunctionName = functionName;
            List<BindableCoefficients> list = new List<BindableCoefficients>();
            list.Add(bindableCoefficients);
            BindableCoefficientsList = list;
        }
        
        /// <summary>
        /// Reads exactly the first 24 values; extra entries are ignored, and a shorter array
        /// throws.
        /// </summary>
        public void CoefficientsFromArray(double[] values)
        {
            for (int i = 0; i < NumberOfVariableCoefficients; ++i)
            {
                hArray[i] = values[i];
            }
        }

        public double Evaluate(double h)
        {
            // Convert.ToInt32 rounds to the nearest integer, with ties going to even. So 23.6
            // becomes 24, which wraps to index 0, and 2.5 becomes 2. An input that rounds to a
            // negative number gives a negative index and throws.
            int index = Convert.ToInt32(h) % NumberOfVariableCoefficients;
            return hArray[index];
        }
    }
}
