/*
 * Lists the target kinds, each tagged with a DescriptionLocalized key paired with the
 * TargetTypesLoc resources.
 */
using System.Device.Location;
using System.Windows;
using Radar.Localization.Resources;
using Radar.Localization.Resources.DataObjects;
using Radar.Utils;

namespace Radar.DataObjects
{
    public enum TargetTypes
    {
        [DescriptionLocalized("Car", typeof(TargetTypesLoc))]Car, 
        [DescriptionLocalized("Hotel", typeof(TargetTypesLoc))]Hotel, 
        [DescriptionLocalized("Custom", typeof(TargetTypesLoc))]Custom, 
        [DescriptionLocalized("Camp", typeof(TargetTypesLoc))]Camp, 
        /// <summary>
        /// Implicit values run 0 to 4 in this order, so reordering changes the numbers.
        /// </summary>
        [DescriptionLocalized("Bicycle", typeof(TargetTypesLoc))]Bicycle,
    }
}
