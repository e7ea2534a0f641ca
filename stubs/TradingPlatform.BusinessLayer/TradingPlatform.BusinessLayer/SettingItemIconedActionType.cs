// Stand-in for the trading platform's API: the icon of a setting that is a button (delete, open settings).
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemIconedActionType
    {
        Delete,
        Setting,
    }
}
