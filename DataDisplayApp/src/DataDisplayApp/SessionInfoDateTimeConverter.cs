/*
 * One-way binding converter that turns a DateTime into day/month/two-digit-year text with 24-hour
 * time, and turns null into an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DataDisplayApp
{
    public class SessionInfoDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return String.Empty;

            // A non-null value that is not a DateTime throws an InvalidCastException here, and the
            // culture argument is not used.
            var date = (DateTime)value;
            return date.ToString("dd/MM/yy HH:mm:ss");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
