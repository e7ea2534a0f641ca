// Stand-in for the trading platform's API: when a setting's new value reaches its owner.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public SettingItemValueChangingBehavior ValueChangingBehavior { get; set; }
    }
}
