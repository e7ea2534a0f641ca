// Stand-in for the trading platform's API: settings take the values of an object's additional info items of their names.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static void UpdateValues(this IEnumerable<SettingItem> settings, AdditionalInfoCollection values)
        {
            foreach (var setting in settings)
            {
                var item = values.FirstOrDefault(i => i.Id == setting.Name);
                if (item != null)
                    setting.Value = item.Value;
            }
        }
    }
}
