// Stand-in for the trading platform's API: the setting that a cell's editor edits.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public SettingItem Settings { get; set; }
    }
}
