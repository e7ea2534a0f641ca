// Stand-in for the trading platform's API: what a relation runs on the dependent setting when the setting it names changes.
namespace TradingPlatform.BusinessLayer
{
    public delegate bool SettingItemRelationCallback(SettingItem changedItem, SettingItem dependentItem);
}
