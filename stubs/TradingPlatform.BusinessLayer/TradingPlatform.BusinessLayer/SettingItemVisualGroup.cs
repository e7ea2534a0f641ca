// Stand-in for the trading platform's API: a named tab or section of a settings screen that holds setting items.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemVisualGroup
    {
        public SettingItemVisualGroup(string name) => this.Name = name;

        public string Name { get; set; }
    }
}
