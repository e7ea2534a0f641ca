// Stand-in for the trading platform's API: when a setting's new value is applied.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public SettingItemValueChangingBehavior ValueChangingBehavior { get; set; }

        /// <summary>Whether a new value waits until the user applies it.</summary>
        public bool NeedsConfirmation => this.ValueChangingBehavior is SettingItemValueChangingBehavior.WithConfirmation
            or SettingItemValueChangingBehavior.ConfirmationRequired or SettingItemValueChangingBehavior.NotifyOnlyAfterConfirm;
    }
}
