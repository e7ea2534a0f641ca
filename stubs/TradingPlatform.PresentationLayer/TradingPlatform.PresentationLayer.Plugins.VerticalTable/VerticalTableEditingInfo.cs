// Stand-in for the trading platform's API: how a vertical table's row is edited: the setting item that holds its value,
// and what is called with a copy of it when the user changes the value.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.VerticalTable
{
    public partial class VerticalTableEditingInfo
    {
        public SettingItem SettingItem { get; set; }

        public Action<SettingItem> ValueChanged { get; set; }
    }
}
