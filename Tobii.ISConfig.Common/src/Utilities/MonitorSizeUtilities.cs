/*
 * Converts monitor measurements between millimetres, the base unit, and centimetres or inches,
 * parses and validates typed values with "." as decimal separator regardless of culture, and
 * checks a diagonal against its width and height. Values for display are rounded to one decimal;
 * values converted back are rounded to whole millimetres.
 */
using System;
using System.Globalization;

namespace Tobii.ISConfig.Common.Utilities
{
    public class MonitorSizeUtilities
    {
        private const double InchConstant = 25.4;

        private const double CmConstant = 10;

        // Always use "." as decimal separator
        private static readonly NumberFormatInfo ni;

        static MonitorSizeUtilities()
        {
            // The clone is needed because the culture's own NumberFormatInfo is read-only; only
            // the decimal separator is changed.
            ni = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            ni.NumberDecimalSeparator = ".";
        }

        public static double ConvertBaseUnitToCentimeters(double millimeters)
        {
            const int decimals = 1;
            return Math.Round(millimeters / CmConstant, decimals);
        }

        public static string ConvertBaseUnitToCentimetersString(double millimeters)
        {
            const int decimals = 1;
            return Math.Round(millimeters / CmConstant, decimals).ToString(ni);
        }

        /// <summary>
        /// Example: 25.44 gives 254.4, rounded to 254.
        /// </summary>
        public static double ConvertCentimetersToBaseUnit(double inches)
        {
            const int decimals = 0;
            return Math.Round(inches * CmConstant, decimals);
        }

        public static double ConvertBaseUnitToInches(double millimeters)
        {
            const int decimals = 1;
            return Math.Round(millimeters / InchConstant, decimals);
        }

        public static string ConvertBaseUnitToInchesString(double millimeters)
        {
            const int decimals = 1;
            return Math.Round(millimeters / InchConstant, decimals).ToString(ni);
        }

        /// <summary>
        /// Example: 10 gives 254; 21.5 gives 546.1, rounded to 546.
        /// </summary>
        public static double ConvertInchesToBaseUnit(double inches)
        {
            const int decimals = 0;
            return Math.Round(inches * InchConstant, decimals);
        }

        /// <summary>
        /// Scales a pixel count to millimetres using the ratio of a known size: resolution 1920 on
        /// a screen of 1920 pixels and 510 mm gives 510.
        /// </summary>
        public static int CalculateScreenPhysicalDimension(double resolution, double sizeInPixels, double sizeInMillimeters)
        {
            var pixelSize = sizeInPixels / sizeInMillimeters;
            var pixelsInDimension = resolution / pixelSize;
            return (int)Math.Round(pixelsInDimension, 0);
        }

        /// <summary>
        /// Any parse failure, including a null string, returns false with returnValue left at 0.
        /// </summary>
        public static bool TryParseDouble(string value, out double returnValue)
        {
            returnValue = 0;
            try
            {
                returnValue = Double.Parse(value, ni);
                return true;
            }
            catch
            {
                // ignored
            }
            return false;
        }

        public static bool ValidateStringAsMeasure(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            double result;
            if (!TryParseDouble(value, out result))
            {
                return false;
            }

            // Zero passes; only negative values are rejected.
            if (result < 0)
            {
                return false;
            }

            return true;
        }

        public static bool ValidateAccuracyWithinAcceptedRange(double vertical, double horizontal, double diagonal)
        {
            // Passes when the rounded diagonal is within 3 of the rounded hypotenuse: 300 and 400
            // give 500, so 503 passes and 504 fails.
            var calculatedDiagonal = Math.Round(Math.Sqrt(vertical * vertical + horizontal * horizontal), 0);
            diagonal = Math.Round(diagonal, 0);
            return (calculatedDiagonal + 3) >= diagonal && (calculatedDiagonal - 3) <= diagonal;
        }
    }
}
