/*
 * One-way converter that shows an integer as text and turns null and -1 into an empty string: 42
 * becomes "42", and -1 becomes "".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DataDisplayApp
{

    public class LogNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return String.Empty;

            // A non-null value that is not a boxed int throws an InvalidCastException here.
            int intValue = (int)value;
            if (intValue == -1)
                return String.Empty;
            else
                return intValue.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
