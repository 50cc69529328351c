using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Models.Services.HelpContentModel;

namespace PRIBEZA.App.Extensions
{
    /// <summary>
    /// Decides which help items a help screen shows.
    /// </summary>
    public static class HelpItemModelExtensions
    {
        /// <summary>
        /// True when the item is for this platform ("ios" or "android", ignoring case) and every
        /// condition it names is among the screen's conditions. An item naming no platforms or no
        /// conditions is not limited by them.
        /// </summary>
        public static bool MeetsConditions(this HelpItemModel item, List<string> conditions)
        {
            var platform = DeviceUtilities.IsIOS ? "ios" : "android";

            var meetsPlatform = item.Platforms == null || !item.Platforms.Any()
                || item.Platforms.Any(x => string.Equals(x, platform, StringComparison.OrdinalIgnoreCase));

            var meetsConditions = item.Conditions == null
                || item.Conditions.All(x => conditions?.Contains(x, StringComparer.OrdinalIgnoreCase) == true);

            return meetsPlatform && meetsConditions;
        }
    }
}
