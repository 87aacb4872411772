/*
 * Evaluates a six-coefficient logistic-shaped curve of one input, tex. The coefficients start at
 * zero and are filled only by CoefficientsFromArray or by the copy constructor. Each Id constant
 * gives a coefficient's slot in the flat array, and the slots follow the order of NamesStatic.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using HeatLoadLibrary.DataClass;

namespace HeatLoadLibrary.Function
{
    public class Function1Glc : IFunction1
    {
        public const string ID = "Glc";

        public static class Id
        {
            /// <summary>
            /// Index positions used by CoefficientsFromArray. They match the order of the names in
            /// NamesStatic.
            /// </summary>
            public const int Kk = 0;
            public const int B = 1;
            public const int Qk = 2;
            public const int A = 3;
            public const int H = 4;
            public const int v = 5;
        }

        public string FunctionName
        {
            get
            {
                return ID;
            }
        }

        public static int NumberOfVariableCoefficients = 6;

        public static readonly IList<string> NamesStatic = new ReadOnlyCollection<string>(new[] { "Kk", "B", "Qk", "A", "H", "v" });
        public IList<string> CoefficientsNames
        {
            get
            {
                return NamesStatic;
            }
        }

        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }

        public double Kk;
        public double B;
        public double Qk;
        public double A;
        public double H;
        public double v;

        public int ArrayLength { get { return NumberOfVariableCoefficients; } }

        public IFunction1 DeepCopy()
        {
            return new Function1Glc(this);
        }


        /// <summary>
        /// Copies only the six coefficient values. BindableCoefficientsList stays null on the copy.
        /// </summary>
        public Function1Glc(Function1Glc function)
        {
            Kk = function.Kk;
            B = function.B;
            Qk = function.Qk;
            A = function.A;
            H = function.H;
            v = function.v;
        }

        public Function1Glc(BindableCoefficients bindableCoefficients)
        {

            Kk = 0.0;
            B = 0.0;
            Qk = 0.0;
            A = 0.0;
            H = 0.0;
            v = 0.0;

            var bindableCoefficientsList = new List<BindableCoefficients>();
            bindableCoefficientsList.Add(bindableCoefficients);
            BindableCoefficientsList = bindableCoefficientsList;
        }

        /// <summary>
        /// Reads slots 0 to 5, so values needs at least six elements. Any elements after those are
        /// ignored.
        /// </summary>
        public void CoefficientsFromArray(double[] values)
        {
            Kk = values[Id.Kk];
            B = values[Id.B];
            Qk = values[Id.Qk];
            A = values[Id.A];
            H = values[Id.H];
            v = values[Id.v];
        }

        /// <summary>
        /// Qk / exp(B·(H−tex)) shrinks or grows with tex. At tex = H the exponential is 1, so the
        /// result is A + (Kk−A)/(1+Qk)^v. With Qk=1 and v=1 that is (A+Kk)/2. When B&gt;0 and tex
        /// is far above H the denominator blows up and the result tends to A. When tex is far below
        /// H it tends to A + (Kk−A) = Kk.
        /// </summary>
        public double Evaluate(double tex)
        {
            return A + (-A + Kk) / (Math.Pow(1.0 + Qk / Math.Exp(B * (H - tex)), v));
        }





    }
}
