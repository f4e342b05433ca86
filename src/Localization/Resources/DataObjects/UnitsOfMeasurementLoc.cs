/*
 * Localized names of the two unit systems as static properties; Imperial returns the yards string.
 */
namespace Radar.Localization.Resources.DataObjects
{
    /// <summary>
    /// Названия систем единиц измерения.
    /// </summary>
    public static class UnitsOfMeasurementLoc
    {
        public static string Metric { get { return StringsResource.UnitsMeters; } }
        public static string Imperial { get { return StringsResource.UnitsYards; } }
    }
}
