// Stand-in for the trading platform's API: when a setting's new value reaches its owner (as the user types, or once confirmed).
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemValueChangingBehavior
    {
        WithConfirmation,
        NotifyOnlyAfterConfirm,
    }
}
