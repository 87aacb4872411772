/*
 * Drives a chart of measured against predicted heat-load values. Load reads model coefficients,
 * the prediction window and a power function from the services, then calls Update to rebuild
 * everything. Update re-predicts the measured hours that lead up to PredictionFrom. It then
 * extends hour by hour to PredictionTo using the calendar, the weather forecast and
 * supplied-temperature forecasts. Last, it fills each returned temperature from an earlier
 * outgoing temperature. The chart properties read the cached lists and return null until Update
 * has run, and the Loading flag keeps Update from running while Load assigns properties whose
 * setters would otherwise trigger it.
 */
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;
using HeatLoadExcel.Common;
using HeatLoadExcel.Service;
using OxyPlot;
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using HeatLoadLibrary.Static;

namespace HeatLoadExcel.ViewModel
{
    /// <summary>
    /// Every series getter builds a new array on each read, so bound charts show new data only
    /// after Update raises the matching property notifications.
    /// </summary>
    public class PredictionViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// Hours before PredictionFrom that the measurement window covers; Load reads it from the
        /// "power" coefficient group, and assigning it refreshes nothing by itself.
        /// </summary>
        public double Skip { get; private set; }

        /// <summary>
        /// Extra hours that widen the window for measurementsForCalculations: Skip + Trim before
        /// PredictionFrom and Trim after PredictionTo. Example: Skip 48 and Trim 6 fetch from 54
        /// hours before PredictionFrom to 6 hours after PredictionTo.
        /// </summary>
        public double Trim { get; private set; }

        private DateTime _predictionFrom;
        public DateTime PredictionFrom {
            get
            {
                return this._predictionFrom;
            }

            set
            {
                // Both measurement bounds derive from PredictionFrom, so they are announced before
                // the recompute.
                this._predictionFrom = value;
                this.NotifyPropertyChanged("MeasurementFrom");
                this.NotifyPropertyChanged("MeasurementTo");
                this.Update();
            }
        }

        private DateTime _predictionTo;
        public DateTime PredictionTo
        {
            get
            {
                return this._predictionTo;
            }

            set
            {
                this._predictionTo = value;
                this.NotifyPropertyChanged("MeasurementTo");
                this.Update();
            }
        }

        /// <summary>
        /// Example: Skip 24 gives the same hour on the previous day.
        /// </summary>
        public DateTime MeasurementFrom
        {
            get
            {
                return PredictionFrom.AddHours(-Skip);
            }
        }

        /// <summary>
        /// Measured data ends exactly where the prediction begins.
        /// </summary>
        public DateTime MeasurementTo
        {
            get
            {
                return PredictionFrom;
            }
        }

        private double _R;
        public double R
        {
            get
            {
                return this._R;
            }

            // Load assigns this while Loading is true, so the Update call below returns at once;
            // the real recompute happens at the end of Load.
            private set
            {
                this._R = value;
                this.Update();
            }
        }

        /// <summary>
        /// Exchanger coefficients a to e come from the "exchanger" group in Load and feed
        /// DeltaHotApproximation and HotFlowApproximation; setting them from outside does not rerun
        /// Update.
        /// </summary>
        public double a { get; set; }

        public double b { get; set; }

        public double c { get; set; }

        public double d { get; set; }

        public double e { get; set; }

        public ICommand CommandLoad { get; private set; }

        public string EvolutionAlgorithmID { get; private set; }

        public string TimeFunctionID { get; private set; }

        public string TemperatureFunctionID { get; private set; }

        /// <summary>
        /// True only while Load runs; Update checks it and returns without doing any work.
        /// </summary>
        public bool Loading { get; private set; }

