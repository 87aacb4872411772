/*
 * Loads measured power and a power model for the approximation period, shows both as plot series
 * and drives the fitting of the model's coefficients. Load must run first: it reads the constants
 * and function IDs through the coefficient service, builds powerFunction, and turns the
 * measurements into calculations and model approximations. Until then powerFunction and both
 * series are null. Start hands powerFunction to the optimization service, whose callback
 * ProgressChanged writes each best position into the function and recomputes the approximations.
 * Save writes the function's bindable coefficients back through the coefficient service.
 */
using HeatLoadExcel.Common;
using HeatLoadExcel.Service;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;
using HeatLoadLibrary.Static;
using OxyPlot;
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace HeatLoadExcel.ViewModel
{
    public class PowerViewModel : NotifyPropertyBase
    {
        #region Model

        private readonly IMeasurementService measurementService = null;
        private readonly ICoefficientService coefficientService = null;
        private readonly IPredictionService predictionService = null;
        private readonly IOptimizationService optimizationService = null;

        /// <summary>
        /// Set only by Load; ProgressChanged reuses them instead of reading the measurements again.
        /// </summary>
        private List<Calculation> calculations = null;
        private List<Power> approximations = null;

        /// <summary>
        /// Null until Load runs, so Start, Save and ProgressChanged need Load to have run first.
        /// </summary>
        private IFunction3 powerFunction = null;

        public double R { get; private set; }
        public double Skip { get; private set; }
        public double Trim { get; private set; }

        #endregion Model

        #region Binding

        public DateTime ApproximationFrom { get; private set; }
        public DateTime ApproximationTo { get; private set; }

        public string TimeFunctionID { get; private set; }
        public string TemperatureFunctionID { get; private set; }
        public string EvolutionAlgorithmID { get; private set; }

        /// <summary>
        /// Bindable and set to 30000 in the constructor; it is read when Start runs, so a change
        /// applies to the next run.
        /// </summary>
        public int MaxEvaluations { get; set; }
        public double BestFitness { get; private set; }
        public double Progress { get; private set; }

        /// <summary>
        /// Built anew on each read from calculations; DateTimeAxis.CreateDataPoint turns each
        /// DateTime into OxyPlot's numeric axis value.
        /// </summary>
        public DataPoint[] PowerSeries
        {
            get
            {
                return calculations == null ? null : calculations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.Power)).ToArray();
            }
        }

        public DataPoint[] PowerApproximationSeries
        {
            get
            {
                return approximations == null ? null : approximations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.PowerApproximation)).ToArray();
            }
        }

        public ICommand CommandLoad { get; private set; }
        public ICommand CommandStart { get; private set; }
        public ICommand CommandStop { get; private set; }
        public ICommand CommandSave { get; private set; }

        #endregion Binding

        public PowerViewModel(IMeasurementService measurementService, ICoefficientService coefficientService, IPredictionService predictionService, IOptimizationService optimizationService)
        {
            this.measurementService = measurementService;
            this.coefficientService = coefficientService;
            this.predictionService = predictionService;
            this.optimizationService = optimizationService;

            MaxEvaluations = 30000;

            CommandLoad = new RelayCommand(param => Load());
            CommandStart = new RelayCommand(param => Start());
            CommandStop = new RelayCommand(param => optimizationService.StopAsync());
            CommandSave = new RelayCommand(param => coefficientService.UpdateFunctionVariableCoefficients(powerFunction.BindableCoefficientsList));
        }

        private void Load()
        {
            measurementService.ResetMeasuremets();

            R = coefficientService.GetDoubleConstantCoefficient("power", "R");
            Skip = coefficientService.GetDoubleConstantCoefficient("power", "skip");
            Trim = coefficientService.GetDoubleConstantCoefficient("power", "trim");
            ApproximationFrom = predictionService.GetApproximationFrom();
            ApproximationTo = predictionService.GetApproximationTo();

            TimeFunctionID = coefficientService.GetStringConstantCoefficient("power", "TimeFunctionID");
            TemperatureFunctionID = coefficientService.GetStringConstantCoefficient("power", "TemperatureFunctionID");
            EvolutionAlgorithmID = coefficientService.GetStringConstantCoefficient("power", "EvolutionAlgorithmID");
            powerFunction = coefficientService.GetPowerFunction(TimeFunctionID, TemperatureFunctionID);

            // The read is widened by Skip hours before and Trim hours after the period: with Skip
            // 2, Trim 1 and a period from 06:00 to 18:00, it reads from 04:00 to 19:00. The
            // calculations are then built with the period's own bounds and R.
            var measurements = measurementService.GetMeasurements(ApproximationFrom.AddHours(-Skip), ApproximationTo.AddHours(Trim));
            calculations = Helpers.CalculationsFromMeasurements(measurements, ApproximationFrom, ApproximationTo, R);
            approximations = Helpers.PowerApproximations(calculations, powerFunction);

            // These properties have private setters that raise nothing, so Load notifies them once
            // all the values are set.
            NotifyPropertyChanged("R");
            NotifyPropertyChanged("ApproximationFrom");
            NotifyPropertyChanged("ApproximationTo");
            NotifyPropertyChanged("TimeFunctionID");
            NotifyPropertyChanged("TemperatureFunctionID");
            NotifyPropertyChanged("EvolutionAlgorithmID");
            NotifyPropertyChanged("PowerSeries");
            NotifyPropertyChanged("PowerApproximationSeries");
        }

        private void Start()
        {
            // Working | Free combines both day categories as flags, and the EvolutionAlgorithmID
            // read in Load goes in as the optimization ID.
            optimizationService.StartAsync(powerFunction, ApproximationFrom, ApproximationTo, DayCategory.Working | DayCategory.Free, EvolutionAlgorithmID, MaxEvaluations, ProgressChanged);
        }

        /// <summary>
        /// The best position goes into the bindable list, which Save writes back, and into the
        /// function's own coefficients, which PowerApproximations evaluates. The second must come
        /// before the approximations are recomputed, or the plot would show the previous best.
        /// </summary>
        private void ProgressChanged(double[] bestPosition, double bestFitness, double progress)
        {
            powerFunction.BindableCoefficientsList.SetValues(bestPosition);
            powerFunction.CoefficientsFromArray(bestPosition);
            approximations = Helpers.PowerApproximations(calculations, powerFunction);

            BestFitness = bestFitness;
            Progress = progress;

            NotifyPropertyChanged("BestFitness");
            NotifyPropertyChanged("Progress");
            NotifyPropertyChanged("PowerApproximationSeries");
        }
    }
}
