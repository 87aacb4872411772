/*
 * One tunable coefficient, identified by component, function and coefficient names plus a day
 * category, carrying a Min/Max range and a current Value. The four identity properties are fixed
 * once constructed. Min, Max and Value raise PropertyChanged on every assignment so subscribers
 * see edits. All seven properties are marked DataMember for data-contract serialization.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace HeatLoadLibrary.DataClass {
    [DataContract]
    public class VariableCoefficient : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when there is a subscriber; it fires on every set, even when
        /// the new value equals the old one.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Returns a separate object through the copy constructor; the copy starts with no
        /// PropertyChanged subscribers, because the event is not copied.
        /// </summary>
        public VariableCoefficient DeepCopy()
        {
            return new VariableCoefficient(this);
        }

        public VariableCoefficient(VariableCoefficient variableCoefficient)
        {
            ComponentName = variableCoefficient.ComponentName;
            FunctionName = variableCoefficient.FunctionName;
            CoefficientName = variableCoefficient.CoefficientName;
            DayCategory = variableCoefficient.DayCategory;
            Min = variableCoefficient.Min;
            Max = variableCoefficient.Max;
            Value = variableCoefficient.Value;
        }

        /// <summary>
        /// Min, Max and Value default to 0 and are stored as given, with no check that Value lies
        /// between Min and Max.
        /// </summary>
        public VariableCoefficient(string componentName, string functionName, string coefficientName, DayCategory dayCategory, double min = 0, double max = 0, double value = 0)
        {
            ComponentName = componentName;
            FunctionName = functionName;
            CoefficientName = coefficientName;
            DayCategory = dayCategory;
            Min = min;
            Max = max;
            Value = value;
        }

        [DataMember]
        public string FunctionName { get; private set; }
        [DataMember]
        public string ComponentName { get; private set; }
        [DataMember]
        public string CoefficientName { get; private set; }
        [DataMember]
        public DayCategory DayCategory { get; private set; }

        private double _min;
        [DataMember]
        public double Min
        {
            get { return _min; }
            set { _min = value; NotifyPropertyChanged("Min"); }
        }
        private double _max;
        [DataMember]
        public double Max
        {
            get { return _max; }
            set { _max = value; NotifyPropertyChanged("Max"); }
        }
        private double _value;
        [DataMember]
        public double Value
        {
            get { return _value; }
            set { _value = value; NotifyPropertyChanged("Value"); }
        }
    }
}
