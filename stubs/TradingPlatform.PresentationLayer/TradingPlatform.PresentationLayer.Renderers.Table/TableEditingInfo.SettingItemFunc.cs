// Stand-in for the trading platform's API: the setting that a cell's custom editor edits, asked for when it opens.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public Func<SettingItem> SettingItemFunc { get; set; }
    }
}
