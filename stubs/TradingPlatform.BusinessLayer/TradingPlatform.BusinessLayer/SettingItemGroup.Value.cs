// Stand-in for the trading platform's API: a group's value is its list of settings.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup
    {
        public new IList<SettingItem> Value
        {
            get => base.Value as IList<SettingItem>;
            set => base.Value = value;
        }
    }
}
