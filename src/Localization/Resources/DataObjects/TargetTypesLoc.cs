/*
 * Gives the localized name of each target type as a public static string property read from
 * StringsResource. That is the shape DescriptionLocalizedAttribute looks up by name.
 */
namespace Radar.Localization.Resources.DataObjects
{
    /// <summary>
    /// Названия типов целей.
    /// </summary>
    public static class TargetTypesLoc
    {
        public static string Car { get { return StringsResource.CarTargetItem; } }
        public static string Hotel { get { return StringsResource.HotelTargetItem; } }
        public static string Custom { get { return StringsResource.CustomPointTargetItem; } }
        public static string Camp { get { return StringsResource.CampTargetItem; } }
        public static string Bicycle { get { return StringsResource.BicycleTargetItem; } }
    }
}
