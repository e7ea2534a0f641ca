// Stand-in for the trading platform's API: how the user edits an object's extra field: the setting the editor shows
// and what is done with its new value.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class EditingInfo
    {
        public SettingItem SettingItem { get; set; }

        public Action<SettingItem> ValueChanged { get; set; }
    }
}
