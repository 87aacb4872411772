/*
 * Base for types that raise PropertyChanged by property name. Deriving from DependencyObject also
 * lets subclasses declare dependency properties.
 */
using System.ComponentModel;
using System.Windows;

namespace HeatLoadExcel.ViewModel
{
    public class NotifyPropertyBase : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
