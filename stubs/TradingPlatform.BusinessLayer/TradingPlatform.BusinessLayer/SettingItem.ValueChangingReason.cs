// Stand-in for the trading platform's API: why a setting's value was last set (the settings screen marks the user's changes).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public SettingItemValueChangingReason ValueChangingReason { get; set; }
    }
}
