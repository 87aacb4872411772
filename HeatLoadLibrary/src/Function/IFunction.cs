/*
 * Contracts for functions with parameters whose coefficients are exposed by name and as bindable
 * groups, and can be loaded from a flat array of ArrayLength values. The three derived contracts
 * differ in the inputs they evaluate on, and each can deep-copy itself.
 */
using System.Collections.Generic;
using HeatLoadLibrary.DataClass;

namespace HeatLoadLibrary.Function
{
    public interface IFunction
    {
        IList<string> CoefficientsNames { get; }

        IList<BindableCoefficients> BindableCoefficientsList { get; }

        int ArrayLength { get; }

        void CoefficientsFromArray(double[] values);

        string FunctionName { get; }
    }

    public interface IFunction1 : IFunction
    {
        IFunction1 DeepCopy();

        double Evaluate(double parameter);
    }

    public interface IFunction2 : IFunction
    {
        IFunction2 DeepCopy();

        double Evaluate(double parameter1, double parameter2);
    }

    public interface IFunction3 : IFunction
    {
        IFunction3 DeepCopy();

        /// <summary>
        /// Helpers.PowerApproximations calls this with a calculation's hour of day, outdoor
        /// temperature and day category.
        /// </summary>
        double Evaluate(double parameter1, double parameter2, DayCategory dayCategory);
    }
}
