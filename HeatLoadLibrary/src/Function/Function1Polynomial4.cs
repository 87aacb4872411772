/*
 * Evaluates a fourth-degree polynomial a0 + a1·x + … + a4·x⁴. Its five coefficients are loaded
 * from a flat array using the Id index constants declared at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using HeatLoadLibrary.DataClass;

namespace HeatLoadLibrary.Function
{
    public class Function1Polynomial4 : IFunction1
    {
        public const string ID = "Polynomial4";
        public string FunctionName
        {
            get
            {
                return ID;
            }
        }

        public static int NumberOfVariableCoefficients = 5;

        public static readonly IList<string> NamesStatic = new ReadOnlyCollection<string>(new[] { "a0", "a1", "a2", "a3", "a4" });
        public IList<string> CoefficientsNames
        {
            get
            {
                return NamesStatic;
            }
        }

        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }

        public double a0;
        public double a1;
        public double a2;
        public double a3;
        public double a4;

        public int ArrayLength { get { return NumberOfVariableCoefficients; } }

        public IFunction1 DeepCopy()
        {
            return new Function1Polynomial4(this);
        }


        /// <summary>
        /// Copies the five coefficients only. BindableCoefficientsList is left null on the copy.
        /// </summary>
        public Function1Polynomial4(Function1Polynomial4 function)
        {
            a0 = function.a0;
            a1 = function.a1;
            a2 = function.a2;
            a3 = function.a3;
            a4 = function.a4;
        }

        /// <summary>
        /// The coefficients keep their default of zero until CoefficientsFromArray is called.
        /// </summary>
        public Function1Polynomial4(BindableCoefficients bindableCoefficients)
        {
            var bindableCoefficientsList = new List<BindableCoefficients>();
            bindableCoefficientsList.Add(bindableCoefficients);
            BindableCoefficientsList = bindableCoefficientsList;
        }

        /// <summary>
        /// Uses slots 0 to 4, so values needs at least five elements. Later elements are ignored,
        /// which lets a composite hand over a longer array.
        /// </summary>
        public void CoefficientsFromArray(double[] values)
        {
            a0 = values[Id.a0];
            a1 = values[Id.a1];
            a2 = values[Id.a2];
            a3 = values[Id.a3];
            a4 = values[Id.a4];
        }

        public double Evaluate(double tex)
        {
            // Example: with a0=1, a1=2 and the rest zero, tex=3 gives 1 + 6 = 7.
            return a0 + a1 * tex + a2 * Math.Pow(tex, 2) + a3 * Math.Pow(tex, 3) + a4 * Math.Pow(tex, 4);

        }


        /// <summary>
        /// Slot indices that follow the order of NamesStatic.
        /// </summary>
        public static class Id
        {
            public const int a0 = 0;
            public const int a1 = 1;
            public const int a2 = 2;
            public const int a3 = 3;
            public const int a4 = 4;
        }

    }
}
