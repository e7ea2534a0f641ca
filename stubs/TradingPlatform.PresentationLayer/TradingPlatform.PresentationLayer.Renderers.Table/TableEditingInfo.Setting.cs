// Stand-in for the trading platform's API: the setting item whose value an in-place editor edits.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public Func<SettingItem> SettingItemFunc { get; set; }
    }
}
