/*
 * Gives the bounds of the approximation and prediction periods, and the supplied temperature at a
 * time.
 */
using System;

namespace HeatLoadExcel.Service
{
    public interface IPredictionService
    {
        DateTime GetApproximationFrom();

        DateTime GetApproximationTo();

        DateTime GetPredictionFrom();

        DateTime GetPredictionTo();

        double GetSuppliedTemperature(DateTime dateTime);
    }
}
