/*
 * One-variable bell-shaped curve. The input is shifted by a fixed offset h0 and wrapped at 24. The
 * result is hg times a Gaussian centred on tm whose spread is set by rho and tau. The four tunable
 * coefficients are read from an array at the indices given by Id, which match the order of
 * NamesStatic, so arrays and names line up.
 */
namespace HeatLoadLibrary.Function {
    using System;
    using System.Collections.Generic;
    using DataClass;
    using System.Collections.ObjectModel;

    public class Function1Egh : IFunction1, IFunction
    {
        public const string ID = "Egh";
        public const int NumberOfVariableCoefficients = 4;
        public static class Id
        {
            public const int hg = 0;
            public const int rho = 1;
            public const int tm = 2;
            public const int tau = 3;
        }

        public static readonly IList<string> NamesStatic = new ReadOnlyCollection<string>(new string[]  { "hg", "rho", "tm", "tau" });
        
        private double h0;        
        public double hg;
        public double rho;
        public double tm;
        public double tau;


        public string FunctionName { get { return ID; } }
        public IList<BindableCoefficients> BindableCoefficientsList { get; private set; }
        public IList<string> CoefficientsNames { get { return NamesStatic; } }

        public IFunction1 DeepCopy()
        {
            return new Function1Egh(this);
        }

        /// <summary>
        /// Copies h0 and the four coefficients but not BindableCoefficientsList, which stays null
        /// in the copy.
        /// </summary>
        public Function1Egh(Function1Egh function)
        {            
            h0 = function.h0;
            hg = function.hg;
            rho = function.rho;
            tm = function.tm;
            tau = function.tau;

        }

        /// <summary>
        /// All coefficients start at 0, so Evaluate returns 0 until CoefficientsFromArray runs.
        /// </summary>
        public Function1Egh(double h0, BindableCoefficients bindableCoefficients)
        {
            this.h0 = h0;
            hg = 0;
            rho = 0;
            tm = 0;
            tau = 0;
            List<BindableCoefficients> list = new List<BindableCoefficients>();
            list.Add(bindableCoefficients);
            BindableCoefficientsList = list;
        }

        public int ArrayLength {
            get {
                return NumberOfVariableCoefficients;
            }
        }
        public void CoefficientsFromArray(double[] values)
        {
            hg = values[Id.hg];
            rho = values[Id.rho];
            tm = values[Id.tm];
            tau = values[Id.tau];
        }

        public double Evaluate(double h)
        {
            double result = 0;
            // Example: h=23 and h0=3 give 26 % 24 = 2; with tm=2, h1 is 0 and the result is hg. A
            // negative sum stays negative, because C# % keeps the sign.
            double h1 = (h + h0) % 24;
            h1 -= tm;
            double d = (2 * rho * rho + tau * h1);
            // When the denominator is zero or negative, the term is skipped and 0 is returned,
            // which avoids dividing by zero.
            if (d > 0)
                result += hg * Math.Exp(-(h1 * h1 / d));
            return result;
        }
    }
}
