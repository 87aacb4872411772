/*
 * Splits the gap between two bound numbers into equal steps: values[0] is the start, values[1] the
 * end and parameter the step count. Example: 0 and 100 with parameter 50 give 2. Works one way
 * only.
 */
using System;
using System.Windows.Data;

namespace HeatLoadExcel.Common
{
    public class SmallChangeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double steps = System.Convert.ToDouble(parameter);
            double oldValue = System.Convert.ToDouble(values[0]);
            double newValue = System.Convert.ToDouble(values[1]);
            return (newValue - oldValue) / steps;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
