/*
 * Starts fitting a three-variable function over a period and a day category, reporting the best
 * position, fitness and progress through a callback, and can stop it.
 */
using System;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;

namespace HeatLoadExcel.Service
{
    public interface IOptimizationService
    {
        void StartAsync(IFunction3 function, DateTime from, DateTime to, DayCategory dayCategory, string optimizationID, int maxEvaluations, Action<double[], double, double> progressChanged);

        void StopAsync();
    }
}
