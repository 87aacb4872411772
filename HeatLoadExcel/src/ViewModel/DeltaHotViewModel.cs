/*
 * Fits the difference HotIn − HotOut as a least-squares function of inlet temperature and power
 * over a chosen time window, then exposes the measured and fitted values as chart series and 3D
 * surfaces. Load reads R, the coefficients, Skip, Trim and the window from the services, then
 * calls Update once. Update fetches measurements over the widened window, fits five coefficients
 * a–e, builds the approximation rows and surfaces, and raises change notifications. Save writes R
 * and a–e back. IsLoading and IsRunning gate Update, so property setters called during Load do not
 * trigger a fit and Update does not re-enter.
 */
using HeatLoadExcel.Common;
using HeatLoadExcel.Model;
using HeatLoadExcel.Service;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Static;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using OxyPlot;
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace HeatLoadExcel.ViewModel
{
    public class DeltaHotViewModel : NotifyPropertyBase
    {
        #region Model

        /// <summary>
        /// The injected services are stored as given and are not checked for null.
        /// </summary>
        private readonly IMeasurementService measurementService = null;
        private readonly ICoefficientService coefficientService = null;
        private readonly IPredictionService predictionService = null;

        /// <summary>
        /// Both lists are replaced on each Update and stay null until the first one succeeds, so
        /// the series getters return null before that.
        /// </summary>
        private List<Measurement> measurements = null;
        private List<Calculation> calculations = null;

        /// <summary>
        /// Rows built from calculations and the fitted a–e; they feed the three approximation
        /// series.
        /// </summary>
        private List<DeltaHot> approximations = null;

        public SurfacesViewModel SurfacesViewModel { get; private set; }
        /// <summary>
        /// Hour counts that widen the measurement window before ApproximationFrom and after
        /// ApproximationTo; only Load sets them.
        /// </summary>
        public double Skip { get; private set; }
        public double Trim { get; private set; }

        #endregion Model

        #region Binding

        private DateTime _approximationFrom;
        private DateTime _approximationTo;

        private double _R;

        /// <summary>
        /// The setter raises "MeasurementFrom" because that value is derived from this one, then
        /// calls Update. During Load, Update returns early, so Load raises "ApproximationFrom"
        /// itself afterwards.
        /// </summary>
        public DateTime ApproximationFrom
        {
            get
            {
                return _approximationFrom;
            }
            set
            {
                _approximationFrom = value;
                NotifyPropertyChanged("MeasurementFrom");
                Update();
            }
        }

        public DateTime ApproximationTo
        {
            get
            {
                return _approximationTo;
            }
            set
            {
                _approximationTo = value;
                NotifyPropertyChanged("MeasurementTo");
                Update();
            }
        }

        /// <summary>
        /// Example: with Skip = 2 and ApproximationFrom at 10:00, measurements are fetched from
        /// 08:00.
        /// </summary>
        public DateTime MeasurementFrom
        {
            get { return ApproximationFrom.AddHours(-Skip); }
        }

        public DateTime MeasurementTo
        {
            get { return ApproximationTo.AddHours(Trim); }
        }

        /// <summary>
        /// Only Load sets R, and it does so while IsLoading is true, so the Update call in this
        /// setter returns without fitting.
        /// </summary>
        public double R
        {
            get
            {
                return _R;
            }

            private set
            {
                _R = value;
                Update();
            }
        }

        /// <summary>
        /// Fitted model from Update: deltaHot ≈ a + b·HotIn + c·HotIn² + d·Power + e·Power². The
        /// order a–e matches the columns of the design matrix.
        /// </summary>
        public double a { get; private set; }
        public double b { get; private set; }
        public double c { get; private set; }
        public double d { get; private set; }
        public double e { get; private set; }

        /// <summary>
        /// Each read projects the current rows into a new DataPoint array, using
        /// DateTimeAxis.CreateDataPoint for the time axis.
        /// </summary>
        public DataPoint[] HotInSeries
        {
            get
            {
                return calculations == null ? null : calculations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotIn)).ToArray();
            }
        }

        public DataPoint[] HotOutSeries
        {
            get
            {
                return calculations == null ? null : calculations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotOut)).ToArray();
            }
        }

        public DataPoint[] DeltaHotSeries
        {
            get
            {
                return calculations == null ? null : calculations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.DeltaHot)).ToArray();
            }
        }

        public DataPoint[] HotOutApproximationSeries
        {
            get
            {
                return approximations == null ? null : approximations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotOutApproximation)).ToArray();
            }
        }

        public DataPoint[] DeltaHotApproximationSeries
        {
            get
            {
                return approximations == null ? null : approximations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.DeltaHotApproximation)).ToArray();
            }
        }

        public DataPoint[] HotFlowSeries
        {
            get
            {
                return calculations == null ? null : calculations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotFlow)).ToArray();
            }
        }

        public DataPoint[] HotFlowApproximationSeries
        {
            get
            {
                return approximations == null ? null : approximations.Select(o => DateTimeAxis.CreateDataPoint(o.DateTime, o.HotFlowApproximation)).ToArray();
            }
        }

        public ICommand CommandLoad { get; private set; }
        public ICommand CommandSave { get; private set; }

        public bool IsRunning { get; private set; }
        public bool IsLoading { get; private set; }

        #endregion Binding

        public DeltaHotViewModel(IMeasurementService measurementService, ICoefficientService coefficientService, IPredictionService predictionService)
        {
            this.measurementService = measurementService;
            this.coefficientService = coefficientService;
            this.predictionService = predictionService;

            IsRunning = false;
            IsLoading = false;

            // Both commands are disabled while a fit is running.
            CommandLoad = new RelayCommand(param => Load(), param => !IsRunning);
            CommandSave = new RelayCommand(param => Save(), param => !IsRunning);
        }

        private void Update()
        {
            // Makes the Update calls from setters during Load no-ops and prevents re-entry while a
            // fit is in progress.
            if (IsLoading || IsRunning)
                return;

            // The finally block clears IsRunning even if fetching or solving throws. There is no
            // catch, so the exception still propagates to the caller.
            IsRunning = true;

            try
            {
                measurements = measurementService.GetMeasurements(MeasurementFrom, MeasurementTo);
                // Measurements from the widened window are turned into calculation rows using the
                // approximation window and R.
                calculations = Helpers.CalculationsFromMeasurements(measurements, ApproximationFrom, ApproximationTo, R);
                double[] deltaHots = calculations.Select(result => result.HotIn - result.HotOut).ToArray();
                double[] hotIn = calculations.Select(result => result.HotIn).ToArray();
                double[] hotIn2 = calculations.Select(result => result.HotIn * result.HotIn).ToArray();
                double[] power = calculations.Select(result => result.Power).ToArray();
                double[] power2 = calculations.Select(result => result.Power * result.Power).ToArray();
                // Each row of X is [1, HotIn, HotIn², Power, Power²]. Example: HotIn 100 and Power
                // 50000 give [1, 100, 10000, 50000, 2.5e9], so the columns differ in scale by many
                // orders of magnitude.
                Matrix<double> X = Matrix<double>.Build.DenseOfColumnVectors(new DenseVector[] { DenseVector.Create(hotIn.Length, 1.0), new DenseVector(hotIn), new DenseVector(hotIn2), new DenseVector(power), new DenseVector(power2) });
                Vector<double> Y = new DenseVector(deltaHots);
                // With at least five rows and independent columns, the full QR solve returns the
                // least-squares coefficients for Y.
                Vector<double> coefficients = X.QR(MathNet.Numerics.LinearAlgebra.Factorization.QRMethod.Full).Solve(Y);
                a = coefficients[0];
                b = coefficients[1];
                c = coefficients[2];
                d = coefficients[3];
                e = coefficients[4];

                approximations = Helpers.DeltaHotApproximations(calculations, a, b, c, d, e);

                List<SurfaceItemBase> surfacesItems = new List<SurfaceItemBase>();

                // The plot axes are inlet temperature, power and the same difference that was
                // fitted as Y.
                Func<Calculation, double> xFce = result => result.HotIn;
                Func<Calculation, double> yFce = result => result.Power;
                Func<Calculation, double> zFce = result => result.HotIn - result.HotOut;
                // Min, Max and Average throw on an empty sequence, so an empty calculation list
                // aborts the update at the latest here.
                double xMin = calculations.Select(o => xFce(o)).Min();
                double xMax = calculations.Select(o => xFce(o)).Max();
                double xAve = calculations.Select(o => xFce(o)).Average();
                double yMin = calculations.Select(o => yFce(o)).Min();
                double yMax = calculations.Select(o => yFce(o)).Max();
                double yAve = calculations.Select(o => yFce(o)).Average();
                double zMin = calculations.Select(o => zFce(o)).Min();
                double zMax = calculations.Select(o => zFce(o)).Max();
                double zAve = calculations.Select(o => zFce(o)).Average();

                // Power is scaled by 0.001 so it plots on a range comparable to temperatures; for
                // example, 150000 becomes 150. The view is centred on the mean x and y, with z at
                // 0.
                Point3D scale = new Point3D(1, 0.001, 1);
                Point3D center = new Point3D(xAve, yAve, 0);

                surfacesItems.Add(new SurfaceItemCubes(calculations.Select(o => new Point3D(xFce(o), yFce(o), zFce(o))).ToArray(), "measurement", true, System.Windows.Media.Colors.Black, 0.5f, scale, center));
                // The mesh covers HotIn from xMin to xMax + 1 and Power from yMin to yMax. Each
                // step is one hundredth of the data range, and the fitted function is evaluated
                // with the current a–e.
                surfacesItems.Add(new SurfaceItemMesh(xMin, xMax + 1, yMin, yMax, (xMax - xMin) / 100, (yMax - yMin) / 100, (hotIn1, Power1) => HeatLoadLibrary.Static.HeatMath.DeltaHotApproximation(hotIn1, Power1, a, b, c, d, e), "fit", true, System.Windows.Media.Colors.Blue, 0.5f, scale, center));

                // SurfacesViewModel is only created in Load, so an Update before Load skips the 3D
                // view.
                if (SurfacesViewModel != null)
                {
                    SurfacesViewModel.UpdateSurfaces(surfacesItems);
                }

                // These notifications make bound charts re-read the getters, which rebuild their
                // arrays from the new lists.
                NotifyPropertyChanged("HotInSeries");
                NotifyPropertyChanged("HotInApproximationSeries");

                NotifyPropertyChanged("HotOutSeries");
                NotifyPropertyChanged("HotOutApproximationSeries");

                NotifyPropertyChanged("DeltaHotSeries");
                NotifyPropertyChanged("DeltaHotApproximationSeries");

                NotifyPropertyChanged("HotFlowSeries");
                NotifyPropertyChanged("HotFlowApproximationSeries");
            }
            finally
            {
                IsRunning = false;
            }
        }

        private void Load()
        {
            // Setting this flag first lets every property assigned below skip the fit, so a single
            // Update at the end runs with all values in place.
            IsLoading = true;

            measurementService.ResetMeasuremets();

            R = coefficientService.GetDoubleConstantCoefficient("power", "R");
            // The Update at the end of Load replaces a–e with freshly fitted values. These stored
            // values remain only if that fit throws before the coefficients are assigned.
            a = coefficientService.GetDoubleConstantCoefficient("exchanger", "a_");
            b = coefficientService.GetDoubleConstantCoefficient("exchanger", "b_");
            c = coefficientService.GetDoubleConstantCoefficient("exchanger", "c_");
            d = coefficientService.GetDoubleConstantCoefficient("exchanger", "d_");
            e = coefficientService.GetDoubleConstantCoefficient("exchanger", "e_");
            // Skip and Trim must be set before the window properties, because MeasurementFrom and
            // MeasurementTo read them during Update.
            Skip = coefficientService.GetDoubleConstantCoefficient("power", "skip");
            Trim = coefficientService.GetDoubleConstantCoefficient("power", "trim");

            ApproximationFrom = predictionService.GetApproximationFrom();
            ApproximationTo = predictionService.GetApproximationTo();

            NotifyPropertyChanged("R");

            NotifyPropertyChanged("ApproximationFrom");
            NotifyPropertyChanged("ApproximationTo");

            // A new surfaces view model is created on each Load, with axis titles and two corner
            // points, and the Update below fills it.
            SurfacesViewModel = new SurfacesViewModel("Teplota vstupu [°C]", "Tepelné zatížení [kW]", "Rozdíl teplot [°C]", new Point3D(90, 0, 40), new Point3D(150, 150000, 100));
            NotifyPropertyChanged("SurfacesViewModel");

            IsLoading = false;

            // This is the single fit for the loaded settings; IsLoading is already false, so it is
            // not skipped.
            Update();
        }

        private void Save()
        {
            // Saving is ignored during a load or fit, so partially updated coefficients are never
            // written.
            if (IsLoading || IsRunning)
                return;

            // Values are written under the same categories and keys that Load reads, so the next
            // Load starts from them. Skip and Trim are not written.
            coefficientService.UpdateConstantCoefficient("power", "R", R);
            coefficientService.UpdateConstantCoefficient("exchanger", "a_", a);
            coefficientService.UpdateConstantCoefficient("exchanger", "b_", b);
            coefficientService.UpdateConstantCoefficient("exchanger", "c_", c);
            coefficientService.UpdateConstantCoefficient("exchanger", "d_", d);
            coefficientService.UpdateConstantCoefficient("exchanger", "e_", e);
        }
    }
}
