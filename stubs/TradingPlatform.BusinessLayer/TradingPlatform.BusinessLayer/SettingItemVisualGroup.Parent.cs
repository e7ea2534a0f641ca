// Stand-in for the trading platform's API: a visual group made under a parent given as a settings group.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemVisualGroup
    {
        public SettingItemVisualGroup(string name, int sortIndex, ISettingsGroup parentGroup)
            : this(name, sortIndex, parentGroup as SettingItemVisualGroup)
        {
        }
    }
}
