// Stand-in for the trading platform's API: an item taken out of its group (to be edited on its own) remembers the group.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        internal SettingItemGroup ParentGroup { get; set; }
    }
}
