// Stand-in for Revit's API (RevitAPI.dll): unit formatting and parsing for the display units this
// repository uses (feet and fractional inches, fractional inches, cubic inches). Values are held in
// feet and cubic feet, as Revit holds them. Written from this repository's callers.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public enum UnitSystem { Metric, Imperial }

    public enum UnitType { UT_Length = 0, UT_Volume = 2 }

    public enum DisplayUnitType { DUT_FEET_FRACTIONAL_INCHES = 2, DUT_FRACTIONAL_INCHES = 4, DUT_CUBIC_FEET = 16, DUT_CUBIC_INCHES = 17 }

    public enum UnitSymbolType { UST_NONE = 0, UST_IN_SUP_3 = 116 }

    public class Units
    {
        /// <summary>
        /// The unit system is discarded, so every Units object formats and parses the same way,
        /// whereas in Revit it sets the default format settings.
        /// </summary>
        public Units(UnitSystem unitSystem)
        {
        }
    }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits, UnitSymbolType unitSymbol, double accuracy)
        {
            DisplayUnits = displayUnits;
            UnitSymbol = unitSymbol;
            Accuracy = accuracy;
        }

        public DisplayUnitType DisplayUnits { get; }
        public UnitSymbolType UnitSymbol { get; }

        /// <summary>
        /// In the display unit; feet for feet and fractional inches (1/192 is 1/16 inch).
        /// </summary>
        public double Accuracy { get; }
    }

    public class FormatValueOptions
    {
        internal FormatOptions FormatOptions { get; private set; }

        public void SetFormatOptions(FormatOptions formatOptions) => FormatOptions = formatOptions;
    }

    public class ValueParsingOptions
    {
        internal FormatOptions FormatOptions { get; private set; }

        public void SetFormatOptions(FormatOptions formatOptions) => FormatOptions = formatOptions;
    }

    public static class UnitFormatUtils
    {
        private const string notAValue = "Enter a value or a formula starting with '='.";

        /// <summary>
        /// The units, maxAccuracy and forEditing arguments are ignored here, whereas in Revit they
        /// supply the defaults and change the precision and form of the text.
        /// </summary>
        public static string Format(Units units, UnitType unitType, double value, bool maxAccuracy, bool forEditing, FormatValueOptions options)
        {
            FormatOptions format = options?.FormatOptions ?? DefaultFormat(unitType);
            switch (format.DisplayUnits)
            {
                case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES:
                    double inches = Math.Round(Math.Abs(value) / format.Accuracy) * format.Accuracy * 12;
                    string sign = value < 0 && inches > 0 ? "-" : "";
                    int feet = (int)Math.Floor(inches / 12 + 1e-9);
                    return $"{sign}{feet}' - {FractionalInches(inches - feet * 12, format.Accuracy * 12)}";
                case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                    double rounded = Math.Round(Math.Abs(value) * 12 / format.Accuracy) * format.Accuracy;
                    return (value < 0 && rounded > 0 ? "-" : "") + FractionalInches(rounded, format.Accuracy);
                case DisplayUnitType.DUT_CUBIC_INCHES:
                    return Decimal(value * 1728, format) + (format.UnitSymbol == UnitSymbolType.UST_IN_SUP_3 ? " in³" : "");
                default:
                    return Decimal(value, format) + (format.UnitSymbol == UnitSymbolType.UST_NONE ? "" : " ft³");
            }
        }

        public static bool TryParse(Units units, UnitType unitType, string stringToParse, out double value)
        {
            return TryParse(units, unitType, stringToParse, null, out value);
        }

        public static bool TryParse(Units units, UnitType unitType, string stringToParse, ValueParsingOptions options, out double value)
        {
            string message;
            return TryParse(units, unitType, stringToParse, options, out value, out message);
        }

        /// <summary>
        /// Reads lengths written with feet and inch marks and fractions, and volumes with or without
        /// their symbol; a bare number is in the display unit. Text starting with '=' is read as a
        /// formula holding one such value.
        /// </summary>
        public static bool TryParse(Units units, UnitType unitType, string stringToParse, ValueParsingOptions options, out double value, out string message)
        {
            DisplayUnitType displayUnits = (options?.FormatOptions ?? DefaultFormat(unitType)).DisplayUnits;
            string text = (stringToParse ?? "").Trim();
            bool formula = text.StartsWith("=");
            if (formula)
                text = text.Substring(1).Trim();
            bool parsed = unitType == UnitType.UT_Volume ? TryParseVolume(text, displayUnits, out value) : TryParseLength(text, displayUnits, out value);
            message = parsed ? null : formula ? "The formula is not valid." : notAValue;
            return parsed;
        }

        /// <summary>
        /// Fixed defaults replace the ones Revit would take from the Units object: feet and
        /// fractional inches to 1/16 inch for lengths, and cubic feet to 0.01 for volumes.
        /// </summary>
        private static FormatOptions DefaultFormat(UnitType unitType)
        {
            return unitType == UnitType.UT_Volume
                ? new FormatOptions(DisplayUnitType.DUT_CUBIC_FEET, UnitSymbolType.UST_NONE, 0.01)
                : new FormatOptions(DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, UnitSymbolType.UST_NONE, 1.0 / 192.0);
        }

        /// <summary>
        /// Whole inches and the reduced fraction, e.g. 6 1/2".
        /// </summary>
        private static string FractionalInches(double inches, double accuracyInInches)
        {
            int denominator = (int)Math.Round(1 / accuracyInInches);
            int steps = (int)Math.Round(inches * denominator);
            int whole = steps / denominator;
            int numerator = steps % denominator;
            if (numerator == 0)
                return $"{whole}\"";
            int divisor = Gcd(numerator, denominator);
            return $"{whole} {numerator / divisor}/{denominator / divisor}\"";
        }

        private static int Gcd(int a, int b) => b == 0 ? a : Gcd(b, a % b);

        private static string Decimal(double value, FormatOptions format)
        {
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(format.Accuracy) - 1e-9));
            return (Math.Round(value / format.Accuracy) * format.Accuracy).ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        private static readonly Regex length = new Regex(
            @"^(?<sign>-)?\s*(?:(?<feet>\d+(?:\.\d+)?)\s*')?\s*-?\s*(?:(?<inches>\d+(?:\.\d+)?)?\s*(?:(?<num>\d+)\s*/\s*(?<den>\d+))?\s*(?<mark>"")?)?$");

        private static bool TryParseLength(string text, DisplayUnitType displayUnits, out double feet)
        {
            feet = 0;
            Match m = length.Match(text);
            if (text.Length == 0 || !m.Success || (!m.Groups["feet"].Success && !m.Groups["inches"].Success && !m.Groups["num"].Success))
                return false;
            double inches = Number(m.Groups["inches"]);
            if (m.Groups["num"].Success)
            {
                double denominator = Number(m.Groups["den"]);
                if (denominator == 0)
                    return false;
                inches += Number(m.Groups["num"]) / denominator;
            }
            // A bare number is in the display unit: feet, or inches for fractional inches.
            bool bare = !m.Groups["feet"].Success && !m.Groups["mark"].Success;
            if (bare && displayUnits == DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES && !m.Groups["num"].Success)
                feet = inches;
            else
                feet = Number(m.Groups["feet"]) + inches / 12;
            if (m.Groups["sign"].Success)
                feet = -feet;
            return true;
        }

        private static bool TryParseVolume(string text, DisplayUnitType displayUnits, out double cubicFeet)
        {
            bool inches = text.EndsWith("in³") || (displayUnits == DisplayUnitType.DUT_CUBIC_INCHES && !text.EndsWith("ft³"));
            string number = text.Replace("in³", "").Replace("ft³", "").Trim();
            bool parsed = double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out cubicFeet);
            if (inches)
                cubicFeet /= 1728;
            return parsed;
        }

        private static double Number(Group group) => group.Success ? double.Parse(group.Value, CultureInfo.InvariantCulture) : 0;
    }
}
