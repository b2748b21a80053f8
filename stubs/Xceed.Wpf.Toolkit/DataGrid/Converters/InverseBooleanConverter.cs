// Stand-in for the InverseBooleanConverter of the Xceed WPF toolkit's data grid, written for this project.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid.Converters
{
    /// <summary>
    /// Turns true into false and false into true, both ways.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
