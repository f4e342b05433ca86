using System.Device.Location;
using System.Windows;
using E7.Native;
using GART.BindingUtils;
using GART.UI;
using Microsoft.Phone.Shell;
using Radar.Localization.Resources;
using Radar.Localization.Resources.DataObjects;
using Radar.Localization.Resources.UserControls;
using Radar.UserControls;
using Radar.Utils;
using Radar.ViewModels;
using WP7Contrib.Communications.Compass;
using WP7Contrib.View.Transitions.Animation.Scalar;

namespace Radar.DataObjects
{
    public enum TargetTypes
    {
        [DescriptionLocalized("Car", typeof(TargetTypesLoc))]Car, 
        [DescriptionLocalized("Hotel", typeof(TargetTypesLoc))]Hotel, 
        [DescriptionLocalized("Custom", typeof(TargetTypesLoc))]Custom, 
        [DescriptionLocalized("Camp", typeof(TargetTypesLoc))]Camp, 
        [DescriptionLocalized("Bicycle", typeof(TargetTypesLoc))]Bicycle,
    }
}
