/*
 * WPF value converter between a double and display text that hands both directions to helpers on
 * evolve, passing a step argument of 1/192.
 */
using System.Text;
using System.Windows;
using System.Windows.Data;
using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace evleVex.ValueConverters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class decimalToFracInchesConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance for bindings that need a static converter reference.
        /// </summary>
        public static decimalToFracInchesConverter instance = new decimalToFracInchesConverter();

        public static Object Convert(object value)
        {
            return new decimalToFracInchesConverter().Convert(value, typeof(Double), null, CultureInfo.CurrentCulture);
        }

        public Object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The value is cast directly, so anything other than a boxed double throws
            // InvalidCastException.
            return evleVex.evolve.formatSizeFeetAndInches((Double)value, 1.0 / 192.0, DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES);
        }

        public Object ConvertBack(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return evleVex.evolve.fracInchesToDecimal((string)value, 1.0 / 192.0);
        }

    }
}
