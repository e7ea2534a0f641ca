// Stand-in for the trading platform's API: a settings group made empty (its name and items set afterwards).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup
    {
        public SettingItemGroup()
            : base(null, new List<SettingItem>())
        {
        }
    }
}
