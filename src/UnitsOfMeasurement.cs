/*
 * Offers the two unit systems, each carrying a DescriptionLocalized key for the
 * UnitsOfMeasurementLoc resources.
 */
using Radar.Localization.Resources;
using Radar.Localization.Resources.DataObjects;

namespace Radar
{
    public enum UnitsOfMeasurement
    {
        [DescriptionLocalized("Metric", typeof(UnitsOfMeasurementLoc))]
        Metric,
        [DescriptionLocalized("Imperial", typeof(UnitsOfMeasurementLoc))]
        Imperial
    }
}
