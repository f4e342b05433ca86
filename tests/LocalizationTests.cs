/*
 * Checks that SetLanguage switches the texts from target names and unit strings. It also checks
 * that SetLanguage raises PropertyChanged for the localized properties. Metric units are set first
 * because AppSettings.Current is shared with other tests.
 */
using System.Collections.Generic;
using Radar.DataObjects;
using Radar.Properties;
using Radar.Utils;
using Xunit;

namespace Radar.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void SwitchingLanguageChangesTheTexts()
        {
            AppSettings.Current.UnitsOfMeasurementSetting = UnitsOfMeasurement.Metric;
            var strings = new LocalizedStrings();
            var changed = new List<string>();
            strings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            var car = new RadarTarget { TargetType = TargetTypes.Car };

            strings.SetLanguage(LocalizedStrings.Language.English);
            Assert.Equal("Car", car.Name);
            Assert.Equal("120m", UnitsConverter.MetersToUnitsStr(120));
            // CarTargetItem is one of the names expected among the raised events.
            Assert.Contains("CarTargetItem", changed);

            changed.Clear();
            strings.SetLanguage(LocalizedStrings.Language.Russian);
            Assert.Equal("Машина", car.Name);
            Assert.Equal("120м", UnitsConverter.MetersToUnitsStr(120));
            // The list was cleared, so this event comes from the switch to Russian.
            Assert.Contains("DistanceMeter", changed);
        }
    }
}
