/*
 * Reads a power model by its time and temperature function IDs and reads named constants as
 * numbers or text. It also writes back a constant or the variable coefficients of a model's
 * functions.
 */
using System.Collections.Generic;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;

namespace HeatLoadExcel.Service
{
    public interface ICoefficientService
    {
        Function3Power GetPowerFunction(string TimeFunctionID, string TemperatureFunctionID);

        double GetDoubleConstantCoefficient(string componentName, string coefficientName);

        string GetStringConstantCoefficient(string componentName, string coefficientName);

        void UpdateConstantCoefficient(string componentName, string coefficientName, double value);

        void UpdateFunctionVariableCoefficients(IList<BindableCoefficients> functionCoefficientList);
    }
}
