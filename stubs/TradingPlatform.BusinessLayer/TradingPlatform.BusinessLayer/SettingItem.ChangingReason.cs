// Stand-in for the trading platform's API: why a setting's value last changed.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItem
    {
        public SettingItemValueChangingReason ValueChangingReason { get; set; }
    }
}
