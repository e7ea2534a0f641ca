// Stand-in for the trading platform's API: what a relation is evaluated with: the setting that changed and the one that depends on it.

namespace TradingPlatform.BusinessLayer
{
    public class SettingItemRelationParameters
    {
        public SettingItem ChangedItem { get; set; }
        public SettingItem DependentItem { get; set; }
        public bool IsPopulating { get; set; }
    }
}
