/*
 * Checks MetersToUnitsStr with English texts in metric and imperial units. It sets metric back at
 * the end because the setting is shared.
 */
using Radar.Properties;
using Radar.Utils;
using Xunit;

namespace Radar.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void DistancesInBothUnitSystems()
        {
            new LocalizedStrings().SetLanguage(LocalizedStrings.Language.English);

            AppSettings.Current.UnitsOfMeasurementSetting = UnitsOfMeasurement.Metric;
            // 999.2 m is shown rounded as "999m"; 2000 m switches to "2km".
            Assert.Equal("999m", UnitsConverter.MetersToUnitsStr(999.2));
            Assert.Equal("2km", UnitsConverter.MetersToUnitsStr(2000));

            AppSettings.Current.UnitsOfMeasurementSetting = UnitsOfMeasurement.Imperial;
            // 100 m is about 109.4 yd, so "109yd"; 4827 m gives "3mi".
            Assert.Equal("109yd", UnitsConverter.MetersToUnitsStr(100));
            Assert.Equal("3mi", UnitsConverter.MetersToUnitsStr(3 * 1609));

            AppSettings.Current.UnitsOfMeasurementSetting = UnitsOfMeasurement.Metric;
        }
    }
}
