using System;
using System.Windows.Data;

namespace DataDisplayApp
{
    /// <summary>
    /// Extension mathod to add Format function to all TimeSpan data types
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Return a formatted string of DD:HH:MM:SS for the given TimeSpan
        /// </summary>
        /// <param name="timeSpan"></param>
        /// <returns></returns>
        public static string Format(this TimeSpan timeSpan)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    /// <summary>
    /// Converter class for time span data in session info box
    /// </summary>
    public class SessionInfoTimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            else
                return ((TimeSpan)value).Format();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