        /// <summary>
        /// Measured-side series read calculations and prediction-side series read predictions; each
        /// getter returns null until Update has filled its list.
        /// </summary>
        public DataPoint[] PowerSeries
        {
            get
            {
                if (calculations != null)
                {
                    return calculations.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.Power)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] PowerPredictionSeries
        {
            get
            {
                if (predictions != null)
                {
                    return predictions.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.Power)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] HotInSeries
        {
            get
            {
                if (calculations != null)
                {
                    return calculations.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotIn)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] HotOutSeries
        {
            get
            {
                if (calculations != null)
                {
                    return calculations.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotOut)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] HotOutPredictionSeries
        {
            get
            {
                if (predictions != null)
                {
                    return predictions.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotOut)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Built from the wider measurementsForCalculations window, so this series extends Trim
        /// hours past the prediction range at both ends.
        /// </summary>
        public DataPoint[] SuppliedTemperatureSeries
        {
            get
            {
                if (measurementsForCalculations != null)
                {
                    return measurementsForCalculations.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.SuppliedTemperature)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] ReturnedTemperatureSeries
        {
            get
            {
                if (measurementsForCalculations != null)
                {
                    return measurementsForCalculations.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.ReturnedTemperature)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] ReturnedTemperaturePredictionSeries
        {
            get
            {
                if (predictions != null)
                {
                    return predictions.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.ReturnedTemperature)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] HotFlowSeries
        {
            get
            {
                if(calculations != null)
                {
                    return calculations.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotFlow)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        public DataPoint[] HotFlowPredictionSeries
        {
            get
            {
                if (predictions != null)
                {
                    return predictions.Select((o, index) => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotFlow)).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// All services come through the constructor, and Update and Load call them without null
        /// checks.
        /// </summary>
        private IMeasurementService measurementService = null;

        private ICoefficientService coefficientService = null;

        private IPredictionService predictionService = null;

        private ICalendarService calendarService = null;

        private IWeatherPredicitionService weatherPredictionService = null;

        private List<Measurement> measurements = null;

        /// <summary>
        /// Update fills all of these; measurements spans MeasurementFrom to MeasurementTo, while
        /// measurementsForCalculations uses the window widened by Skip and Trim.
        /// </summary>
        private List<Measurement> measurementsForCalculations = null;

        private List<Calculation> calculations = null;

        private List<Prediction> predictions = null;

        /// <summary>
        /// Only Load sets this, and Update evaluates it for every hour, so Update needs Load to
        /// have run first.
        /// </summary>
        private IFunction3 powerFunction = null;

        public PredictionViewModel(IMeasurementService measurementService, ICoefficientService coefficientService, IPredictionService predictionService, ICalendarService calendarService, IWeatherPredicitionService weatherPredictionService)
        {
            this.Loading = false;
            this.measurementService = measurementService;
            this.coefficientService = coefficientService;
            this.predictionService = predictionService;
            this.calendarService = calendarService;
            this.weatherPredictionService = weatherPredictionService;
            this.CommandLoad = new RelayCommand(param => Load());
        }

        private void Update()
        {
            if(Loading)
            {
                return;
            }

            // Measured hours up to PredictionFrom; the last index is the latest measurement before
            // the prediction starts.
            measurements = measurementService.GetMeasurements(MeasurementFrom, MeasurementTo);
            double delayInHours = Skip + Trim;
            int measurementsCount = measurements.Count();
            int measurementTo = measurementsCount - 1;
            // measurementFrom steps back once from the last measurement by HeatMath.BackwardDelay
            // with R, and priorMeasurement steps back once more. Calculations therefore start one
            // backward delay before the first re-predicted hour.
            int measurementFrom = HeatMath.BackwardDelay(R, measurementTo, measurements);
            int priorMeasurement = HeatMath.BackwardDelay(R, measurementFrom, measurements);
            DateTime calculationFrom = measurements[priorMeasurement].DateTime;
            DateTime calculationTo = PredictionTo;
            measurementsForCalculations = measurementService.GetMeasurements(PredictionFrom.AddHours(-delayInHours), PredictionTo.AddHours(Trim));
            calculations = Helpers.CalculationsFromMeasurements(measurementsForCalculations, calculationFrom, calculationTo, R);

            // This local list shadows the field, so the field switches to the new data in a single
            // assignment after all three passes.
            List<Prediction> predictions = new List<Prediction>();
            // First pass: each measured hour from measurementFrom to the last measurement is
            // re-predicted from the model. Its flow is the measured flow and its inflow is the
            // measured supplied temperature one backward delay earlier.
            for(int i = measurementFrom; i <= measurementTo; i++)
            {
                var measurement = measurements[i];
                
                DayCategory dayCategory = measurement.DayCategory;
                double hourOfDay = HeatMath.Hour(measurement.DateTime);
                double outdoorTemperature = measurement.OutdoorTemperature;
                double power = this.powerFunction.Evaluate(hourOfDay, outdoorTemperature, dayCategory);

                // The delay is stored as an index difference, i - calculationIndex, and the second
                // pass reuses that idea.
                int calculationIndex = HeatMath.BackwardDelay(R, i, measurements);
                double suppliedTemperature = measurements[calculationIndex].SuppliedTemperature; 
                double deltaHot = HeatMath.DeltaHotApproximation(suppliedTemperature, power, a, b, c, d, e);
                double hotOut = suppliedTemperature - deltaHot;

                // First throws InvalidOperationException when no calculation has this exact
                // timestamp, so every measured hour in the range must appear in calculations.
                var calculation = calculations.Where(o => o.DateTime == measurement.DateTime).First();
                Prediction prediction = new Prediction()
                {
                    DateTime = measurement.DateTime,
                    DayCategory = dayCategory,
                    HourOfDay = hourOfDay,
                    OutdoorTemperature = outdoorTemperature,
                    Power = power,
                    HotIn = suppliedTemperature,
                    DeltaHot = deltaHot,
                    HotFlow = measurement.HotFlow,
                    HotOut = hotOut,
                    BackwardDelay = i - calculationIndex,
                    ForwardDelay = 0,
                };
                predictions.Add(prediction);
            }

            // Second pass: Last throws on an empty list, so the first pass must produce at least
            // one prediction. Example: last measured hour 10:00 and PredictionTo 13:00 add entries
            // for 11:00, 12:00 and 13:00, after which the loop stops.
            DateTime nextDateTime = predictions.Last().DateTime;
            while(nextDateTime < PredictionTo)
            {
                // Each step is one hour after the newest entry, and the loop test compares the
                // previous value, so the final entry can land on PredictionTo itself.
                nextDateTime = predictions.Last().DateTime.AddHours(1);

                var dayCategory = calendarService.GetDayCategory(nextDateTime);
                var hourOfDay = HeatMath.Hour(nextDateTime);
                var outdoorTemperature = this.weatherPredictionService.GetOutDoorTemperature(nextDateTime);
                var power = this.powerFunction.Evaluate(hourOfDay, outdoorTemperature, dayCategory);

                // The delay is taken from the newest existing entry, because the new hour is not
                // in the list yet. Example: delay 3 at 14:00 reads the supplied-temperature
                // forecast for 11:00.
                int currentPrediction = predictions.Count() - 1;
                int priorPrediction = HeatMath.BackwardDelay(R, currentPrediction, predictions);
                int delay = currentPrediction - priorPrediction;
                var suppliedTemperature = this.predictionService.GetSuppliedTemperature(nextDateTime.AddHours(-delay));
                var deltaHot = HeatMath.DeltaHotApproximation(suppliedTemperature, power, a, b, c, d, e);
                // Future hours have no measured flow, so flow comes from the exchanger
                // approximation instead.
                var hotFlow = HeatMath.HotFlowApproximation(suppliedTemperature, power, a, b, c, d, e);
                var hotOut = suppliedTemperature - deltaHot;

                // As in the first pass, calculations must hold an entry at every forecast hour up
                // to PredictionTo, or First throws.
                var calculation = calculations.Where(o => o.DateTime == nextDateTime).First();
                Prediction prediction = new Prediction()
                {
                    DateTime = nextDateTime,
                    DayCategory = dayCategory,
                    HourOfDay = hourOfDay,
                    OutdoorTemperature = outdoorTemperature,
                    Power = power,
                    HotIn = suppliedTemperature,
                    DeltaHot = deltaHot,
                    HotFlow = hotFlow,
                    HotOut = hotOut,
                    BackwardDelay = delay,
                    ForwardDelay = 0,
                };
                predictions.Add(prediction);
            }

            // Third pass: runs only after the list is complete, because each entry takes HotOut
            // from an entry one backward delay earlier.
            for(int i = 0; i < predictions.Count(); i++)
            {
                int priorPrediction = HeatMath.BackwardDelay(R, i, predictions);
                predictions[i].ReturnedTemperature = predictions[priorPrediction].HotOut;
            }
            
            this.predictions = predictions;
            
            // Notifies every series, since the getters build their arrays from the lists replaced
            // above.
            NotifyPropertyChanged("PowerSeries");
            NotifyPropertyChanged("PowerPredictionSeries");
            NotifyPropertyChanged("HotInSeries");
            NotifyPropertyChanged("HotOutSeries");
            NotifyPropertyChanged("HotOutPredictionSeries");
            NotifyPropertyChanged("SuppliedTemperatureSeries");
            NotifyPropertyChanged("ReturnedTemperatureSeries");
            NotifyPropertyChanged("ReturnedTemperaturePredictionSeries");
            NotifyPropertyChanged("HotFlowSeries");
            NotifyPropertyChanged("HotFlowPredictionSeries");
           
        }

        /// <summary>
        /// The order matters. Loading suppresses the Update calls triggered by the R,
        /// PredictionFrom and PredictionTo setters until every coefficient and the power function
        /// are in place.
        /// </summary>
        private void Load()
        {
            Loading = true;

            this.R = this.coefficientService.GetDoubleConstantCoefficient("power", "R");
            this.a = this.coefficientService.GetDoubleConstantCoefficient("exchanger", "a_");
            this.b = this.coefficientService.GetDoubleConstantCoefficient("exchanger", "b_");
            this.c = this.coefficientService.GetDoubleConstantCoefficient("exchanger", "c_");
            this.d = this.coefficientService.GetDoubleConstantCoefficient("exchanger", "d_");
            this.e = this.coefficientService.GetDoubleConstantCoefficient("exchanger", "e_");

            // Skip is read before the dates so that the MeasurementFrom notification raised by
            // PredictionFrom's setter reflects the loaded value.
            this.Skip = this.coefficientService.GetDoubleConstantCoefficient("power", "skip");
            this.Trim = this.coefficientService.GetDoubleConstantCoefficient("power", "trim");
            this.PredictionFrom = predictionService.GetPredictionFrom();
            this.PredictionTo = predictionService.GetPredictionTo();

            this.TimeFunctionID = this.coefficientService.GetStringConstantCoefficient("power", "TimeFunctionID");
            this.TemperatureFunctionID = this.coefficientService.GetStringConstantCoefficient("power", "TemperatureFunctionID");
            this.EvolutionAlgorithmID = this.coefficientService.GetStringConstantCoefficient("power", "EvolutionAlgorithmID");
            // The power function is chosen by the time-function and temperature-function IDs read
            // just above.
            this.powerFunction = coefficientService.GetPowerFunction(TimeFunctionID, TemperatureFunctionID);

            this.NotifyPropertyChanged("R");
            this.NotifyPropertyChanged("PredictionFrom");
            this.NotifyPropertyChanged("PredictionTo");
            this.NotifyPropertyChanged("TimeFunctionID");
            this.NotifyPropertyChanged("TemperatureFunctionID");
            this.NotifyPropertyChanged("EvolutionAlgorithmID");

            // Loading must be cleared first, or the final Update would return without computing
            // anything.
            this.Loading = false;
            this.Update();
        }
    }
}
