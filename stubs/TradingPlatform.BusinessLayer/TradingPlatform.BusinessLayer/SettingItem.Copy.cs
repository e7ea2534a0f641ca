// Stand-in for the trading platform's API: a copy of a setting.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public virtual SettingItem GetCopy() => (SettingItem)this.MemberwiseClone();
    }
}
