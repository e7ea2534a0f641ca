// Stand-in for the trading platform's API: a list of settings takes the values of the same-named items of another list
// (the given names excepted).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class SettingItemExtensions
    {
        public static void UpdateValues(this IEnumerable<SettingItem> settings, IEnumerable<SettingItem> values, bool addMissing, params string[] except)
        {
            if (values == null)
                return;
            var list = settings as IList<SettingItem>;
            foreach (SettingItem value in values.Where(v => !except.Contains(v.Name)))
            {
                SettingItem item = settings.GetItemByName(value.Name);
                if (item != null)
                    item.Value = value.Value;
                else if (addMissing)
                    list?.Add(value);
            }
        }
    }
}
