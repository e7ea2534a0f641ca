// Stand-in for the trading platform's API: a setting's value set for a reason (kept while the value is set).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public void SetValueWithReason(object value, SettingItemValueChangingReason reason) => this.InvokeActionWithReason(reason, () => this.Value = value);
    }
}
