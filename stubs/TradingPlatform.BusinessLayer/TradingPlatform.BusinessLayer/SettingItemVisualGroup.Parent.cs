// Stand-in for the trading platform's API: a visual group inside another one.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemVisualGroup
    {
        public SettingItemVisualGroup(string name, int sortIndex, SettingItemVisualGroup parent) : this(name, sortIndex) => this.Parent = parent;

        public SettingItemVisualGroup Parent { get; set; }
    }
}
