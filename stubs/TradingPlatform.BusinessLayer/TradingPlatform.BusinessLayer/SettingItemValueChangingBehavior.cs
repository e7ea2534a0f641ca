// Stand-in for the trading platform's API: when a setting's new value is applied (the confirmation kinds wait until
// the user applies the pending changes).
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemValueChangingBehavior
    {
        None,
        Standard,
        SendImmediately,
        OnValueDragging,
        OnKeyPressingAndOnFocusLost,
        Rebuild,
        Recalculate,
        WithConfirmation,
        ConfirmationRequired,
        NotifyOnlyAfterConfirm,
    }
}
