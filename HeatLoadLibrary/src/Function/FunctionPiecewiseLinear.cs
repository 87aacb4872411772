/*
 * Evaluates a piecewise-linear function over six breakpoints. The x positions a are fixed at
 * construction, and the values b at those points are loaded later by CoefficientsFromArray.
 * Evaluate finds the first of the five segments that contains x and interpolates linearly inside
 * it. Inputs outside every segment give 0.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using HeatLoadLibrary.DataClass;

namespace HeatLoadLibrary.Function
{
    public class FunctionPiecewiseLinear : IFunction1
    {
        public const string ID = "PiecewiseLinear";
        public string FunctionName
        {
            get
            {
                return ID;
            }
        }

        public const int NumberOfVariableCoefficients = 6;
        public const int NumberOfConstantCoefficients = 6;
        public static readonly IList<string> NamesStatic =
            new ReadOnlyCollection<string>(new[] { "b0", "b1", "b2", "b3", "b4", "b5" });
        public IList<string> CoefficientsNames
        {
            get
            {
                return NamesStatic;
            }
        }
        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }

        public static class Id
        {
            public const int b0 = 0;
            public const int b1 = 1;
            public const int b2 = 2;
            public const int b3 = 3;
            public const int b4 = 4;
            public const int b5 = 5;
        }


        /// <summary>
        /// Segment lookup needs a[i] ≤ x ≤ a[i+1], so the breakpoints must be in ascending order
        /// for any segment to match.
        /// </summary>
        private double[] a = new double[NumberOfConstantCoefficients];
        private double[] b = new double[NumberOfVariableCoefficients];

        public IFunction1 DeepCopy()
        {
            return new FunctionPiecewiseLinear(this);
        }

        /// <summary>
        /// Copies both arrays element by element, so the copy does not share storage with the
        /// source. BindableCoefficientsList stays null on the copy.
        /// </summary>
        public FunctionPiecewiseLinear(FunctionPiecewiseLinear function)
        {
            function.a.CopyTo(a, 0);
            function.b.CopyTo(b, 0);
        }

        /// <summary>
        /// aConstants can hold at most six values, since CopyTo throws if it is longer than a. With
        /// fewer values, the remaining breakpoints stay zero.
        /// </summary>
        public FunctionPiecewiseLinear(double[] aConstants, BindableCoefficients bindableCoefficients)
        {
            aConstants.CopyTo(a, 0);
            var bindableCoefficientsList = new List<BindableCoefficients>();
            bindableCoefficientsList.Add(bindableCoefficients);
            BindableCoefficientsList = bindableCoefficientsList;
        }

        public int ArrayLength
        {
            get
            {
                return NumberOfVariableCoefficients;
            }
        }

        /// <summary>
        /// Overwrites b with the first six entries of values. A shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void CoefficientsFromArray(double[] values)
        {

            for (int i = 0; i < NumberOfVariableCoefficients; i++)
            {
                b[i] = values[i];
            }
        }

        public double Evaluate(double x)
        {
            double result = 0.0;

            // Six breakpoints form five segments, so i+1 stays within the array.
            for (int i = 0; i < 5; i++)
            {
                if (x >= a[i] && x <= a[i + 1])
                {
                    // This is the line through (a[i], b[i]) and (a[i+1], b[i+1]). Example: a0=0,
                    // a1=10, b0=2, b1=4 and x=5 give (2·5 + 2·10 − 0)/10 = 3.
                    double nominator = (b[i + 1] - b[i]) * x + b[i] * a[i + 1] - b[i + 1] * a[i];
                    double denominator = a[i + 1] - a[i];
                    // A zero-width segment returns 0 instead of dividing. When x sits on a shared
                    // breakpoint the earlier segment matches first, and both segments give b[i+1]
                    // there.
                    if (denominator != 0.0)
                    {
                        result = nominator / denominator;
                    }

                    return result;
                }


            }
            // Reached when x lies below a[0], above a[5], or is NaN.
            return result;
        }

    }
}
