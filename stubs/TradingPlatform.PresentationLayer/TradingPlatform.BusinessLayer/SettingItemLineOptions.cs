// Stand-in for the trading platform's API: a setting whose value is a line's options.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemLineOptions : SettingItem
    {
        public SettingItemLineOptions(string name, LineOptions value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
