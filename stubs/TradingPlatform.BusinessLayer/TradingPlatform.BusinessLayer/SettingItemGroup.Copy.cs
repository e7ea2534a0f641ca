// Stand-in for the trading platform's API: a copy of a group of settings copies its items too.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup
    {
        public override SettingItem GetCopy()
        {
            var copy = (SettingItemGroup)base.GetCopy();
            copy.Value = this.Items.DeepCopy();
            return copy;
        }
    }
}
