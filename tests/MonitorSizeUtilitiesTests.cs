using System.Globalization;
using System.Threading;
using Tobii.ISConfig.Common.Utilities;
using Xunit;

namespace ISConfig.Tests
{
    public class MonitorSizeUtilitiesTests
    {
        [Fact]
        public void ConvertsBetweenMillimetersCentimetersAndInchesWithAPointAsSeparator()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("sv-SE");
            try
            {
                Assert.Equal(52.3, MonitorSizeUtilities.ConvertBaseUnitToCentimeters(523.4));
                Assert.Equal("52.3", MonitorSizeUtilities.ConvertBaseUnitToCentimetersString(523.4));
                Assert.Equal(524, MonitorSizeUtilities.ConvertCentimetersToBaseUnit(52.37));
                Assert.Equal(20.6, MonitorSizeUtilities.ConvertBaseUnitToInches(523.4));
                Assert.Equal("20.6", MonitorSizeUtilities.ConvertBaseUnitToInchesString(523.4));
                Assert.Equal(521, MonitorSizeUtilities.ConvertInchesToBaseUnit(20.5));
                Assert.Equal(525, MonitorSizeUtilities.CalculateScreenPhysicalDimension(1920, 768, 210));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AMeasureIsANonNegativeNumberWithAPoint()
        {
            double value;
            Assert.True(MonitorSizeUtilities.TryParseDouble("12.5", out value));
            Assert.Equal(12.5, value);
            Assert.False(MonitorSizeUtilities.TryParseDouble("twelve", out value));
            Assert.Equal(0, value);

            Assert.True(MonitorSizeUtilities.ValidateStringAsMeasure("0"));
            Assert.False(MonitorSizeUtilities.ValidateStringAsMeasure(""));
            Assert.False(MonitorSizeUtilities.ValidateStringAsMeasure(null));
            Assert.False(MonitorSizeUtilities.ValidateStringAsMeasure("abc"));
            Assert.False(MonitorSizeUtilities.ValidateStringAsMeasure("-1"));
        }

        [Fact]
        public void TheDiagonalMayDifferFromTheCalculatedOneByThreeMillimeters()
        {
            Assert.True(MonitorSizeUtilities.ValidateAccuracyWithinAcceptedRange(300, 400, 503));
            Assert.False(MonitorSizeUtilities.ValidateAccuracyWithinAcceptedRange(300, 400, 504));
        }
    }
}
