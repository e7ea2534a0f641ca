// Stand-in for the trading platform's API: the group of a drop-down's items that an item is listed in.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        public SettingItemSeparatorGroup SeparatorGroup { get; set; }
    }
}
