// Stand-in for the trading platform's API: why a setting's value changed (the user changed it by hand, or not).
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemValueChangingReason
    {
        Unknown,
        Manually,
    }
}
