// Stand-in for the trading platform's API: a yes/no setting shown as a switch.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemBooleanSwitcher : SettingItemBoolean
    {
        public SettingItemBooleanSwitcher(string name, bool value, int sortIndex = 0) : base(name, value, sortIndex)
        {
        }
    }
}
