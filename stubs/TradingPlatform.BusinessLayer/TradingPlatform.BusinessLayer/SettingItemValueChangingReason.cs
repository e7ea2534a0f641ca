// Stand-in for the trading platform's API: why a setting's value changes (the object that applies it may act on that).
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemValueChangingReason
    {
        Unknown,
        ManualChange,
    }
}
